/*
 * Paints one drillhole field as shaded bands. Each row's from and to depths become a band across
 * the control, and a ColorTableRenderer fills it. PlotField names the field and passes it to the
 * base class through SetOtherFields. The color table and its source table and field are stored on
 * the renderer, not on this control. Paint falls back to a red "Trace Shade" message when the
 * connection, plot field or color table data is missing, or when rendering throws. Export walks
 * the same intervals but writes the shades to a graphics stream. Most setters mark the log Dirty
 * and raise OnPropertyChanged.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

using Galrono.GraphicsStream;
using Galrono.IO.Drillholes;


namespace Galrono.Windows.Drillhole
{
	[ToolboxBitmap(typeof(ShadedLog), "images.shaded.bmp")]
	[Designer(typeof(DrillholeLogDesigner))]
	public partial class ShadedLog : DownholeLogBase, ISingleHoleSingleFieldDownholeLog, IColorTableConsumer
	{
		/// <summary>
		/// Holds the color table name, the source table and field, and the loaded table data; the
		/// ColorTable properties read and write it directly and keep no copies.
		/// </summary>
		ColorTableRenderer _colorTableRenderer = new ColorTableRenderer();
		NullHandlingOptions _nullHandling = new NullHandlingOptions();

		public ShadedLog():base()
		{
			InitializeComponent();

			Text = "{PlotField}";
		}

		/// <summary>
		/// A null or empty value makes IsConnectionValid false, so paint shows the no-data preview.
		/// </summary>
		private string _plotField = null;
		[Category("Data")]
		[PropertyUserShow]
		public string PlotField
		{
			get{return _plotField;}
			set
			{
				_plotField = value;
				// The base class receives a one-element array that holds only the current plot
				// field.
				SetOtherFields(new string[] { _plotField });
				Dirty = true;
				OnPropertyChanged("PlotField");
			}
		}

		[Category("Appearance"),
		PropertyUserShow]
		[Editor(typeof(Galrono.UITypeEditorClasses.TabFilenameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string ColorTable
		{
			get{return _colorTableRenderer.ColorTable;}
			set
			{
				_colorTableRenderer.ColorTable = value;
				Dirty = true;
				OnPropertyChanged("ColorTable");
			}
		}

		[PropertyUserShow]
		[Category("Appearance")]
		public string ColorTableSourceTable
		{
			get{return _colorTableRenderer.ColorByTable;}
			set
			{
				_colorTableRenderer.ColorByTable = value;
				Dirty = true;
				OnPropertyChanged("ColorTableSourceTable");
			}
		}

		[Category("Appearance")]
		[PropertyUserShow]
		public string ColorTableSourceField
		{
			get{return _colorTableRenderer.ColorByField;}
			set
			{
				_colorTableRenderer.ColorByField = value;
				Dirty = true;
				OnPropertyChanged("ColorTableSourceField");
			}
		}

		private DownholeFillType _fillType;
		[Category("Appearance")]
		[PropertyUserShow]
		public DownholeFillType FillType
		{
			get{return _fillType;}
			set
			{
				_fillType = value;
				Dirty = true;
				OnPropertyChanged("FillType");
			}
		}

		Color _fillColor;
		[Category("Appearance"),
		PropertyUserShow]
		public Color FillColor
		{
			get{return _fillColor;}
			set
			{
				_fillColor = value;
				Dirty = true;
				OnPropertyChanged("FillColor");
			}
		}

		/// <summary>
		/// Unlike the other settable properties, this setter neither marks Dirty nor raises a
		/// change event.
		/// </summary>
		public NullHandlingOptions NullHandling
		{
			get{return _nullHandling;}
			set{_nullHandling = value;}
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

		private void ShadedLog_Paint(object sender, PaintEventArgs e)
		{
			// Skips normal drawing when the base class has drawn a preview (returns true).
			if(OnPaintPreview(e.Graphics)) return;

			// Without a valid base connection and plot field, draws "Trace Shade - No Data Loaded"
			// instead.
			if(!IsConnectionValid())
			{
				DrawPreview(e.Graphics, null);
				return;
			}

			// Any exception during rendering is shown as the preview message in place of the log.
			try
			{
				Render(e.Graphics);
			}
			catch(Exception ex)
			{
				DrawPreview(e.Graphics, ex.Message);
			}
			// Cleared whether Render succeeded or threw, because it sits outside the try.
			Dirty = false;
		}

		private void Render(Graphics g)
		{
			// Until a color table has been loaded, the no-data preview is drawn instead of the
			// shading.
			if(_colorTableRenderer.ColorTableData == null)
			{
				DrawPreview(g, null);
				return;
			}

			// The two arrays are read with the same index, so they must have equal length and pair
			// each from with its to.
			double [] vFrom = _logView.QueryNumeric(Table, DepthFromField);
			double [] vTo = _logView.QueryNumeric(Table, DepthToField);

			float yFrom, yTo;
			RectangleF paintRect = this.ClientRectangle;
		
			// One rectangle, one pixel narrower than the control, is reused; only Y and Height
			// change per interval.
			RectangleF r = new RectangleF(0, 0, this.Width-1, 1);
			for(int i=0; i<vFrom.Length; i++)
			{
				yFrom = DepthToControlY(vFrom[i]);
				yTo = DepthToControlY(vTo[i]);

				r.Y = yFrom;
				// For example, from maps to y=100 and to maps to y=140, giving a band at Y=100
				// with Height=40.
				r.Height = yTo - yFrom;
				
				// Intervals that fall outside the client area are not passed to the renderer.
				if(!paintRect.IntersectsWith(r)) continue;

				_colorTableRenderer.DrawTraceShade(g, _logView, vFrom[i], vTo[i], r);
			}
		}

		/// <summary>
		/// Follows the same loop as Render, without the color-table null check. It sends each band
		/// through ExportTraceShade with the metadata, and culling still uses the on-screen client
		/// rectangle.
		/// </summary>
		public override void Export(IGraphicsStream gs, ArrayList metadata)
		{
			double [] vFrom = _logView.QueryNumeric(Table, DepthFromField);
			double [] vTo = _logView.QueryNumeric(Table, DepthToField);

			float yFrom, yTo;
			RectangleF paintRect = this.ClientRectangle;
		
			RectangleF r = new RectangleF(0, 0, this.Width-1, 1);
			for(int i=0; i<vFrom.Length; i++)
			{
				yFrom = DepthToControlY(vFrom[i]);
				yTo = DepthToControlY(vTo[i]);

				r.Y = yFrom;
				r.Height = yTo - yFrom;
				
				if(!paintRect.IntersectsWith(r)) continue;

				_colorTableRenderer.ExportTraceShade(gs, metadata, _logView, vFrom[i], vTo[i], r);
			}
		}


		/// <summary>
		/// A null message becomes the default "No Data Loaded" text.
		/// </summary>
		private void DrawPreview(Graphics g, string message)
		{
			if(message == null) message = "No Data Loaded";
			g.DrawString(string.Format("Trace Shade - {0}", message), 
				this.Font, 
				Brushes.Red, 
				this.ClientRectangle);
		}

		/// <summary>
		/// Adds the plot-field requirement to the base connection checks.
		/// </summary>
		public override bool IsConnectionValid()
		{
			if(!base.IsConnectionValid()) return false;
			if(_plotField == null || _plotField.Length < 1) return false;
			return true;
		}
	}
}
