using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace Graphing
{
	/// <summary>
	/// Holds the view parameters and the Viewport, View and Projection values exposed to the 3D
	/// renderer.
	/// </summary>
	public class Camera
	{
        /// <summary>
        /// The a value to multiply the z axis of the vertex by if you want to stretch in the z.
        /// The recommended value is 1.0.
        /// </summary>
        public float Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        /// <summary>
        /// The field of view.
        /// The recommended value is Utility.DegreeToRadian(45.0f)
        /// </summary>
        public float FieldOfView
        {
            get { return _fieldOfView; }
            set { _fieldOfView = value; }
        }

        /// <summary>
        /// The width of the view port.
        /// </summary>
        public float ViewportWidth
        {
            get { return _viewWidth; }
            set
            {
                // Aspect ratio is recomputed from both dimensions; while the height is still zero
                // the division yields Infinity or NaN, so both sizes should be set before the
                // ratio is used.
                _viewWidth = value;
                // The integer cast truncates, so 640.9 becomes a viewport width of 640.
                _viewport.Width = (int)value;
                _aspectRatio = _viewWidth / _viewHeight;
            }
        }

        public float DataViewWidth
        {
            get { return _dataViewWidth; }
            set { _dataViewWidth = value; }
        }

        public float DataViewHeight
        {
            get { return _dataViewHeight; }
            set { _dataViewHeight = value; }
        }
      

        /// <summary>
        /// The height of the view port.
        /// </summary>
        public float ViewportHeight
        {
            get { return _viewHeight; }
            set
            {
                // Same recomputation as the width setter; setting the height to zero makes the
                // ratio Infinity, or NaN if the width is also zero.
                _viewHeight = value;
                _viewport.Height = (int)value;
                _aspectRatio = _viewWidth / _viewHeight;
            }
        }

        /// <summary>
        /// The distortion in the width of the aspect ratio.
        /// The recommended value is 1.0.
        /// </summary>
        public float AspectRatioDistortionWidth
        {
            get { return _aspectRatioDistortionX; }
            set { _aspectRatioDistortionX = value; }
        }

        /// <summary>
        /// The distortion in the height of the aspect ratio.
        /// The recommended value is 1.0.
        /// </summary>
        public float AspectRatioDistortionHeight
        {
            get { return _aspectRatioDistortionY; }
            set { _aspectRatioDistortionY = value; }
        }

        /// <summary>
        /// The near plane -- should be a negative number.
        /// </summary>
        public float NearPlane
        {
            get { return _nearPlane; }
            set { _nearPlane = value; }
        }

        /// <summary>
        /// The far plane -- should be a positive number.
        /// </summary>
        public float FarPlane
        {
            get { return _farPlane; }
            set { _farPlane = value; }
        }
        
		public Vector3 _cameraPosition;
		public Vector3 _cameraTarget;
		public Vector3 _cameraUpVector;

        public Vector3 Target
        {
            get { return _cameraTarget; }
            set { _cameraTarget = value; }
        }

        public Vector3 Position
        {
            get { return _cameraPosition; }
            set { _cameraPosition = value; }
        }

        public Vector3 Up
        {
            get { return _cameraUpVector; }
            set { _cameraUpVector = value; }
        }

        public SlimDX.Direct3D9.Viewport Viewport
        {
            get { return _viewport; }
        }

        public SlimDX.Matrix Projection
        {
            get { return _projection; }
        }

        public SlimDX.Matrix View
        {
            get { return _view; }
        }

        /// <summary>
        /// NaN marks that no override has been given; NaN never compares equal, so test these with
        /// double.IsNaN.
        /// </summary>
        protected double _farPlaneOveride = Double.NaN;
        protected double _nearPlaneOveride = Double.NaN;

        /// <summary>
        /// The "radius" is a composite scale which typically scales the the Z axis.
        /// </summary>
        protected float _radius = 1.0f;

		/// <summary>
		/// A value used to "stretch" the x-axis so that the aspect ratio parameter
		/// can be defaulted to "1.0"
		/// </summary>
		protected float _aspectRatioDistortionX = 1.0f;

		/// <summary>
		/// A value used to "stretch" the y-axis so that the aspect ratio parameter
		/// can be defaulted to "1.0"
		/// </summary>
		protected float _aspectRatioDistortionY = 1.0f;

		
        protected float _nearPlane;
        protected float _farPlane;

        protected float _fieldOfView;
		protected float _aspectRatio;

		protected float _viewWidth;
        protected float _viewHeight;

        protected float _viewStartX;
        protected float _viewStartY;

        protected float _dataViewWidth;
        protected float _dataViewHeight;

		/// <summary>
		/// Public fields; the Projection and View properties return copies of these matrices, so
		/// changes must go through the fields.
		/// </summary>
		public Matrix _projection = new Matrix();
		public Matrix _view;

		protected SlimDX.Direct3D9.Viewport _viewport = new SlimDX.Direct3D9.Viewport();

		public Camera()
        {
            _fieldOfView = (float)Utility.DegreeToRadian(45.0f);
            _aspectRatio = 1.0f;

            // Defaults are symmetric around zero, with the near plane negative and the far plane
            // positive, as the property comments require.
            _nearPlane = -100000.0f;
            _farPlane = 100000.0f;

			_aspectRatioDistortionX = 1.0f;
            _aspectRatioDistortionY = 1.0f;

            _viewport.X = 0;
            _viewport.Y = 0;

            // Both sizes are still zero here, so the viewport starts empty until ViewportWidth and
            // ViewportHeight are set.
            _viewport.Width = (int)_viewWidth;
            _viewport.Height = (int)_viewHeight;

            // 0 to 1 is the standard Direct3D depth range for a viewport.
            _viewport.MinZ = 0.0f;
            _viewport.MaxZ = 1.0f;

            _viewStartX = 0.0f;
            _viewStartY = 0.0f;
        }

		public void GetPosition(out float x, out float y, out float z)
		{
			x = _cameraPosition.X;
			y = _cameraPosition.Y;
			z = _cameraPosition.Z;
		}

		public void SetPosition(float x, float y, float z)
		{
			_cameraPosition = new Vector3(x, y, z);
		}

		public void GetTarget(out float x, out float y, out float z)
		{
			x = _cameraTarget.X;
			y = _cameraTarget.Y;
			z = _cameraTarget.Z;
		}

		public void SetTarget(float x, float y, float z)
		{
			_cameraTarget = new Vector3(x, y, z);
		}

		public void GetUp(out float x, out float y, out float z)
		{
			x = _cameraUpVector.X;
			y = _cameraUpVector.Y;
			z = _cameraUpVector.Z;
		}

		public void SetUp(float x, float y, float z)
		{
			_cameraUpVector = new Vector3(x, y, z);
		}
		
		/// <summary>
		/// The saved text is the semicolon-separated ToString output; it does not include position,
		/// target, up or viewport size.
		/// </summary>
		public string SaveState()
		{
			return ToString();
		}

		public void LoadState( string state ) 
		{
			//Format "CAMERA;_fieldOfView;_aspectRatio;_nearPlane;_farPlane;_aspectRatioDistortionX;_aspectRatioDistortionY"
			string[] lines = state.Split('\n');
			foreach ( string line in lines )
			{
			}
		}

        public override string ToString()
        {
            // Values are formatted with the current culture, so the decimal separator depends on
            // locale.
            return string.Format( "CAMERA;{0};{1};{2};{3};{4};{5}",
                _fieldOfView, _aspectRatio, _nearPlane, _farPlane, _aspectRatioDistortionX, _aspectRatioDistortionY);
		}
	}
}
