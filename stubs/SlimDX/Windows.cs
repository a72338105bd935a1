// Stands in for SlimDX.Windows (SlimDX.dll), which the callers import but use nothing from: its form to
// render into, a plain WinForms form.
namespace SlimDX.Windows
{
    public class RenderForm : System.Windows.Forms.Form
    {
    }
}
