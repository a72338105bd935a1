// Stands in for SlimDX.Direct3D9 (SlimDX.dll, the Direct3D 9 wrapper): a plain renderer that lets the code
// run without Direct3D. The device takes states, transforms and draw calls and draws nothing; buffers
// hold their bytes in memory, so what is written through Lock reads back; a surface saved to a file is a
// bitmap of its size in the colour the device was last cleared to.
// Calls Direct3D would refuse (empty buffers, unreadable images or meshes) throw Direct3D9Exception.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace SlimDX.Direct3D9
{
    public class Direct3D9Exception : SlimDXException
    {
        internal const int InvalidCall = unchecked((int)0x8876086C);
        internal const int InvalidData = unchecked((int)0x88760B59);

        public Direct3D9Exception(Result result, string message) : base(result, message) { }

        internal Direct3D9Exception(int code, string message) : base(new Result(code), message) { }
    }

    #region Enumerations

    [Flags]
    public enum VertexFormat
    {
        Position = 0x2, PositionRhw = 0x4, Normal = 0x10, PointSize = 0x20, Diffuse = 0x40, Texture1 = 0x100
    }

    [Flags]
    public enum Usage { None = 0, WriteOnly = 0x8, Points = 0x40, Dynamic = 0x200 }

    public enum Pool { Default = 0, Managed = 1 }

    [Flags]
    public enum LockFlags { None = 0, ReadOnly = 0x10, NoOverwrite = 0x1000, Discard = 0x2000 }

    public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }

    public enum RenderState
    {
        ZEnable = 7, SourceBlend = 19, DestinationBlend = 20, CullMode = 22, AlphaBlendEnable = 27, Wrap0 = 128,
        Clipping = 136, Lighting = 137, Ambient = 139, PointSize = 154, PointSizeMin = 155, PointSpriteEnable = 156,
        PointScaleEnable = 157, PointSizeMax = 166
    }

    public enum TransformState { View = 2, Projection = 3, World = 256 }

    [Flags]
    public enum ClearFlags { Target = 1, ZBuffer = 2 }

    [Flags]
    public enum Present { None = 0 }

    public enum Blend { SourceAlpha = 5, InverseSourceAlpha = 6 }

    public enum Cull { None = 1, Clockwise = 2 }

    public enum SamplerState { MagFilter = 5, MinFilter = 6, MipFilter = 7 }

    public enum TextureFilter { Linear = 2 }

    [Flags]
    public enum TextureWrapping { WrapU = 1 }

    public enum LightType { Directional = 3 }

    [Flags]
    public enum MeshFlags { DoNotClip = 0x1000000, Managed = 0x220 }

    public enum ImageFileFormat { Png = 3 }

    public enum FontWeight { Normal = 400 }

    public enum CharacterSet { Default = 1 }

    public enum Precision { Default = 0 }

    public enum FontQuality { Default = 0 }

    [Flags]
    public enum PitchAndFamily { DontCare = 0 }

    public enum Format { X8R8G8B8 = 22, D16 = 80 }

    public enum MultisampleType { None = 0 }

    public enum DeviceType { Hardware = 1, Reference = 2, Software = 3 }

    [Flags]
    public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40, PureDevice = 0x10 }

    public enum SwapEffect { Discard = 1 }

    #endregion

    public static class D3DX
    {
        /// <summary>The bytes of one vertex in the given flexible vertex format.</summary>
        public static int GetFVFVertexSize(VertexFormat fvf)
        {
            int size = 0;
            if ((fvf & VertexFormat.Position) != 0) size += 12;
            if ((fvf & VertexFormat.PositionRhw) != 0) size += 16;
            if ((fvf & VertexFormat.Normal) != 0) size += 12;
            if ((fvf & VertexFormat.PointSize) != 0) size += 4;
            if ((fvf & VertexFormat.Diffuse) != 0) size += 4;
            // Each texture coordinate set is two floats.
            size += 8 * (((int)fvf >> 8) & 0xF);
            return size;
        }
    }

    public struct Viewport
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public float MinZ;
        public float MaxZ;
    }

    public struct Light
    {
        public LightType Type;
        public Color4 Diffuse;
        public Vector3 Direction;
    }

    public struct Material
    {
        public Color4 Diffuse;
        public Color4 Ambient;
    }

    public struct ExtendedMaterial
    {
        public Material MaterialD3D { get; set; }
        public string TextureFileName { get; set; }
    }

    public class PresentParameters
    {
        public int BackBufferWidth;
        public int BackBufferHeight;
        public Format BackBufferFormat = Format.X8R8G8B8;
        public SwapEffect SwapEffect = SwapEffect.Discard;
        public IntPtr DeviceWindowHandle;
        public bool Windowed = true;
        public bool EnableAutoDepthStencil;
        public Format AutoDepthStencilFormat = Format.D16;
        public MultisampleType Multisample;
        public int MultisampleQuality;

        internal PresentParameters Clone() { return (PresentParameters)MemberwiseClone(); }
    }

    /// <summary>The Direct3D object that creates devices.</summary>
    public class Direct3D : IDisposable
    {
        public void Dispose() { }
    }

    public abstract class Resource : IDisposable
    {
        protected Resource(Device device) { Device = device; }

        internal Device Device { get; private set; }

        public bool Disposed { get; private set; }

        public void Dispose() { Disposed = true; }
    }

    /// <summary>A device that takes every state and draw call and shows nothing.</summary>
    public class Device : IDisposable
    {
        public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, params PresentParameters[] presentParameters)
        {
        }

        internal Color ClearColor { get; private set; }

        public VertexFormat VertexFormat { get; set; }

        public IndexBuffer Indices { get; set; }

        public Material Material { get; set; }

        /// <summary>Where a display's swap chain is drawn (see Graphing.IRenderSurface).</summary>
        public Surface DepthStencilSurface { get; set; }

        public Result SetRenderTarget(int targetIndex, Surface target) { return new Result(0); }

        public Result SetRenderState<T>(RenderState state, T value) where T : struct, IConvertible { return new Result(0); }

        public Result SetSamplerState(int sampler, SamplerState type, TextureFilter value) { return new Result(0); }

        public Result SetTransform(TransformState state, Matrix value) { return new Result(0); }

        public Result SetLight(int index, Light light) { return new Result(0); }

        public Result EnableLight(int index, bool enable) { return new Result(0); }

        public Result SetTexture(int sampler, BaseTexture texture) { return new Result(0); }

        public Result SetStreamSource(int stream, VertexBuffer streamData, int offsetInBytes, int stride) { return new Result(0); }

        public Result Clear(ClearFlags clearFlags, Color4 color, float zdepth, int stencil)
        {
            if ((clearFlags & ClearFlags.Target) != 0)
                ClearColor = color.ToColor();
            return new Result(0);
        }

        public Result BeginScene() { return new Result(0); }

        public Result EndScene() { return new Result(0); }

        public Result DrawPrimitives(PrimitiveType primitiveType, int startIndex, int primitiveCount) { return new Result(0); }

        public Result DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertexIndex, int minimumVertexIndex, int numberOfVertices, int startIndex, int primitiveCount)
        {
            return new Result(0);
        }

        public void Dispose() { }
    }

    public class SwapChain : IDisposable
    {
        readonly Device _device;
        readonly PresentParameters _presentParameters;

        public SwapChain(Device device, PresentParameters presentParameters)
        {
            if (presentParameters.BackBufferWidth < 1 || presentParameters.BackBufferHeight < 1)
                throw new Direct3D9Exception(Direct3D9Exception.InvalidCall, "The back buffer has no size.");
            _device = device;
            _presentParameters = presentParameters.Clone();
        }

        public Surface GetBackBuffer(int index)
        {
            return new Surface(_device, _presentParameters.BackBufferWidth, _presentParameters.BackBufferHeight);
        }

        /// <summary>Nothing is shown: there is no screen behind the device.</summary>
        public Result Present(Present flags) { return new Result(0); }

        public void Dispose() { }
    }

    public class Surface : Resource
    {
        internal Surface(Device device, int width, int height) : base(device)
        {
            Width = width;
            Height = height;
        }

        internal int Width { get; private set; }

        internal int Height { get; private set; }

        public static Surface CreateDepthStencil(Device device, int width, int height, Format format, MultisampleType multisampleType, int multisampleQuality, bool discard)
        {
            return new Surface(device, width, height);
        }

        /// <summary>Writes the surface as an image: its size, in the colour the device was last cleared to.</summary>
        public static Result ToFile(Surface surface, string fileName, ImageFileFormat format)
        {
            using (Bitmap bitmap = new Bitmap(surface.Width, surface.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(surface.Device.ClearColor);
                bitmap.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
            }
            return new Result(0);
        }
    }

    public abstract class BaseTexture : Resource
    {
        protected BaseTexture(Device device) : base(device) { }
    }

    public class Texture : BaseTexture
    {
        Texture(Device device) : base(device) { }

        public static Texture FromStream(Device device, Stream stream, Usage usage, Pool pool)
        {
            return FromImage(device, () => new Bitmap(stream));
        }

        public static Texture FromFile(Device device, string fileName)
        {
            return FromImage(device, () => new Bitmap(fileName));
        }

        static Texture FromImage(Device device, Func<Bitmap> load)
        {
            Bitmap image;
            try
            {
                image = load();
            }
            catch (Exception ex)
            {
                throw new Direct3D9Exception(Direct3D9Exception.InvalidData, ex.Message);
            }
            image.Dispose();
            return new Texture(device);
        }
    }

    public class VertexBufferDescription
    {
        public VertexFormat FVF;
    }

    /// <summary>Bytes that Lock reads and writes.</summary>
    public abstract class Buffer : Resource
    {
        internal readonly byte[] Data;

        protected Buffer(Device device, int sizeInBytes) : base(device)
        {
            if (sizeInBytes <= 0)
                throw new Direct3D9Exception(Direct3D9Exception.InvalidCall, "A buffer must hold at least one byte.");
            Data = new byte[sizeInBytes];
        }

        internal Buffer(Device device, byte[] data) : base(device) { Data = data; }

        /// <summary>Offset and size 0 give the whole buffer.</summary>
        public DataStream Lock(int offset, int size, LockFlags flags)
        {
            if (size == 0)
                size = Data.Length - offset;
            if (offset < 0 || size < 0 || offset + size > Data.Length)
                throw new Direct3D9Exception(Direct3D9Exception.InvalidCall, "The locked range is outside the buffer.");
            return new DataStream(Data, offset, size);
        }

        public Result Unlock() { return new Result(0); }
    }

    public class VertexBuffer : Buffer
    {
        public VertexBuffer(Device device, int sizeInBytes, Usage usage, VertexFormat format, Pool pool) : base(device, sizeInBytes)
        {
            Description = new VertexBufferDescription { FVF = format };
        }

        internal VertexBuffer(Device device, byte[] data, VertexFormat format) : base(device, data)
        {
            Description = new VertexBufferDescription { FVF = format };
        }

        public VertexBufferDescription Description { get; private set; }
    }

    public class IndexBuffer : Buffer
    {
        public IndexBuffer(Device device, int sizeInBytes, Usage usage, Pool pool, bool sixteenBit) : base(device, sizeInBytes) { }
    }

    /// <summary>
    /// A mesh's vertices. The built-in shapes and text are held as the eight corners of their box, with
    /// zero normals; a text-format .x file gives the positions of its first mesh.
    /// </summary>
    public class Mesh : Resource
    {
        readonly byte[] _vertices;

        Mesh(Device device, VertexFormat format, Vector3[] positions) : base(device)
        {
            VertexFormat = format;
            VertexCount = positions.Length;
            int stride = D3DX.GetFVFVertexSize(format);
            _vertices = new byte[Math.Max(1, stride * positions.Length)];
            DataStream stream = new DataStream(_vertices, 0, _vertices.Length);
            for (int i = 0; i < positions.Length; i++)
            {
                stream.Position = i * stride;
                stream.Write(positions[i]);
            }
        }

        public VertexFormat VertexFormat { get; private set; }

        public int VertexCount { get; private set; }

        /// <summary>A new buffer object over the mesh's vertices; disposing it leaves the mesh as it is.</summary>
        public VertexBuffer VertexBuffer { get { return new VertexBuffer(Device, _vertices, VertexFormat); } }

        public Mesh Clone(Device device, MeshFlags flags, VertexFormat format)
        {
            return new Mesh(device, format, Positions());
        }

        /// <summary>Normals only serve lighting, which this device doesn't do.</summary>
        public Result ComputeNormals() { return new Result(0); }

        public Result DrawSubset(int subset) { return new Result(0); }

        /// <summary>Mesh files are read without their material lists: one white subset, no texture.</summary>
        public ExtendedMaterial[] GetMaterials()
        {
            Color4 white = System.Drawing.Color.White;
            return new[] { new ExtendedMaterial { MaterialD3D = new Material { Diffuse = white, Ambient = white } } };
        }

        Vector3[] Positions()
        {
            int stride = D3DX.GetFVFVertexSize(VertexFormat);
            DataStream stream = new DataStream(_vertices, 0, _vertices.Length);
            Vector3[] positions = new Vector3[VertexCount];
            for (int i = 0; i < VertexCount; i++)
            {
                stream.Position = i * stride;
                positions[i] = stream.Read<Vector3>();
            }
            return positions;
        }

        static Mesh Box(Device device, Vector3 min, Vector3 max)
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
                corners[i] = new Vector3((i & 1) == 0 ? min.X : max.X, (i & 2) == 0 ? min.Y : max.Y, (i & 4) == 0 ? min.Z : max.Z);
            return new Mesh(device, VertexFormat.Position | VertexFormat.Normal, corners);
        }

        public static Mesh CreateBox(Device device, float width, float height, float depth)
        {
            return Box(device, new Vector3(-width / 2, -height / 2, -depth / 2), new Vector3(width / 2, height / 2, depth / 2));
        }

        public static Mesh CreateSphere(Device device, float radius, int slices, int stacks)
        {
            return Box(device, new Vector3(-radius, -radius, -radius), new Vector3(radius, radius, radius));
        }

        /// <summary>Along Z, centred on the origin.</summary>
        public static Mesh CreateCylinder(Device device, float radius1, float radius2, float length, int slices, int stacks)
        {
            float r = Math.Max(radius1, radius2);
            return Box(device, new Vector3(-r, -r, -length / 2), new Vector3(r, r, length / 2));
        }

        /// <summary>In the XY plane, centred on the origin.</summary>
        public static Mesh CreateTorus(Device device, float innerRadius, float outerRadius, int sides, int rings)
        {
            float r = innerRadius + outerRadius;
            return Box(device, new Vector3(-r, -r, -innerRadius), new Vector3(r, r, innerRadius));
        }

        /// <summary>A box of about the teapot's size.</summary>
        public static Mesh CreateTeapot(Device device)
        {
            return Box(device, new Vector3(-2.0f, -1.0f, -1.3f), new Vector3(2.0f, 1.5f, 1.3f));
        }

        /// <summary>The text from the origin along X, one em high, extruded along Z.</summary>
        public static Mesh CreateText(Device device, System.Drawing.Font font, string text, float deviation, float extrusion)
        {
            float width;
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
                width = g.MeasureString(text, font).Width / g.MeasureString("M", font).Height;
            return Box(device, new Vector3(0, 0, 0), new Vector3(width, 1, extrusion));
        }

        public static Mesh FromFile(Device device, string fileName, MeshFlags flags)
        {
            string text;
            try
            {
                text = File.ReadAllText(fileName);
            }
            catch (Exception ex)
            {
                throw new Direct3D9Exception(Direct3D9Exception.InvalidData, ex.Message);
            }
            // Text format: "Mesh name { count; x;y;z;, ... }"; binary and compressed files aren't read.
            Match mesh = Regex.Match(text, @"^xof \d{4}txt [\s\S]*?\bMesh\b[^{]*\{\s*(\d+)\s*;", RegexOptions.Multiline);
            if (!mesh.Success)
                throw new Direct3D9Exception(Direct3D9Exception.InvalidData, "The file is not a text-format mesh: " + fileName);
            int count = int.Parse(mesh.Groups[1].Value, CultureInfo.InvariantCulture);
            MatchCollection numbers = Regex.Matches(text.Substring(mesh.Index + mesh.Length), @"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
            if (numbers.Count < count * 3)
                throw new Direct3D9Exception(Direct3D9Exception.InvalidData, "The mesh has fewer vertices than it says: " + fileName);
            Vector3[] positions = new Vector3[count];
            for (int i = 0; i < count; i++)
                positions[i] = new Vector3(float.Parse(numbers[3 * i].Value, CultureInfo.InvariantCulture),
                                           float.Parse(numbers[3 * i + 1].Value, CultureInfo.InvariantCulture),
                                           float.Parse(numbers[3 * i + 2].Value, CultureInfo.InvariantCulture));
            return new Mesh(device, VertexFormat.Position, positions);
        }
    }

    public class Sprite
    {
    }

    public class Font : Resource
    {
        readonly int _height;

        public Font(Device device, int height, int width, FontWeight weight, int mipLevels, bool isItalic, CharacterSet characterSet,
                    Precision precision, FontQuality quality, PitchAndFamily pitchAndFamily, string faceName) : base(device)
        {
            _height = height;
        }

        /// <summary>Draws nothing; gives the height of the line, as Direct3D does.</summary>
        public int DrawString(Sprite sprite, string text, int x, int y, int color) { return _height; }

        public void OnLostDevice() { }

        public void OnResetDevice() { }
    }

    public class Line : Resource
    {
        public Line(Device device) : base(device) { }

        public float Width { get; set; }

        public Result Begin() { return new Result(0); }

        public Result DrawTransformed(Vector3[] vertices, Matrix transform, Color4 color) { return new Result(0); }

        public Result End() { return new Result(0); }
    }

    public class Effect : Resource
    {
        Effect(Device device) : base(device) { }
    }
}
