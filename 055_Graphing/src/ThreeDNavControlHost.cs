/*
 * Hosts a newly created RollRotateControl inside a ControlContainerItem, passing "3DNav" to the
 * base constructor.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Graphing
{
    public class ThreeDNavControlHost : ControlContainerItem
    {
        public ThreeDNavControlHost()
            : base("3DNav")
        {
            this.Control = new Galrono.Windows.Forms.RollRotateControl();
        }
    }
}
