/*
 * Draws a text column for drillhole intervals. For each row of the log's table it draws tick lines
 * at the interval's top and bottom, then a run of labels built from that row's fields. Labels is
 * an ordered list of TextLogLabel entries; each formats one field, expands it with TextLookup, and
 * either continues on the same line or moves the next label to a new line. Render and Export share
 * the same interval walk and the same tick and label layout, one drawing to a Graphics and the
 * other to an IGraphicsStream, so a layout change must be made in both. Paint falls back to a red
 * "Text Log" message when the connection is invalid or drawing throws.
 */
using System.Windows.Forms;
using System.Data;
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
	/// <summary>
	/// TextLog Instance
	/// </summary>
	[ToolboxBitmap(typeof(TextLog), "images.text.bmp")]
	[Designer(typeof(DrillholeLogDesigner))]
	public partial class TextLog : DownholeLogBase, IFontScale
	{
		public TextLog():base()
		{
			InitializeComponent();

			// A tick size of -1 means full-width lines; Left alignment places short ticks on the
			// left edge.
			_tickSize = -1;
			_alignment = LeftRightAlignment.Left;

			Text = "{PlotField}";
		}

		/// <summary>
		/// A negative value draws lines across the full width; zero or more gives the tick length
		/// in pixels from the side set by Alignment.
		/// </summary>
		private float _tickSize;
		[Category("Appearance"),
		PropertyUserShow]
		public float TickSize
		{
			get{return _tickSize;}
			set
			{
				_tickSize = value;
				Invalidate();
				OnPropertyChanged("TickSize");
			}
		}

		/// <summary>
		/// Passed to the text renderer for every label, aligning it within its rectangle.
		/// </summary>
		ContentAlignment _textAlign = ContentAlignment.MiddleLeft;
		[PropertyUserShow]
		[Category("Appearance")]
		public ContentAlignment TextAlign
		{
			get{return _textAlign;}
			set
			{
				_textAlign = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Only used when TickSize is zero or more; Right draws ticks inward from the right edge.
		/// </summary>
		LeftRightAlignment _alignment;
		[Category("Appearance"),
		PropertyUserShow]
		public LeftRightAlignment Alignment
		{
			get{return _alignment;}
			set
			{
				_alignment = value;
				Invalidate();
				OnPropertyChanged("Alignment");
			}
		}

		/// <summary>
		/// Scale factor passed to every label render and export; 1 means fonts are drawn at their
		/// set size.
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
			// Skips normal drawing when the base class has drawn a preview (returns true).
			if(OnPaintPreview(e.Graphics)) return;

			// An invalid connection draws "Text Log - No Data Loaded".
			if(!IsConnectionValid())
			{
				DrawPreview(e.Graphics, null);
				return;
			}

			try
			{
				Render(e.Graphics);
				// Cleared only when Render completes; after an exception Dirty keeps its value.
				Dirty = false;
			}
			catch(Exception ex)
			{
				DrawPreview(e.Graphics, ex.Message);
			}
		}

		private const float _xLabelTickSpacing = 2;

		[PropertyUserShow]
		[Category("Data")]
		public TextLogLabel [] Labels
		{
			// The getter returns a new array each call; the setter replaces the list's contents,
			// and a null value makes AddRange throw ArgumentNullException.
			get{return _labels.ToArray();}
			set{_labels.Clear(); _labels.AddRange(value);}
		}

		private void Render(Graphics g)
		{
			// Table rows are matched to the depth arrays by the index i, so QueryNumeric must
			// return values in row order.
			DataTable table = _logView[Table];
			double [] vFrom = _logView.QueryNumeric(Table, DepthFromField);
			double [] vTo = _logView.QueryNumeric(Table, DepthToField);

			float yTo;
			Rectangle rect = this.ClientRectangle;
			for(int i=0; i<vFrom.Length; i++)
			{
				rect.Y = (int)DepthToControlY(vFrom[i]);
				// This returns rather than continues, so no later row is drawn once one interval
				// starts below the control; the cutoff is only correct when rows are in depth
				// order.
				if(rect.Y > this.Height) return;

				yTo = DepthToControlY(vTo[i]);
				// Both ends are truncated to int; for example from y=20.7 and to y=55.2 give Y=20
				// and Height=(int)35.2=35.
				rect.Height = (int)(yTo - rect.Y);

				// Skips intervals that end above the control, and intervals whose to maps above
				// their from.
				if(rect.Bottom < 0 || rect.Height < 0) continue;

				DrawTick(g, rect);
				DrawText(g, rect, table.Rows[i]);
			}
		}		
	

		/// <summary>
		/// The list order sets the order in which labels are drawn along each interval.
		/// </summary>
		private System.Collections.Generic.List<TextLogLabel> _labels = new System.Collections.Generic.List<TextLogLabel>();
		/// <summary>
		/// Field names a column of the row, Format is a composite format string that receives the
		/// expanded value as {0}, and NewLine moves the next label onto a new line.
		/// </summary>
		[Serializable]
		public struct TextLogLabel
		{
			public string Field;
			public Font Font;
			public string Format;
			public bool NewLine;
		}

		private void DrawTick(Graphics g, Rectangle rect)
		{
			// With a negative size, ticks span the whole control width.
			if(_tickSize < 0)
			{
				g.DrawLine(Pens.Black, 0, rect.Top, Width, rect.Top);
				g.DrawLine(Pens.Black, 0, rect.Bottom, Width, rect.Bottom);
			}
			else if(_alignment == LeftRightAlignment.Left)
			{
				g.DrawLine(Pens.Black, 0, rect.Top, _tickSize, rect.Top);
				g.DrawLine(Pens.Black, 0, rect.Bottom, _tickSize, rect.Bottom);
			}
			else
			{
				// Right-aligned ticks run from Width leftwards by _tickSize pixels.
				g.DrawLine(Pens.Black, Width, rect.Top, Width-_tickSize, rect.Top);
				g.DrawLine(Pens.Black, Width, rect.Bottom, Width-_tickSize, rect.Bottom);
			}
		}


		/// <summary>
		/// rect is a struct copy, so moving it here does not affect the caller. For example, a
		/// label 30 wide moves the next one 30 to the right, while a NewLine label 14 high sends
		/// the next one to X=0, 14 lower.
		/// </summary>
		private void DrawText(Graphics g, Rectangle rect, DataRow row)
		{
			SizeF textSize;
			for(int i=0; i<_labels.Count; i++)
			{
				TextLogLabel l = _labels[i];

				string label;
				// With no Format, the expanded field text is used as is.
				if(l.Format == null)
				{
					label = TextLookup.ExpandText(row[l.Field].ToString(), this);
				}
				else
				{
					label = string.Format(l.Format, TextLookup.ExpandText(row[l.Field].ToString(), this));
				}

				// The returned size decides how far the next label moves.
				textSize = TextLabel.RenderText(g, l.Font, this, label, 0, rect, _fontScale, _textAlign);

				if(l.NewLine)
				{
					rect.Y += (int)textSize.Height;
					rect.X = 0;
				}
				else
				{
					rect.X += (int)textSize.Width;
				}
			}
		}

		/// <summary>
		/// Uses the same interval walk and cutoffs as Render, so both must change together.
		/// </summary>
		public override void Export(IGraphicsStream gs, ArrayList metadata)
		{
			DataTable table = _logView[Table];
			double [] vFrom = _logView.QueryNumeric(Table, DepthFromField);
			double [] vTo = _logView.QueryNumeric(Table, DepthToField);

			float yTo;
			Rectangle rect = this.ClientRectangle;
			for(int i=0; i<vFrom.Length; i++)
			{
				rect.Y = (int)DepthToControlY(vFrom[i]);
				if(rect.Y > this.Height) return;

				yTo = DepthToControlY(vTo[i]);
				rect.Height = (int)(yTo - rect.Y);

				if(rect.Bottom < 0 || rect.Height < 0) continue;

				ExportTick(gs, metadata, rect);
				ExportText(gs, metadata, rect, table.Rows[i]);
			}
		}

		/// <summary>
		/// Sets the pen once per call and uses the same geometry as DrawTick.
		/// </summary>
		private void ExportTick(IGraphicsStream gs, ArrayList metadata, Rectangle rect)
		{
			gs.PenColor = Color.Black;
			gs.PenWidth = 1;

			if(_tickSize < 0)
			{
				gs.Line(new GSPoint(0, rect.Top), new GSPoint(Width, rect.Top), metadata);
				gs.Line(new GSPoint(0, rect.Bottom), new GSPoint(Width, rect.Bottom), metadata);
			}
			else if(_alignment == LeftRightAlignment.Left)
			{
				gs.Line(new GSPoint(0, rect.Top), new GSPoint(_tickSize, rect.Top), metadata);
				gs.Line(new GSPoint(0, rect.Bottom), new GSPoint(_tickSize, rect.Bottom), metadata);
			}
			else
			{
				gs.Line(new GSPoint(Width, rect.Top), new GSPoint(Width-_tickSize, rect.Top), metadata);
				gs.Line(new GSPoint(Width, rect.Bottom), new GSPoint(Width-_tickSize, rect.Bottom), metadata);
			}
		}


		/// <summary>
		/// Uses the same label layout as DrawText, but writes to the stream with its metadata.
		/// </summary>
		private void ExportText(IGraphicsStream gs, ArrayList metadata, Rectangle rect, DataRow row)
		{
			SizeF textSize;
			for(int i=0; i<_labels.Count; i++)
			{
				TextLogLabel l = _labels[i];

				string label;
				if(l.Format == null)
				{
					label = TextLookup.ExpandText(row[l.Field].ToString(), this);
				}
				else
				{
					label = string.Format(l.Format, TextLookup.ExpandText(row[l.Field].ToString(), this));
				}

				textSize = TextLabel.ExportText(gs, metadata, l.Font, this, label, 0, rect, _fontScale, _textAlign);

				if(l.NewLine)
				{
					rect.Y += (int)textSize.Height;
					rect.X = 0;
				}
				else
				{
					rect.X += (int)textSize.Width;
				}
			}
		}

		private void DrawPreview(Graphics g, string message)
		{
			// A null message becomes the default "No Data Loaded" text.
			if(message == null) message = "No Data Loaded";
			g.DrawString(string.Format("Text Log - {0}", message), 
				this.Font, 
				Brushes.Red, 
				this.ClientRectangle);
		}

		/// <summary>
		/// Re-reads the font scale each time the control gets a new parent.
		/// </summary>
		private void TextLog_ParentChanged(object sender, System.EventArgs e)
		{
			TextLabel.SetFontScale(this);
		}
	}
}
