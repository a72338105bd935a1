using System.Drawing;
using SlimDX.Direct3D9;

namespace Graphing
{
	/// <summary>A point symbol texture held by ResourceManager: its name, file, bitmap and device texture.</summary>
	public class TextureNode
	{
		public string Name;
		public string Filename;
		public Bitmap Bitmap;
		public Texture Texture;
		public uint Width;
		public uint Height;
	}
}
