using System;
using System.Drawing;

using Galrono.Drillholes.Desurvey;
using Galrono.Graph.PointData;


namespace Galrono.Windows.Drillhole.Threed {
	#region SurveyPointData : IPointData
	/// <summary>
	/// Basic implementation of IPointData interface. 
	/// Do not derive from this class, unless you want to add table connections etc.
	/// Use provided members if you want to include your own data in drawings.
	/// </summary>
	public class SurveyPointData : IPointData {
		protected int _key;
		protected Survey3D _survey;
		protected BinData _bin;
		protected bool _selected;
		
		public event PointChangedHandler OnPointChanged;

		public BinData Bin {
			get { return _bin; }
			set {
				_bin = value;
				TriggerPointBinChanged();
			}
		}
		public Color Color {
			// Color, TextureIndex and Size live on the shared bin, so setting one changes every
			// point in that bin, and no event is raised here.
			get { return _bin.Color; }
			set { _bin.Color = value; }
		}
		public int TextureIndex {
			get { return _bin.TextureIndex; }
			set { _bin.TextureIndex = value; }
		}
		public float Size {
			get { return _bin.Size; }
			set { _bin.Size = value; }
		}
		/// <summary>
		/// No table is attached: DataSource is always null and TableIndex always -1.
		/// </summary>
		public IRowStore DataSource {
			get { return null; }
			set { }
		}
		public int Key {
			get { return _key; }
		}
		public int TableIndex {
			get { return -1; }
		}
		public bool NeedInit(int field) {
			return false;
		}
		public bool Selected {
			get { return _selected; }
			set {
				_selected = value;
				TriggerPointSelectionChanged();
			}
		}
 
		/// <summary>
		/// Index: 0=x, 1=y, 2=z, 3=length
		/// </summary>
		public float this[int index] {
			get {
				switch (index) {
					// Survey coordinates are narrowed to float, so large projected coordinates
					// lose precision in the graph.
					case 0: return (float)_survey.X;
					case 1: return (float)_survey.Y;
					case 2: return (float)_survey.Z;
					case 3: return (float)_survey.Length;
					// Any index outside 0 to 3 gives NaN instead of throwing; writes through the
					// indexer are ignored.
					default: return Single.NaN;
				}
			}
			set { }
		}
		public Survey3D Survey {
			get { return _survey; }
		}
		public bool InitRowField(int field) {
			return true;
		}
		public bool UpdateRowFields() {
			return true;
		}
		public bool UpdateRowFields(int field) {
			return true;
		}

		/// <summary>
		/// Gets/Sets X-coordinate of point.
		/// </summary>
		public float X {
			get { return (float)_survey.X; }
			// Only X and Y setters write to the survey; Z and Length can change only through
			// Survey.
			set {
				_survey.X = value;
				if (null != OnPointChanged) OnPointChanged(this, PointChangedEventArgs.LocationChanged);
			}
		}
		/// <summary>
		/// Gets/Sets Y-coordinate of point.
		/// </summary>
		public float Y {
			get { return (float)_survey.Y; }
			set {
				_survey.Y = value;
				if (null != OnPointChanged) OnPointChanged(this, PointChangedEventArgs.LocationChanged);
			}
		}
		/// <summary>
		/// Called by 'points' when 'this' point is removed.
		/// </summary>
		public void RemovedFromPoints(Points points) {
			// After removal Bin is null, so Color, TextureIndex and Size throw until a new bin is
			// assigned.
			_bin = null;
		}
		/// <summary>
		/// Bin is set through its property, so a handler attached later never sees this first
		/// BinData-changed notification; none can be attached yet.
		/// </summary>
		public SurveyPointData(int key, Survey3D survey, BinData defaultBin) {
			_key = key;
			_survey = survey;
			this.Bin = defaultBin;
		}
		protected void TriggerPointLocationChanged() {
			if (null != OnPointChanged) OnPointChanged(this, PointChangedEventArgs.LocationChanged);
		}
		protected void TriggerPointSelectionChanged() {
			if (null != OnPointChanged) OnPointChanged(this, PointChangedEventArgs.SelectionChanged);
		}
		public void TriggerPointBinChanged() {
			if (null != OnPointChanged) OnPointChanged(this, PointChangedEventArgs.BinChanged);
		}
		/// <summary>
		/// Points with equal keys share a hash code, but Equals is still reference equality.
		/// </summary>
		public override int GetHashCode() {
			return _key;
		}
	}
	#endregion
}
