/*
 * Places a set of child graphs on the display, each at a point read from a parent row that a table
 * relation links to the child's first data row. Each child is scaled to fit a box of SubGraphSize,
 * centred on that point and then shifted by SubGraphOffset. Setters for scale, offset, box size
 * and relation name only raise _graphPositioningNeedUpdate. SetupPositioningAtParentMapXY runs on
 * the next main vertex buffer creation or DataBounds call; it recomputes child offsets and scales,
 * hides children with no parent row and rebuilds an axis for each child on the display. Update,
 * Render, selection and export are passed on to the children in list order. GraphRegionSelectors
 * is a linework graph whose polygons, read back from its vertex buffer, select points in the
 * display's other selectable graphs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galrono.GraphicsStream;
using Galrono.Graph.PointData;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using System.Linq;
using Galrono.Core.Geometry;

namespace Graphing
{
    public class GraphOfGraphs : Graph
    {
        /// <summary>
        /// Child graphs. Their OnChanged event is hooked to OnGraphChangedHandler, so any change in
        /// the collection marks this whole graph Changed.
        /// </summary>
        private Graphs _graphs = new Graphs();
        /// <summary>
        /// Axes that the last positioning pass added to the display, one for each child that allows
        /// axes; the next pass removes and disposes them before adding new ones.
        /// </summary>
        private IGraph[] _axis = null;
        /// <summary>
        /// Gates SetupPositioningAtParentMapXY. It starts true so the first pass runs, and that
        /// pass clears it when it finishes.
        /// </summary>
        private bool _graphPositioningNeedUpdate = true;
        /// <summary>
        /// Box each child's data extent is scaled into. Width sets the X scale, and Height sets the
        /// Y scale unless the child asks for FixedAspect.
        /// </summary>
        private System.Drawing.SizeF _subGraphSize = new System.Drawing.SizeF(200, 100);
        /// <summary>
        /// Added to each positioned child's X and Y offsets after the child has been centred on its
        /// parent point.
        /// </summary>
        private System.Drawing.SizeF _subGraphOffset = new System.Drawing.SizeF(0, 0);

        private string _parentRelationshipName = string.Empty;
        /// <summary>
        /// Cached relation used to find parent rows. When null it is resolved again from
        /// _parentRelationshipName, or from the database's first relation when the name is empty.
        /// </summary>
        private ITableRelation _parentDataRelationship = null;

        /// <summary>
        /// The setter moves the OnChanged subscription from the old collection to the new one, so
        /// only the current collection raises Changed on this graph.
        /// </summary>
        public Graphs Graphs
        {
            get { return _graphs; }
            set {
                _graphs.OnChanged -= OnGraphChangedHandler;
                _graphs = value;
                _graphs.OnChanged += OnGraphChangedHandler;
                ChangedPosition = true;
            }
        }

        /// <summary>
        /// The getter keeps calling the instance GetRelationshipByName while the cache is null; it
        /// stays null if the name is empty or no child qualifies. The setter stores the relation
        /// without flagging repositioning.
        /// </summary>
        public ITableRelation ParentDataRelation
        {
            get {
                // fetch the data binding for which DataBinding is linked to, and only once
                if (_parentDataRelationship == null) {
                    _parentDataRelationship = GetRelationshipByName(_parentRelationshipName);
                }
                return _parentDataRelationship;
            }
            set { _parentDataRelationship = value; }
        }

        public string ParentRelationshipName
        {
            get {
                // Once a relation is cached its name wins over the stored name, so with no name set
                // the getter reports the relation that positioning chose.
                if (_parentDataRelationship == null) {
                    return _parentRelationshipName;
                }
                return _parentDataRelationship.Name; 
            }
            set {
                // A new name drops the cached relation, so the next pass looks it up and repositions.
                _parentRelationshipName = value;
                _parentDataRelationship = null;
                _graphPositioningNeedUpdate = true;
                ChangedPosition = true;
            }
        }
        
        /// <summary>
        /// Passes the display on to the child collection, so children and their axes use the same
        /// display as this graph.
        /// </summary>
        public override IDXGraphDisplay Display
        {
            get{ return _graphDisplay; }
            set{
                _graphDisplay = value;
                _graphs.Display = _graphDisplay;
            }
        }

        /// <summary>
        /// Copies the scale to every child, which must be a Graph for the foreach cast. The
        /// positioning pass it flags then overwrites ScaleX and ScaleY on each child it positions;
        /// this graph's own scale still maps the parent row's coordinates.
        /// </summary>
        public override float ScaleX
        {
            get { return _scaleX; }
            set {
                _scaleX = value;
                foreach(Graph graph in _graphs)
                    graph.ScaleX = value;

                _graphPositioningNeedUpdate = true;
                ChangedPosition = true;
            }
        }

        public override float ScaleY
        {
            get { return _scaleY; }
            set {
                _scaleY = value;
                foreach(Graph graph in _graphs)
                    graph.ScaleY = value;

                _graphPositioningNeedUpdate = true;
                ChangedPosition = true;
            }
        }

        public override float ScaleZ
        {
            get { return _scaleZ; }
            set {
                _scaleZ = value;
                foreach(Graph graph in _graphs)
                    graph.ScaleZ = value;

                _graphPositioningNeedUpdate = true;
                ChangedPosition = true;
            }
        }

        /// <summary>
        /// Shifts children by the change rather than the new value, so each keeps its own relative
        /// offset. For example, going from 10 to 25 adds 15 to every child except GraphLinework
        /// children whose ProjectVerties is false.
        /// </summary>
        public override float OffsetX
        {
            get { return _offsetX; }
            set {
                float diff = value - _offsetX;
                _offsetX += diff;

                foreach( Graph graph in _graphs)
                    if (!(graph is GraphLinework) || ((GraphLinework)graph).ProjectVerties)
                        graph.OffsetX += diff;

                _graphPositioningNeedUpdate = true;
                ChangedPosition = true;
            }
        }

        public override float OffsetY
        {
            get { return _offsetY; }
            set {
                float diff = value - _offsetY;
                _offsetY += diff;

                foreach( Graph graph in _graphs)
                    if(!(graph is GraphLinework) || ((GraphLinework)graph).ProjectVerties)
                        graph.OffsetY += diff;

                _graphPositioningNeedUpdate = true;
                ChangedPosition = true;
            }
        }

        public override float OffsetZ
        {
            get { return _offsetZ; }
            set {
                float diff = value - _offsetZ;
                _offsetZ += diff;

                foreach( Graph graph in _graphs)
                    if (!(graph is GraphLinework) || ((GraphLinework)graph).ProjectVerties)
                        graph.OffsetZ += diff;

                _graphPositioningNeedUpdate = true;
                ChangedPosition = true;
            }
        }
        
        /// <summary>
        /// Changing the box only marks positioning as needed; children are rescaled on the next
        /// pass.
        /// </summary>
        public System.Drawing.SizeF SubGraphSize
        {
            get { return _subGraphSize; }
            set {
                _subGraphSize = value;
                _graphPositioningNeedUpdate = true;
                ChangedPosition = true;
            }
        }

        public System.Drawing.SizeF SubGraphOffset
        {
            get { return _subGraphOffset; }
            set {
                _subGraphOffset = value; 
                _graphPositioningNeedUpdate = true;
                ChangedPosition = true;
            }
        }
   
        #region UserProperties
        
        /// <summary>
        /// Replaces the field-initialised collection and hooks its change event. Display is copied
        /// as it is at construction time; the Display setter keeps the two in step afterwards.
        /// </summary>
        public GraphOfGraphs()
        {
            _graphs = new Graphs();
            _graphs.Display = Display;
            _graphs.OnChanged += OnGraphChangedHandler;
            _userName = "Parent Positioned Graphs";

            // These PropertySpecs take the current SubGraphSize and SubGraphOffset as their
            // default values. Reads and writes go through UserProperties_GetValue and
            // UserProperties_SetValue.
            _userProperties.Properties.Add(new PropertySpec("Graph Sizes", typeof(System.Drawing.SizeF), "GeoLocated", "Size to create sub graphs", SubGraphSize));
            _userProperties.Properties.Add(new PropertySpec("Graph Offsets", typeof(System.Drawing.SizeF), "GeoLocated", "Offset from points for Graphs", SubGraphOffset));

            // System properties for the relation name and the parent-row column indexes. These
            // indexes are stored as short and pick the X and Y values of the parent point.
            _systemProperties.Properties.Add(new PropertySpec("Relationship Name", typeof(String)));
            _systemProperties.Properties.Add(new PropertySpec("DataMemberX", typeof(short)));
            _systemProperties.Properties.Add(new PropertySpec("DataMemberY", typeof(short)));
        }
        
        /// <summary>
        /// Answers the property names this class added, then always calls the base handler as well.
        /// </summary>
        protected override void UserProperties_GetValue( object sender, PropertySpecEventArgs e)
        {
            switch(e.Property.Name)
            {
                #region user properties
                case "Graph Sizes":
                    e.Value = SubGraphSize;
                    break;
                case "Graph Offsets":
                    e.Value = SubGraphOffset;
                    break;
                #endregion
                #region system properties
                case "Relationship Name":
                    e.Value = ParentRelationshipName;
                    break;
                case "DataMemberX":
                    e.Value = DataMemberX;
                    break;
                case "DataMemberY":
                    e.Value = DataMemberY;
                    break;
                #endregion
            }
            base.UserProperties_GetValue(sender, e);
        }

        /// <summary>
        /// Writes go through the public setters, so each one also flags repositioning where that
        /// setter does. e.Value must have the exact type cast here (SizeF, string or short),
        /// otherwise an InvalidCastException is thrown.
        /// </summary>
        protected override void UserProperties_SetValue( object sender, PropertySpecEventArgs e)
        {
            switch(e.Property.Name)
            {
                #region user properties
                case "Graph Sizes":
                    SubGraphSize = (System.Drawing.SizeF)e.Value;
                    break;
                case "Graph Offsets":
                    SubGraphOffset = (System.Drawing.SizeF)e.Value;
                    break;
                #endregion

                #region system properties
                case "Relationship Name":
                    ParentRelationshipName = (string)e.Value;
                    break;
                case "DataMemberX":
                    DataMemberX = (short)e.Value;
                    break;
                case "DataMemberY":
                    DataMemberY = (short)e.Value;
                    break;
                #endregion
            }
            base.UserProperties_SetValue(sender, e);
        }
        
        /// <summary>
        /// Child cleanup runs only while _isDisposed is false. The change handler is unhooked only
        /// on an explicit dispose. Children that implement IDisposable are disposed before the list
        /// is cleared, and base.Dispose is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(_isDisposed == false)
            {
                if(Graphs != null)
                {
                    if (disposing)
                    {
                        _graphs.OnChanged -= OnGraphChangedHandler;
                    }

                    foreach(IGraph graph in Graphs)
                    {
                        if(graph is IDisposable)
                        {
                            ((IDisposable)graph).Dispose();
                        }
                    }
                    Graphs.Clear();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift items not yet visited. Only exact type
        /// matches are removed; subclasses stay.
        /// </summary>
        public void RemoveGraphType(Type type)
        {
            for(int i = Graphs.Count - 1; i >= 0; i--)
            {
                if(Graphs[i].GetType() == type)
                {
                    Graphs.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Results follow the child list order. A graph is added once for each matching entry in
        /// types, so a type passed twice returns its graphs twice.
        /// </summary>
        public IGraph[] GetAllGraphTypes(params Type[] types)
        {
            List<IGraph> foundGraphs = new List<IGraph>();

            for(int i = 0; i < Graphs.Count; i++)
                foreach(Type type in types)
                    if(Graphs[i].GetType() == type)
                        foundGraphs.Add(Graphs[i]);

            return foundGraphs.ToArray();
        }

        /// <summary>
        /// Types are tried in argument order, not list order. With types (B, A) and children [A,
        /// B], the B graph is returned.
        /// </summary>
        public IGraph GetFirstGraphType(params Type[] types)
        {
            int index;

            foreach (Type type in types)
            {
                index = IndexOfGraphType(type, 1);
                if (index >= 0)
                {
                    return Graphs[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Same as GetFirstGraphType, but the last occurrence of each type is found by searching
        /// from the end.
        /// </summary>
        public IGraph GetLastGraphType(params Type[] types)
        {
            int index;

            foreach (Type type in types)
            {
                index = IndexOfGraphType(type, -1);
                if (index >= 0)
                {
                    return Graphs[index];
                }
            }

            return null;
        }

        /// <summary>
        /// index counts occurrences starting from 1: positive values count from the front and
        /// negative values from the back, and 0 acts like 1. For example, with index 2 the first
        /// match lowers it to 1 and the second match is returned; with index -2 the last match
        /// raises it to -1 and the one before that is returned. Returns -1 when there are too few
        /// matches.
        /// </summary>
        public int IndexOfGraphType(Type type, int index)
        {
            if (index < 0)
            {
                for (int j = Graphs.Count - 1; j >= 0; j--)
                {
                    if (Graphs[j].GetType() == type)
                    {
                        if (index >= -1)
                        {
                            return j;
                        }
                        index++;
                    }
                }
            }
            else
            {
                for (int j = 0; j < Graphs.Count; j++)
                {
                    if (Graphs[j].GetType() == type)
                    {
                        if (index <= 1)
                        {
                            return j;
                        }
                        index--;
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Removes only the match with the highest index, because IndexOfGraphName searches from
        /// the end; returns false if no child has that name.
        /// </summary>
        public bool RemoveGraphName(string name)
        {
            int index = IndexOfGraphName(name);
            if(index >= 0)
            {
                Graphs.RemoveAt(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searching backwards means that with duplicate names the child at the highest index is
        /// returned.
        /// </summary>
        public int IndexOfGraphName(string name)
        {
            for(int i = Graphs.Count-1; i >= 0; i--)
                if(Graphs[i].Name == name)
                    return i;
            return -1;
        }
        
        #endregion

        #region IGraph members
        
        /// <summary>
        /// This graph has no vertices of its own. Creating its main buffer clears the cached bounds
        /// and reruns positioning, but only if the update flag is set.
        /// </summary>
        protected override void OnCreateMainVertexBuffer( object sender, EventArgs e)
        {
            ClearCacheDataBounds();
            SetupPositioningAtParentMapXY();
        }

        /// <summary>
        /// Selection is handled by each child, so no selection buffer is built here.
        /// </summary>
        protected override void OnCreateSelectionVertexBuffer( object sender, EventArgs e){}

        /// <summary>
        /// Only the first child column and the first parent column of the relation are used. The
        /// child row's key value becomes a filter such as "Id = 5", or "Name = 'O''Neil'" for a
        /// non-numeric key, where single quotes are doubled. The key must not be null, because its
        /// type is read before the try.
        /// </summary>
        public static IRowStore GetParentRow( IRowStore row, ITableRelation relationship)
        {
            IEnumerable<Galrono.Graph.PointData.IRowStore> rows;

            string filter, format;
            int indexValue = row.Columns.IndexOf(relationship.ChildColumns[0].Name);
            object keyValue = row[indexValue];
            // Char counts as numeric in GetNumericTypeKind, so a char key is written without
            // quotes.
            if(IsNumericType(keyValue.GetType()))
            {
                format = "{0} = {1}";
            }
            else
            {
                format = "{0} = '{1}'";
                keyValue = Convert.ToString(keyValue).Replace("'", "''");
            }
            filter = string.Format(format, relationship.ParentColumns[0].Name, keyValue);
            rows = relationship.ParentTable.Select( filter);


            // Returns the first parent row that matches. An empty result, or any exception thrown
            // while counting or reading the Select result, gives null.
            try
            {
                if(rows.Count() > 0) return rows.First();
                else return null;
            }
            catch
            {
                return null;
            }
        }

        public static bool IsNumericType(Type type)
        {
            return GetNumericTypeKind(type) != 0;
        }

        /// <summary>
        /// Returns 1 for Char, Single, Double and Decimal; 2 for signed integers; 3 for unsigned
        /// integers; and 0 for anything else, such as Boolean, String or DateTime.
        /// </summary>
        public static int GetNumericTypeKind(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Char:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return 1;
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return 2;
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return 3;
                default:
                    return 0;
            }
        }
                
        /// <summary>
        /// Exact, case-sensitive name match; the first relation found wins, and null is returned if
        /// none matches.
        /// </summary>
        private static ITableRelation GetRelationshipByName(IRelationCollection relationships, string name)
        {

            foreach (ITableRelation relation in relationships)
                if (relation.Name == name)
                    return relation;

            return null;
        }

        /// <summary>
        /// Uses the database reached through the first child that is neither a GraphAxis nor a
        /// non-projecting GraphLinework. It returns after that child even when no relation matches,
        /// and needs that child to have at least one point.
        /// </summary>
        private ITableRelation GetRelationshipByName(string name)
        {
            Points points = null;
            IGraph graph = null;
            IRowStore row = null;

            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            for (int i = 0; i < _graphs.Count; i++)
            {
                graph = _graphs[i];

                if (graph is GraphAxis)
                    continue;

                if (graph is GraphLinework && !((GraphLinework)graph).ProjectVerties)
                    continue;

                points = graph.DataSource;
                if (graph.PointCreator != null)
                {
                    // With a PointCreator, the first row comes from its cached points instead of
                    // the child's DataSource.
                    row = graph.PointCreator.CachePoints[0].DataSource;
                }
                else
                {
                    row = points[0].DataSource;
                }
                return GetRelationshipByName(row.Table.Database.Relationships, name);
            }

            return null;
        }

        /// <summary>
        /// Positions every qualifying child at its parent point and replaces the axes. It assumes
        /// each child with a DataSource has at least one point, since element 0 is read without a
        /// count check.
        /// </summary>
        private void SetupPositioningAtParentMapXY()
        {
            // Runs only after a setter, the constructor or a relation name change has set the
            // flag; the flag is cleared at the end.
            if (!_graphPositioningNeedUpdate)
            {
                return;
            }

            Points points = null;

            IRowStore parentRow = null;

            IGraph graph = null;

            #region vars
            double minX, minY, minZ, maxX, maxY, maxZ;

            bool hasZData = false;
            // These values live outside the loop on purpose. A child with PositionBasedOnPrevious
            // reuses the offset, scale and hasZData computed for the child positioned before it.
            double newOffsetX = 0, newOffsetY = 0, newOffsetZ = 0;
            double extentX, extentY;
            double scaleX = 1, scaleY = 1;
            #endregion
            for (int i = 0; i < _graphs.Count; i++)
            {
                graph = _graphs[i];

                // Axes and non-projecting linework are neither moved nor hidden here.
                if (graph is GraphAxis)
                    continue;

                if (graph is GraphLinework && !((GraphLinework)graph).ProjectVerties)
                    continue;

                if (graph.DataSource != null)
                {
                    IRowStore aRow = null;
                    points = graph.DataSource;
                    if (graph.PointCreator != null)
                    {
                        aRow = graph.PointCreator.CachePoints[0].DataSource;
                    }
                    else
                    {
                        aRow = points[0].DataSource;
                    }
                    if (aRow != null)
                    {
                        // The relation is resolved once and cached: by name if one is set,
                        // otherwise the first relation of the row's database is used.
                        if (_parentDataRelationship == null)
                        {
                            if(_parentRelationshipName.Length > 0)
                            {
                                _parentDataRelationship = GetRelationshipByName(aRow.Table.Database.Relationships,_parentRelationshipName);
                            }
                            else
                            {
                                _parentDataRelationship = aRow.Table.Database.Relationships[0];
                            }
                        }
                        parentRow = GetParentRow(aRow, _parentDataRelationship);
                    }
                }

                // Children with no data or no parent row are hidden. Visible is never set back to
                // true in this method.
                if(points == null || parentRow == null)
                {
                    graph.Visible = false;
                }
                else
                {
                    // The first child, and any child without PositionBasedOnPrevious, gets its own
                    // offset and scale; the others reuse the last computed values.
                    if (i == 0 || (graph.DrawingHints & Graph.DrawHintFlags.PositionBasedOnPrevious) != Graph.DrawHintFlags.PositionBasedOnPrevious)
                    {
                        // Offsets are zeroed before DataBounds so that the bounds read below carry
                        // no old placement.
                        graph.OffsetX = 0;
                        graph.OffsetY = 0;
                        graph.OffsetZ = 0;
                        // The parent point goes through this graph's own scale and offset. For
                        // example, a value of 50 with _scaleX 2 and _offsetX 10 gives 110.
                        newOffsetX = Convert.ToDouble(parentRow[_nDataMemberX]) * _scaleX + _offsetX;
                        newOffsetY = Convert.ToDouble(parentRow[_nDataMemberY]) * _scaleY + _offsetY;
                        newOffsetZ = 0;
                        scaleX = 1;
                        scaleY = 1;
                        // A Z position is used only when a Z column index is set (0 or more);
                        // hasZData then also decides whether OffsetZ is written.
                        if (_nDataMemberZ >= 0)
                        {
                            newOffsetZ = Convert.ToDouble(parentRow[_nDataMemberZ]) * _scaleZ + _offsetZ;
                            hasZData = true;
                        }
                        else
                        {
                            hasZData = false;
                        }


                        if (graph.DataBounds(out minX, out minY, out minZ, out maxX, out maxY, out maxZ))
                        {
                            // The offsets were just zeroed, so these lines divide the reported
                            // bounds by the child's current scale to get the units that the new
                            // scale is applied to.
                            minX = (minX - graph.OffsetX) / graph.ScaleX;
                            minY = (minY - graph.OffsetY) / graph.ScaleY;

                            maxX = (maxX - graph.OffsetX) / graph.ScaleX;
                            maxY = (maxY - graph.OffsetY) / graph.ScaleY;

                            // Exact type match. For a vertical histogram, X runs from 0 to
                            // BarSpacing times the bar count; for example, spacing 2 and 10 bars
                            // give 0 to 20.
                            if (graph.GetType() == typeof(GraphVerticalHistogram))
                            {
                                GraphVerticalHistogram gvh = graph as GraphVerticalHistogram;
                                minX = 0;
                                maxX = gvh.BarSpacing * gvh.DataSource.Count;
                            }
                            else if (graph.GetType() == typeof(GraphHorizontalHistogram))
                            {
                                GraphHorizontalHistogram ghh = graph as GraphHorizontalHistogram;
                                minY = 0;
                                maxY = ghh.BarSpacing * ghh.DataSource.Count;
                            }
                            else
                            {
                                // A zero extent is widened to 1 to avoid dividing by zero. For
                                // example, a single x value of 3 becomes 2.5 to 3.5.
                                if (maxX - minX == 0)
                                {
                                    maxX += .5f;
                                    minX -= .5f;
                                }
                                if (maxY - minY == 0)
                                {
                                    maxY += .5f;
                                    minY -= .5f;
                                }
                            }
                            extentX = maxX - minX;
                            extentY = maxY - minY;

                            // With FixedAspect both axes are fitted to Width. For example, with
                            // Width 200, extentX 10 and extentY 4, scaleX is 20 and scaleY is 50;
                            // without FixedAspect and with Height 100, scaleY would be 25.
                            if ((graph.DrawingHints & Graph.DrawHintFlags.FixedAspect) == Graph.DrawHintFlags.FixedAspect)
                            {
                                scaleX = (1 / (extentX) * _subGraphSize.Width);
                                scaleY = (1 / (extentY) * _subGraphSize.Width);
                            }
                            else
                            {
                                scaleX = (1 / (extentX) * _subGraphSize.Width);
                                scaleY = (1 / (extentY) * _subGraphSize.Height);
                            }
                            minX *= scaleX;
                            minY *= scaleY;

                            maxX *= scaleX;
                            maxY *= scaleY;

                            extentX *= scaleX;
                            extentY *= scaleY;

                            // Moves the midpoint of the scaled data onto the parent point. For
                            // example, data from 0 to 10 at scale 20 spans 0 to 200, so 100 is
                            // subtracted; a parent X of 110 then gives offset 10, and the data
                            // spans 10 to 210.
                            newOffsetX -= minX + (extentX / 2);
                            newOffsetY -= minY + (extentY / 2);

                            if (hasZData)
                            {
                                // Z is centred with the Z bounds as DataBounds reported them,
                                // without rescaling.
                                newOffsetZ -= minZ + (maxZ - minZ) / 2;
                            }
                        }
                    }
                    // SubGraphOffset is applied after centering. ScaleZ and, without Z data,
                    // OffsetZ are left as they are.
                    graph.OffsetX = (float)newOffsetX + _subGraphOffset.Width;
                    graph.OffsetY = (float)newOffsetY + _subGraphOffset.Height;
                    if (hasZData)
                    {
                        graph.OffsetZ = (float)newOffsetZ;
                    }
                    graph.ScaleX = (float)scaleX;
                    graph.ScaleY = (float)scaleY;

                    // The parent now controls placement, so most of the child's properties become
                    // read-only.
                    DisableUserProperties(graph);
                }
            }
            // Axes from an earlier pass are removed from the display and disposed. On the first
            // pass, every GraphAxis the display returns for this query is removed instead, and
            // then a new axis is added for each allowed child.
            if (_axis != null)
            {
                Graph removeGraph;
                foreach (IGraph aGraph in _axis)
                {
                    removeGraph = (Graph)aGraph;
                    Display.Graphs.Remove(removeGraph);
                    removeGraph.Dispose();
                }
                _axis = null;
            }
            else
            {
                foreach (IGraph aGraph in Display.Graphs.AllGraphsOfTypes(false, typeof(GraphAxis)))
                {
                    Display.Graphs.Remove(aGraph);
                    if (aGraph is IDisposable)
                    {
                        ((IDisposable)aGraph).Dispose();
                    }
                }
            }
            _axis = AddAllGeoLocatedAxis(Display);

            ChangedPosition = true;

            _graphPositioningNeedUpdate = false;
        }//  SetupPositioningAtParentMapXY

        /// <summary>
        /// Each property not tagged PropertyMultiGraphEditable and outside the Selection, General
        /// and Identification categories has its Attributes replaced by one shared ReadOnly(true)
        /// array, so any other attributes on it are dropped.
        /// </summary>
        private void DisableUserProperties(IGraph graph)
        {
            Attribute[] attributes = new Attribute[]{ new System.ComponentModel.ReadOnlyAttribute(true) };

            bool isMultiEditable = false;
            foreach (PropertySpec pSpec in graph.UserProperties.Properties)
            {
                isMultiEditable = false;
                if (pSpec.Attributes != null)
                {
                    for (int i = 0; i < pSpec.Attributes.Length && isMultiEditable == false; i++)
                    {
                        if (pSpec.Attributes[i] is global::Graph.Graphs.PropertyMultiGraphEditable)
                        {
                            isMultiEditable = true;
                        }
                    }
                }
                if (isMultiEditable == false)
                {
                    switch (pSpec.Category)
                    {
                        case "Selection":
                        case "General":
                        case "Identification":
                            break;
                        default:
                            pSpec.Attributes = attributes;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds an axis that copies the child's offset and scale so that it lines up with the
        /// child, and adds it to graphDisplay rather than to this graph's children.
        /// </summary>
        private GraphAxis AddGeoLocatedAxis(IGraphDisplay graphDisplay, IGraph graph)
        {
            #region vars
            double minX,minY,minZ,maxX,maxY,maxZ;
            #endregion
            if (graph.DataBounds(out minX, out minY, out minZ, out maxX, out maxY, out maxZ))
            {
                // Pads the bounds by a tenth of the extent on each side; for example, 0 to 100
                // becomes -10 to 110. When DataBounds returns false, the out values it wrote are
                // used without padding.
                double xOffset = (maxX - minX) / 10;
                double yOffset = (maxY - minY) / 10;
                minX -= xOffset;
                minY -= yOffset;
                maxX += xOffset;
                maxY += yOffset;

            }


            GraphAxis graphAxis = new GraphAxis();
            graphAxis.ProjectVerties = false;
            graphAxis.ShowZ = false;
            graphAxis.OffsetX = graph.OffsetX;
            graphAxis.OffsetY = graph.OffsetY;
            graphAxis.OffsetZ = graph.OffsetZ;

            graphAxis.ScaleX = graph.ScaleX;
            graphAxis.ScaleY = graph.ScaleY;
            graphAxis.ScaleZ = graph.ScaleZ;
            graphAxis.MinX = (float)minX;
            graphAxis.MinY = (float)minY;
            graphAxis.MaxX = (float)maxX;
            graphAxis.MaxY = (float)maxY;
            graphAxis.TextLabelsX = null;
            graphAxis.TextLabelsY = null;
            graphAxis.Selectable = false;
            graphAxis.Name = string.Format("{0} Axis", graph.Name);

            // With a PointCreator, its SetupGraph is called with this graph's Display and no date
            // detection is done. Otherwise an axis becomes a date axis when its bound column holds
            // DateTime.
            if (graph.PointCreator != null)
            {
                graph.PointCreator.SetupGraph(Display, graph);
            }
            else
            {
                ITableStore dataTable = graph.GetPointBackingStore();

                if (dataTable != null)
                {
                    if (graph.DataMemberX >= 0 && dataTable.Columns[graph.DataMemberX].DataType == typeof(System.DateTime))
                    {
                        graphAxis.DateX = true;
                    }
                    if (graph.DataMemberY >= 0 && dataTable.Columns[graph.DataMemberY].DataType == typeof(System.DateTime))
                    {
                        graphAxis.DateY = true;
                    }
                }
            }

            graphDisplay.Graphs.Add(graphAxis);
            return graphAxis;
        }

        /// <summary>
        /// Adds an axis only for children with neither NOXAxis nor NOYAxis set, hidden ones
        /// included, in child order.
        /// </summary>
        private IGraph[] AddAllGeoLocatedAxis(IGraphDisplay graphDisplay)
        {
            List<IGraph> ret = new List<IGraph>();

            foreach (IGraph graph in Graphs)
            {
                if ((graph.DrawingHints & Graph.DrawHintFlags.NOXAxis) == 0 && (graph.DrawingHints & Graph.DrawHintFlags.NOYAxis) == 0)
                {
                    ret.Add(AddGeoLocatedAxis(graphDisplay, graph));
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Children are updated before the base graph.
        /// </summary>
        public override void Update(DrawArgs drawArgs)
        {
            foreach(Graph graph in _graphs)
                graph.Update(drawArgs);

            base.Update(drawArgs);
        }

        /// <summary>
        /// i is declared outside the try so the catch knows which child failed. Children after the
        /// failing one are not rendered in that call.
        /// </summary>
        public override void Render(DrawArgs drawArgs)
        {
            int i = 0;
            try
            {
                for (i = 0; i < _graphs.Count; i++)
                {
                    if (_graphs[i].Visible)
                        _graphs[i].Render(drawArgs);
                }
            }
            catch (Exception err)
            {
                // A child that is aborting is disposed and removed silently. Otherwise the user is
                // asked on the form holding the display, which must be a GraphDisplay for this
                // cast.
                if (_graphs[i].IsAborting)
                {
                    if ((_graphs[i] is IDisposable))
                    {
                        ((IDisposable)_graphs[i]).Dispose();
                    }
                    _graphs.RemoveAt(i);
                }
                else 
                {
                    if (MessageBox.Show(((GraphDisplay)Display).FindForm(), string.Format("Render Exception [{0}]. Remove Sub Graph?", err.Message), "GraphDisplay", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        if ((_graphs[i] is IDisposable))
                        {
                            ((IDisposable)_graphs[i]).Dispose();
                        }
                        _graphs.RemoveAt(i);
                    }
                }
            }
        }

        private void OnGraphChangedHandler(object obj, EventArgs args)
        {
            Changed = true;
        }

        /// <summary>
        /// Repositions first so the bounds match the current placement, then merges the bounds of
        /// the visible children. For example, children spanning X 0 to 10 and 5 to 20 give 0 to 20.
        /// Infinite values are ignored.
        /// </summary>
        public override bool DataBounds(out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ)
        {
            double dTmpMinX,dTmpMinY, dTmpMinZ, dTmpMaxX, dTmpMaxY, dTmpMaxZ;
            bool bFoundAnXBounds = false;

            SetupPositioningAtParentMapXY();

            // start out pointing backwards
            dMinX = double.MaxValue;
            dMinY = double.MaxValue;
            dMinZ = double.MaxValue;
            dMaxX = double.MinValue;
            dMaxY = double.MinValue;
            dMaxZ = double.MinValue;

            // look for the new bounds
            foreach (Graph graph in _graphs)
            {
                if (graph.Visible)
                {
                    if (graph.DataBounds(out dTmpMinX, out dTmpMinY, out dTmpMinZ, out dTmpMaxX, out dTmpMaxY, out dTmpMaxZ))
                    {
                        bFoundAnXBounds = true;
                        // check the min X
                        if (dTmpMinX < dMinX && !double.IsNegativeInfinity(dTmpMinX))
                        {
                            dMinX = dTmpMinX;
                        }
                        // check the max X
                        if (dTmpMaxX > dMaxX && !double.IsPositiveInfinity(dTmpMaxX))
                        {
                            dMaxX = dTmpMaxX;
                        }
                        if (dTmpMinY < dMinY && !double.IsNegativeInfinity(dTmpMinY))
                        {
                            dMinY = dTmpMinY;
                        }
                        if (dTmpMaxY > dMaxY && !double.IsPositiveInfinity(dTmpMaxY))
                        {
                            dMaxY = dTmpMaxY;
                        }
                        if (dTmpMinZ < dMinZ && !double.IsNegativeInfinity(dTmpMinZ))
                        {
                            dMinZ = dTmpMinZ;
                        }
                        if (dTmpMaxZ > dMaxZ && !double.IsPositiveInfinity(dTmpMaxZ))
                        {
                            dMaxZ = dTmpMaxZ;
                        }
                    }
                }
            }
            return bFoundAnXBounds;
        }

        /// <summary>
        /// Clearing and selecting all reach every child, whether Selectable or not.
        /// </summary>
        public override void SelectClear()
        {
            foreach(Graph graph in _graphs)
                graph.SelectClear();
        }

        public override void SelectAll()
        {
            foreach(Graph graph in _graphs)
                graph.SelectAll();
        }

        /// <summary>
        /// Only Selectable children are queried; their counts are added up and their points
        /// appended to the same list.
        /// </summary>
        public override int SelectWithin3D(RectangleF rectInScreenCoords, List<IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            int pointsFound = 0;
            foreach(Graph graph in _graphs)
            {
                if(graph.Selectable)
                    pointsFound += graph.SelectWithin3D(rectInScreenCoords, pointsArray, bSetSelection, bSelected);
            }
            return pointsFound;
        }

        public override int SelectWithin2D(PointF minWorldCoords, PointF maxWorldCoords, List<IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            int pointsFound = 0;
            foreach(Graph graph in _graphs)
            {
                if(graph.Selectable)
                    pointsFound += graph.SelectWithin2D(minWorldCoords, maxWorldCoords, pointsArray, bSetSelection, bSelected);
            }
            return pointsFound;
        }

        public override void Export(IGraphicsStream exporter)
        {
            // Finish is held back while the children write, so the export is finished once for all
            // of them, unless the caller holds it back too.
            bool bSupressFinish = exporter.SupressFinish;
            exporter.SupressFinish = true;
            // Every child is exported in list order, hidden ones included.
            for (int j = 0; j < _graphs.Count; j++)
            {
                _graphs[j].Export(exporter);
            }
            exporter.SupressFinish = bSupressFinish;
            if (!bSupressFinish)
                exporter.Finish();
        }

        /// <summary>
        /// The table comes from the first point, or from the first member of a GroupPointData; null
        /// is returned when points is empty.
        /// </summary>
        public ITableStore GetPointsDataTable(Points points)
        {
            ITableStore dataTable = null;
            if (points.Count > 0)
            {
                if (points[0].GetType() == typeof(GroupPointData))
                {
                    dataTable = ((GroupPointData)points[0]).GroupPoints[0].DataSource.Table;
                }
                else
                {
                    dataTable = points[0].DataSource.Table;
                }
            }
            return dataTable;
        }

        #endregion
    }
    



    /// <summary>
    /// Linework whose closed regions act as selection polygons for points in the display's other
    /// graphs.
    /// </summary>
    public class GraphRegionSelectors : GraphLinework
    {
        
        /// <summary>
        /// Removes the inherited Filename property and adds it again under the "Select Regions"
        /// category with the current Filename as its default.
        /// </summary>
        public GraphRegionSelectors()
        {
            Selectable = true;
            System = false;
            _userProperties.Properties.Remove("Filename");
            _userProperties.Properties.Add( new PropertySpec( "Filename", typeof(string), "Select Regions", "", Filename));
            _userName = "SelectRegions";
        }

        /// <summary>
        /// Returns how many regions matched, not how many points. A region matches when all its
        /// vertices lie inside the rectangle, or when all four rectangle corners lie inside the
        /// region.
        /// </summary>
        public override int SelectWithin2D(PointF minWorldCoords, PointF maxWorldCoords, List<IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            int pointsFound = 0;
            if( VertexCount < 1)
                return 0;

            int nCountVerts = 0;
            for (int i = 0; i < _objectVertexCounts.Length; i++)
                nCountVerts += _objectVertexCounts[i];

            // The whole vertex range is locked once and unlocked in finally, so the buffer is
            // released even if a read or a child query throws.
            DataStream objVertices = _vertexBufferMain.Lock(0, Utility.SizeOf(typeof(PositionColored), nCountVerts), LockFlags.NoOverwrite);

            try
            {
                int startVert = 0;
                PositionColored[] allVertices = null;
                for(int i = 0; i < _objectVertexCounts.Length; i++)
                {
                    int countVert = _objectVertexCounts[i];
                    // skip the first region, it is a dummy barrier!
                    if( i > 0 )
                    {
                        bool canSelate = true;
                        #region check objects vertices are within the rectangle
                        // seek to the start of the region pointed to, by its starting vertex
                        objVertices.Seek( Utility.SizeOf(typeof(PositionColored), startVert), global::System.IO.SeekOrigin.Begin);
                        PositionColored vPC;
                        for( int vertexloop=0;vertexloop<countVert && canSelate != false;vertexloop++)
                        {
                            vPC = objVertices.Read<PositionColored>();
                            float x = vPC.X;
                            float y = vPC.Y;
                            // is the vertex is within the selection rectangle
                            if( x >= minWorldCoords.X && x <= maxWorldCoords.X && y >= minWorldCoords.Y && y <= maxWorldCoords.Y)
                            {
                                continue;
                            }
                            canSelate = false;
                            break;
                        }
                        #endregion // check selection region ... fails only where the region completely contains the polygon
                        // check if a region is fully contained by the selection box,
                        // we have to read a whole new array of vertices!
                        if( !canSelate )
                        {
                            // a region within a region case, we read all the data points within the region and then use the old code to figure it out

                            Utility.EnsureCopiedToArray( objVertices, nCountVerts, ref allVertices);
                            // allVertices is passed by ref and filled from the buffer so
                            // PointInPolygon can index each region by its absolute start vertex.
                            if( GraphDisplay.PointInPolygon( startVert, countVert, allVertices, minWorldCoords.X, minWorldCoords.Y) &&
                                GraphDisplay.PointInPolygon( startVert, countVert, allVertices, minWorldCoords.X, maxWorldCoords.Y) &&
                                GraphDisplay.PointInPolygon( startVert, countVert, allVertices, maxWorldCoords.X, minWorldCoords.Y) &&
                                GraphDisplay.PointInPolygon( startVert, countVert, allVertices, maxWorldCoords.X, maxWorldCoords.Y))
                            {
                                // all the points were within the region
                                canSelate = true;
                            }
                        }
                        if( canSelate )
                        {
                            pointsFound++;
                            // Other selectable graphs only report the points inside the polygon
                            // (their own set flag is false); this method then sets Selected on
                            // each point.
                            if( bSetSelection )
                            {
                                    List<IPointData> _pointsArray = new List<IPointData>();
                                Utility.EnsureCopiedToArray( objVertices, nCountVerts, ref allVertices);
                                PointF[] pts = CreateRegionFromPoints( allVertices, startVert, countVert);
                                foreach( Graph graph in Display.Graphs)
                                {
                                    if( !graph.Selectable || graph == this)
                                        continue;
                                    graph.SelectWithin2D( pts, _pointsArray, false, false);
                                }
                                foreach(IPointData pData in _pointsArray)
                                    pData.Selected = bSelected;
                            }
                            // The same polygon query is run again to fill the caller's list, so
                            // with both options on each other graph is queried twice.
                            if( pointsArray != null )
                            {
                                List<IPointData> _pointsArray = new List<IPointData>();
                                Utility.EnsureCopiedToArray( objVertices, nCountVerts, ref allVertices);
                                PointF[] pts = CreateRegionFromPoints( allVertices, startVert, countVert);
                                foreach( Graph graph in Display.Graphs)
                                {
                                    if( !graph.Selectable || graph == this)
                                        continue;
                                    graph.SelectWithin2D( pts, _pointsArray, false, false);
                                }
                                pointsArray.AddRange( _pointsArray);
                            }
                        }
                    }
                    // Advanced for every region, including the skipped first one, so later seeks
                    // stay aligned.
                    startVert += countVert;
                }
            }
            finally
            {
                _vertexBufferMain.Unlock();
            }

            return pointsFound;
        }

        /// <summary>
        /// Copies the X and Y of the region's vertex slice, dropping Z, to form the polygon passed
        /// to the other graphs.
        /// </summary>
        private PointF[] CreateRegionFromPoints( PositionColored[] vertArray, int startVert, int countVert)
        {
            List<PointF> rslt = new List<PointF>();

            for( int i = startVert; i < startVert+countVert;++i)
            {
                rslt.Add( new PointF( vertArray[i].X, vertArray[i].Y));
            }

            return rslt.ToArray();
        }

    }
}
