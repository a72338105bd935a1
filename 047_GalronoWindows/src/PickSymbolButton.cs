/*
 * Shows a symbol clause as a single button that draws its glyph in the clause's font and colour,
 * and opens the symbol picker when clicked. Setting Symbol stores the clause and repaints the
 * button through SetupButton, which parses the clause with a PickSymbolForm that it never shows. A
 * click runs PickSymbol on the stored clause and raises SymbolChanged only when the dialog ends
 * with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows
{
	/// <summary>
	/// Summary description for PickSymbolButton.
	/// </summary>
	public class PickSymbolButton : System.Windows.Forms.UserControl
	{
        EventHandler _foSymbolChanged;
        string _symbol;

        public string Symbol
        {
            get { return _symbol; }
            set 
            {
                _symbol = value;
                PickSymbolButton.SetupButton(buttonSymbol, _symbol);
            }
        }

        public event EventHandler SymbolChanged
        {
            add { _foSymbolChanged += value; }
            remove { _foSymbolChanged -= value; }
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonSymbol;

		public PickSymbolButton()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

        // Control was clicked
        private void buttonSymbol_Click(object sender, System.EventArgs e)
        {
            // The clause is passed by ref, so a confirmed choice overwrites _symbol directly
            // without going through the Symbol setter. The event fires on any OK, even when the
            // same symbol was kept.
            if (this.PickSymbol(this.buttonSymbol, ref _symbol) && _foSymbolChanged != null)
                _foSymbolChanged(this, new System.EventArgs());
        }

        public static void SetupButton(System.Windows.Forms.Button button, string strSymbol)
        {
            // A null clause leaves the button's look and Tag as they were.
            if (strSymbol == null)
                return;

            PickSymbolForm symbolPicker = new Galrono.Windows.PickSymbolForm();

            symbolPicker.SymbolClause = strSymbol;

            button.Tag = strSymbol;
            button.Font = symbolPicker.SymbolFont;
            button.Text = symbolPicker.SymbolChar;
            button.ForeColor = symbolPicker.SymbolColor;
        }

        public bool PickSymbol(System.Windows.Forms.Button  button, ref string strSymbol)
        {
            if (strSymbol == null)
                return false;

	        PickSymbolForm symbolPicker = new Galrono.Windows.PickSymbolForm();
            bool bReturn = false;
	
	        symbolPicker.SymbolClause = strSymbol;

            // The button and the clause change only on OK; on Cancel strSymbol keeps its value and
            // false comes back. Unlike SetupButton, this path does not update Tag.
            if (symbolPicker.ShowDialog(this) == DialogResult.OK)
	        {
                strSymbol = symbolPicker.SymbolClause;

		        button.Font      = symbolPicker.SymbolFont;
		        button.Text      = symbolPicker.SymbolChar;
		        button.ForeColor = symbolPicker.SymbolColor;
                bReturn = true;
	        }

            return bReturn;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PickSymbolButton));
            this.buttonSymbol = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonSymbol
            // 
            resources.ApplyResources(this.buttonSymbol, "buttonSymbol");
            this.buttonSymbol.Name = "buttonSymbol";
            this.buttonSymbol.UseVisualStyleBackColor = true;
            this.buttonSymbol.Click += new System.EventHandler(this.buttonSymbol_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonSymbol);
            this.Name = "PickSymbolButton";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
