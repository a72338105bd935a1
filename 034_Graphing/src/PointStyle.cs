/*
 * Holds one point's drawing style: color, size and a texture id.
 */
using System.Drawing;
using Galrono.Core;
using SlimDX;
using SlimDX.Direct3D9;

namespace Graphing
{
    public struct PointStyle
    {
        public Color color;
        public float size;
        public short textureID;
    }
}
