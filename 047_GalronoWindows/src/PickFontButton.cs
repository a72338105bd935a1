using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Galrono.Windows
{
	/// <summary>
	/// Summary description for PickFont.
	/// </summary>
	public class PickFontButton : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button buttonFont;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        public PickFontButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Properties
		/// <summary>
		/// Do not listen to this event
		/// </summary>
		private bool	_beingClicked = false;

		/// <summary>
		/// Discover font clause
		/// </summary>
		private string _fontClause = null;

		/// <summary>
		/// Null or empty values are ignored and the previous clause is kept. Other values are split
		/// by GetFontParts and rebuilt by SetFontParts, so the stored clause is whatever
		/// SetFontParts returns. No FontClauseChanged is raised here.
		/// </summary>
		public string	FontClause
		{
			get
			{
				return _fontClause;
			}
			set
			{
				// validate the font
				if (value==null || value.Length<1)
					return;

				// parse the input string
				string	font;
				int size;
				int style;
				int hcolor;
				int bcolor;
				MIConnection.Instance.GetFontParts(value, out font, out size, out style, out hcolor, out bcolor);

				// store the independant font clause
				_fontClause = MIConnection.Instance.SetFontParts(font, size, style, hcolor, bcolor);

				SetupButton(buttonFont, _fontClause);
			}
		}
		#endregion Properties

		#region Events

		private EventHandler _fontClauseChanged;
		public event EventHandler FontClauseChanged
		{
			add { _fontClauseChanged += value; }
			remove { _fontClauseChanged -= value; }
		}

		#endregion Events

		#region Public methods

		#region Event handlers

		/// <summary>
		/// Event handler for font button click. Get the font of the button and
		/// and adjust the size to something we can see. After the font dialog
		/// set the button font to the Discover font name and the parent control
		/// rebuilds the sample when the font changed event is fired.
		/// </summary>
		/// <param name="sender">PickFont button</param>
		/// <param name="e">Event args</param>
		private void buttonFont_Click(object sender, System.EventArgs e)
		{
			// If the button is being clicked, return without doing anything.
			if (_beingClicked)
				return;
			
			// Stops a second click from starting another font dialog while the first is still
			// open. The flag is cleared once the dialog and the change event are done.
			_beingClicked = true;

			if (PickFont(buttonFont, ref _fontClause))
			{
				// Notify clients of property change
				if (_fontClauseChanged != null) 
					_fontClauseChanged(this, new EventArgs());
			}

			_beingClicked = false;
		}

		#endregion Event handlers

		/// <summary>
		/// Static method to setup the specified button with the specified font.
		/// </summary>
		/// <param name="button">Button</param>
		/// <param name="strFont">Font clause</param>
		public static void SetupButton(Button button, string strFont)
		{
            // validate the font.
            if (strFont == null)
                return;

            string font;			
			int size;
			int style;
			int hcolor;
			int bcolor;
            MIConnection.Instance.GetFontParts(strFont, out font, out size, out style, out hcolor, out bcolor);
			// Tag keeps the full clause; the size limit below applies only to the button's display
			// font.
			button.Tag = strFont;
			
			// Clamps the display size to 5..15 so the sample stays readable on the button. For
			// example, 24 becomes 15 and 2 becomes 5.
			if (size < 5)
				size = 5;
			else if (size > 15)
				size = 15;

			// Strips surrounding double quotes from the face name, so a quoted Arial becomes
			// Arial.
			button.Font = new System.Drawing.Font(font.Trim(new char[]{'"'}), size);
			// FromArgb(int) reads hcolor as 0xAARRGGBB. The outer call keeps its red, green and
			// blue and sets alpha to 0.
			button.ForeColor = System.Drawing.Color.FromArgb(0, System.Drawing.Color.FromArgb(hcolor));// Convert hcolor to RGB!
		}

		/// <summary>
		/// Show the font dialog and set up the button with the chosen font.
		/// </summary>
		/// <param name="button">The button calling this dialog</param>
		/// <param name="strFont">A string containing a Discover font clause</param>
		/// <returns>Whether the user made a change to the font</returns>
		public bool PickFont(Button button, ref string strFont)
		{
			// sanity check
			if (strFont == null)
				return false;

			bool fontChanged = false;
			string strNewFont = PopupFontDialog(strFont);
			if (strNewFont != strFont)
			{
				// something changed
				string font;			
				int size;
				int style;
				int hcolor;
				int bcolor;
				MIConnection.Instance.GetFontParts(strFont, out font, out size, out style, out hcolor, out bcolor);

				SetupButton(button, strNewFont);
				strFont = strNewFont;
				fontChanged = true;
			}
			return fontChanged;
		}

		/// <summary>
		/// Called by PickFont
		/// </summary>
		/// <param name="strFont"></param>
		/// <returns></returns>
		public string PopupFontDialog(string strFont)
		{
			MIConnection discover=MIConnection.Instance;

			// get the active font
			string strNewFont, strCmd;
			// The host's current style is read before it is changed so it can be restored after
			// the dialog.
			string strActiveFont = discover.EvalRaw("CurrentFont()");

			// set passed in font family
			if (strFont != null && strFont.Length > 0)
			{
				strCmd = String.Format("Set Style {0}", strFont);
				discover.DoRaw(strCmd);
			}

			// set the dialogs parent window before the dialog shows
			discover.SetMapInfoFront();
			// Requires the control to be on a form, since FindForm returns null otherwise. The
			// host's application window is set back to 0 once the dialog returns.
			strCmd = String.Format("Set Application Window {0}", FindForm().Handle);
			discover.DoRaw(strCmd);

			// open the host's font dialog
			discover.RunMenuCommand(MenuCommand.FormatPickFont);

			// set the parent window back to 0
			discover.DoRaw("Set Application Window 0");
			
			// get the selected font
			strNewFont = discover.EvalRaw("CurrentFont()");

			// set the font back to the original font
			strCmd = String.Format("Set Style {0}", strActiveFont);
			// Restores the style saved at the start, so picking a font here leaves the host's
			// current style as it was.
			discover.DoRaw(strCmd);

			return strNewFont;
		}
		#endregion Public methods

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PickFontButton));
			this.buttonFont = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonFont
			// 
			resources.ApplyResources(this.buttonFont, "buttonFont");
			this.buttonFont.Name = "buttonFont";
			this.buttonFont.UseVisualStyleBackColor = true;
			this.buttonFont.Click += new System.EventHandler(this.buttonFont_Click);
			// 
			// PickFontButton
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonFont);
			this.Name = "PickFontButton";
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
	}
}
