using System.Windows.Forms;

namespace Graphing
{
	/// <summary>
	/// The inner panel of a GraphDisplay that its swap chain draws on; it paints nothing itself.
	/// </summary>
	public class Panel3D : Panel
	{
		public Panel3D()
		{
			SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
		}
	}
}
