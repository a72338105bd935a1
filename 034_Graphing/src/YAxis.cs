using System.Drawing;

namespace Graphing
{
    /// <summary>
    /// Vertical value axis; its scale labels and title are drawn through a rotated coordinate
    /// system set up in SetTransformMatrix.
    /// </summary>
    public class YAxis : Axis
    {
        public YAxis()
            : this("Y Axis")
        { }

        public YAxis(string title)
        {
            _title = title;
            _isVisible = YAxis.Default.IsVisible;
            _isZeroLine = YAxis.Default.IsZeroLine;

            // Scale labels are rotated a quarter turn and the title a half turn relative to the
            // horizontal axis defaults.
            _scaleFontSpec.Angle = 90;
            _titleFontSpec.Angle = -180;
        }

        public YAxis(YAxis rhs)
            : base(rhs)
        { }

        public object Clone()
        {
            return new YAxis(this);
        }

        public override void SetTransformMatrix(
			System.Drawing.Graphics g,
			System.Drawing.Graphics gCenter,
			IGraphDisplay pane,
			float scaleFactor
			)
		{
			// Translation must come before rotation so the 90 degree turn pivots around the
			// top-left corner of the axis rectangle, not the control origin.
			g.TranslateTransform(pane.AxisRect.Left, pane.AxisRect.Top);
			g.RotateTransform(90);

			if (gCenter != null)
			{
				// The centered graphics is shifted by the full axis width instead, so its rotated
				// origin sits on the right edge of the axis rectangle.
				gCenter.TranslateTransform(pane.AxisRect.Width, 0);
				gCenter.RotateTransform(90);
			}
		}

        #region Defaults

        public struct Default
        {
            new static public bool IsVisible = true;
            new static public bool IsZeroLine = true;
        };

        #endregion

        #region Internal

        /// <summary>
        /// Calculate the amount to shift the Y axis so that it is centered at X = _cross.  
        /// Note that the Y Axis goes bottom to top, while the pane goes top to bottom, so
        /// adjustments are necessary.  This should return 0.0 for non-"crossed" Axis.
        /// </summary>
        internal override float CalcCrossShift(IGraphDisplay pane)
        {
            if (IsCrossed(pane))
            {
                // Result is in pixels; it is zero when the cross value equals the X axis minimum
                // and grows with the distance of the cross point from that minimum.
                return 
                    ((XAxis)pane.XAxis).MinPix - 
                    ((XAxis)pane.XAxis).Transform(_cross);
            }
            else
                return 0.0f;
        }

        internal override bool IsCrossed(IGraphDisplay pane)
        {
            // Strict comparisons: a cross value equal to Min or Max counts as not crossed, so the
            // axis stays on the edge and the shift is zero.
            return (!_crossAuto &&
                _cross > pane.XAxis.Min &&
                _cross < pane.XAxis.Max);
        }
        #endregion
    }
}
