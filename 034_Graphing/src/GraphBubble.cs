/*
 * Draws each data point as a copy of one 3D mesh (a built-in shape or a mesh file), scaled by its
 * bin size and colored by its bin color with a selection-dependent alpha. Property setters
 * validate paths, dispose the mesh or effect as needed and set Changed; the MeshName setter loads
 * the new mesh at once. OnCreateMainVertexBuffer loads the mesh if none exists, then builds one
 * world matrix and color per point. Render then walks those entries, changing the device material
 * only when the color differs from the previous point's. Lighting, culling, texture and blend
 * states are set for the pass and reset at its end.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace Graphing
{
    /// <summary>
    /// Plots data as bubbles, or spheres of various sizes & colors.
    /// </summary>
    public class GraphBubble : Graph
    {
        /// <summary>
        /// Type names handed to PropertySpec as the editors for the texture and mesh path
        /// properties in the property grid.
        /// </summary>
        protected const string TEXTURE_EDITOR = "Galrono.UITypeEditorClasses.TextureFilenameEditor, Galrono.Windows, Version=1.0.0.0, Culture=neutral, PublicKeyToken=e02b989d30a8a560";
        protected const string MESH_EDITOR = "Galrono.UITypeEditorClasses.MeshFilenameEditor, Galrono.Windows, Version=1.0.0.0, Culture=neutral, PublicKeyToken=e02b989d30a8a560";

        #region Properties

        /// <summary>
        /// Multiplier applied to every point's bin size when building the scale matrix; the default
        /// of 5 turns a bin size of 2 into a uniform scale of 10.
        /// </summary>
        protected float _meshScale = 5;
        public float MeshScale
        {
            get { return _meshScale; }
            set
            {
                _meshScale = value;
                Changed = true;
            }
        }

        // default to no transparency for unselected nodes
        protected int _transparencyUnSelected = 100;
        /// <summary>
        /// Used as the alpha byte of the color of points that are not selected.
        /// </summary>
        public int TransparencyUnselected
        {
            get { return _transparencyUnSelected; }
            set
            {
                _transparencyUnSelected = value;
                Changed = true;
            }
        }

        // default to transparency for selected nodes
        protected int _transparencySelected = 200;
        /// <summary>
        /// Used as the alpha byte of the color of selected points.
        /// </summary>
        public int TransparencySelected
        {
            get { return _transparencySelected; }
            set
            {
                _transparencySelected = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Relative paths are resolved against the executable's directory in LoadMesh.
        /// </summary>
        protected string _texturePath = @"Graphing\Bubble.png";
        public string TexturePath
        {
            get { return _texturePath; }
            set
            {
                // A path is accepted if it exists as given or relative to the executable's
                // directory; otherwise the exception leaves the old path in place.
                if ((!File.Exists(value)) && (!File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), value))))
                    throw new ArgumentException("Texture path does not exist");

                _texturePath = value;

                // recreate mesh
                if (_mesh != null)
                {
                    // Only the mesh is dropped here; OnCreateMainVertexBuffer sees the null mesh
                    // and calls LoadMesh, which loads the texture from the new path.
                    _mesh.Dispose();
                    _mesh = null;
                }

                Changed = true;
            }
        }

        protected string _meshName;
        public string MeshName 
        {
            get { return _meshName; } 
            set
            {
                // The built-in shape names need no file; any other value is treated as a mesh file
                // path and must exist as given or relative to the executable's directory.
                switch (value)
                {
                    case "TEXTURED_SPHERE":
                    case "TEXTURED_TORUS":
                    case "TEXTURED_CYLINDER":
                    case "TEXTURED_BOX":
                    case "TEXTURED_TEAPOT":
                    case "SPHERE":
                    case "TEAPOT":
                    case "TORUS":
                    case "CYLINDER":
                    case "BOX":
                        break; // a sphere, teapot etc type, so no need to check
                    default:
                        // assume a mesh so check that the file exists
                        if ((!File.Exists(value)) && (!File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), value))))
                            throw new ArgumentException("Mesh path does not exist");
                        break;
                }

                // Set before LoadMesh is called, so a failed file check leaves both the name and
                // the loaded mesh unchanged.
                _meshName = value;

                // load in the mesh
                LoadMesh(_meshName);

                Changed = true;
            }
        }

        protected string _fxPath = @"Graphing\SharedFx\earth.fx";
        public string FxPath
        {
            get { return _fxPath; }
            set 
            { 
                // No existence check is made here, unlike TexturePath and MeshName.
                _fxPath = value; 

                // seems we need to recreate the effect
                if (_effect != null)
                {
                    _effect.Dispose();
                    _effect = null;
                }

                Changed = true;
            }
        }

        #endregion Properties

        protected SlimDX.Direct3D9.Mesh _mesh;
        protected SlimDX.Direct3D9.Material[] _meshMaterials;
        protected SlimDX.Direct3D9.Texture[] _meshTextures;
        /// <summary>
        /// One entry per data point, filled by OnCreateMainVertexBuffer and walked in order by
        /// Render.
        /// </summary>
        protected MeshPos[] _meshPositions;
        protected struct MeshPos
        {
            public Matrix transform;
            public Color4 color;
        }

        protected SlimDX.Direct3D9.Material _whiteMaterial;
        /// <summary>
        /// True for the TEXTURED_ shapes: Render then tints only the ambient term, keeping the
        /// diffuse white so the texture shows; false also sets the diffuse to the point color.
        /// </summary>
        protected bool _bBlendColor;

        protected Effect _effect;

        /// <summary>
        /// Creates an instance of the GraphBubble class.
        /// </summary>
        public GraphBubble()
        {
            Selectable = true;
            System = false;

            // The mesh is not built here: _meshName is assigned to its field directly rather than
            // through the property, so LoadMesh first runs from OnCreateMainVertexBuffer.
            _mesh = null; // we'll create the vertex buffer when we load the file
            _effect = null;

            _meshName = "TEXTURED_SPHERE";

            // add additional graph properties
            _userProperties.Properties.Add(new PropertySpec("Mesh Name", typeof(string), "Mesh", "", MeshName, MESH_EDITOR, (string)null));
            // The names given to these specs are the keys that UserProperties_GetValue and
            // UserProperties_SetValue switch on, so they must match exactly.
            _userProperties.Properties.Add(new PropertySpec("Mesh Scale", typeof(float), "Mesh", "", MeshScale, FLOAT_EDITOR_10, (string)null));
            _userProperties.Properties.Add(new PropertySpec("Transparency Selected", typeof(int), "Mesh", "", TransparencySelected, INT_EDITOR_100, (string)null));
            _userProperties.Properties.Add(new PropertySpec("Transparency Unselected", typeof(int), "Mesh", "", TransparencyUnselected, INT_EDITOR_100, (string)null));
            _userProperties.Properties.Add(new PropertySpec("Texture Path", typeof(string), "Mesh", "", TexturePath, TEXTURE_EDITOR, (string)null));

            _userName = "Bubble";

            _whiteMaterial = CreateWhiteMaterial();
        }

        /// <summary>
        /// clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Gets rid of the textures
            if (_meshTextures != null)
            {
                // Textures are disposed before the mesh and the arrays nulled, so a later LoadMesh
                // finds nothing left to free.
                for (int i = 0; i < _meshTextures.Length; i++)
                {
                    if (_meshTextures[i] != null)
                        _meshTextures[i].Dispose();
                }
                _meshTextures = null;
            }

            if (_mesh != null)
            {
                _mesh.Dispose();
                _mesh = null;
            }
    
            base.Dispose(disposing);
        }

        #region Events

        protected override void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
        {
            // Names not handled here fall through unchanged to the base class, which serves the
            // shared graph properties.
            switch (e.Property.Name)
            {
                case "Mesh Name": e.Value = MeshName; break;
                case "Mesh Scale": e.Value = MeshScale; break;
                case "Transparency Selected": e.Value = TransparencySelected; break;
                case "Transparency Unselected": e.Value = TransparencyUnselected; break;
                case "Texture Path": e.Value = TexturePath; break;
            }

            base.UserProperties_GetValue(sender, e);
        }

        protected override void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
        {
            switch (e.Property.Name)
            {
                // Values go through the public setters so that validation, mesh reloading and
                // Changed all take effect; the casts unbox, so the grid must supply exactly
                // string, float or int.
                case "Mesh Name": MeshName = (string)e.Value; break;
                case "Mesh Scale": MeshScale = (float)e.Value; break;
                case "Transparency Selected": TransparencySelected = (int)e.Value; break;
                case "Transparency Unselected": TransparencyUnselected = (int)e.Value; break;
                case "Texture Path": TexturePath = (string)e.Value; break;
            }

            base.UserProperties_SetValue(sender, e);
        }

        #endregion Events

        #region Rendering

        private Material CreateWhiteMaterial()
        {
            // Used as the starting material for every built-in shape; Render overwrites the
            // ambient and diffuse of _meshMaterials[0] per color.
            Material m = new Material();
            m.Ambient = Color.FromArgb(255, 255, 255);
            m.Diffuse = m.Ambient;
            return m;
        }

        private bool LoadMesh(string meshName)
        {
            bool bSuccess = false;
            // Requires the shared device to exist, so the MeshName setter cannot load a mesh
            // before the device is created.
            Device device = DeviceManager.Instance.Device;

            // Path.Combine returns the second argument unchanged when it is rooted, so an absolute
            // texture path is used as given.
            string tn = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _texturePath);

            // get rid of the mesh if we have one
            if (_mesh != null)
            {
                // The old mesh and textures are released first, so each call leaves exactly one
                // fresh set of resources.
                _mesh.Dispose();
                _mesh = null;
            }

            // reset textures
            if (_meshTextures != null)
            {
                for (int i = 0; i < _meshTextures.Length; i++)
                {
                    if (_meshTextures[i] != null)
                        _meshTextures[i].Dispose();
                }
                _meshTextures = null;
            }

            // we need to process this differently
            switch (meshName)
            {
                case "TEXTURED_SPHERE":
                    // build a sphere
                    _mesh = Mesh.CreateSphere(device, 1.0f, 10, 10);

                    _meshMaterials = new Material[1];
                    _meshTextures = new Texture[1];
                    _meshMaterials[0] = _whiteMaterial;
                    if (File.Exists(tn))
                        _meshTextures[0] = Texture.FromFile(device, tn);
                    else
                        _meshTextures[0] = null;
                    _bBlendColor = true;

                    break;

                case "TEXTURED_TEAPOT":
                    // build a cup of tea
                    _mesh = Mesh.CreateTeapot(device);

                    _meshMaterials = new Material[1];
                    _meshTextures = new Texture[1];
                    _meshMaterials[0] = _whiteMaterial;
                    if (File.Exists(tn))
                        _meshTextures[0] = Texture.FromFile(device, tn);
                    else
                        _meshTextures[0] = null;
                    _bBlendColor = true;

                    break;

                case "TEXTURED_TORUS":
                    // build a donut
                    _mesh = Mesh.CreateTorus(device, 0.5f, 1.0f, 16, 16);

                    _meshMaterials = new Material[1];
                    _meshTextures = new Texture[1];
                    _meshMaterials[0] = _whiteMaterial;
                    if (File.Exists(tn))
                        _meshTextures[0] = Texture.FromFile(device, tn);
                    else
                        _meshTextures[0] = null;
                    _bBlendColor = true;

                    break;

                case "TEXTURED_CYLINDER":
                    // build a cylinder
                    _mesh = Mesh.CreateCylinder(device, 0.0f, 1.0f, 1.0f, 16, 16);
    
                    _meshMaterials = new Material[1];
                    _meshTextures = new Texture[1];
                    _meshMaterials[0] = _whiteMaterial;
                    if (File.Exists(tn))
                        _meshTextures[0] = Texture.FromFile(device, tn);
                    else
                        _meshTextures[0] = null;
                    _bBlendColor = true;

                    break;

                case "TEXTURED_BOX":
                    // build a box
                    _mesh = Mesh.CreateBox(device, 1.0f, 1.0f, 1.0f);

                    _meshMaterials = new Material[1];
                    _meshTextures = new Texture[1];
                    _meshMaterials[0] = _whiteMaterial;
                    if (File.Exists(tn))
                        _meshTextures[0] = Texture.FromFile(device, tn);
                    else
                        _meshTextures[0] = null;
                    _bBlendColor = true;

                    break;

                case "SPHERE":
                    // build a sphere
                    _mesh = Mesh.CreateSphere(device, 1.0f, 16, 16);

                    _meshMaterials = new Material[1];
                    _meshTextures = new Texture[1];
                    _meshMaterials[0] = _whiteMaterial;
                    _meshTextures[0] = null;
                    _bBlendColor = false;

                    break;

                case "TEAPOT":
                    // build a cup of tea
                    _mesh = Mesh.CreateTeapot(device);

                    _meshMaterials = new Material[1];
                    _meshTextures = new Texture[1];
                    _meshMaterials[0] = _whiteMaterial;
                    _meshTextures[0] = null;
                    _bBlendColor = false;

                    break;

                case "TORUS":
                    // build a donut
                    _mesh = Mesh.CreateTorus(device, 0.5f, 1.0f, 16, 16);

                    _meshMaterials = new Material[1];
                    _meshTextures = new Texture[1];
                    _meshMaterials[0] = _whiteMaterial;
                    _meshTextures[0] = null;
                    _bBlendColor = false;

                    break;

                case "CYLINDER":
                    // build a cylinder
                    _mesh = Mesh.CreateCylinder(device, 0.0f, 1.0f, 1.0f, 16, 16);
    
                    _meshMaterials = new Material[1];
                    _meshTextures = new Texture[1];
                    _meshMaterials[0] = _whiteMaterial;
                    _meshTextures[0] = null;
                    _bBlendColor = false;

                    break;

                case "BOX":
                    // build a box
                    _mesh = Mesh.CreateBox(device, 1.0f, 1.0f, 1.0f);

                    _meshMaterials = new Material[1];
                    _meshTextures = new Texture[1];
                    _meshMaterials[0] = _whiteMaterial;
                    _meshTextures[0] = null;
                    _bBlendColor = false;

                    break;

                default:
                    
                    // dir is computed but not read by the lines that follow.
                    string dir = Path.GetDirectoryName(meshName);

                    // Loaded meshes set neither _meshMaterials nor _meshTextures; both are null
                    // after the reset, and Render calls RenderMesh only with materials present.
                    _meshMaterials = null;
                    // As with the setter's check, the file is tried as given first and then
                    // relative to the executable's directory.
                    _mesh = Mesh.FromFile(device, File.Exists(meshName) ? meshName : Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), meshName), MeshFlags.Managed);
                    _bBlendColor = false;

                    break;
            }
            
            if (_mesh != null)
            {
                // Render enables lighting, which needs vertex normals; a mesh without them is
                // cloned with a normal slot added and normals computed.
                if ((_mesh.VertexFormat & VertexFormat.Normal) != VertexFormat.Normal)
                {
                    // Clone the mesh to make room for the normals
                    Mesh tmpMesh = _mesh.Clone(device, MeshFlags.DoNotClip, _mesh.VertexFormat | VertexFormat.Normal);
                    // Compute normals in case the meshes have them
                    tmpMesh.ComputeNormals();

                    // Discard the old mesh
                    _mesh.Dispose();

                    _mesh = tmpMesh;
                }

                bSuccess = true;
            }

            // True whenever a mesh now exists; the callers shown do not read the result.
            return bSuccess;
        }

        /// <summary>
        /// Create the vertex buffer for the mesh.
        /// </summary>
        /// <param name="sender">Event data object.</param>
        /// <param name="e">Event data object.</param>
        protected override void OnCreateMainVertexBuffer(Object sender, EventArgs e)
        {
            if (_mesh == null)
                LoadMesh(_meshName);

            // create the meshPositions
            // the meshPositions will hold a matrix transform for scaling & translation
            _meshPositions = new MeshPos[Count];

            // create mesh positions
            for (int i = 0; i < Count; i++)
            {
                // don't block the UI for too long
                if (i % 10000 == 0)
                {
                    if (IsAborting)
                        break;
                }

                float x, y, z;
                Galrono.Graph.PointData.IPointData pd;
                pd = GetPointXYZ(i, out x, out y, out z);

                Galrono.Graph.PointData.BinData bin;
                int transparency;

                // Selected points take their size and color from the selection bins and use the
                // selected alpha; others use the normal bins and the unselected alpha.
                if (pd.Selected)
                {
                    bin = GetPointSelectionBin(i);
                    transparency = _transparencySelected;
                }
                else
                {
                    bin = GetPointBin(i);
                    transparency = _transparencyUnSelected;
                }

                // For example, a bin size of 0.4 with the default scale of 5 gives 2, so a unit
                // sphere is drawn with radius 2.
                float size = bin.Size * _meshScale;

                // scale & translate the mesh
                _meshPositions[i].transform = Matrix.Scaling(size, size, size) * Matrix.Translation(x, y, z);
                // The alpha byte comes from the transparency setting and the RGB from the bin, so
                // points with equal bins and selection state get equal colors.
                _meshPositions[i].color = new Color4(Color.FromArgb(transparency, bin.Color));
            }

            ClearCacheDataBounds();
        }

        protected override void OnCreateSelectionVertexBuffer(Object sender, EventArgs e)
        {
            // Selection changes each point's bin and alpha, so the whole position array is rebuilt
            // rather than just a selection subset.
            OnCreateMainVertexBuffer(null, null);
        }

        /// <summary>
        /// Do all our drawing.
        /// </summary>
        /// <param name="drawArgs">Event data object.</param>
        public override void Render(DrawArgs drawArgs)
        {
            if (Count < 1)
                return;

            Device device = drawArgs._device;

            device.SetRenderState(RenderState.Lighting, true);
            device.SetRenderState(RenderState.Wrap0, TextureWrapping.WrapU);
            device.SetRenderState(RenderState.Ambient, Color.FromArgb(128, 128, 128).ToArgb());

            // Clockwise faces are culled during this pass; culling is set back to none once all
            // meshes are drawn.
            device.SetRenderState(RenderState.CullMode, Cull.Clockwise);

            // Directional lights don't attenuate
            Light light = new Light();
            light.Type = LightType.Directional;
            light.Diffuse = new Color4(Color.White);
            // The light points along the camera's look vector, so faces turned toward the viewer
            // are lit.
            light.Direction = Display.Camera.LookVector;
            light.Direction.Normalize();
            device.SetLight(0, light);
            device.EnableLight(0, true);

            // For textured meshes we only blend color into the ambient color, giving a hint of color which is
            // in the same vein as the texture

            Color4 lastColor;
            if (_meshPositions != null)
            {
                // set last color to something we don't want
                lastColor = Color.Transparent;

                for (int i = 0; i < _meshPositions.Length; i++)
                {
                    // set the transform
                    device.SetTransform(TransformState.World, _meshPositions[i].transform);

                    // only set the color if we need to, changes the materials
                    // once rather than one for each time we use it
                    if ((lastColor != _meshPositions[i].color) && (_meshMaterials != null))
                    {
                        lastColor = _meshPositions[i].color;

                        // Both branches set the ambient term; only the plain branch also replaces
                        // the diffuse, so textured meshes keep a white diffuse.
                        if (_bBlendColor)
                            _meshMaterials[0].Ambient = lastColor;
                        else
                        {
                            // non textured mesh, easy
                            _meshMaterials[0].Ambient = lastColor;
                            _meshMaterials[0].Diffuse = lastColor;
                        }

                        this.RenderMesh(device, true);
                    }
                    else if (_meshMaterials != null)
                    {
                        this.RenderMesh(device, false);
                    }
                }
            }

            // Restores the states changed above and leaves standard source-alpha blending set for
            // whatever draws next.
            device.SetRenderState(RenderState.CullMode, Cull.None);

            // reset the transfrom
            device.SetTransform(TransformState.World, Matrix.Identity);
            device.SetRenderState(RenderState.Lighting, false);
            device.SetTexture(0, null);
            device.SetRenderState(RenderState.SourceBlend, (int)SlimDX.Direct3D9.Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.InverseSourceAlpha);
        }

        protected void RenderMesh(Device device, bool meshChanged)
        {
            // With one material the material and texture are set only when Render reports a
            // change; with several, each subset sets its own material and the texture on stage j
            // before drawing.
            if (_meshMaterials.Length == 1)
            {
                if (meshChanged)
                {
                    device.Material = _meshMaterials[0];
                    device.SetTexture(0, _meshTextures[0]);
                }

                _mesh.DrawSubset(0);
            }
            else
            {
                for (int j = 0; j < _meshMaterials.Length; j++)
                {
                    device.Material = _meshMaterials[j];
                    device.SetTexture(j, _meshTextures[j]);
                    _mesh.DrawSubset(j);
                }
            }
        }

        #endregion Rendering
    }
}
