/*
 * Wraps an integer symbol index for property editors and maps it to and from display text. The
 * value -2 means the base point, -1 means a plain point, and any other value indexes a texture in
 * the shared resource manager.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
	
namespace Graphing
{
	/// <summary>
	/// Point symbol selection, shown by name in property editors.
	/// </summary>
	[TypeConverter(typeof(UIPointSymbolConverter))]
	[ Editor(typeof(UIPointSymbolEditor), typeof(UITypeEditor))]
	public class UIPointSymbol {
		private int _symbol;

		public int SymbolIndex {
			get { return _symbol; }
			set { _symbol = value; }
		}

		public UIPointSymbol() {
			// A new symbol defaults to -2, the base point setting.
			_symbol = -2;
		}

		public UIPointSymbol(int symbol)
		{
			_symbol = symbol;
		}

		public string GetDesciption(){
			string Description = "";

			switch (_symbol){
			case -2:
				Description = Resource.LabelUseBasePoint;
				break;

			case -1:
				Description = Resource.LabelPoint;
				break;
			// If there is no manager, or no texture at this index, the description stays empty.
			default: 
				ResourceManager ResMgr = ResourceManager.Instance;
				// use texture name from manager
				if (ResMgr != null){
					TextureNode tex = ResMgr.GetTextureNode(_symbol);
					if (tex != null){
						Description = tex.Name;
					}
				}
				break;
			}
			return Description;
		}

		public static implicit operator UIPointSymbol(int value)
		{
			return new UIPointSymbol ((int)value);
		}

		public static implicit operator UIPointSymbol(string value)
		{
			int nSymbol = -2;
			if (value == Resource.LabelUseBasePoint || value.Length < 0)
				nSymbol = -2;
			else if (value == Resource.LabelPoint)
				nSymbol = -1;
			else {
				ResourceManager ResMgr = ResourceManager.Instance;
				if (ResMgr != null){
					// The first texture whose name matches wins, and a name that matches none of
					// the labels or textures falls back to -2.
					for (int i=0; i <ResMgr.TextureCount; i++){
						TextureNode tex = ResMgr.GetTextureNode(i);
						if (tex.Name == value){
							nSymbol = i;
							break;
						}
					}
				}
			}
			return new UIPointSymbol(nSymbol);
		}

		public override string ToString()
		{
			return GetDesciption();
		}
	}
}
