/*
 * Loads a mesh from the file named by the Filename property and keeps one material and one
 * optional texture for each subset. It draws the mesh at the graph offset, lit by a white
 * directional light that points along the camera's look direction. The mesh is reloaded whenever
 * Filename is set, directly or through the user property grid, and whenever the main vertex buffer
 * callback runs. That callback also clears the cached bounds, so the next DataBounds call locks
 * the reloaded vertex buffer, computes the box and caches it. The selection buffer callback does
 * nothing, and the graph is marked as not selectable.
 */
using System;
using System.Drawing;
using System.IO;
using Galrono.Graph.PointData;
using SlimDX;
using SlimDX.Direct3D9;
using SlimDX.Windows;

namespace Graphing
{
    #region GraphMesh

    public class GraphMesh : Graph
    {
        #region Fields

        /// <summary>
        /// Path of the mesh file; its directory is also the base that texture file names stored in
        /// the mesh's materials are resolved against.
        /// </summary>
        protected string _strFilename;
        protected Mesh _mesh;
        /// <summary>
        /// Parallel to _meshTextures and indexed by subset; RenderMesh draws one subset per entry,
        /// so this array's length sets how many subsets are drawn.
        /// </summary>
        protected Material[] _meshMaterials;
        /// <summary>
        /// An entry stays null when its material names no texture, and binding that null in
        /// RenderMesh leaves texture stage 0 empty for the subset.
        /// </summary>
        protected Texture[] _meshTextures;

        #endregion

        #region Properties

        /// <summary>
        /// Assigning reloads the mesh at once from the new path and then flags the graph as
        /// changed; the result of the load is not checked.
        /// </summary>
        public string Filename
        {
            get { return _strFilename; }
            set
            {
                _strFilename = value;
                LoadMesh(_strFilename);
            	Changed = true;
            }
        }

        #endregion

        #region Constructors

        public GraphMesh()
        {
            // Meshes cannot be selected, which goes with the empty selection buffer callback
            // below.
            Selectable = false;
            this.System = false;
            // Registers Filename as a string user property in the "Mesh" category with an empty
            // default, so the property grid reads and writes it through the two handlers below.
            _userProperties.Properties.Add(new PropertySpec("Filename", typeof(string), "Mesh", "",
                                                            this.Filename));
            _userName = "Mesh";
        }

        #endregion

        #region Methods

        protected override void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
        {
            switch (e.Property.Name)
            {
                // Only Filename is answered here; the base handler is still called afterwards for
                // every property, including Filename.
                case ("Filename"):
                    e.Value = this.Filename;
                    break;
                default:
                    break;
            }
            base.UserProperties_GetValue(sender, e);
        }

        protected override void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
        {
            switch (e.Property.Name)
            {
                case ("Filename"):
                    // Goes through the property setter, so an edit in the grid also reloads the
                    // mesh.
                    this.Filename = (string)e.Value;
                    break;
                default:
                    break;
            }
            base.UserProperties_SetValue(sender, e);
        }

        private bool LoadMesh(string filename)
        {
            // This function loads the mesh and ensures the mesh has normals.
            string path = Path.GetDirectoryName(filename);
            Device device = DeviceManager.Instance.Device;
            bool bFound = false;

        	_mesh = Mesh.FromFile(device, filename, MeshFlags.Managed);

            if (_mesh != null)
            {
                // One material and one texture per subset, textures resolved beside the mesh file;
                // read from the loaded mesh, as a clone carries no material list.
                ExtendedMaterial[] extMaterials = _mesh.GetMaterials();
                _meshMaterials = new Material[extMaterials.Length];
                _meshTextures = new Texture[extMaterials.Length];
                for (int i = 0; i < extMaterials.Length; i++)
                {
                    _meshMaterials[i] = extMaterials[i].MaterialD3D;
                    if (!string.IsNullOrEmpty(extMaterials[i].TextureFileName))
                        _meshTextures[i] = Texture.FromFile(device, Path.Combine(path, extMaterials[i].TextureFileName));
                }
                // Lighting in RenderMesh needs per-vertex normals, so a mesh without them is
                // cloned with the Normal flag added and its normals are computed; the original
                // mesh is disposed and replaced by the clone.
                if ((_mesh.VertexFormat & VertexFormat.Normal) != VertexFormat.Normal)
                {
                    // Need to add normal
                    Mesh meshWithNormals = _mesh.Clone(device, MeshFlags.DoNotClip,
                                                       _mesh.VertexFormat | VertexFormat.Normal);
                    meshWithNormals.ComputeNormals();
                    _mesh.Dispose();
                    _mesh = meshWithNormals;
                }
                // True whenever Mesh.FromFile returned a mesh, whether or not normals had to be
                // added.
                bFound = true;
            }

            return bFound;
        }

        /// <summary>
        /// Reloads from the stored filename, then drops the cached bounds so DataBounds recomputes
        /// them from the new geometry.
        /// </summary>
        protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
        {
            LoadMesh(_strFilename);
            ClearCacheDataBounds();
        }

        protected override void OnCreateSelectionVertexBuffer(object sender, EventArgs e)
        {
            // Not Needed
        }

        public override void Render(DrawArgs drawArgs)
        {
            Device device = drawArgs._device;
            RenderMesh(device, 0.0f, 0.0f, 0.0f, _offsetX, _offsetY, _offsetZ);
        }

        protected void RenderMesh(Device device, float yaw, float pitch, float roll, float x, float y, float z)
        {
            // Set up a simple directional light (note: frame normals are required for lighting to work, as in the case of this object)
            device.SetRenderState(RenderState.Lighting, true);
            Light light3 = new Light();
            light3.Type = LightType.Directional;
            light3.Diffuse = new Color4(global::System.Drawing.Color.White);
            // The light shines the same way the camera looks, so faces turned toward the viewer
            // are lit.
            light3.Direction = Display.Camera.LookVector;
            device.SetLight(0, light3);
            device.EnableLight(0, true);            

            // Rotation is applied before translation, so the mesh turns about its own origin and
            // is then moved to (x, y, z); Render passes zero angles and the graph offsets.
            device.SetTransform(TransformState.World,
Matrix.RotationYawPitchRoll(yaw, pitch, roll) * Matrix.Translation(x, y, z));

            for (int i = 0; i < _meshMaterials.Length; i++)
            {
                device.Material = _meshMaterials[i];
                device.SetTexture(0, _meshTextures[i]);

                // Draw the mesh subset
                _mesh.DrawSubset(i);
            }
            // Restores the world transform, lighting and texture stage 0 so that drawing which
            // follows is not affected by the mesh's state.
            device.SetTransform(TransformState.World, Matrix.Identity);
            device.SetRenderState(RenderState.Lighting, false);
            device.SetTexture(0, null);
        }

        public override bool DataBounds(out double dMinX, out double dMinY, out double dMinZ, out double dMaxX,
                                        out double dMaxY, out double dMaxZ)
        {
            #region Quick

            // Return quick cached values
            if (this.IsCacheBoundsSet() == true)
            {
                // Cached bounds are returned without touching the vertex buffer; they stay valid
                // until the buffer callback reloads the mesh.
                GetCacheDataBounds(out dMinX, out dMinY, out dMinZ, out dMaxX, out dMaxY, out dMaxZ);
                return true;
            }

            #endregion

            // Starting from inverted extremes means a caller that ignores a false return gets an
            // empty box, with each minimum above its maximum.
            dMinX = double.MaxValue;
            dMinY = double.MaxValue;
            dMinZ = double.MaxValue;
            dMaxX = double.MinValue;
            dMaxY = double.MinValue;
            dMaxZ = double.MinValue;

            if (_mesh == null)
                return false;

            // Compute the bounding box based off the model
            VertexBuffer vb = _mesh.VertexBuffer;
            bool Found = false;
            Vector3 Min, Max;
            try
            {
                // Offset 0 with size 0 maps the whole buffer; the box is computed over VertexCount
                // vertices, with the mesh's vertex format used to find each position.
                DataStream vertices = vb.Lock(0, 0, LockFlags.None);
                Utility.ComputeBoundingBox(vertices, _mesh.VertexCount, _mesh.VertexFormat, out Min, out Max);

                Found = true;
            }
            finally
            {
                // Runs even if computing the box throws, so the buffer is unlocked on every path.
                vb.Unlock();
                vb.Dispose();
            }
            if (Found == true)
            {
                dMinX = Min.X;
                dMinY = Min.Y;
                dMinZ = Min.Z;
                dMaxX = Max.X;
                dMaxY = Max.Y;
                dMaxZ = Max.Z;

                // Cache bounds
                CacheDataBounds(dMinX, dMinY, dMinZ, dMaxX, dMaxY, dMaxZ);

                return true;
            }

            return false;
        }

        #endregion
    }

    #endregion
}
