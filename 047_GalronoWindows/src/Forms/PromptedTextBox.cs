using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// A text box that shows PromptText, in PromptFont and PromptForeColor, while it is empty and has no focus.
    /// With FocusSelect, gaining the focus selects all its text.
    /// </summary>
    public class PromptedTextBox : TextBox
    {
        private const int WM_PAINT = 0x000F;

        public string PromptText { get; set; }
        public Font PromptFont { get; set; }
        public Color PromptForeColor { get; set; } = SystemColors.GrayText;
        public bool FocusSelect { get; set; }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && !string.IsNullOrEmpty(PromptText))
            {
                using (Graphics g = CreateGraphics())
                    TextRenderer.DrawText(g, PromptText, PromptFont ?? Font, ClientRectangle, PromptForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            if (FocusSelect)
                SelectAll();
            Invalidate();
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }
    }
}
