/*
 * Draws a vertical depth axis for a drillhole log. Scale picking, tick layout and drawing are
 * delegated to one YAxis, which this control keeps in step with its own depth bounds. The
 * constructor fixes the axis as linear and reversed, with a manual range, a title, and no grid,
 * inside ticks or opposite ticks. Paint, Export and geo-location changes each copy BoundsMinZ and
 * BoundsMaxZ into the axis before it is used. The control passes itself to the axis as the
 * IAxisHostPane it measures against, and FontScale, Font and Text changes flow into the axis's
 * fonts and title.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Serialization;

using Galrono. GraphicsStream;
using Galrono.IO.Drillholes;

namespace Galrono.Windows.Drillhole
{
	[Designer(typeof(DrillholeLogDesigner))]
	[ToolboxBitmap(typeof(DepthLog), "images.ruler.bmp")]
	public partial class DepthLog : DownholeLogBase, IAxisHostPane, IFontScale
	{
		/// <summary>
		/// The one axis object that holds the depth range, fonts and title; every drawing and
		/// export path goes through it.
		/// </summary>
		YAxis _yAxis = new YAxis("Depth");

		public DepthLog():base()
		{
			InitializeComponent();

			// Automatic range and magnitude are switched off because the range comes only from
			// BoundsMinZ and BoundsMaxZ, which are copied in before each use.
			_yAxis.MinAuto = false; _yAxis.MaxAuto = false; _yAxis.ScaleMagAuto = false;
			_yAxis.IsShowGrid = false;
			_yAxis.IsMinorInsideTic = false; 
			_yAxis.IsInsideTic = false; 
			_yAxis.IsOppositeTic = false; 
			_yAxis.IsMinorOppositeTic = false;
			_yAxis.Type = AxisType.Linear;
			_yAxis.IsReverse = true;
			_yAxis.IsZeroLine = false;
			_yAxis.IsShowTitle = true;

			// Goes through the Text override, so the axis title is set here as well.
			Text = "Depth";
		}

		/// <summary>
		/// Holds the last width passed to RenderAxis; the paint path always passes 0.
		/// </summary>
		int _nBackgroundWidth = 0;
		/// <summary>
		/// Area reported to the axis: it starts at the control's right edge (x = Width) and is
		/// _nBackgroundWidth wide, so after a paint it has zero width.
		/// </summary>
		public RectangleF AxisRect
		{
			get{return new RectangleF(Width, 0, _nBackgroundWidth, Height);}
		}

		/// <summary>
		/// Updates the axis range before the base class handles the move.
		/// </summary>
		protected override void OnGeoLocationChanged()
		{
			_yAxis.Min = BoundsMinZ;
			_yAxis.Max = BoundsMaxZ;
			base.OnGeoLocationChanged();
		}

		/// <summary>
		/// This pane has no horizontal axis, so callers get null here.
		/// </summary>
		public XAxis XAxis{get{return null;}}
		public YAxis YAxis{get{return _yAxis;}}

		/// <summary>
		/// Multiplier handed to the axis on every Draw and Export; 1 leaves fonts at their set
		/// size.
		/// </summary>
		float _fontScale = 1;
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float FontScale
		{
			get{return _fontScale;}
			set
			{
				_fontScale = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Title visibility is stored only in the axis; the Invalidate call is needed because the
		/// axis is redrawn only on paint.
		/// </summary>
		[PropertyUserShow]
		public bool ShowTitle
		{
			get{return _yAxis.IsShowTitle;}
			set
			{
				_yAxis.IsShowTitle = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Keeps the control caption and the axis title the same; the title takes whatever
		/// base.Text holds after assignment.
		/// </summary>
		[PropertyUserShow]
		public override string Text
		{
			get{return base.Text;}
			set
			{
				base.Text = value;
				_yAxis.Title = base.Text;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void DepthLabels_Paint(object sender, PaintEventArgs e)
		{
			// When the base class draws a preview instead (returns true), the axis is not drawn.
			if(OnPaintPreview(e.Graphics)) return;

			// At design time only, draws a dotted outline inset by the margins so the empty
			// control is visible.
			if(DesignMode)
			{
				using(Pen p =new Pen(Color.FromKnownColor(KnownColor.ControlDark)))
				{
					p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					e.Graphics.DrawRectangle(p,
						Margin.Left-1,
						Margin.Top-1,
						Width-Margin.Right-1,
						Height-Margin.Bottom-1);
				}
			}
			// On screen there is no separate graph surface and no background width.
			RenderAxis(e.Graphics, null, 0);
		}

		/// <summary>
		/// Left empty because RenderAxis picks the scale on every paint.
		/// </summary>
		public void AxisChange(Graphics g)
		{
		}

		/// <summary>
		/// The order matters: set the range, then PickScale sizes the scale against this pane and
		/// g, then SetupScaleData, then Draw with the current font scale.
		/// </summary>
		void RenderAxis(Graphics g, Graphics graphGraphics, int backgroundWidth)
		{			
			_nBackgroundWidth = backgroundWidth;

			_yAxis.Min = BoundsMinZ;
			_yAxis.Max = BoundsMaxZ;
			_yAxis.PickScale(0, 0, this, g, 1);

			_yAxis.SetupScaleData(this);
			_yAxis.Draw(g, graphGraphics, this, _fontScale);
		}

		/// <summary>
		/// Scale labels and title both follow the control font.
		/// </summary>
		private void DepthLabelLog_FontChanged(object sender, System.EventArgs e)
		{
			_yAxis.ScaleFontSpec.SetFrom(Font);
			_yAxis.TitleFontSpec.SetFrom(Font);
		}

		/// <summary>
		/// Re-reads the font scale each time the control gets a new parent.
		/// </summary>
		private void DepthLabelLog_ParentChanged(object sender, System.EventArgs e)
		{
			TextLabel.SetFontScale(this);
		}

		/// <summary>
		/// Refreshes the range and scale data as RenderAxis does, but calls no PickScale. The cast
		/// requires gs to be a GraphicsStream.GraphicsStream; any other implementation throws
		/// InvalidCastException.
		/// </summary>
		public override void Export(IGraphicsStream gs, ArrayList metadata)
		{
			_yAxis.Min = BoundsMinZ;
			_yAxis.Max = BoundsMaxZ;
			_yAxis.SetupScaleData(this);
			_yAxis.Export((GraphicsStream.GraphicsStream)gs, this, _fontScale);
		}

		/// <summary>
		/// Explicit interface members forward to the Control's own Width, Height and
		/// CreateGraphics.
		/// </summary>
		int IAxisHostPane.Width
		{
			get{return this.Width;}
		}

		int IAxisHostPane.Height
		{
			get{return this.Height;}
		}

		Graphics IAxisHostPane.CreateGraphics()
		{
			return this.CreateGraphics();
		}
	}
}
