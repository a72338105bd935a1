/*
 * Draws one marker for each segment reading at the collar, end of hole, entry or exit point of a
 * drillhole, depending on the position chosen in the display setting. Draw casts the setting and
 * hands off to FillOutData. FillOutData sets the stream's symbol style from the symbol clause and
 * calls CreatePoint for each reading. CreatePoint reads the reading's envelope relation to decide
 * whether the chosen position exists. If it does, it writes the point with the reading's field
 * values, the position name and its distance from the section plane as attributes.
 */
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;
using Galrono.GraphicsStream;
using System.Drawing;

namespace Galrono.Drillholes.Downhole.Engine
{
    class CollarThematicPointRender
    {
        /// <summary>
        /// The returned flag reflects only the last reading processed, not whether any marker was
        /// drawn.
        /// </summary>
        static public bool Draw(IDownholeDisplay ThematicCollarPointSetting, SegmentReading[] readings, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg)
        {
            return FillOutData(ThematicCollarPointSetting as DownholeSectionCollarPointDisplay, readings, outputGS, sectionPlanes, seg);
        }

        static private bool FillOutData(DownholeSectionCollarPointDisplay ThematicCollarPointSetting, SegmentReading[] readings, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg)
        {
            // Holds the index of the first table column whose name equals Field with
            // case-sensitive ordinal comparison; it stays -1 when Field is empty or no column
            // matches.
            int controlFieldIndex = -1;

            if (!string.IsNullOrEmpty(ThematicCollarPointSetting.Field))
            {
                MIConnection mic = MIConnection.Instance;
                string[] fieldArrayInTable = mic.GetTableFieldArray(ThematicCollarPointSetting.Table);

                for (int i = 0; i < fieldArrayInTable.Length; i++)
                {
                    if (ThematicCollarPointSetting.Field == fieldArrayInTable[i])
                    {
                        controlFieldIndex = i;
                        break;
                    }
                }
            }

            SetOuputStyle(outputGS, ThematicCollarPointSetting.SymbolClause);
            // Starts true, so an empty readings array returns true; each loop pass overwrites it.
            bool result = true;
            for (int i = 0, n = readings.Length; i < n; i++)
            {
                SegmentReading reading = readings[i];
                // Every reading uses the same plane: the segment's SectionPlaneID when several
                // planes exist, otherwise plane 0.
                int sectionPlaneID = 0;
                if (sectionPlanes.Length > 1)
                {
                    sectionPlaneID = seg.SectionPlaneID;
                }
                result = CreatePoint(reading, sectionPlanes[sectionPlaneID], outputGS, ThematicCollarPointSetting, controlFieldIndex, true);
            }
            return result;
        }

        /// <summary>
        /// AddtionalValues[0] holds the name of an envelope relation, matched against the enum's
        /// ToString text. Points[0] supplies the collar and entry positions, and Points[1] supplies
        /// the EOH and exit positions.
        /// </summary>
        static private bool CreatePoint(SegmentReading reading, Plane sectionPlane, IGraphicsStream outputGS, DownholeSectionCollarPointDisplay ThematicCollarPointSetting, int controlFieldIndex, bool addDistance)
        {
            GSPoint3D pt = new GSPoint3D();
            double dist = 0;
            bool hasValue = false;
            switch (ThematicCollarPointSetting.Position)
            {
                case DownholeSectionCollarPointDisplay.Positions.Collar:
                    // A collar marker needs the top inside the envelope: either fully inside or
                    // only the bottom clipped.
                    if (reading.AddtionalValues[0] == DownholeSectionCollarPointDisplay.collarEnvelopRelations.fullyInside.ToString()
                        || reading.AddtionalValues[0] == DownholeSectionCollarPointDisplay.collarEnvelopRelations.topInsideBottomClipped.ToString())
                    {
                        hasValue = true;
                        pt = new GSPoint3D(reading.Points[0].X, reading.Points[0].Y, reading.Points[0].Z);
                    }
                    break;
                case DownholeSectionCollarPointDisplay.Positions.EOH:
                    // An EOH marker needs the bottom inside the envelope: either fully inside or
                    // only the top clipped.
                    if (reading.AddtionalValues[0] == DownholeSectionCollarPointDisplay.collarEnvelopRelations.fullyInside.ToString()
                        || reading.AddtionalValues[0] == DownholeSectionCollarPointDisplay.collarEnvelopRelations.topClippedBottomInside.ToString())
                    {
                        hasValue = true;
                        pt = new GSPoint3D(reading.Points[1].X, reading.Points[1].Y, reading.Points[1].Z);
                    }
                    break;
                case DownholeSectionCollarPointDisplay.Positions.Entry:
                    // An entry marker needs the top clipped, with the bottom either inside or
                    // clipped as well.
                    if (reading.AddtionalValues[0] == DownholeSectionCollarPointDisplay.collarEnvelopRelations.topClippedBottomInside.ToString()
                        || reading.AddtionalValues[0] == DownholeSectionCollarPointDisplay.collarEnvelopRelations.topAndBottomClipped.ToString())
                    {
                        hasValue = true;
                        pt = new GSPoint3D(reading.Points[0].X, reading.Points[0].Y, reading.Points[0].Z);
                    }

                    break;
                case DownholeSectionCollarPointDisplay.Positions.Exit:
                    // An exit marker needs the bottom clipped, with the top either inside or
                    // clipped as well.
                    if (reading.AddtionalValues[0] == DownholeSectionCollarPointDisplay.collarEnvelopRelations.topInsideBottomClipped.ToString()
                        || reading.AddtionalValues[0] == DownholeSectionCollarPointDisplay.collarEnvelopRelations.topAndBottomClipped.ToString())
                    {
                        hasValue = true;
                        pt = new GSPoint3D(reading.Points[1].X, reading.Points[1].Y, reading.Points[1].Z);
                    }
                    break;
                default:
                    break;
            }

            if (hasValue)
            {
                // Attribute order is the reading's field values, then the position name, then the
                // plane distance, so the last two always sit at the end of the list.
                System.Collections.ArrayList xl = new System.Collections.ArrayList();
                foreach (object s1 in reading.FieldValues)
                {
                    xl.Add(s1);
                }
                xl.Add(ThematicCollarPointSetting.Position.ToString());

                dist = GetDistanceToPlane(pt, sectionPlane);
                xl.Add(dist);
                outputGS.Point3D(pt, xl);
            }
            return hasValue;
        }

        /// <summary>
        /// A TrueType (font) symbol is drawn from its font; any other type uses the stream's own symbols.
        /// </summary>
        static private void SetOuputStyle(IGraphicsStream outputGS, string defaultSymbol)
        {
            // Shape, colour and size are copied from the parsed symbol whatever its type.
            MISymbol symbol = new MISymbol(defaultSymbol);
            outputGS.SymbolID = symbol.Shape;
            outputGS.SymbolColor = Color.FromArgb(symbol.Color);
            outputGS.SymbolSize = (float)symbol.Size;
            if (symbol.SymbolType == SymbolType.TrueType)
            {
                outputGS.SymbolUseFont = true;
                outputGS.FontFamily = symbol.FontName;
            }
            else
                outputGS.SymbolUseFont = false;
        }

        /// <summary>
        /// For a horizontal plane (normal with zero X and Y) the point's Z is returned. Otherwise
        /// the result is the negated signed distance reported by Plane.GetDistanceToPlane.
        /// </summary>
        static private double GetDistanceToPlane(GSPoint3D pt, Plane sectionPlane)
        {
            Vector3 normal = sectionPlane.Normal;
            if (normal.X == 0 && sectionPlane.Normal.Y == 0)
            {
                return pt.Z;
            }
            else return -sectionPlane.GetDistanceToPlane(new Vector3(pt));
        }
    }
}
