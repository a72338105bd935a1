/*
 * Reads a DXF file with netDxf and replays its lines, points, polylines, solids and 3D faces as
 * drawing calls on the GraphicsStream base, which pushes them to the next stage in the chain.
 * Before each call it sets the inherited pen, symbol or fill colour from the entity's own colour,
 * passed through a mapping that can replace white. Entities go out grouped by type in a fixed
 * order: lines, points, polylines, solids, then faces. Import returns how many entities it pushed.
 */
using System;
using System.Collections;
using System.Drawing;
using Galrono.GraphicsStream;
using netDxf;
using netDxf.Entities;

namespace Galrono.GraphicsStream
{
    /// <summary>
    /// Initial processing of Dxf file
    /// </summary>
    public class GSDxfInput : GraphicsStream
    {
        /// <summary>
        /// Colour substituted for entities whose colour is white; the constructor sets it to white,
        /// so nothing changes until a caller assigns another colour.
        /// </summary>
        private Color _whiteMapping;
        public Color WhiteMapping { get { return _whiteMapping; } set { _whiteMapping = value; } }

        /// <summary>
        /// Constructor to set up the class
        /// </summary>
        /// <param name="nextExporter">The next library in the push chain</param>
        public GSDxfInput(GraphicsStream nextExporter)
            : base(nextExporter)
        {
            _whiteMapping = Color.White;
        }
        private Color MappedColor(Color origColor)
        {
            // Only the white case is remapped; every other colour passes through unchanged.
            if (origColor == Color.White)
            {
                return _whiteMapping;
            }
            return origColor;
        }

        /// <summary>
        /// Import an Dxf file and push it's contents onwards in the chain
        /// </summary>
        /// <param name="dxfFilename">Full path to filename</param>
        /// <returns>Number of entities pushed onwards</returns>
        public int Import(String dxfFilename)
        {
            // Incremented once per entity pushed, and returned as the result of Import.
            int err = 0;
            // One list is shared by every drawing call below; nothing here adds to it.
            ArrayList labelList = new ArrayList();

            DxfDocument dxf = new DxfDocument();
            dxf.Load(dxfFilename);

            foreach (Line l in dxf.Lines)
            {
                PenColor = MappedColor(l.Color.ToColor());
                Line3D(l.StartPoint.X, l.StartPoint.Y, l.StartPoint.Z, l.EndPoint.X, l.EndPoint.Y, l.EndPoint.Z, labelList);
                err++;
            }

            foreach (netDxf.Entities.Point p in dxf.Points)
            {
                SymbolColor = MappedColor(p.Color.ToColor());
                // The point's thickness becomes the symbol size, so a point with zero thickness is
                // drawn with size zero.
                SymbolSize = (float)p.Thickness;
                Point3D(p.Location.X, p.Location.Y, p.Location.Z, labelList);
                err++;
            }

            IPolyline ip;

            // Each polyline is tested against two types in turn; one matching neither is skipped
            // and not counted.
            foreach (netDxf.Entities.IPolyline ipl in dxf.Polylines)
            {
                ip = ipl as Polyline;
                if ( ip != null )
                {
                    Polyline pl = (Polyline)ip;
                    PenColor = MappedColor(pl.Color.ToColor());
                    GSPoint[] points = new GSPoint[pl.Vertexes.Count];
                    for (int i = 0; i < pl.Vertexes.Count; i++)
                    {
                        // Only X and Y are kept for this polyline type, so any Z value of its
                        // vertices is dropped.
                        points[i] = new GSPoint(pl.Vertexes[i].Location.X, pl.Vertexes[i].Location.Y);
                    }
                    Polyline(points, labelList);
                    err++;
                }
                ip = ipl as netDxf.Entities.Polyline3d;
                if ( ip != null )
                {
                    Polyline3d pl = (Polyline3d)ip;
                    PenColor = MappedColor(pl.Color.ToColor());
                    GSPoint3D[] points = new GSPoint3D[pl.Vertexes.Count];
                    for (int i = 0; i < pl.Vertexes.Count; i++)
                    {
                        points[i] = new GSPoint3D(pl.Vertexes[i].Location.X, pl.Vertexes[i].Location.Y, pl.Vertexes[i].Location.Z);
                    }
                    Polyline3D(points, labelList);
                    err++;
                }
            }

            // Solids and faces both become four-corner polygons filled and outlined in the same
            // mapped colour.
            foreach (Solid s in dxf.Solids)
            {
                FillForegroundColor = MappedColor(s.Color.ToColor());
                PenColor = MappedColor(s.Color.ToColor());
                // Pen width is set here but not in the face loop, so faces are drawn with whatever
                // width the last solid left, or the earlier width if there were no solids.
                PenWidth = (float)s.Thickness;
                GSPoint3D[] p = new GSPoint3D[4];
                p[0] = new GSPoint3D(s.FirstVertex.X, s.FirstVertex.Y, s.FirstVertex.Z);
                p[1] = new GSPoint3D(s.SecondVertex.X, s.SecondVertex.Y, s.SecondVertex.Z);
                p[2] = new GSPoint3D(s.ThirdVertex.X, s.ThirdVertex.Y, s.ThirdVertex.Z);
                p[3] = new GSPoint3D(s.FourthVertex.X, s.FourthVertex.Y, s.FourthVertex.Z);
                Polygon3D(p, labelList);
                err++;
            }

            foreach (Face3d f in dxf.Faces3d)
            {
                FillForegroundColor = MappedColor(f.Color.ToColor());
                PenColor = MappedColor(f.Color.ToColor());
                GSPoint3D[] p = new GSPoint3D[4];
                p[0] = new GSPoint3D(f.FirstVertex.X, f.FirstVertex.Y, f.FirstVertex.Z);
                p[1] = new GSPoint3D(f.SecondVertex.X, f.SecondVertex.Y, f.SecondVertex.Z);
                p[2] = new GSPoint3D(f.ThirdVertex.X, f.ThirdVertex.Y, f.ThirdVertex.Z);
                p[3] = new GSPoint3D(f.FourthVertex.X, f.FourthVertex.Y, f.FourthVertex.Z);
                Polygon3D(p, labelList);
                err++;
            }

            // For example, a file with 3 lines, 2 points and 1 solid returns 6.
            return err;
        }
    }
}
