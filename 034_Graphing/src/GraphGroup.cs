/*
 * Groups sub-graphs in a Graphs collection and forwards most work to each child, acting as one
 * graph. Scale and log settings are copied to every child. Offset changes move children by the
 * same delta, and the collection's change events set the group's own Changed flag. Render draws
 * the visible children and removes a child whose render throws, either silently when it is
 * aborting or after the user agrees. DataBounds takes the union of the visible children's bounds,
 * and Export draws every child into one exporter frame, finishing it once at the end.
 */
using System;
using System.Collections.Generic;

using SlimDX;
using SlimDX.Direct3D9;
using Galrono.Core;
using System.Drawing;
using System.Windows.Forms;

using Galrono.Graph.PointData;
using Galrono.GraphicsStream;

namespace Graphing
{
	#region class GraphGroup
	/// <summary>
	/// This graph exists to aggregate other graphs, for bulk renaming, moving, deleting, filtering, etc.
	/// </summary>
	public class GraphGroup : Graph
	{
		#region new constructor
		public GraphGroup()
			: base()
        {
            // Replaces the collection made by the field initializer; the subscription two lines
            // down makes any change the collection reports set this group's Changed flag.
            this._graphs = new Graphs();
            // Reads the Display property, which returns _graphDisplay as it stands after the base
            // constructor, and hands it to the new collection.
            this._graphs.Display = this.Display;
            this._graphs.OnChanged += new EventHandler( this.OnGraphChangedHandler );
            this._userName = "Graphs Group";
        } // public GraphGroup
		#endregion
		#region properties
		#region Graphs: sub-graphs
		/// <summary>
		/// Every forwarding member below iterates this collection, so it is expected never to be
		/// null.
		/// </summary>
		private Graphs _graphs = new Graphs();
		public Graphs Graphs
		{
			get { return this._graphs; }
			set
			{
				// Removing with a freshly built delegate works because C# delegates compare equal
				// by target and method, so the old collection stops notifying this group. A null
				// value is assigned on the next line and then throws on the subscribe line.
				this._graphs.OnChanged -= new EventHandler( this.OnGraphChangedHandler );
				this._graphs = value;
				this._graphs.OnChanged += new EventHandler( this.OnGraphChangedHandler );
				// The set of children has changed, so the group reports a position change.
				this.ChangedPosition = true;
			} // set
		} // Graphs
		#endregion
		#region Display: Set scale and offset across all sub-graphs whenever these change.
		#region Display
		public override IDXGraphDisplay Display
		{
			set
			{
				_graphDisplay = value;
                // Passes the same display to the collection so the sub-graphs share the group's
                // display.
                this._graphs.Display = this._graphDisplay;
			} // set
			get { return _graphDisplay; }
		} // Display
		#endregion
		#region ScaleX
		public override float ScaleX
		{
			get { return this._scaleX; }
			set
			{
				// Stores the value, then overwrites each sub-graph's ScaleX with it, so scales set
				// on single children earlier are lost; ScaleY, ScaleZ and the three Log flags
				// below use the same pattern.
				this._scaleX = value;
				foreach( Graph graph in this._graphs )
				{
					graph.ScaleX = value;
				} // next graph
				this.ChangedPosition = true;
			} // set
		} // ScaleX
		#endregion
		#region ScaleY
		public override float ScaleY
		{
			get { return this._scaleY; }
			set
			{
				this._scaleY = value;
				foreach( Graph graph in this._graphs )
				{
					graph.ScaleY = value;
				} // next graph
				this.ChangedPosition = true;
			} // set
		} // ScaleY
		#endregion
		#region ScaleZ
		public override float ScaleZ
		{
			get { return this._scaleZ; }
			set
			{
				this._scaleZ = value;
				foreach( Graph graph in this._graphs )
				{
					graph.ScaleZ = value;
				} // next graph
				this.ChangedPosition = true;
			} // set
		} // ScaleZ
		#endregion
		#region LogX
		public override bool LogX
		{
			get { return this._logX; }
			set
			{
				this._logX = value;
				foreach( Graph graph in this._graphs )
				{
					graph.LogX = value;
				} // next graph
				this.ChangedPosition = true;
			} // set
		} // LogX
		#endregion
		#region LogY
		public override bool LogY
		{
			get { return this._logY; }
			set
			{
				this._logY = value;
				foreach( Graph graph in this._graphs )
				{
					graph.LogY = value;
				} // next graph
				this.ChangedPosition = true;
			} // set
		} // LogY
		#endregion
		#region LogZ
		public override bool LogZ
		{
			get { return this._logZ; }
			set
			{
				this._logZ = value;
				foreach( Graph graph in this._graphs )
				{
					graph.LogZ = value;
				} // next graph
				this.ChangedPosition = true;
			} // set
		} // LogZ
		#endregion
		#region OffsetX
		public override float OffsetX
		{
			get { return this._offsetX; }
			set
			{
				// Works with the change rather than the new value so children keep their positions
				// relative to the group. Example: the group goes from 5 to 8, so dX is 3 and a
				// child at 2 moves to 5.
				float dX = value - this._offsetX;
				this._offsetX += dX;
				foreach( Graph graph in this._graphs )
				{
					// A GraphLinework child is moved only when its ProjectVerties flag is true;
					// any other graph type is always moved.
					if(	!( graph is GraphLinework)
					||	( (GraphLinework) graph ).ProjectVerties )
					{
						graph.OffsetX += dX;
					}
				} // next graph
				this.ChangedPosition = true;
			} // set
		} // OffsetX
		#endregion
		#region OffsetY
		public override float OffsetY
		{
			get { return this._offsetY; }
			set
			{
				float dY = value - this._offsetY;
				this._offsetY += dY;
				foreach( Graph graph in this._graphs )
				{
					if(	!( graph is GraphLinework)
					||	( (GraphLinework) graph ).ProjectVerties )
					{
						graph.OffsetY += dY;
					}
				} // next graph
				this.ChangedPosition = true;
			} // set
		} // OffsetY
		#endregion
		#region OffsetZ
		public override float OffsetZ
		{
			get { return this._offsetZ; }
			set
			{
				float dZ = value - this._offsetZ;
				this._offsetZ += dZ;
				foreach( Graph graph in this._graphs )
				{
					if(	!( graph is GraphLinework)
					||	( (GraphLinework) graph ).ProjectVerties )
					{
						graph.OffsetZ += dZ;
					}
				} // next graph
				this.ChangedPosition = true;
			} // set
		} // OffsetZ
		#endregion
		#endregion
		#endregion
		#region user properties
		#region Set/Get data
		protected override void UserProperties_GetValue( object sender, PropertySpecEventArgs e )
        {
			switch ( e.Property.Name )
            {
				case "DataMemberX": e.Value = this.DataMemberX; break;
				case "DataMemberY": e.Value = this.DataMemberY; break;
            } // switch
            base.UserProperties_GetValue( sender, e );
        } // UserProperties_GetValue
        protected override void UserProperties_SetValue( object sender, PropertySpecEventArgs e )
        {
            switch ( e.Property.Name )
            {
				// Unboxing with (short) succeeds only when e.Value holds a boxed short; a boxed
				// int or other type throws InvalidCastException.
				case "DataMemberX": this.DataMemberX = (short) e.Value; break;
				case "DataMemberY": this.DataMemberY = (short) e.Value; break;
            } // switch
            // Called for every property name, including the two handled above, so the base class
            // can process its own properties too.
            base.UserProperties_SetValue( sender, e );
        } // UserProperties_SetValue
		#endregion
		#endregion
		#region map graphics resource management
		protected override void Dispose( bool disposing )
		{
			// The flag makes a second Dispose call skip releasing the collection, while
			// base.Dispose still runs each time.
			if( !this._isDisposed )
			{
				// Only when disposing is true is the handler unhooked and the list cleared before
				// the collection itself is disposed.
				if( disposing )
				{
					// unbind this graph from our parent, which is the Graphs class
                    this._graphs.OnChanged -= new EventHandler( this.OnGraphChangedHandler );
					// dispose of everything in our list
					this._graphs.Clear();
				}

				// dispose of managed resources
                this._graphs.Dispose();
                // mark managed resources as disposed so we don't try to dispose them again it dispose is called again
                this._isDisposed = true;
			}
			base.Dispose( disposing );
        } // Dispose
		#endregion
		#region Vertex Buffer creation
		protected override void OnCreateMainVertexBuffer( Object sender, EventArgs e )
		{
			// The group owns no geometry of its own, so building its buffer only drops the cached
			// bounds so they are computed again from the children.
			ClearCacheDataBounds();
		} // . OnCreateMainVertexBuffer
		protected override void OnCreateSelectionVertexBuffer( Object sender, EventArgs e )
		{
			// no selection
		} // . OnCreateSelectionVertexBuffer
		#endregion
		#region Update
		public override void Update( DrawArgs drawArgs )
        {
			#region us
            // Children are updated before the base update runs for the group itself.
            foreach( Graph graph in this._graphs )
            {
				graph.Update( drawArgs );
			} // next graph
			base.Update( drawArgs );
			#endregion
		} // Update
		#endregion
		#region Rendering
		public override void Render( DrawArgs drawArgs )
		{
			#region us
			// Declared outside the try so the catch block knows which child threw. Children after
			// the failing one are not rendered on this pass.
			int i = 0;
			try
			{
				for( i = 0; i < this._graphs.Count; ++i )
				{
					if( this._graphs[ i ].Visible )
					{
						this._graphs[ i ].Render( drawArgs );
					}
				} // next graph
			}
			catch( System.Exception ex )
			{
				// An aborting child is disposed and removed without asking the user; removing it
				// keeps the next pass from failing on it again.
				if( this._graphs[ i ].IsAborting )
				{
					if( this._graphs[ i ] is IDisposable )
					{
						( (IDisposable) this._graphs[ i ] ).Dispose();
					}
					this._graphs.RemoveAt( i );
				}
				else
				{
					// Otherwise the user is asked with a Yes/No box whether to remove the failing
					// child; on No it stays and is rendered again on the next pass.
					if( global::System.Windows.Forms.MessageBox.Show( ((GraphDisplay) this.Display ).FindForm(), string.Format( "Render Exception [{0}]. Remove Sub Graph?", ex.Message ), "GraphDisplay", global::System.Windows.Forms.MessageBoxButtons.YesNo ) == global::System.Windows.Forms.DialogResult.Yes )
					{
						if( this._graphs[ i ] is IDisposable )
						{
							( (IDisposable) this._graphs[ i ] ).Dispose();
						}
						this._graphs.RemoveAt( i );
					}
				}
			}
			#endregion
		} // Render
		#endregion
		#region Graph States
		/// <summary>
		/// Callback for our delegate from the sub-graph
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="args"></param>
		private void OnGraphChangedHandler( Object obj, EventArgs args )
		{
			this.Changed = true;
		} // OnGraphChangedHandler
		#endregion
		#region data queries
		public override bool DataBounds( out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ )
		{
			double dLowerLeftX, dLowerLeftY, dLowerLeftZ, dTopRightX, dTopRightY, dTopRightZ;
			// Starting at the extreme values means the first child that reports bounds replaces
			// them all.
			bool bOK = false;
            // reset these to be ready for Min and Max computations below
            dMinX = Double.MaxValue;
            dMinY = Double.MaxValue;
            dMinZ = Double.MaxValue;
            dMaxX = Double.MinValue;
            dMaxY = Double.MinValue;
            dMaxZ = Double.MinValue;

            // Example: visible children with X ranges [0,10] and [-5,4] give dMinX -5 and dMaxX
            // 10; a hidden child or one whose DataBounds returns false is ignored.
            foreach( Graph gr in _graphs )
			{
				if(	gr.Visible
				&&	gr.DataBounds( out dLowerLeftX, out dLowerLeftY, out dLowerLeftZ, out dTopRightX, out dTopRightY, out dTopRightZ ) )
				{
					bOK = true;
					// Infinite limits are skipped, so a child reporting an unbounded axis does not
					// widen the group's range to infinity.
					if( dLowerLeftX < dMinX && !Double.IsNegativeInfinity( dLowerLeftX ) ) { dMinX = dLowerLeftX; }
					if( dTopRightX > dMaxX && !Double.IsPositiveInfinity( dTopRightX ) ) { dMaxX = dTopRightX; }

					if( dLowerLeftY < dMinY && !Double.IsNegativeInfinity( dLowerLeftY ) ) { dMinY = dLowerLeftY; }
					if( dTopRightY > dMaxY && !Double.IsPositiveInfinity( dTopRightY ) ) { dMaxY = dTopRightY; }

					if( dLowerLeftZ < dMinZ && !Double.IsNegativeInfinity( dLowerLeftZ ) ) { dMinZ = dLowerLeftZ; }
					if( dTopRightZ > dMaxZ && !Double.IsPositiveInfinity( dTopRightZ ) ) { dMaxZ = dTopRightZ; }
				} // if we have bounds for this graph
			} // next graph
			// False when no visible child reported bounds; the out values then stay at
			// Double.MaxValue for the minimums and Double.MinValue for the maximums.
			return bOK;
		} // DataBounds
		#endregion
		#region Selection
		#region SelectClear
		public override void SelectClear()
		{
			// Clearing and selecting all reach every child, whether or not it is Selectable,
			// unlike the area selections below.
			foreach( Graph gr in _graphs )
			{
				gr.SelectClear();
			} // next graph
		} // SelectClear
		public override void SelectAll()
		{
			foreach( Graph graph in _graphs )
			{
				graph.SelectAll();
			} // next graph
		} // SelectAll
		#endregion
		#region SelectWithin3D
		public override int SelectWithin3D( RectangleF rectInScreenCoords, List<IPointData> pointsArray, bool bSetSelection, bool bSelected )
		{
			int nCount = 0;
			foreach( Graph graph in _graphs )
			{
				// Only Selectable children take part, and the returned count is the sum of what
				// each child reports.
				if( graph.Selectable )
				{
					nCount += graph.SelectWithin3D( rectInScreenCoords, pointsArray, bSetSelection, bSelected );
				}
			} // next graph
			return nCount;
		} // SelectWithin3D
		#endregion
		#region SelectWithin2D
		public override int SelectWithin2D( PointF minWorldCoords, PointF maxWorldCoords, List<IPointData> pointsArray, bool bSetSelection, bool bSelected )
		{
			int nCount = 0;
			foreach( Graph graph in _graphs )
			{
				if( graph.Selectable )
				{
					nCount += graph.SelectWithin2D( minWorldCoords, maxWorldCoords, pointsArray, bSetSelection, bSelected );
				}
			} // next graph
			return nCount;
		} // SelectWithin2D
		#endregion
		#endregion
		#region Export
		public override void Export( IGraphicsStream exporter )
		{
			// we want to draw all of our subgraphs onto a single export frame.
			bool bSupressFinish = exporter.SupressFinish;
			// Set before the loop so each child's Export draws into the same frame instead of
			// finishing its own.
			exporter.SupressFinish = true;
			for( int nGrpCnt = 0; nGrpCnt < this._graphs.Count; nGrpCnt++ )
			{
				this._graphs[ nGrpCnt ].Export( exporter );
			} // next graph
			// restore whatever the client set for this property, as we may be called again by the client to export a different graph somewhere else.
			exporter.SupressFinish = bSupressFinish;
			// When the caller had already suppressed finishing, the caller is left to call Finish.
			if( !bSupressFinish )
			{
				exporter.Finish();
			}
		} // Export
		#endregion
	} // class GraphGroup
	#endregion
} // namespace Graphing
