using SlimDX.Direct3D9;

namespace Graphing
{
	/// <summary>A font held by ResourceManager: how to make it, and the device font once made.</summary>
	public class FontNode
	{
		public string FaceName;
		public uint Height;
		public FontWeight Weight;
		public Font Font;
	}
}
