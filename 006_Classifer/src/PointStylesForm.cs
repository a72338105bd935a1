using System;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows;

namespace Classifer
{
    /// <summary>
    /// Picks the point symbol of each class code, in the order ClassifierNEW lists its codes, and
    /// the symbol of rows with a null channel.
    /// </summary>
    public class PointStylesForm : Form
    {
        /// <summary>
        /// A code's position here is its index in ThemeSymbols, so reordering it moves every saved
        /// symbol to another class.
        /// </summary>
        private static readonly string[] Codes = { "000", "001", "010", "100", "011", "110", "101", "111" };

        private MIConnection _mapInfo;
        private PickSymbolButton[] symbolButtons;
        private PickSymbolButton nullSymbolButton;
        private Button okButton;
        private Button cancelButton;

        public PointStylesForm(MIConnection mapInfo)
        {
            _mapInfo = mapInfo;
            InitializeComponent();
        }

        /// <summary>
        /// Always one symbol per code, in Codes order. Setting takes them by index: extra values
        /// are ignored, and missing ones leave those buttons as they were.
        /// </summary>
        public string[] ThemeSymbols
        {
            get
            {
                string[] symbols = new string[symbolButtons.Length];
                for (int i = 0; i < symbols.Length; i++)
                {
                    symbols[i] = symbolButtons[i].Symbol;
                }
                return symbols;
            }
            set
            {
                for (int i = 0; i < symbolButtons.Length && i < value.Length; i++)
                {
                    symbolButtons[i].Symbol = value[i];
                }
            }
        }

        public string NullSymbol
        {
            get { return nullSymbolButton.Symbol; }
            set { nullSymbolButton.Symbol = value; }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.symbolButtons = new PickSymbolButton[Codes.Length];
            for (int i = 0; i <= Codes.Length; i++)
            {
                PickSymbolButton button = new PickSymbolButton();
                Label label = new Label();
                // Each code reads red, green, blue: 1 above the channel's threshold, 0 at or below.
                label.Text = i < Codes.Length ? string.Format("Class {0}", Codes[i]) : "Null";
                label.Location = new System.Drawing.Point(12 + (i % 3) * 110, 16 + (i / 3) * 44);
                label.Size = new System.Drawing.Size(64, 18);
                button.Location = new System.Drawing.Point(76 + (i % 3) * 110, 8 + (i / 3) * 44);
                button.Size = new System.Drawing.Size(36, 36);
                if (i < Codes.Length)
                {
                    symbolButtons[i] = button;
                }
                else
                {
                    nullSymbolButton = button;
                }
                this.Controls.Add(label);
                this.Controls.Add(button);
            }
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(180, 144);
            this.okButton.Size = new System.Drawing.Size(75, 26);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(261, 144);
            this.cancelButton.Size = new System.Drawing.Size(75, 26);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(348, 182);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Point Styles";
            this.ResumeLayout(false);
        }
    }
}
