using SlimDX.Direct3D9;

namespace Graphing
{
    // Position and diffuse color vertex
    // 16 bytes:
    // 12 for x/y/z coordinates
    // 4 for color data
    public struct PositionColored
    {
        /// <summary>
        /// 4 floats' worth: 3 position floats plus one 4-byte colour makes 16 bytes.
        /// </summary>
        public const int SizeInByte = 4 * (4);
        /// <summary>
        /// Field order X, Y, Z, Color must stay as it is to match the layout this flexible vertex
        /// format declares.
        /// </summary>
        public const VertexFormat Format = VertexFormat.Diffuse | VertexFormat.Position;

        public float X;
        public float Y;
        public float Z;

        // D3D color value
        public int Color;
    }

    // Position and texture coordinate vertex
    // 20 bytes:
    // 12 for x/y/z coordinates
    // 8 for u/v texture coordinates
    public struct PositionTextured
    {
        /// <summary>
        /// 5 four-byte values: 12 bytes of position plus 8 of u/v makes 20.
        /// </summary>
        public const int SizeInByte = 4 * (5);
        public const VertexFormat Format = VertexFormat.Position | VertexFormat.Texture1;

        public float X;
        public float Y;
        public float Z;

        public float Tu;
        public float Tv;
    }

    // Transformed position and diffuse color vertex
    // 20 bytes:
    // 16 for x/y/z/rhw coordinates
    // 4 for color data
    public struct TransformedColored
    {
        /// <summary>
        /// Rhw marks the vertex as already transformed to screen space: 16 position bytes plus 4
        /// colour bytes makes 20.
        /// </summary>
        public const int SizeInByte = 4 * (5);
        public const VertexFormat Format = VertexFormat.Diffuse | VertexFormat.PositionRhw;

        public float X;
        public float Y;
        public float Z;
        public float Rhw;

        // D3D color value
        public int Color;
    }
}
