using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Graphing
{
	/// <summary>Picks a point symbol in a property grid through UIEditorPointForm.</summary>
	public class UIPointSymbolEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal makes the grid show a button that opens the form.
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Outside a property grid there is no editor service, and the form is shown as an
			// ordinary dialog.
			IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			using (UIEditorPointForm form = new UIEditorPointForm())
			{
				// A null value, or one of another type, starts from a fresh symbol.
				form.Symbol = value as UIPointSymbol ?? new UIPointSymbol();
				DialogResult result = service != null ? service.ShowDialog(form) : form.ShowDialog();
				if (result == DialogResult.OK)
					return new UIPointSymbol(form.Symbol.SymbolIndex);
			}
			// Anything but OK leaves the value unchanged.
			return value;
		}
	}
}
