using System.Drawing;
using System.Windows.Forms;

namespace Graphing
{
    /// <summary>The main window's size and state, saved in a workspace.</summary>
    public class FormSizeAndStateInfo
    {
        public Size Size { get; set; }
        public FormWindowState WindowState { get; set; }
    }
}
