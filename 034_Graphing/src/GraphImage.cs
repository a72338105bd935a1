/*
 * Renders a bitmap as a textured surface in a Direct3D 9 graph: a flat rectangle at a constant Z
 * when no Z grid is set, or a mesh whose heights come from a two-dimensional array of samples.
 * Property setters mark the graph Changed, and changes to the bitmap, key colour or alpha also set
 * a flag so LoadTextures rebuilds the texture the next time a vertex buffer is filled.
 * OnCreateMainVertexBuffer picks the flat or grid path, and each path creates its buffers when
 * called with no buffer, then calls itself to fill them and load the texture. Render draws the
 * quad as a fan, or the grid through one of four index buffers chosen by camera distance, and
 * Export projects the rectangle's corners to screen space for an exporter.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using Galrono.Core.Geometry;
using System.ComponentModel;
using Galrono.Core;
using Galrono.Graph.PointData;
using System.Collections;
using Galrono.GraphicsStream;

namespace Graphing
{
    /// <summary>
    /// Graph that displays an image, flat or draped over a grid of Z values.
    /// </summary>
    public class GraphImage : Graph
    {
        /// <summary>
        /// Together with the two max fields these give a default data rectangle from 0 to 100 on
        /// both axes, before scale and offset are applied.
        /// </summary>
        private float _minX, _minY;
        private float _maxX = 100;
        private float _maxY = 100;
        /// <summary>
        /// Z of the flat rectangle, and the only Z that DataBounds and Export use, whether or not a
        /// Z grid is set.
        /// </summary>
        private float _constantZ = -10f;
        Bitmap _textureBitmap;
        /// <summary>
        /// Set by the bitmap, key colour and alpha setters and cleared by LoadTextures once a
        /// texture has been built, so the texture is uploaded again only when its pixels could
        /// differ.
        /// </summary>
        bool _textureBitmapChanged;
        /// <summary>
        /// DirectX Texture object
        /// </summary>
        protected Texture _texture = null;
        /// <summary>
        /// All four buffers hold the same triangles of the Z grid, each written in an order that
        /// starts at the corner in its name; they exist only on the grid path and are disposed
        /// whenever either path rebuilds its buffers.
        /// </summary>
        protected IndexBuffer _indexBufferFromMinXMinY = null;
        protected IndexBuffer _indexBufferFromMinXMaxY = null;
        protected IndexBuffer _indexBufferFromMaxXMaxY = null;
        protected IndexBuffer _indexBufferFromMaxXMinY = null;
        /// <summary>
        /// Indexed as [x sample, y sample]; null selects the flat path, and the array is kept by
        /// reference, so later edits to its contents show only after Changed is set again.
        /// </summary>
        float[,] _zValues = null;
        /// <summary>
        /// The default Transparent means no key colour; any other value makes matching pixels fully
        /// transparent when the texture is built.
        /// </summary>
        Color _transparentColor = Color.Transparent;
        /// <summary>
        /// Opacity from 0 to 1, turned into an alpha byte and clamped to 0..255 in LoadTextures.
        /// </summary>
        float _alpha = 1f;

        [Category("Image Graph"), Bindable(true), Description("Texture")]
        public Bitmap TextureBitmap
        {
            get { return _textureBitmap; }
            set 
            {
                // The graph owns the bitmap it holds: a replaced bitmap is disposed here, so
                // callers must not keep using the old one, while assigning the same instance again
                // leaves it alive.
                if (_textureBitmap != null && _textureBitmap != value)
                {
                    _textureBitmap.Dispose();
                    _textureBitmap = null;
                }
                _textureBitmap = value;
                _textureBitmapChanged = true;
                // Changed is raised even when the same bitmap is assigned, so reassigning forces a
                // texture rebuild.
                Changed = true;
            }
        }

        /// <summary>
        /// Data-space left edge; the drawn edge is MinX * scaleX + offsetX, and on the grid path it
        /// is the x of the first sample column.
        /// </summary>
        [Description("MinX"), Category("Image Graph"), Bindable(true)]
        public float MinX
        {
            get
            {
                return _minX;
            }
            set
            {
                _minX = value;
                Changed = true;
            }
        }

        [Bindable(true), Category("Image Graph"), Description("MinY")]
        public float MinY
        {
            get
            {
                return _minY;
            }
            set
            {
                _minY = value;
                Changed = true;
            }
        }

        [Category("Image Graph"), Bindable(true), Description("MaxX")]
        public float MaxX
        {
            get
            {
                return _maxX;
            }
            set
            {
                _maxX = value;
                Changed = true;
            }
        }

        [Bindable(true), Category("Image Graph"), Description("MaxY")]
        public float MaxY
        {
            get
            {
                return _maxY;
            }
            set
            {
                _maxY = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Read only by the flat path, DataBounds and Export; the grid path takes its heights from
        /// ZValues instead.
        /// </summary>
        [Bindable(true), Category("Image Graph"), Description("ConstantZ")]
        public float ConstantZ
        {
            get
            {
                return _constantZ;
            }
            set
            {
                _constantZ = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Switching between null and an array changes which path builds the vertex buffer the next
        /// time it is created.
        /// </summary>
        public float[,] ZValues
        {
            get { return _zValues; }
            set { _zValues = value; Changed = true; }
        }

        public Color TransparentColor
        {
            get { return _transparentColor; }
            // The key colour and alpha are baked into the texture's pixels, so changing either one
            // forces a new texture upload.
            set { _transparentColor = value; _textureBitmapChanged = true; Changed = true; }
        }
        /// <summary>
        /// Like TransparentColor, the alpha is baked into the texture pixels, so setting it flags
        /// the texture for rebuilding.
        /// </summary>
        public float Alpha
        {
            get { return _alpha; }
            set
            {
                _alpha = value;
                _textureBitmapChanged = true;
                Changed = true; }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public GraphImage()
            : base()
        {
            // The image takes no part in selection, which matches the empty
            // OnCreateSelectionVertexBuffer; each property spec is registered with its current
            // value, and its display name must match the switch cases in UserProperties_GetValue
            // and UserProperties_SetValue.
            Selectable = false;
            _userProperties.Properties.Add(new PropertySpec("Min X", typeof(float), "Image", "", MinX));
            _userProperties.Properties.Add(new PropertySpec("Min Y", typeof(float), "Image", "", MinY));
            _userProperties.Properties.Add(new PropertySpec("Max X", typeof(float), "Image", "", MaxX));
            _userProperties.Properties.Add(new PropertySpec("Max Y", typeof(float), "Image", "", MaxY));
            _userProperties.Properties.Add(new PropertySpec("Constant Z", typeof(float), "Image", "", ConstantZ));
            _userProperties.Properties.Add(new PropertySpec("Image", typeof(Bitmap), "Image", "", TextureBitmap));
            _userName = "Image";
        }

        /// <summary>
        /// Releases the index buffers, texture and owned bitmap only while _isDisposed is false,
        /// nulling each field so a second pass finds nothing left to free.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                #region free managed resources
                if (_indexBufferFromMinXMinY != null)
                {
                    _indexBufferFromMinXMinY.Dispose();
                    _indexBufferFromMinXMinY = null;
                }
                if (_indexBufferFromMinXMaxY != null)
                {
                    _indexBufferFromMinXMaxY.Dispose();
                    _indexBufferFromMinXMaxY = null;
                }
                if (_indexBufferFromMaxXMaxY != null)
                {
                    _indexBufferFromMaxXMaxY.Dispose();
                    _indexBufferFromMaxXMaxY = null;
                }
                if (_indexBufferFromMaxXMinY != null)
                {
                    _indexBufferFromMaxXMinY.Dispose();
                    _indexBufferFromMaxXMinY = null;
                }
                if (_texture != null)
                {
                    _texture.Dispose();
                    _texture = null;
                }
                if (_textureBitmap != null)
                {
                    _textureBitmap.Dispose();
                    _textureBitmap = null;
                }
                #endregion
            }
            // The base class is called on every call, whether or not this class released anything.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Maps each display name registered in the constructor to its property; any other name is
        /// left to the base class.
        /// </summary>
        protected override void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Min X":
                    e.Value = this.MinX;
                    break;
                case "Min Y":
                    e.Value = this.MinY;
                    break;
                case "Max X":
                    e.Value = this.MaxX;
                    break;
                case "Max Y":
                    e.Value = this.MaxY;
                    break;
                case "Constant Z":
                    e.Value = this.ConstantZ;
                    break;
                case "Image":
                    e.Value = this.TextureBitmap;
                    break;
            }
            base.UserProperties_GetValue(sender, e);
        }

        /// <summary>
        /// Values are unboxed straight to float or Bitmap, so the property grid must supply exactly
        /// those types or the cast throws.
        /// </summary>
        protected override void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Min X":
                    this.MinX = (float)e.Value;
                    break;
                case "Min Y":
                    this.MinY = (float)e.Value;
                    break;
                case "Max X":
                    this.MaxX = (float)e.Value;
                    break;
                case "Max Y":
                    this.MaxY = (float)e.Value;
                    break;
                case "Constant Z":
                    this.ConstantZ = (float)e.Value;
                    break;
                case "Image":
                    // Goes through the property setter, so the previous bitmap is disposed and the
                    // texture rebuild is flagged.
                    this.TextureBitmap = (Bitmap)e.Value;
                    break;
            }
            base.UserProperties_SetValue(sender, e);
        }

        /// <summary>
        /// Loads the texture from the bitmap when it has changed
        /// </summary>
        private bool LoadTextures(Device device)
        {
            // Returns true when the texture is current or was rebuilt, false when building it
            // threw.
            bool retVal = true;
            // A texture that exists and whose source has not changed is reused without any work.
            if (_texture != null && !_textureBitmapChanged)
            {
                return true;
            }
            try
            {
                // The old texture is released before a new one is built, so on failure the graph
                // is left with no texture rather than a stale one.
                if (_texture != null)
                {
                    _texture.Dispose();
                    _texture = null;
                }
                // With no bitmap the texture stays null and the changed flag stays set, so Render
                // then draws with no texture bound.
                if (_texture == null && _textureBitmap != null)
                {
                    Bitmap bitmap = _textureBitmap;
                    // set the transparent color into the image
                    if (_alpha != 1f || _transparentColor != Color.Transparent)
                    {
                        // Pixel edits work on a copy, and only when a key colour or a non-unit
                        // alpha requires them; otherwise the stored bitmap is uploaded as it is.
                        bitmap = new Bitmap(_textureBitmap);
                        int width = _textureBitmap.Width;
                        int height = _textureBitmap.Height;
                        // Truncating cast: for example alpha 0.5 gives 127, and alpha 1.2 gives
                        // 306, which the clamp below turns into 255.
                        int trans = (int)(_alpha * 255);
                        if (trans < 0)
                        {
                            trans = 0;
                        }
                        else
                        {
                            if (trans > 255)
                            {
                                trans = 255;
                            }
                        }
                        for (int x = 0; x < width; x++)
                        {
                            for (int y = 0; y < height; y++)
                            {
                                Color c = bitmap.GetPixel(x, y);
                                // Comparing packed ARGB values matches pixels by their channel
                                // values alone, so a named colour and an equal unnamed colour both
                                // match.
                                if (c.ToArgb() == _transparentColor.ToArgb())
                                {
                                    c = Color.Transparent;
                                }
                                else
                                {
                                    // Only fully opaque pixels are given the new alpha at this
                                    // step; pixels that were already partly transparent keep their
                                    // own alpha here.
                                    if (c.A == 255)
                                    {
                                        c = Color.FromArgb(trans, c);
                                    }
                                }
                                // This edits a copy, so the stored bitmap keeps its original
                                // pixels.
                                bitmap.SetPixel(x, y, c == Color.Transparent ? c : Color.FromArgb(trans, c));
                            }
                        }
                    }
                    // A managed-pool texture is kept by Direct3D in system memory as well, so it
                    // does not have to be rebuilt after a device reset.
                    _texture = Utility.TextureFromBitmap(device, bitmap, Usage.None, Pool.Managed);
                    // Only the temporary copy made for keying or alpha is disposed; the stored
                    // bitmap stays owned by the property.
                    if (bitmap != _textureBitmap)
                    {
                        bitmap.Dispose();
                    }
                    // Cleared only after a texture was built, so a failed or skipped build is
                    // retried on the next call.
                    _textureBitmapChanged = false;
                }
                return retVal;
            }
            catch
            {
                // Any exception from copying, pixel access or upload is swallowed and reported
                // only through the return value.
                return false;
            }
        }

        /// <summary>
        /// The presence of a Z grid alone decides the geometry: null gives a four-vertex quad,
        /// otherwise one vertex per sample.
        /// </summary>
        protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
        {
            if (_zValues == null)
            {
                OnCreateMainVertexBufferFlat(sender, e);
                return;
            }
            OnCreateMainVertexBufferDEM(sender, e);
        }

        protected void OnCreateMainVertexBufferFlat(object sender, EventArgs e)
        {
            // A null sender means the buffers must be created first; a non-null sender is the
            // buffer to fill.
            VertexBuffer vb = (VertexBuffer)sender;
            if (vb == null)
            {
                #region create new vertex buffer

                // Index buffers are released as well, so switching from the grid path to the flat
                // path leaves none behind.
                if (_vertexBufferMain != null)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }
                if (_indexBufferFromMinXMinY != null)
                {
                    _indexBufferFromMinXMinY.Dispose();
                    _indexBufferFromMinXMinY = null;
                }
                if (_indexBufferFromMinXMaxY != null)
                {
                    _indexBufferFromMinXMaxY.Dispose();
                    _indexBufferFromMinXMaxY = null;
                }
                if (_indexBufferFromMaxXMaxY != null)
                {
                    _indexBufferFromMaxXMaxY.Dispose();
                    _indexBufferFromMaxXMaxY = null;
                }
                if (_indexBufferFromMaxXMinY != null)
                {
                    _indexBufferFromMaxXMinY.Dispose();
                    _indexBufferFromMaxXMinY = null;
                }

                // Room for exactly four PositionTextured vertices; after creating it the method
                // calls itself with the new buffer, and that inner call fills it and loads the
                // texture.
                _vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device,
                    Utility.SizeOf(typeof(PositionTextured), 4),
                    Usage.Dynamic, VertexFormat.Position | VertexFormat.Texture1,
                    Pool.Default);

                // call again
                OnCreateMainVertexBufferFlat(_vertexBufferMain, null);

                #endregion
                return;
            }

            // Discard hands back fresh memory for the whole dynamic buffer, so all four vertices
            // must be written every time.
            DataStream s = vb.Lock(0, Utility.SizeOf(typeof(PositionTextured), 4), LockFlags.Discard);
            try
            {
                int iVertex = 0;
                PositionTextured pt = new PositionTextured();
                // Cached bounds are dropped so later bounds queries see the current rectangle,
                // scale and offset.
                this.ClearCacheDataBounds();
                // At this point we can safeley scale the data but don't actually use the PointData Values.
                float minX = _minX * _scaleX + _offsetX;
                // Each bound is mapped as value * scale + offset; for example MinX 10 with scaleX
                // 2 and offsetX 5 puts the left edge at 25.
                float minY = _minY * _scaleY + _offsetY;
                float maxX = _maxX * _scaleX + _offsetX;
                float maxY = _maxY * _scaleY + _offsetY;
                // All four corners share this one Z, so the quad is flat.
                float z = _constantZ * _scaleZ + _offsetZ;

                // Scale our source data values then create our vertex buffer
                pt.X = (float)minX;
                // Corners go counterclockwise from (minX, minY), which lets Render draw them as a
                // two-triangle fan; Tv = 1 at minY maps the bottom row of the image to the low-Y
                // edge.
                pt.Y = (float)minY;
                pt.Z = z;
                pt.Tu = 0;
                pt.Tv = 1;
                s.Write<PositionTextured>(pt);
                iVertex++;

                // Bottom-right corner takes the right edge of the image's bottom row.
                pt.X = (float)maxX;
                pt.Y = (float)minY;
                pt.Z = z;
                pt.Tu = 1;
                pt.Tv = 1;
                s.Write<PositionTextured>(pt);
                iVertex++;

                // Top-right corner maps to the image's top-right pixel (Tu 1, Tv 0).
                pt.X = (float)maxX;
                pt.Y = (float)maxY;
                pt.Z = z;
                pt.Tu = 1;
                pt.Tv = 0;
                s.Write<PositionTextured>(pt);
                iVertex++;

                // Top-left corner closes the fan back toward the first vertex.
                pt.X = (float)minX;
                pt.Y = (float)maxY;
                pt.Z = z;
                pt.Tu = 0;
                pt.Tv = 0;
                s.Write<PositionTextured>(pt);
                iVertex++;
            }
            finally
            {
                // Unlocking in finally keeps the buffer usable even when a write throws.
                vb.Unlock();
            }

            // The texture is built only after the vertex buffer is filled; the result of
            // LoadTextures is not checked here.
            LoadTextures(_graphDisplay.DrawArgs._device);

        }

        protected void OnCreateMainVertexBufferDEM(object sender, EventArgs e)
        {
            VertexBuffer vb = (VertexBuffer)sender;
            // The first dimension is the number of samples along X and the second along Y; a grid
            // of length0 by length1 samples spans (length0 - 1) by (length1 - 1) cells.
            int length0 = _zValues.GetLength(0);
            int length1 = _zValues.GetLength(1);

            if (vb == null)
            {
                #region create new vertex buffer

                if (_vertexBufferMain != null)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }
                if (_indexBufferFromMinXMinY != null)
                {
                    _indexBufferFromMinXMinY.Dispose();
                    _indexBufferFromMinXMinY = null;
                }
                if (_indexBufferFromMinXMaxY != null)
                {
                    _indexBufferFromMinXMaxY.Dispose();
                    _indexBufferFromMinXMaxY = null;
                }
                if (_indexBufferFromMaxXMaxY != null)
                {
                    _indexBufferFromMaxXMaxY.Dispose();
                    _indexBufferFromMaxXMaxY = null;
                }
                if (_indexBufferFromMaxXMinY != null)
                {
                    _indexBufferFromMaxXMinY.Dispose();
                    _indexBufferFromMaxXMinY = null;
                }
                // One vertex per sample, so the vertex count is length0 * length1.
                _vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device,
                    Utility.SizeOf(typeof(PositionTextured), length0 * length1),
                    Usage.Dynamic, VertexFormat.Position | VertexFormat.Texture1,
                    Pool.Default);

                // The size is in bytes for 16-bit indices: each cell needs two triangles of three
                // indices at two bytes each, so a 3 by 2 grid needs 2 * 2 * 1 * 6 = 24 bytes, or
                // 12 indices; the final true selects 16-bit indices.
                _indexBufferFromMinXMinY = new IndexBuffer(_graphDisplay.DrawArgs._device,
                    2 * (length0 - 1) * (length1 - 1) * 6,
                    Usage.Dynamic,
                    Pool.Default,
                    true);

                _indexBufferFromMinXMaxY = new IndexBuffer(_graphDisplay.DrawArgs._device,
                    2 * (length0 - 1) * (length1 - 1) * 6,
                    Usage.Dynamic,
                    Pool.Default,
                    true);

                _indexBufferFromMaxXMaxY = new IndexBuffer(_graphDisplay.DrawArgs._device,
                    2 * (length0 - 1) * (length1 - 1) * 6,
                    Usage.Dynamic,
                    Pool.Default,
                    true);

                _indexBufferFromMaxXMinY = new IndexBuffer(_graphDisplay.DrawArgs._device,
                    2 * (length0 - 1) * ( length1 - 1) * 6,
                    Usage.Dynamic,
                    Pool.Default,
                    true);

                // call again
                OnCreateMainVertexBufferDEM(_vertexBufferMain, null);

                #endregion
                return;
            }

            DataStream s = vb.Lock(0,
                Utility.SizeOf(typeof(PositionTextured), length0 * length1),
                LockFlags.Discard);
            try
            {
                int iVertex = 0, iIndex = 0;
                PositionTextured pt = new PositionTextured();
                this.ClearCacheDataBounds();
                // At this point we can safeley scale the data but don't actually use the PointData Values.
                float minX = _minX * _scaleX + _offsetX;
                float minY = _minY * _scaleY + _offsetY;
                float maxX = _maxX * _scaleX + _offsetX;
                float maxY = _maxY * _scaleY + _offsetY;
                // Sample spacing across the scaled rectangle; for example a span from 0 to 100
                // with 5 samples gives a step of 25, placing samples at 0, 25, 50, 75 and 100.
                float xScale = (maxX - minX) / (length0 - 1);
                float yScale = (maxY - minY) / (length1 - 1);
                float l0f = length0 -1;
                float l1f = length1 -1;
                // Vertices are written row by row, so the sample [i, j] ends up at vertex index i
                // + length0 * j, which every index buffer below relies on.
                for (int j = 0; j < length1; j++)
                    for (int i = 0; i < length0; i++)
                    {
                        // Scale our source data values then create our vertex buffer
                        pt.X = (float)minX + xScale * i;
                        pt.Y = (float)minY + yScale * j;
                        pt.Z = (float)_zValues[i, j] * _scaleZ + _offsetZ;
                        // The texture spans the whole grid: Tu runs from 0 to 1 along X, and Tv
                        // runs from 1 down to 0 along Y, so the image's top row lies at maxY just
                        // as on the flat quad.
                        pt.Tu = i / l0f;
                        pt.Tv = 1 - j /l1f;
                        s.Write<PositionTextured>(pt);
                        iVertex++;
                    }

                // Order starting at (minX, minY): rows from low Y upward, and within each row
                // cells from low X upward.
                DataStream s1 = _indexBufferFromMinXMinY.Lock(0,
                    2 * (length0 - 1) * (length1 - 1) * 6,
                    LockFlags.Discard);
                try
                {
                    // L: Lower H: Higher
                    short iLL, iLH, iHL;
                    // Here i counts rows (Y) and j counts columns (X), the reverse of the vertex
                    // loop; indices are cast to short, so every vertex index must fit in 16 bits.
                    for (int i = 0; i < length1 - 1; i++)
                    {
                        for (int j = 0; j < length0 - 1; j++)
                        {
                            // First triangle of the cell is (x, y), (x, y + 1), (x + 1, y); for a
                            // 3-wide grid the cell at x 0, y 0 gives vertices 0, 3 and 1.
                            iLL = (short)(j + length0 * i);
                            iLH = (short)(j + length0 * i + length0);
                            iHL = (short)(j + 1 + length0 * i);

                            s1.Write(iLL);
                            s1.Write(iLH);
                            s1.Write(iHL);
                            iIndex += 3;


                            // Second triangle is (x + 1, y), (x, y + 1), (x + 1, y + 1), which for
                            // the same cell gives 1, 3 and 4, completing the square.
                            iLL = (short)(j + 1 + length0 * i);
                            iLH = (short)(j + length0 * i + length0);
                            iHL = (short)(j + 1 + length0 * i + length0);

                            s1.Write(iLL);
                            s1.Write(iLH);
                            s1.Write(iHL);

                            iIndex += 3;
                        }
                    }
                }
                finally
                {
                    _indexBufferFromMinXMinY.Unlock();
                }
                // Order starting at (minX, maxY): columns from low X upward, and within each
                // column cells from high Y downward.
                DataStream s2 = _indexBufferFromMinXMaxY.Lock(0,
    2 * (length0 - 1) * (length1 - 1) * 6,
    LockFlags.Discard);
                try
                {
                    short iLL, iLH, iHL;
                    for (int i = 0; i < length0 - 1; i++)
                    {
                        for (int j = length1 - 2; j >= 0 ; j--)
                        {
                            // In this and the two later buffers i is the X cell and j the Y cell,
                            // matching the vertex layout, and the same two triangles per cell are
                            // emitted as in the first buffer.
                            iLL = (short)(i + length0 * j);
                            iLH = (short)(i + length0 * j + length0);
                            iHL = (short)(i + 1 + length0 * j);

                            s2.Write(iLL);
                            s2.Write(iLH);
                            s2.Write(iHL);
                            iIndex += 3;


                            iLL = (short)(i + 1 + length0 * j);
                            iLH = (short)(i + length0 * j + length0);
                            iHL = (short)(i + 1 + length0 * j + length0);

                            s2.Write(iLL);
                            s2.Write(iLH);
                            s2.Write(iHL);

                            iIndex += 3;
                        }
                    }
                }
                finally
                {
                    _indexBufferFromMinXMaxY.Unlock();
                }
                // Order starting at (maxX, maxY): columns from high X downward, each walked from
                // high Y downward.
                DataStream s3 = _indexBufferFromMaxXMaxY.Lock(0,
    2 * (length0 - 1) * (length1 - 1) * 6,
    LockFlags.Discard);
                try
                {
                    short iLL, iLH, iHL;
                    for (int i = length0 - 2; i >= 0; i--)
                    {
                        for (int j =  length1 - 2; j >= 0; j--)
                        {
                            iLL = (short)(i + length0 * j);
                            iLH = (short)(i + length0 * j + length0);
                            iHL = (short)(i + 1 + length0 * j);

                            s3.Write(iLL);
                            s3.Write(iLH);
                            s3.Write(iHL);
                            iIndex += 3;


                            iLL = (short)(i + 1 + length0 * j);
                            iLH = (short)(i + length0 * j + length0);
                            iHL = (short)(i + 1 + length0 * j + length0);

                            s3.Write(iLL);
                            s3.Write(iLH);
                            s3.Write(iHL);

                            iIndex += 3;
                        }
                    }
                }
                finally
                {
                    _indexBufferFromMaxXMaxY.Unlock();
                }

                // Order starting at (maxX, minY): rows from low Y upward, each walked from high X
                // downward.
                DataStream s4 = _indexBufferFromMaxXMinY.Lock(0,
    2 * (length0 - 1) * (length1 - 1) * 6,
    LockFlags.Discard);
                try
                {
                    short iLL, iLH, iHL;
                    for (int j = 0; j < length1 - 1; j++)
                    {
                        for (int i = length0 - 2; i >= 0; i--)
                        {
                            iLL = (short)(i + length0 * j);
                            iLH = (short)(i + length0 * j + length0);
                            iHL = (short)(i + 1 + length0 * j);

                            s4.Write(iLL);
                            s4.Write(iLH);
                            s4.Write(iHL);
                            iIndex += 3;


                            iLL = (short)(i + 1 + length0 * j);
                            iLH = (short)(i + length0 * j + length0);
                            iHL = (short)(i + 1 + length0 * j + length0);

                            s4.Write(iLL);
                            s4.Write(iLH);
                            s4.Write(iHL);

                            iIndex += 3;
                        }
                    }
                }
                finally
                {
                    // The running iIndex total across all four buffers is not used after this.
                    _indexBufferFromMaxXMinY.Unlock();
                }

            }
            finally
            {
                vb.Unlock();
            }

            // The texture is refreshed after every grid rebuild, but is only re-uploaded when the
            // flag or a missing texture calls for it.
            LoadTextures(_graphDisplay.DrawArgs._device);

        }

        /// <summary>
        /// Left empty: this graph builds no selection geometry, in line with Selectable being
        /// false.
        /// </summary>
        protected override void OnCreateSelectionVertexBuffer(object sender, EventArgs e)
        {
        }

        public override void Render(DrawArgs drawArgs)
        {
            // Assumes the vertex buffer, and on the grid path the index buffers, have already been
            // built for the current ZValues.
            Device device = drawArgs._device;
            // Render a filled quad
            device.SetTexture(0, _texture);
            device.VertexFormat = VertexFormat.Position | VertexFormat.Texture1;
            if (_zValues == null)
            {
                // The stride comes from the Position | Texture1 format, 20 bytes per vertex; two
                // fan triangles cover the quad as (0, 1, 2) and (0, 2, 3).
                device.SetStreamSource(0, _vertexBufferMain, 0, SlimDX.Direct3D9.D3DX.GetFVFVertexSize(device.VertexFormat));
                device.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
            }
            else
            {
                // Sizes are read again here, so ZValues must not change dimensions between
                // building the buffers and rendering.
                int length0 = _zValues.GetLength(0);
                int length1 = _zValues.GetLength(1);
                device.SetStreamSource(0, _vertexBufferMain, 0, SlimDX.Direct3D9.D3DX.GetFVFVertexSize(device.VertexFormat));
                Camera3D cam = _graphDisplay.Camera;

                // Camera distance to each grid corner, using the unscaled bounds and the corner
                // samples as heights; the buffer that starts at the farthest corner is drawn, so
                // far cells are drawn before near ones.
                float dMinXMinY = Vector3.Distance(cam.Position, new Vector3(_minX, _minY, _zValues[0, 0]));
                float dMinXMaxY = Vector3.Distance(cam.Position, new Vector3(_minX, _maxY, _zValues[0, length1 - 1]));
                float dMaxXMaxY = Vector3.Distance(cam.Position, new Vector3(_maxX, _maxY, _zValues[length0 - 1, length1 - 1]));
                float dMaxXMinY = Vector3.Distance(cam.Position, new Vector3(_maxX, _minY, _zValues[length0 - 1, 0]));

                // Ties go to the first branch that matches, in the order MinXMinY, MinXMaxY,
                // MaxXMaxY, MaxXMinY.
                if (dMinXMinY >= dMinXMaxY && dMinXMinY >= dMaxXMaxY && dMinXMinY >= dMaxXMinY)
                {
                    device.Indices = _indexBufferFromMinXMinY;
                }
                else if (dMinXMaxY >= dMinXMinY && dMinXMaxY >= dMaxXMaxY && dMinXMaxY >= dMaxXMinY)
                {
                    device.Indices = _indexBufferFromMinXMaxY;
                }
                else if (dMaxXMaxY >= dMinXMinY && dMaxXMaxY >= dMinXMaxY && dMaxXMaxY >= dMaxXMinY)
                {
                    device.Indices = _indexBufferFromMaxXMaxY;
                }
                else if (dMaxXMinY >= dMinXMinY && dMaxXMinY >= dMinXMaxY && dMaxXMinY >= dMaxXMaxY)
                {
                    device.Indices = _indexBufferFromMaxXMinY;
                }
                // Draws every vertex and two triangles per cell; a 3 by 2 grid draws 6 vertices
                // and 4 triangles.
                device.DrawIndexedPrimitives( PrimitiveType.TriangleList, 0, 0, length0 * length1, 0, (length0 - 1) * (length1 - 1) * 2);
                // Unbinding the index buffer, and the texture below, stops the next graph drawn on
                // this device from inheriting them.
                device.Indices = null;
            }
            // reset texture
            device.SetTexture(0, null);
        }
        /// <summary>
        /// Reports the scaled rectangle, with both Z bounds set to ConstantZ even when a Z grid is
        /// present; it returns true on every call.
        /// </summary>
        public override bool DataBounds(out double dMinX, out double  dMinY, out double  dMinZ,
            out double dMaxX, out double  dMaxY, out double  dMaxZ)
        {
            // At this point we can safeley scale the data but don't actually use the PointData Values.
            dMinX = _minX * _scaleX + _offsetX;
            dMinY = _minY * _scaleY + _offsetY;
            dMinZ = _constantZ * _scaleZ + _offsetZ;

            dMaxX = _maxX * _scaleX + _offsetX;
            dMaxY = _maxY * _scaleY + _offsetY;
            dMaxZ = _constantZ * _scaleZ + _offsetZ;
            return true;
        }

        /// <summary>
        /// Writes the image as one record: a set of fields, the rectangle's four corners projected
        /// to screen, and the bitmap.
        /// </summary>
        public override void Export(IGraphicsStream exporter)
        {
			// Nothing is exported without an exporter.
			if (exporter == null)
            {
                return;
            }
            // Each declared field gets a placeholder value in the same order, so dataValues stays
            // aligned with the fields passed to Image.
            ArrayList dataValues = new ArrayList(5);
            exporter.NewField("ID", typeof (int), 0);
            dataValues.Add(0);
            exporter.NewField("X", typeof(double), 0);
            dataValues.Add(0.0);
            exporter.NewField("Y", typeof(double), 0);
            dataValues.Add(0.0);
            // A Z field is declared only when the graph has a Z data member, which gives either
            // three or four fields.
            if (DataMemberZ >= 0)
            {
                exporter.NewField("Z", typeof (double), 0);
                dataValues.Add(0.0);
            }

            // Fields must all be declared before Start, and the image is written between Start and
            // Finish.
            exporter.Start();

            exporter.PenWidth = 1;
            // The viewport and world-view-projection matrix turn the scaled data corners into
            // pixel positions.
            Viewport vp = this.Display.Camera.Viewport;
            RectangleF aRect = new RectangleF(Display.GraphArea.X,
                Display.GraphArea.Y, Display.GraphArea.Width, Display.GraphArea.Height);
            Vector3 vIn = new Vector3();
            GSPoint g0 = new GSPoint();
            GSPoint g1 = new GSPoint();
            GSPoint g2 = new GSPoint();
            GSPoint g3 = new GSPoint();
            Matrix mWorldViewProjection = this.Display.WorldViewProjection;
            // Same scaled rectangle and flat Z as the flat vertex buffer, so the corners are
            // exported in the same counterclockwise order starting at (minX, minY).
            float minX = _minX * _scaleX + _offsetX;
            float minY = _minY * _scaleY + _offsetY;
            float maxX = _maxX * _scaleX + _offsetX;
            float maxY = _maxY * _scaleY + _offsetY;
            float z = _constantZ * _scaleZ + _offsetZ;
            vIn.X = minX;
            vIn.Y = minY;
            vIn.Z = z;
            // Vector3.Project yields viewport coordinates whose Y grows downward.
            vIn = Vector3.Project(vIn, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, mWorldViewProjection);
            g0.X = vIn.X;
            // Y is flipped against the graph area height, so for a height of 400 a projected Y of
            // 100 becomes 300.
            g0.Y = (aRect.Height - vIn.Y);
            vIn.X = maxX;
            vIn.Y = minY;
            vIn.Z = z;
            vIn = Vector3.Project(vIn, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, mWorldViewProjection);
            g1.X = vIn.X;
            g1.Y = (aRect.Height - vIn.Y);
            vIn.X = maxX;
            vIn.Y = maxY;
            vIn.Z = z;
            vIn = Vector3.Project(vIn, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, mWorldViewProjection);
            g2.X = vIn.X;
            g2.Y = (aRect.Height - vIn.Y);
            vIn.X = minX;
            vIn.Y = maxY;
            vIn.Z = z;
            vIn = Vector3.Project(vIn, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, mWorldViewProjection);
            g3.X = vIn.X;
            g3.Y = (aRect.Height - vIn.Y);
            // The stored bitmap is passed as it is, without the key colour or alpha applied to the
            // texture.
            exporter.Image(g0, g1, g2, g3, _textureBitmap, dataValues);
            exporter.Finish();
        }

    }
}
