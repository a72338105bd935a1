// Stands in for netDxf's netDxf.DxfDocument: loads an ASCII DXF file (group code / value pairs) and
// holds the LINE, POINT, LWPOLYLINE/POLYLINE, SOLID and 3DFACE entities of its ENTITIES section,
// with ByLayer colours taken from the LAYER table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using netDxf.Entities;

namespace netDxf
{
    public class DxfDocument
    {
        public List<Line> Lines { get; } = new List<Line>();
        public List<Point> Points { get; } = new List<Point>();
        public List<IPolyline> Polylines { get; } = new List<IPolyline>();
        public List<Solid> Solids { get; } = new List<Solid>();
        public List<Face3d> Faces3d { get; } = new List<Face3d>();

        private readonly Dictionary<string, short> _layerColors = new Dictionary<string, short>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Reads the entities of an ASCII DXF file into this document.</summary>
        public void Load(string file)
        {
            // Only ASCII DXF is read, and a code line that is not an integer throws; netDxf also
            // loads binary DXF.
            string[] text = File.ReadAllLines(file);
            // Split the pairs into records, each starting at a group code 0.
            var records = new List<List<KeyValuePair<int, string>>>();
            for (int i = 0; i + 1 < text.Length; i += 2)
            {
                int code = int.Parse(text[i].Trim(), CultureInfo.InvariantCulture);
                if (code == 0)
                    records.Add(new List<KeyValuePair<int, string>>());
                if (records.Count > 0)
                    records[records.Count - 1].Add(new KeyValuePair<int, string>(code, text[i + 1].Trim()));
            }

            string section = null;
            Polyline poly2d = null;
            Polyline3d poly3d = null;
            foreach (var rec in records)
            {
                string type = rec[0].Value;
                if (type == "SECTION") { section = Get(rec, 2, ""); continue; }
                if (type == "ENDSEC") { section = null; continue; }
                if (section == "TABLES" && type == "LAYER")
                    _layerColors[Get(rec, 2, "0")] = Math.Abs(short.Parse(Get(rec, 62, "7"), CultureInfo.InvariantCulture));
                if (section != "ENTITIES")
                    continue;

                switch (type)
                {
                    case "LINE":
                        Lines.Add(new Line { Color = ColorOf(rec), StartPoint = Vec(rec, 10), EndPoint = Vec(rec, 11) });
                        break;
                    case "POINT":
                        Points.Add(new Point { Color = ColorOf(rec), Location = Vec(rec, 10), Thickness = Num(rec, 39) });
                        break;
                    case "SOLID":
                        Solids.Add(new Solid { Color = ColorOf(rec), Thickness = Num(rec, 39), FirstVertex = Vec(rec, 10), SecondVertex = Vec(rec, 11), ThirdVertex = Vec(rec, 12), FourthVertex = Has(rec, 13) ? Vec(rec, 13) : Vec(rec, 12) });
                        break;
                    case "3DFACE":
                        Faces3d.Add(new Face3d { Color = ColorOf(rec), FirstVertex = Vec(rec, 10), SecondVertex = Vec(rec, 11), ThirdVertex = Vec(rec, 12), FourthVertex = Has(rec, 13) ? Vec(rec, 13) : Vec(rec, 12) });
                        break;
                    case "LWPOLYLINE":
                        var lw = new Polyline { Color = ColorOf(rec) };
                        foreach (var pair in rec)
                        {
                            if (pair.Key == 10)
                                lw.Vertexes.Add(new PolylineVertex { Location = new Vector2(Parse(pair.Value), 0) });
                            else if (pair.Key == 20 && lw.Vertexes.Count > 0)
                                lw.Vertexes[lw.Vertexes.Count - 1].Location = new Vector2(lw.Vertexes[lw.Vertexes.Count - 1].Location.X, Parse(pair.Value));
                        }
                        Polylines.Add(lw);
                        break;
                    case "POLYLINE":
                        // Flag 8 is a 3D polyline; flags 16 and 64 are meshes, which are not kept.
                        int flags = (int)Num(rec, 70);
                        poly2d = null;
                        poly3d = null;
                        if ((flags & 8) != 0)
                            Polylines.Add(poly3d = new Polyline3d { Color = ColorOf(rec) });
                        else if ((flags & (16 | 64)) == 0)
                            Polylines.Add(poly2d = new Polyline { Color = ColorOf(rec) });
                        break;
                    case "VERTEX":
                        // Spline frame control points (flag 16) are not on the drawn line.
                        if (((int)Num(rec, 70) & 16) != 0)
                            break;
                        if (poly3d != null)
                            poly3d.Vertexes.Add(new Polyline3dVertex { Location = Vec(rec, 10) });
                        else if (poly2d != null)
                            poly2d.Vertexes.Add(new PolylineVertex { Location = new Vector2(Num(rec, 10), Num(rec, 20)) });
                        break;
                    case "SEQEND":
                        poly2d = null;
                        poly3d = null;
                        break;
                }
            }
        }

        // The entity's own colour (62), or its layer's (8) when ByLayer; ByBlock outside a block is white.
        private AciColor ColorOf(List<KeyValuePair<int, string>> rec)
        {
            // ByLayer and ByBlock become a fixed index here, whereas netDxf keeps them on the
            // entity as AciColor.ByLayer and ByBlock.
            short index = short.Parse(Get(rec, 62, "256"), CultureInfo.InvariantCulture);
            if (index == 256)
            {
                short layerColor;
                index = _layerColors.TryGetValue(Get(rec, 8, "0"), out layerColor) ? layerColor : (short)7;
            }
            else if (index == 0)
                index = 7;
            return new AciColor(index);
        }

        private static string Get(List<KeyValuePair<int, string>> rec, int code, string missing)
        {
            foreach (var pair in rec)
                if (pair.Key == code)
                    return pair.Value;
            return missing;
        }

        private static bool Has(List<KeyValuePair<int, string>> rec, int code)
        {
            return Get(rec, code, null) != null;
        }

        private static double Parse(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static double Num(List<KeyValuePair<int, string>> rec, int code)
        {
            return Parse(Get(rec, code, "0"));
        }

        // The point of codes x0/x0+10/x0+20 (e.g. 10/20/30).
        private static Vector3 Vec(List<KeyValuePair<int, string>> rec, int code)
        {
            return new Vector3(Num(rec, code), Num(rec, code + 10), Num(rec, code + 20));
        }
    }
}
