using System;
using System.ComponentModel;
using Galrono.Core;
using SlimDX.Direct3D9;
using System.Drawing;

using SlimDX;
using Galrono.Graph.PointData;
using Galrono.GraphicsStream;

namespace Graphing
{
	/// <summary>
	/// This graph plots an image onto a 2D or 3D plane.
	/// </summary>
	public class GraphDialog : Graph
	{
        #region Properties
        private Bitmap _textureBitmap = null;
        #region TextureBitmap: the texture bitmap
        [Bindable(true), Category("Image Graph"), Description("Texture")]
        public Bitmap TextureBitmap
        {
            get { return _textureBitmap; }
            set
            {
                if( this._textureBitmap != value && this._texture != null )
                {
                    this._texture.Dispose();
                    this._texture = null;
                }
                this._textureBitmap = value; this.Changed = true;
            }
        }
        #endregion

        #region MinX: the minimum X
        private float _minX = 0.0f;
        [Bindable( true ), Category( "Image Graph" ), Description( "MinX" )]
        public float MinX
        {
            get { return this._minX; }
            set { this._minX = value; this.Changed = true; }
        }
        #endregion

        #region MinY: the minimum Y
        private float _minY = 0.0f;
        [Bindable( true ), Category( "Image Graph" ), Description( "MinY" )]
        public float MinY
        {
            get { return this._minY; }
            set { this._minY = value; this.Changed = true; }
        }
        #endregion

        #region MaxX: the max X
        private float _maxX = 100.0f;
        [Bindable( true ), Category( "Image Graph" ), Description( "MaxX" )]
        public float MaxX
        {
            get { return this._maxX; }
            set { this._maxX = value; this.Changed = true; }
        }
        #endregion

        #region MaxY: the Max Y
        private float _maxY = 100.0f;
        [Bindable( true ), Category( "Image Graph" ), Description( "MaxY" )]
        public float MaxY
        {
            get { return this._maxY; }
            set { this._maxY = value; this.Changed = true; }
        }
        #endregion

        #region ConstantZ: the viewing depth when 3D
        private float _constantZ = -10.0F;
        [Bindable( true ), Category( "Image Graph" ), Description( "ConstantZ" )]
        public float ConstantZ
        {
            get { return this._constantZ; }
            set { this._constantZ = value; this.Changed = true; }
        }
        #endregion
        #endregion
		protected Texture _texture = null;
		public GraphDialog()
			: base()
        {
			this.Selectable = false;
            // The user property names given here must match the switch labels in
            // UserProperties_GetValue and UserProperties_SetValue exactly.
            this._userProperties.Properties.Add( new PropertySpec( "Min X", typeof( Single ), "Image", "", this.MinX ) );
            this._userProperties.Properties.Add( new PropertySpec( "Min Y", typeof( Single ), "Image", "", this.MinY ) );
            this._userProperties.Properties.Add( new PropertySpec( "Max X", typeof( Single ), "Image", "", this.MaxX ) );
            this._userProperties.Properties.Add( new PropertySpec( "Max Y", typeof( Single ), "Image", "", this.MaxY ) );
            this._userProperties.Properties.Add( new PropertySpec( "Constant Z", typeof( Single ), "Image", "", this.ConstantZ ) );
            this._userProperties.Properties.Add( new PropertySpec( "Image", typeof( Bitmap ), "Image", "", this.TextureBitmap ) );
			_userName = "Dialog";
        } // public GraphDialog

        protected override void UserProperties_GetValue( object sender, PropertySpecEventArgs e )
        {
            switch ( e.Property.Name )
            {
				case "Min X": e.Value = this.MinX; break;
				case "Min Y": e.Value = this.MinY; break;
				case "Max X": e.Value = this.MaxX; break;
				case "Max Y": e.Value = this.MaxY; break;
				case "Constant Z": e.Value = this.ConstantZ;break;
				case "Image": e.Value = this.TextureBitmap; break;
            } // switch
            base.UserProperties_GetValue( sender, e );
        } // UserProperties_GetValue
        protected override void UserProperties_SetValue( object sender, PropertySpecEventArgs e )
        {
            switch ( e.Property.Name )
            {
				// An unboxing cast needs the boxed value to be a float exactly. A double or an int
				// would throw.
				case "Min X": this.MinX = (float)e.Value; break;
				case "Min Y": this.MinY = (float)e.Value; break;
				case "Max X": this.MaxX = (float)e.Value; break;
				case "Max Y": this.MaxY = (float)e.Value; break;
				case "Constant Z": this.ConstantZ = (float)e.Value; break;
				case "Image": this.TextureBitmap = (Bitmap)e.Value;break;
            } // switch
            base.UserProperties_SetValue( sender, e );
        } // UserProperties_SetValue
		#region texture loading helpers
		/// <summary>
		/// Uploads the bitmap once. It converts the bitmap to BMP in memory so Direct3D can read
		/// it. Setting TextureBitmap releases the existing texture so the new image is uploaded. A failure is only
		/// reported through the return value, which the caller ignores, and the texture then stays
		/// null.
		/// </summary>
		private bool LoadTextures( Device device )
		{
			bool bOK = true;
			try
			{
				if( _texture == null
				&&  _textureBitmap != null )
				{
					System.IO.MemoryStream stream = new System.IO.MemoryStream();
						_textureBitmap.Save( stream, global::System.Drawing.Imaging.ImageFormat.Bmp ); stream.Position = 0;
						_texture = Texture.FromStream( device, stream, Usage.None, Pool.Managed  );
				}
			}
			catch {  bOK = false; }
			return bOK;
		} // . LoadTextures
		#endregion
		#region Vertex Buffer creation
		protected override void OnCreateMainVertexBuffer( Object sender, EventArgs e )
		{
			var vertexBuffer = (VertexBuffer) sender;

			// if our vertex buffer is null, we create a new one
			if( vertexBuffer == null )
			{
				if( _vertexBufferMain != null )
				{
					_vertexBufferMain.Dispose();
					_vertexBufferMain = null;
				}

				// The quad always has four vertices, so the buffer is only created when none was
				// passed in, and never resized.
				_vertexBufferMain = new VertexBuffer
				(
					_graphDisplay.DrawArgs._device,
                    Utility.SizeOf( typeof(PositionTextured), 4 ),
					Usage.Dynamic,
					VertexFormat.Position | VertexFormat.Texture1,
					Pool.Default
				);
				this.OnCreateMainVertexBuffer( _vertexBufferMain, null );
				return;
			} // if vertexBuffer null or resize required
			// Now fill the vertexBuffer with the correct data.

			// lock the vertex buffer to get a stream ready for writing
			var verticesWriter = vertexBuffer.Lock
			(
				0, // offset in bytes from start of buffer
				Utility.SizeOf( typeof(PositionTextured), 4 ), // refers to the amount of buffer we will lock.
				LockFlags.Discard // Discard means that we don't care about the old data; we're going to overwrite it.
			); // . LockFlags

			try
			{
				int vertexcount = 0;
                PositionTextured pc = new PositionTextured();

				ClearCacheDataBounds();

                pc.X = (float)this._minX;
                pc.Y = (float)this._minY;
                pc.Z = (float)this._constantZ;
                // V runs from 1 at MinY to 0 at MaxY. This flips the image so its top row sits at
                // MaxY.
                pc.Tu = 0.0f;
                pc.Tv = 1.0f;
                verticesWriter.Write<PositionTextured>( pc ); ++vertexcount;

                pc.X = (float)this._maxX;
                pc.Y = (float)this._minY;
                pc.Z = (float)this._constantZ;
                pc.Tu = 1.0f;
                pc.Tv = 1.0f;
                verticesWriter.Write<PositionTextured>( pc ); ++vertexcount;

                pc.X = (float)this._maxX;
                pc.Y = (float)this._maxY;
                pc.Z = (float)this._constantZ;
                pc.Tu = 1.0f;
                pc.Tv = 0.0f;
                verticesWriter.Write<PositionTextured>( pc ); ++vertexcount;

                pc.X = (float)this._minX;
                pc.Y = (float)this._maxY;
                pc.Z = (float)this._constantZ;
                pc.Tu = 0.0f;
                pc.Tv = 0.0f;
                verticesWriter.Write<PositionTextured>( pc ); ++vertexcount;
				
			}
			finally
			{
				//done writing, so unlock the buffer
				vertexBuffer.Unlock();
			} // . finally

			//load textures so they are already on the Graphics adapeter. This is to speed up rendering later
			LoadTextures( _graphDisplay.DrawArgs._device );
		} // . OnCreateMainVertexBuffer
		protected override void OnCreateSelectionVertexBuffer( Object sender, EventArgs e )
		{
			// no selection
		} // . OnCreateSelectionVertexBuffer
		#endregion
        public override void Render( DrawArgs drawArgs )
        {
            Device device = drawArgs._device;

            device.SetTexture( 0, _texture );

            // load up the stream source into the device
            device.VertexFormat = VertexFormat.Position | VertexFormat.Texture1;
            device.SetStreamSource(
                0,
                this._vertexBufferMain,
                0,
                D3DX.GetFVFVertexSize( device.VertexFormat )
            );

            // render
            // Since our vertex buffer has all the vertices in sequential order, we can use DrawPrimitives.
            // There is also DrawIndexedPrimitives which allows us to specify an index, and we could reposition
            // our geometry without changing our vertex buffer.
            device.DrawPrimitives( PrimitiveType.TriangleFan, 0, 2 );

            // don't use the texture anymore
            device.SetTexture( 0, null );
        } // Render
        public override bool DataBounds( out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ )
        {
            dMinX = this._minX;
            dMinY = this._minY;
            dMinZ = this._constantZ;
            dMaxX = this._maxX;
            dMaxY = this._maxY;
            dMaxZ = this._constantZ;

            return true;
        } // DataBounds
	} // class GraphDialog
}
