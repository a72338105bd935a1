/*
 * Lets the user pick one glyph from a font, together with its point size and colour, exchanged
 * through the SymbolClause string Symbol(code, colour, size, "face", style, rotation). The
 * constructor fills the font combo and the glyph list. Load pushes the parsed fields into the
 * controls, and from then on each control's handler writes its change straight into the fields and
 * refreshes the list's font through SyncFontSelection. The list holds consecutive character codes
 * starting at 31, so a row index plus 31 is the selected code. Style and rotation pass through
 * unchanged, because no control edits them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Text;

namespace Galrono.Windows
{
	/// <summary>
	/// Summary description for PickSymbolForm.
	/// </summary>
    public class PickSymbolForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Apart from Plain, each value is a single bit.
        /// </summary>
        public enum FontStyle
        {
            Plain = 0,
            Bold = 1,
            Border = 16,
            DropShadow = 32,
            Halo = 256,
        }
        private Galrono.Windows.Forms.FontComboBox fontNameCombo;
        private System.Windows.Forms.ComboBox fontSizeCombo;
        private System.Windows.Forms.ListBox symbolList;
        private Galrono.Windows.Forms.ColorButton colorBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private int _nRotation, _nStyle;
        private System.ComponentModel.Container components;

        // Selections
        private int _nChar = 40, _nSize = 10;
        /// <summary>
        /// Starts with alpha 0; a clause read through SymbolClause sets alpha to 255.
        /// </summary>
        private Color _color = Color.FromArgb(0);
        private string _strFace = "MapInfo Symbols";
        bool _bAllowColorChange = true, _bAllowSizeChange = true,
            _bAllowFamilyChange = true, _bAllowCharChange = true;

        public bool AllowColorChange
        {
            get { return _bAllowColorChange; }
            set { _bAllowColorChange = value; }
        }

        public bool AllowSizeChange
        {
            get { return _bAllowSizeChange; }
            set { _bAllowSizeChange = value; }
        }

        public bool AllowFamilyChange
        {
            get { return _bAllowFamilyChange; }
            set { _bAllowFamilyChange = value; }
        }

        public bool AllowCharChange
        {
            get { return _bAllowCharChange; }
            set { _bAllowCharChange = value; }
        }

        public Font SymbolFont
        {
            get { return new Font(_strFace, _nSize); }
        }

        public Color SymbolColor
        {
            get { return _color; }
        }

        public string SymbolChar
        {
            get
            {
                // The code becomes the same character the list shows for it.
                return Convert.ToChar(_nChar).ToString();
            }
        }
        /// <summary>
        /// The colour is written with its alpha cleared: code 40, pure red, size 12, face F, style
        /// 0 and rotation 0 give Symbol(40, 16711680, 12, "F", 0, 0).
        /// </summary>
        public string SymbolClause
        {
            get { return string.Format("Symbol({0}, {1}, {2}, \"{3}\", {4}, {5})",
                _nChar, Color.FromArgb(0,_color).ToArgb(), _nSize, _strFace, _nStyle, _nRotation); }

            set
            {
                char[] delimiters = new char[3] { ',' , '(' , ')' };

                string[] split = value.Split(delimiters);

                // That clause splits on commas and parentheses into eight parts: Symbol, the six
                // values and an empty tail. Only a count of exactly eight is read. A face name
                // that holds a comma or parenthesis, or a missing closing parenthesis, changes the
                // count and leaves every field as it was.
                switch (split.Length)
                {
                    case 5:
                    case 6:
                    case 7:
                        break;
                    case 8:
                        _nChar = Convert.ToInt32(split[1]);
                        _color = Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(split[2])));
                        _nSize = Convert.ToInt32(split[3]);
                        // The face is trimmed of spaces and then of its quotes, so a part holding
                        // a space and "F" becomes F.
                        _strFace = split[4].Trim();
			            _strFace = _strFace.TrimStart(new char[]{'"'});
			            _strFace = _strFace.TrimEnd(new char[]{'"'});
                        _nStyle = Convert.ToInt32(split[5]);
                        _nRotation = Convert.ToInt32(split[6]);
                        break;
                    default:
                        break;
                }
            }
        }

        // MapInfo symbol font (128 to 255 for Wingdings)
        private int _firstSymbolChar = 31;
        private int _lastSymbolChar = 255;

		public PickSymbolForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Add browsed fonts and fill in metrics
            this.fontNameCombo.Populate(true);
            // AddCharactersForFont reads the font combo's text, so the combo is filled first.
            AddCharactersForFont();
		}

        private void AddCharactersForFont()
        {
            // The index is kept, not the code; because every list starts at 31, the same index
            // means the same code. An index past the new end falls back to row 0, and a list with
            // nothing selected stays that way.
            int iIndex = this.symbolList.SelectedIndex; // Keep the selected symbol

            string strFontName = this.fontNameCombo.Text;

            // Only the last code depends on the face: a face ending at 68 gives 38 rows, codes 31
            // to 68, and any face not named below runs to 255.
            _firstSymbolChar = 31;

            // Set the last symbol character based on the font chosen
            if (strFontName == "MapInfo Symbols")
                _lastSymbolChar = 68;
            else if (strFontName == "Map Symbols")
                _lastSymbolChar = 69;
            else if (strFontName == "MapInfo Transportation")
                _lastSymbolChar = 119;
            else if (strFontName == "MapInfo Weather")
                _lastSymbolChar = 64;
            else if (strFontName == "MapInfo Shields")
                _lastSymbolChar = 72;
            else if (strFontName == "MapInfo Real Estate")
                _lastSymbolChar = 85;
            else if (strFontName == "MapInfo Oil&Gas")
                _lastSymbolChar = (12 << 2) + 3;
            else if (strFontName == "MapInfo Arrows")
                _lastSymbolChar = 42;
            else
                _lastSymbolChar = 255;

            // Probably want to keep the size of the dialog the same when switching fonts, so don't resize

            this.symbolList.Items.Clear();
            // Row i holds the character whose code is 31 + i.
            for (int i = _firstSymbolChar; i <= _lastSymbolChar; i++)
                this.symbolList.Items.Insert(i - _firstSymbolChar, Convert.ToChar(i));

            if (iIndex >= 0)
            {
                if (iIndex < this.symbolList.Items.Count)
                {
                    this.symbolList.SelectedIndex = iIndex;
                }
                else
                    this.symbolList.SelectedIndex = 0;
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PickSymbolForm));
            this.fontNameCombo = new Galrono.Windows.Forms.FontComboBox();
            this.fontSizeCombo = new System.Windows.Forms.ComboBox();
            this.symbolList = new System.Windows.Forms.ListBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.colorBtn = new Galrono.Windows.Forms.ColorButton();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // fontNameCombo
            // 
            resources.ApplyResources(this.fontNameCombo, "fontNameCombo");
            this.fontNameCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.fontNameCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontNameCombo.Name = "fontNameCombo";
            this.fontNameCombo.SamplePointSize = 9;
            this.fontNameCombo.SampleText = " - Sample";
            this.fontNameCombo.SelectedIndexChanged += new System.EventHandler(this.fontNameCombo_SelectedIndexChanged);
            // 
            // fontSizeCombo
            // 
            resources.ApplyResources(this.fontSizeCombo, "fontSizeCombo");
            this.fontSizeCombo.Items.AddRange(new object[] {
            resources.GetString("fontSizeCombo.Items"),
            resources.GetString("fontSizeCombo.Items1"),
            resources.GetString("fontSizeCombo.Items2"),
            resources.GetString("fontSizeCombo.Items3"),
            resources.GetString("fontSizeCombo.Items4"),
            resources.GetString("fontSizeCombo.Items5"),
            resources.GetString("fontSizeCombo.Items6"),
            resources.GetString("fontSizeCombo.Items7"),
            resources.GetString("fontSizeCombo.Items8"),
            resources.GetString("fontSizeCombo.Items9"),
            resources.GetString("fontSizeCombo.Items10"),
            resources.GetString("fontSizeCombo.Items11"),
            resources.GetString("fontSizeCombo.Items12"),
            resources.GetString("fontSizeCombo.Items13"),
            resources.GetString("fontSizeCombo.Items14"),
            resources.GetString("fontSizeCombo.Items15"),
            resources.GetString("fontSizeCombo.Items16"),
            resources.GetString("fontSizeCombo.Items17"),
            resources.GetString("fontSizeCombo.Items18")});
            this.fontSizeCombo.Name = "fontSizeCombo";
            this.fontSizeCombo.SelectedIndexChanged += new System.EventHandler(this.fontSizeCombo_SelectedIndexChanged);
            // 
            // symbolList
            // 
            resources.ApplyResources(this.symbolList, "symbolList");
            this.symbolList.MultiColumn = true;
            this.symbolList.Name = "symbolList";
            this.symbolList.SelectedIndexChanged += new System.EventHandler(this.symbolList_SelectedIndexChanged);
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // colorBtn
            // 
            resources.ApplyResources(this.colorBtn, "colorBtn");
            this.colorBtn.Color = System.Drawing.Color.Transparent;
            this.colorBtn.genuineTransparent = false;
            this.colorBtn.Name = "colorBtn";
            this.colorBtn.Changed += new System.EventHandler(this.colorBtn_Changed);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.colorBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.symbolList);
            this.Controls.Add(this.fontSizeCombo);
            this.Controls.Add(this.fontNameCombo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PickSymbolForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PickSymbolForm_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Reads the Allow flags and the fields set through SymbolClause, so both must be set
        /// before the form is shown.
        /// </summary>
        private void PickSymbolForm_Load(object sender, System.EventArgs e)
        {
            this.colorBtn.Color = _color;
            this.fontSizeCombo.Text = _nSize.ToString();
            this.fontNameCombo.Text = _strFace;
            // The face is set before this, so the list already covers that face's range. A code
            // past the last one listed falls back to the first symbol, as a change of face does.
            // _nChar must not lie below 30 or this throws.
            if (_nChar - _firstSymbolChar < this.symbolList.Items.Count)
                this.symbolList.SelectedIndex = _nChar - _firstSymbolChar;
            else
                this.symbolList.SelectedIndex = 0;
            this.colorBtn.Enabled = _bAllowColorChange;
            this.fontNameCombo.Enabled = _bAllowFamilyChange;
            this.fontSizeCombo.Enabled = _bAllowSizeChange;
            this.symbolList.Enabled = _bAllowCharChange;

            // The list is rebuilt again here. Its selection index survives the rebuild, so the
            // code chosen above stays selected.
            SyncFontSelection();
            AddCharactersForFont();
        }

        private void fontNameCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            _strFace = this.fontNameCombo.Text;
            SyncFontSelection();
            AddCharactersForFont();
        }

        /// <summary>
        /// Left empty because the fields are already current: each control's handler has written
        /// its change, and the button's DialogResult closes the form with OK.
        /// </summary>
        private void okBtn_Click(object sender, System.EventArgs e)
        {
        }

        private void fontSizeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Text that is not a whole number makes Convert.ToInt32 throw.
            _nSize = Convert.ToInt32(this.fontSizeCombo.Text);
            SyncFontSelection();
        }

        private void SyncFontSelection()
        {
            // Builds a new Font from the current face and size, so the list shows each glyph at
            // the size the clause will carry.
            this.symbolList.Font = new Font(_strFace, _nSize);
            this.symbolList.ForeColor = _color;
        }

        private void colorBtn_Changed(object sender, System.EventArgs e)
        {
            _color = this.colorBtn.Color;
            SyncFontSelection();
        }

        private void symbolList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Row 9 gives code 40. With no row selected the index is -1, and the code becomes 30.
            _nChar = this.symbolList.SelectedIndex + _firstSymbolChar;
        }
    }
}
