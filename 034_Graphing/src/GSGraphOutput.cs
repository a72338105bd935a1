/*
 * Turns a stream of drawing calls into items on a GraphLinework graph. Each primitive becomes a
 * list of GSPoint3D vertices, with z = 0 for 2D input. It is then passed to AddLine, AddPolygon or
 * AddLabel along with a kind string naming the call and an id from a counter that every call
 * shares. Points and lines use PenColor, polygons use FillForegroundColor and text uses
 * FontForegroundColor, so whichever colour is set before a call decides how that item is drawn.
 * The colour setters also pass the opaque colour on to the next stream in the chain when there is
 * one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using Galrono.GraphicsStream;

namespace Graphing
{
    public class GSGraphOutput : GraphicsStream
    {
        /// <summary>
        /// Shared id counter. Each item, and each polyline segment, post-increments it, so ids run
        /// "0", "1", "2" and so on. The counter moves on even when the graph rejects an item,
        /// because the increment happens before AddLine returns.
        /// </summary>
        int _id = 0;
        private GraphLinework _graph;

        public override Color PenColor
        {
            get
            {
                return _penColor;
            }
            set
            {
                // FromArgb(255, value) keeps the RGB channels but forces alpha to 255. For
                // example, (128, 10, 20, 30) is stored as (255, 10, 20, 30). Every colour setter
                // below follows this rule and forwards the opaque copy, not the caller's value.
                _penColor = Color.FromArgb(255, value);
                if (_nextGS != null) { _nextGS.PenColor = _penColor; }
            }
        }
        public override Color SymbolColor
        {
            get
            {
                return _symbolColor;
            }
            set
            {
                _symbolColor = Color.FromArgb(255, value);
                if (_nextGS != null) { _nextGS.SymbolColor = _symbolColor; }
            }
        }

        public override Color FillForegroundColor
        {
            get
            {
                return _fillForeground;
            }
            set
            {
                _fillForeground = Color.FromArgb(255, value);
                if (_nextGS != null) { _nextGS.FillForegroundColor = _fillForeground; }
            }
        }
        public override Color FillBackgroundColor
        {
            get
            {
                return _fillBackground;
            }
            set
            {
                _fillBackground = Color.FromArgb(255, value);
                if (_nextGS != null) { _nextGS.FillBackgroundColor = _fillBackground; }
            }
        }

        public override Color FontForegroundColor
        {
            get
            {
                return _fontForeColor;
            }
            set
            {
                _fontForeColor = Color.FromArgb(255, value);
                if (_nextGS != null) { _nextGS.FontForegroundColor = _fontForeColor; }
            }
        }

        public override Color FontBackgroundColor
        {
            get
            {
                return _fontBackColor;
            }
            set
            {
                _fontBackColor = Color.FromArgb(255, value);
                if (_nextGS != null) { _nextGS.FontBackgroundColor = _fontBackColor; }
            }
        }

        /// <summary>
        /// The graph is the target of every drawing call, so it must be non-null before the first
        /// primitive arrives.
        /// </summary>
        public GSGraphOutput(GraphicsStream nextExporter, GraphLinework graph)
            : base(nextExporter)
        {
            _graph = graph;
        }

        /// <summary>
        /// Accepts every field declaration without storing anything.
        /// </summary>
        public override bool NewField(string name, Type type, int size)
        {
            return true;
        }

        public override bool Start()
        {
            return true;
        }

        public override bool Finish()
        {
            // Reports false when _supressFinish is set, and true otherwise. Nothing needs flushing
            // here, because each primitive was already added to the graph when it arrived.
            if (_supressFinish) { return false; }
            return true;
        }

        // Graphics Stream Points
        public override bool Point(IGSPoint point, System.Collections.ArrayList metadata)
        {
            // A point is stored as a zero-length line. Both vertices sit at the same coordinates,
            // so it goes through AddLine like any other stroke.
            List<GSPoint3D> vertexs = new List<GSPoint3D>(2);
            vertexs.Add(new GSPoint3D(point.X, point.Y, 0));
            vertexs.Add(new GSPoint3D(point.X, point.Y, 0));
            if (_graph.AddLine((_id++).ToString(), "Point", PenColor, vertexs))
            {
                return true;
            }

            return false;
        }
        public override bool Line(IGSPoint point1, IGSPoint point2, System.Collections.ArrayList metadata)
        {
            List<GSPoint3D> vertexs = new List<GSPoint3D>(2);
            vertexs.Add(new GSPoint3D(point1.X, point1.Y, 0));
            vertexs.Add(new GSPoint3D(point2.X, point2.Y, 0));
            if (_graph.AddLine((_id++).ToString(), "Line", PenColor, vertexs))
            {
                return true;
            }

            return false;
        }
        public override bool Polyline(IGSPoint[] points, System.Collections.ArrayList metadata)
        {
            bool ret = true;
            List<GSPoint3D> vertexs = new List<GSPoint3D>(2);
           // Each consecutive pair of points becomes its own two-vertex line with its own id.
           // Points A, B, C, D give segments A-B, B-C, C-D with ids n, n+1, n+2. With fewer than
           // two points the loop never runs, nothing is added, and the method returns true.
           for(int i = 1; i < points.Length; i++)
            {
                // The same list is emptied and refilled for each segment, so it never holds more
                // than two vertices.
                vertexs.Clear();
                vertexs.Add(new GSPoint3D(points[i-1].X, points[i-1].Y, 0));
                vertexs.Add(new GSPoint3D(points[i].X, points[i].Y, 0));
                // A rejected segment makes the overall result false, but the loop still adds the
                // remaining segments.
                if (!_graph.AddLine((_id++).ToString(), "Polyline", PenColor, vertexs))
                {
                    ret = false;
                }
            }
            return ret;
        }
        
        public override bool Polygon(IGSPoint[] points, System.Collections.ArrayList metadata)
        {
            // Unlike polylines, a polygon stays one item that holds all its vertices in input
            // order. It is coloured with FillForegroundColor, not PenColor.
            List<GSPoint3D> vertexs = new List<GSPoint3D>(points.Length);
            foreach (IGSPoint p in points)
            {
                vertexs.Add(new GSPoint3D(p.X, p.Y, 0));
            }
            if (_graph.AddPolygon((_id++).ToString(), "Polygon", FillForegroundColor, vertexs))
            {
                return true;
            }
            return false;
        }

        // Graphics Stream Points
        public override bool Point3D(IGSPoint3D point, System.Collections.ArrayList metadata)
        {
            // Same zero-length-line encoding as Point, but the point's Z is kept.
            List<GSPoint3D> vertexs = new List<GSPoint3D>(2);
            vertexs.Add(new GSPoint3D(point.X, point.Y, point.Z));
            vertexs.Add(new GSPoint3D(point.X, point.Y, point.Z));
            if (_graph.AddLine((_id++).ToString(), "Point3D", PenColor, vertexs))
            {
                return true;
            }

            return false;
        }
        public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, System.Collections.ArrayList metadata)
        {
            List<GSPoint3D> vertexs = new List<GSPoint3D>(2);
            vertexs.Add(new GSPoint3D(point1.X, point1.Y, point1.Z));
            vertexs.Add(new GSPoint3D(point2.X, point2.Y, point2.Z));
            if (_graph.AddLine((_id++).ToString(), "Line3D", PenColor, vertexs))
            {
                return true;
            }

            return false;
        }
        public override bool Polyline3D(IGSPoint3D[] points, System.Collections.ArrayList metadata)
        {
            bool ret = true;
            List<GSPoint3D> vertexs = new List<GSPoint3D>(2);
            // Same segment splitting as Polyline, but each vertex keeps its Z.
            for (int i = 1; i < points.Length; i++)
            {
                vertexs.Clear();
                vertexs.Add(new GSPoint3D(points[i - 1].X, points[i - 1].Y, points[i - 1].Z));
                vertexs.Add(new GSPoint3D(points[i].X, points[i].Y, points[i].Z));
                if (!_graph.AddLine((_id++).ToString(), "Polyline3D", PenColor, vertexs))
                {
                    ret = false;
                }
            }
            return ret;
        }
        public override bool Polygon3D(IGSPoint3D[] points, System.Collections.ArrayList metadata)
        {
            // All vertices, including Z, go into a single polygon item.
            List<GSPoint3D> vertexs = new List<GSPoint3D>();
            foreach (IGSPoint3D p in points)
            {
                vertexs.Add(new GSPoint3D(p.X, p.Y, p.Z));
            }
            if (_graph.AddPolygon((_id++).ToString(), "Polygon3D", FillForegroundColor, vertexs))
            {
                return true;
            }
            return false;
        }
        // Text
        public override bool Text(IGSPoint point1, IGSPoint point2,
            string strText, System.Collections.ArrayList metadata)
        {
            // The label is anchored at point1, with z = 0, and drawn in FontForegroundColor.
            if (_graph.AddLabel((_id++).ToString(), "Text", FontForegroundColor, new GSPoint3D(point1.X, point1.Y, 0), strText, 1, 0))
            {
                return true;
            }
            return false;
        }
        public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2,
            string strText, System.Collections.ArrayList metadata)
        {
            // The 3D label keeps point1's Z.
            if (_graph.AddLabel((_id++).ToString(), "Text3D", FontForegroundColor, new GSPoint3D(point1.X, point1.Y, point1.Z), strText, 1, 0))
            {
                return true;
            }
            return false;
        }

    }
}
