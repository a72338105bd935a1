using SlimDX;

namespace Graphing
{
	/// <summary>
	/// The part of world space a camera sees, as a box in clip space (x, y from -1 to 1, depth 0 to
	/// 1, or a smaller box such as a selection rectangle). Points holds its eight corners in world
	/// space, in FrustumPoints order; Refresh recomputes them after the camera moves.
	/// </summary>
	public class Frustum
	{
		private Camera3D _camera;
		private Vector3 _clipMin;
		private Vector3 _clipMax;
		private Matrix _viewProjection;
		private Vector3[] _points = new Vector3[8];

		public Frustum(Camera3D camera) : this(new Vector3(-1, -1, 0), new Vector3(1, 1, 1), camera) { }

		public Frustum(Vector3 clipMin, Vector3 clipMax, Camera3D camera)
		{
			_camera = camera;
			_clipMin = clipMin;
			_clipMax = clipMax;
			Refresh();
		}

		public Vector3[] Points { get { return _points; } }

		public void Refresh()
		{
			_viewProjection = _camera.View * _camera.Projection;
			Matrix inverse = Matrix.Invert(_viewProjection);
			for (int i = 0; i < 8; i++)
			{
				// FrustumPoints: bit 0 right, bit 1 top, bit 2 far.
				Vector3 clip = new Vector3((i & 1) == 0 ? _clipMin.X : _clipMax.X,
					(i & 2) == 0 ? _clipMin.Y : _clipMax.Y, (i & 4) == 0 ? _clipMin.Z : _clipMax.Z);
				_points[i] = Vector3.TransformCoordinate(clip, inverse);
			}
		}

		public bool ContainsPoint(float x, float y, float z)
		{
			Vector3 clip = Vector3.TransformCoordinate(new Vector3(x, y, z), _viewProjection);
			return clip.X >= _clipMin.X && clip.X <= _clipMax.X && clip.Y >= _clipMin.Y && clip.Y <= _clipMax.Y
				&& clip.Z >= _clipMin.Z && clip.Z <= _clipMax.Z;
		}
	}
}
