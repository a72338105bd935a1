/*
 * Holds a camera's position, target and up vector and turns them into Direct3D view and projection
 * matrices, in either perspective or orthographic mode. Setters, rotations and the box zoom change
 * the vectors and then call ProcessChanges, which flags the camera as 2D or 3D and raises
 * On2D3DChanged when that flag flips. Move and the factor zoom change the vectors without that
 * check. Refresh must run afterwards to rebuild both matrices and the frustum, and it raises
 * OnChanged only when a matrix differs from the stored one.
 */
using System;
using SlimDX.Direct3D9;
using SlimDX;

namespace Graphing
{
  public class Camera3D: Camera
  {
		public event EventHandler<EventArgs> On2D3DChanged;
		public event EventHandler<EventArgs> OnChanged;
  
    private Frustum _frustum;
    private bool _bUsePersepectiveCamera;
    private bool _bIs3D;
		public bool Is3D
		{
			get { return _bIs3D; }
		}

		public bool PerspectiveCamera
		{
			get { return _bUsePersepectiveCamera; }
			set { _bUsePersepectiveCamera = value; }
		}

    public Camera3D()
    {
			_bUsePersepectiveCamera = false;
			// The frustum is given this camera and is refreshed at the end of each Refresh, after
			// the new matrices are stored.
			_frustum = new Frustum(this);
    }

    public void SetCamera(Vector3 vPosition, Vector3 vTarget)
    {
			_cameraPosition = vPosition;
			_cameraTarget = vTarget;
			// Up is reset to +Y, dropping any roll from earlier rotations, so equal X and Y in
			// position and target make ProcessChanges report 2D.
			_cameraUpVector = new Vector3(0, 1, 0);
			ProcessChanges();
    }

		#region 3D stuff
		private void SetIs3D(bool is3D)
		{
			// Only a real change of mode raises On2D3DChanged, so repeated calls with the same
			// value stay silent.
			if (is3D != this._bIs3D)
			{
				this._bIs3D = is3D;
				if (On2D3DChanged != null)
					On2D3DChanged(this, EventArgs.Empty);
			}
		}

		public void ProcessChanges()
		{
			// Exact float equality: position (5,5,10), target (5,5,0) and up Y of 1, looking
			// straight along Z, counts as 2D; any X or Y offset, or up Y not exactly 1, counts as
			// 3D.
			if ((_cameraPosition.X == _cameraTarget.X) && (_cameraPosition.Y == _cameraTarget.Y) && (_cameraUpVector.Y == 1))
			{
				this.SetIs3D(false);
				return;
			}
			else
			{
				this.SetIs3D(true);
				return;
			}
		}

			/// <summary>
    /// Relative rotation implies that Posy, Upy, and Posx will be thought
    /// of as rotationed with respect to the position and target vectors.
    /// </summary>
    /// <param name="turnDeg"></param>
    /// <param name="pitchDeg"></param>
    public void RotateRelative(float turnDeg, float pitchDeg)
    {
      // The offset from the target is rotated, so the target stays fixed and the distance to it is
      // kept.
      Vector3 relativePosition = _cameraPosition - _cameraTarget; //Position relative to target

      Vector3 lookVector = Vector3.Normalize(relativePosition);

      Vector3 sideVector = Vector3.Cross(_cameraUpVector, lookVector);
      
      sideVector.Normalize();

      // Look cross side gives an up vector at right angles to both, used as the turn axis.
      Vector3 rotatedUpVector = Vector3.Cross(lookVector, sideVector);

      Matrix rotation = Matrix.RotationAxis(sideVector, Utility.DegreeToRadian(pitchDeg));
      // Direct3D uses row vectors, so in this product the pitch about the side axis is applied
      // first and the turn about the rotated up axis second.
      rotation *= Matrix.RotationAxis(rotatedUpVector, Utility.DegreeToRadian(turnDeg));

      relativePosition = Vector3.TransformCoordinate(relativePosition, rotation);
      // The up vector is not rotated directly; SetUpVector chooses to snap it, flip it or keep it.
      _cameraUpVector = SetUpVector(lookVector, sideVector, rotatedUpVector, rotation);

      _cameraPosition = Vector3.Add(_cameraTarget, relativePosition);

      ProcessChanges();
    }
   
    public void RotateAbsolute(float turnDeg, float pitchDeg, float rotationAboutPosDeg)
    {
      // Ignores the current position: starts from an offset of _radius along +Z, pitches about
      // world X, then turns about world Y. With radius 10, turn 90 and pitch 0, the offset becomes
      // (10,0,0).
      Vector3 rotatedVector = new Vector3(0, 0, _radius);
      Matrix rotation;

      //Create the 2 axis for rotation, Y and X
      Vector3 upVector = new Vector3(0, 1, 0);
      Vector3 rightVector = new Vector3(1, 0, 0);

      //Find the rotation matrix
      rotation = Matrix.RotationAxis(rightVector, Utility.DegreeToRadian(pitchDeg));
      rotation *= Matrix.RotationAxis(upVector, Utility.DegreeToRadian(turnDeg));

      _cameraUpVector = Vector3.TransformCoordinate(upVector, rotation);
      
      rotatedVector = Vector3.TransformCoordinate(rotatedVector, rotation);

      // Additional rotation desired on the target's Y axis
      Matrix rotationAboutPos = Matrix.RotationAxis(_cameraUpVector, Utility.DegreeToRadian(rotationAboutPosDeg));

      rotatedVector = Vector3.TransformCoordinate(rotatedVector, rotationAboutPos);
      
      _cameraPosition = Vector3.Add(_cameraTarget, rotatedVector);

      ProcessChanges();
    }

    /// <summary>
    /// vAxis acts as a pivot point. The translation row of Translation times the rotation is the
    /// offset rotated by yaw X, pitch Y and roll Z, and that is added back to the pivot.
    /// </summary>
    public static Vector3 RotateAroundAxis(Vector3 vAxis, Vector3 vPosition, Vector3 vRotation)
    {
      Vector3 vTranslated;
      Matrix transform = Matrix.Identity;

      vTranslated = Vector3.Subtract(vPosition, vAxis);
      transform = Matrix.Multiply(transform, Matrix.Translation(vTranslated));
      transform = Matrix.Multiply(transform, Matrix.RotationYawPitchRoll(vRotation.X, vRotation.Y, vRotation.Z));

      return new Vector3(vAxis.X + transform.M41, vAxis.Y + transform.M42, vAxis.Z + transform.M43);
    }

    /// <summary>
    /// Only works in the manner expected if no 3D rotation of the camera has occured.
    /// "sets" the camera up.
    /// </summary>
    /// <param name="vLook"></param>
    /// <param name="vRight"></param>
    /// <param name="vUp"></param>
    /// <param name="transform"></param>
    /// <returns></returns>
    private Vector3 SetUpVector(Vector3 vLook, Vector3 vRight, Vector3 vUp, Matrix transform)
    {
      Vector3 vTransformedResult;
      // Rotated look cross rotated side gives the candidate up. Within .99 of a world axis it
      // snaps to that axis, with X checked before Y and Z. A candidate of (0,0.995,0.1) gives
      // (0,1,0).
      Vector3 vLookRotated = Vector3.TransformCoordinate(vLook, transform);
      Vector3 vRightRotated = Vector3.TransformCoordinate(vRight, transform);
      Vector3 vNewLook = Vector3.Normalize(Vector3.Cross(vLookRotated, vRightRotated));
      
      if (vNewLook.X > .99f)
      {
        vTransformedResult = new Vector3(1, 0, 0);
      }
      else if (vNewLook.X < -.99f)
      {
        vTransformedResult = new Vector3(-1, 0, 0);
      }
      else if (vNewLook.Y > .99f)
      {
        vTransformedResult = new Vector3(0, 1, 0);
      }
      else if (vNewLook.Y < -.99f)
      {
        vTransformedResult = new Vector3(0, -1, 0);
      }
      else if (vNewLook.Z > .99f)
      {
        vTransformedResult = new Vector3(0, 0, 1);
      }
      else if (vNewLook.Z < -.99f)
      {
        vTransformedResult = new Vector3(0, 0, -1);
      }
      else if ((Math.Sign(vUp.X) != Math.Sign(vNewLook.X)) && (Math.Abs(_cameraUpVector.X) > .99f))
      {
        vTransformedResult = (_cameraUpVector * -1.0f);
      }
      else if ((Math.Sign(vUp.Y) != Math.Sign(vNewLook.Y)) && (Math.Abs(_cameraUpVector.Y) > .99f))
      {
        vTransformedResult = (_cameraUpVector * -1.0f);
      }
      else if ((Math.Sign(vUp.Z) != Math.Sign(vNewLook.Z)) && (Math.Abs(_cameraUpVector.Z) > .99f))
      {
        vTransformedResult = (_cameraUpVector * -1.0f);
      }
      else
      {
        vTransformedResult = _cameraUpVector;
      }

      return vTransformedResult;
    }

		private float _moveSpeed = 1.0f;

		public void Move(float forwardZ, float upY, float strafeX)
		{
			// Forward motion moves only the position, so it changes the distance to the target;
			// strafe and vertical motion move both points and keep the direction.
			Vector3 viewVector = Vector3.Normalize(_cameraTarget - _cameraPosition);

			this._cameraPosition += viewVector * forwardZ * _moveSpeed;

			// View cross up gives the side axis, and a positive strafeX subtracts it.
			Vector3 sideVector = Vector3.Cross(viewVector, _cameraUpVector);

			sideVector.Normalize();

			_cameraPosition -= sideVector * strafeX * _moveSpeed;
			_cameraTarget -= sideVector * strafeX * _moveSpeed;

			Vector3 upVector = _cameraUpVector;

			_cameraPosition += upVector * upY * _moveSpeed;
			_cameraTarget += upVector * upY * _moveSpeed;
		}

		public void MoveCamera(float forward)
		{
			Move(forward, 0, 0);
		}

		public void SlideCamera(float h, float v)
		{
			Move(0, v, h);
		}

    /// <summary>
    /// Sets the origin for the 2D - not 3D is supported.
    /// </summary>
    /// <param name="originX"></param>
    /// <param name="originY"></param>
    public void SetOrigin(float originX, float originY)
    {
      Vector3 position, target;
      position = new Vector3();
      target = new Vector3();

      // Centres position and target on a view-sized box whose corner is the origin, keeping both Z
      // values: origin (0,0) with a 100 by 50 view gives (50,25).
      position.X = originX + _dataViewWidth / 2.0f;
      position.Y = originY + _dataViewHeight / 2.0f;
      position.Z = _cameraPosition.Z;
      
      target.X = originX + _dataViewWidth / 2.0f;
      target.Y = originY + _dataViewHeight / 2.0f;
      target.Z = _cameraTarget.Z;

      SetCamera(position, target);
      ProcessChanges();
    }

		public void ZoomCamera(float dDataCenterX, float dDataCenterY, float dDataCenterZ, float dDataWidth, float dDataHeight, float nearPlane, float farPlane)
		{
			Vector3 position, target;
			position = new Vector3();
			target = new Vector3();

			// A zero size becomes 1, so the camera is not placed on its target and the
			// orthographic box has non-zero width.
			if ( dDataWidth == 0 )
				dDataWidth = 1;
			if ( dDataHeight == 0 )
				dDataHeight = 1;


			if ( _bUsePersepectiveCamera )
			{
				position.X = (float)dDataCenterX;
				position.Y = (float)(dDataCenterY);
				// The perspective camera sits at Z equal to minus the width, whatever the centre's
				// Z.
				position.Z = (float)(-dDataWidth);

				target.X = dDataCenterX;
				target.Y = dDataCenterY;
				target.Z = dDataCenterZ;
			}
			else
			{
				// Orthographic mode stores the view size and resets zoom distortion, then places
				// the camera the width in front of the centre.
				_dataViewWidth = dDataWidth;
				_dataViewHeight = dDataHeight;

				_aspectRatioDistortionX = 1;
				_aspectRatioDistortionY = 1;

				position.X = dDataCenterX;
				position.Y = dDataCenterY;
				position.Z = dDataCenterZ + dDataWidth;

				target.X = dDataCenterX;
				target.Y = dDataCenterY;
				target.Z = dDataCenterZ;
			}

      // RotateAbsolute later uses _radius as its distance from the target.
      _radius = dDataWidth;
			_nearPlane = nearPlane;
			_farPlane = farPlane;

      SetCamera(position, target);
      ProcessChanges();

      if (_bIs3D == true)
        System.Windows.Forms.MessageBox.Show("Should be NOT 3D");
		}

		/// <summary>
		/// here we zoom in and out.
		/// </summary>
		/// <param name="factor">1 &lt; factor = in; 1 &gt; factor = out</param>
		/// <param name="centerX">x of the point zoomed about</param>
		/// <param name="centerY">y of the point zoomed about</param>
		public void ZoomCamera(float factor, float centerX, float centerY)
		{
			if ( _bUsePersepectiveCamera )
			{
				// Moves a tenth of the current distance: with distance 50, a factor of 2 calls
				// Move(5) toward the target and 0.5 calls Move(-5) away.
				float distance = Utility.Length(Vector3.Subtract(this._cameraPosition, this._cameraTarget));

				if ( factor < 1 )
				{
					//Zoom out
					distance = -distance / 10.0f;
				}
				else
				{
					//Zoom in
					distance = distance / 10.0f;
				}

				Move(distance, 0, 0);
			}
			else
			{
				// Scales the visible box by 1/factor and, in 2D, shifts the camera so the zoom
				// point keeps its screen spot: camera X 0, centerX 10 and factor 2 give camera X
				// 5.
				float newCenterX = (((float)centerX) - _cameraPosition.X) / factor;
				float newCenterY = (((float)centerY) - _cameraPosition.Y) / factor;

				_aspectRatioDistortionX /= factor;
				_aspectRatioDistortionY /= factor;

				if (false == _bIs3D)
				{
					this._cameraPosition.X = centerX - newCenterX;
					this._cameraPosition.Y = centerY - newCenterY;

					this._cameraTarget.X = centerX - newCenterX;
					this._cameraTarget.Y = centerY - newCenterY;
				}
			}
		}

		public void Refresh()
		{
			Matrix projection;
			bool bViewChanged = false;

			if (_bUsePersepectiveCamera)
			{
				// Near plane is the distance to the target minus 1, and far is its negative.
				_nearPlane = Utility.Length(Vector3.Subtract(_cameraPosition, _cameraTarget)) - 1;
				_farPlane = -_nearPlane;

				float aspectRatio = (float)_aspectRatio * (_aspectRatioDistortionY / _aspectRatioDistortionX);

				projection = Matrix.PerspectiveFovLH(
					(float)_fieldOfView,
					aspectRatio,
					(float)_nearPlane,
					(float)_farPlane);
			}
			else
			{
				// NaN means no override, so the planes from ZoomCamera are kept.
				if (!double.IsNaN(_nearPlaneOveride))
					_nearPlane = (float) _nearPlaneOveride;
				if (!double.IsNaN(_farPlaneOveride))
					_farPlane = (float) _farPlaneOveride;

				// Distortion scales the stored view size, so after a zoom factor of 2 the box is
				// half as wide.
				float width = (float)(_dataViewWidth * _aspectRatioDistortionX);
				float height = (float)(_dataViewHeight * _aspectRatioDistortionY);
				float right = width / 2;
				float left = -width / 2;
				float top = height / 2;
				float bottom = -height / 2;

				// OrthoOffCenterLH receives right as its left bound and left as its right, so X is
				// mirrored in the projection.
				projection = Matrix.OrthoOffCenterLH(
					right,
					left,
					bottom,
					top,
					(float)_nearPlane,
					(float)_farPlane);
			}

			// A projection whose determinant is NaN is dropped and the previous one kept.
			if (!float.IsNaN(projection.Determinant()))
			{
				if (_projection != projection)
					bViewChanged = true;
				_projection = projection;
			}

			Matrix view = Matrix.LookAtLH(
				_cameraPosition,
				_cameraTarget,
				_cameraUpVector);

			// OnChanged fires when either the projection or the view matrix differs from the last
			// Refresh.
			if (!bViewChanged && view != _view)
				bViewChanged = true;
			_view = view;

			_frustum.Refresh();


			if (bViewChanged && OnChanged != null)
				OnChanged(this, EventArgs.Empty);
		}

		public Vector3 LookVector
		{
			// Not normalized: its length equals the distance from camera to target.
			get { return _cameraTarget - _cameraPosition; }
		}

		public Frustum Frustum
		{
			get { return _frustum; }
		}

		#endregion
  }
}
