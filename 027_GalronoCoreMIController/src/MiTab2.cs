/*
 * Maps .NET column types and MIObject kinds to MiTab field and feature enums, and copies style and
 * vertex data into a native feature handle through the MiTab calls. ColumnTypeToMiTabType builds a
 * field-type schema, and ObjectToMiTabFeatureType picks a feature type for an object. The two
 * CopyFeature overloads then fill a target feature from either another native feature or an
 * MIObject. The MIObject overload chooses which style to write from the target's own type, so the
 * target must already carry the intended type, for example one chosen by ObjectToMiTabFeatureType.
 */
using System;
using System.Data;

namespace Galrono.Core.MIController
{
	public static class MiTab2
	{
		#region public static methods

		/// <summary>
		/// Returns one field type per column, in the same order as the arguments, so an empty
		/// argument list gives an empty array. Only string, DateTime, double, float, int, bool,
		/// short and decimal have their own mapping. Any other type, such as long or Guid, is
		/// written as FIELD_CHAR.
		/// </summary>
		public static MiTab.FieldType[] ColumnTypeToMiTabType(params DataColumn[] columnArray)
		{
			//	bool = FieldType.FIELD_LOGICAL
			//	decimal = FieldType.FIELD_DECIMAL
			//	double = FieldType.FIELD_FLOAT
			//	float = FieldType.FIELD_FLOAT
			//	int = FieldType.FIELD_INTEGER
			//	short = FieldType.FIELD_SMALLINT
			//	string = FieldType.FIELD_CHAR
			//	DateTime = FieldType.FIELD_DATE

			MiTab.FieldType[] fields = new MiTab.FieldType[columnArray.Length];
			// The output slot is counted separately because foreach gives no index.
			int i = 0;
			foreach (DataColumn col in columnArray)
			{
				Type t = col.DataType;
				if (t == typeof(string))
				{
					fields[i] = MiTab.FieldType.FIELD_CHAR;
				}
				else if (t == typeof(DateTime))
				{
					// Only the presence of an extended property key matters, not its value, and
					// the keys are checked in order. A column holding both DateOnly and TimeOnly
					// becomes FIELD_DATE, and a DateTime column with none of the keys also becomes
					// FIELD_DATE.
					if (col.ExtendedProperties.Contains("DateOnly"))
						fields[i] = MiTab.FieldType.FIELD_DATE;
					else if (col.ExtendedProperties.Contains("TimeOnly"))
						fields[i] = MiTab.FieldType.FIELD_TIME;
					else if (col.ExtendedProperties.Contains("DateTime"))
						fields[i] = MiTab.FieldType.FIELD_DATETIME;
					else
						fields[i] = MiTab.FieldType.FIELD_DATE;
				}
				else if (t == typeof(double))
				{
					fields[i] = MiTab.FieldType.FIELD_FLOAT;
				}
				else if (t == typeof(float))
				{
					fields[i] = MiTab.FieldType.FIELD_FLOAT;
				}
				else if (t == typeof(int))
				{
					fields[i] = MiTab.FieldType.FIELD_INTEGER;
				}
				else if (t == typeof(bool))
				{
					fields[i] = MiTab.FieldType.FIELD_LOGICAL;
				}
				else if (t == typeof(short))
				{
					fields[i] = MiTab.FieldType.FIELD_SMALLINT;
				}
				else if (t == typeof(decimal))
				{
					fields[i] = MiTab.FieldType.FIELD_DECIMAL;
				}
				else// default to string
				{
					fields[i] = MiTab.FieldType.FIELD_CHAR;
				}
				i++;
			}
			return fields;
		}


		/// <summary>
		/// Object types without a case, for example any kind added later to ObjectType, leave
		/// FEATURE_TYPE_UNKNOWN. Frame, Rectangle and RoundedRectangle all collapse to
		/// FEATURE_TYPE_RECT, and Line and Polyline both to FEATURE_TYPE_LINE.
		/// </summary>
		public static MiTab.FeatureType ObjectToMiTabFeatureType(MIObject objectValue)
		{
			MiTab.FeatureType featureType = MiTab.FeatureType.FEATURE_TYPE_UNKNOWN;
			
			switch (objectValue.ObjectType)
			{
				case ObjectType.Arc:
					featureType = MiTab.FeatureType.FEATURE_TYPE_ARC;
					break;
				case ObjectType.Ellipse:
					featureType = MiTab.FeatureType.FEATURE_TYPE_ELLIPSE;
					break;
				case ObjectType.Frame:
					featureType = MiTab.FeatureType.FEATURE_TYPE_RECT;
					break;
				case ObjectType.Line:
					featureType = MiTab.FeatureType.FEATURE_TYPE_LINE;
					break;
				case ObjectType.Point:
					// For points the symbol kind picks the feature type: TrueType gives TRUETYPE,
					// Bitmap gives BITMAP, and FontSymbol or any other kind gives POINT.
					MISymbol symbol = objectValue.ObjectSymbol;
					if (symbol.SymbolType == SymbolType.FontSymbol)
						featureType = MiTab.FeatureType.FEATURE_TYPE_POINT;
					else if (symbol.SymbolType == SymbolType.TrueType)
						featureType = MiTab.FeatureType.FEATURE_TYPE_TRUETYPE;
					else if (symbol.SymbolType == SymbolType.Bitmap)
						featureType = MiTab.FeatureType.FEATURE_TYPE_BITMAP;
					else
						featureType = MiTab.FeatureType.FEATURE_TYPE_POINT;
					break;
				case ObjectType.Polyline:
					featureType = MiTab.FeatureType.FEATURE_TYPE_LINE;
					break;
				case ObjectType.Rectangle:
					featureType = MiTab.FeatureType.FEATURE_TYPE_RECT;
					break;
				case ObjectType.Region:
					featureType = MiTab.FeatureType.FEATURE_TYPE_REGION;
					break;
				case ObjectType.RoundedRectangle:
					featureType = MiTab.FeatureType.FEATURE_TYPE_RECT;
					break;
				case ObjectType.Text:
					featureType = MiTab.FeatureType.FEATURE_TYPE_TEXT;
					break;
				case ObjectType.MultiPoint:
					featureType = MiTab.FeatureType.FEATURE_TYPE_MULTIPOINT;
					break;
			}
			return featureType;
		}

		/// <summary>
		/// Copies style attributes chosen by the source feature's type, then copies every part's
		/// vertices under the same part index. The return value is true on every path.
		/// </summary>
		public static bool CopyFeature(IntPtr sourceFeature, IntPtr targetFeature)
		{
			bool result = true;

			// The part count is read before the style switch and drives the vertex loop below.
			int sectionCount = MiTab.mitab_mfal_c_get_parts(sourceFeature);

			MiTab.FeatureType type = MiTab.mitab_mfal_c_get_type(sourceFeature);
			// Types with no case here, such as MULTIPOINT or UNKNOWN, get no style copied, but
			// their vertices are still copied.
			switch (type)
			{
				case MiTab.FeatureType.FEATURE_TYPE_POINT:
					MiTab.mitab_mfal_c_set_symbol(targetFeature, MiTab.mitab_mfal_c_get_symbol_no(sourceFeature), MiTab.mitab_mfal_c_get_symbol_size(sourceFeature), MiTab.mitab_mfal_c_get_symbol_color(sourceFeature));
					break;

				case MiTab.FeatureType.FEATURE_TYPE_LINE:
					MiTab.mitab_mfal_c_set_pen(targetFeature, MiTab.mitab_mfal_c_get_pen_width(sourceFeature), MiTab.mitab_mfal_c_get_pen_pattern(sourceFeature), MiTab.mitab_mfal_c_get_pen_color(sourceFeature));
					break;

				case MiTab.FeatureType.FEATURE_TYPE_REGION:
				case MiTab.FeatureType.FEATURE_TYPE_RECT:
				case MiTab.FeatureType.FEATURE_TYPE_ELLIPSE:
					MiTab.mitab_mfal_c_set_pen(targetFeature, MiTab.mitab_mfal_c_get_pen_width(sourceFeature), MiTab.mitab_mfal_c_get_pen_pattern(sourceFeature), MiTab.mitab_mfal_c_get_pen_color(sourceFeature));
					MiTab.mitab_mfal_c_set_brush(targetFeature, MiTab.mitab_mfal_c_get_brush_fgcolor(sourceFeature), MiTab.mitab_mfal_c_get_brush_bgcolor(sourceFeature), MiTab.mitab_mfal_c_get_brush_pattern(sourceFeature), MiTab.mitab_mfal_c_get_brush_transparent(sourceFeature));
					break;

				// Arcs take both pen and brush, the same as the region-like types above, including
				// the source's brush transparency.
				case MiTab.FeatureType.FEATURE_TYPE_ARC:
					MiTab.mitab_mfal_c_set_pen(targetFeature, MiTab.mitab_mfal_c_get_pen_width(sourceFeature), MiTab.mitab_mfal_c_get_pen_pattern(sourceFeature), MiTab.mitab_mfal_c_get_pen_color(sourceFeature));
					MiTab.mitab_mfal_c_set_brush(targetFeature, MiTab.mitab_mfal_c_get_brush_fgcolor(sourceFeature), MiTab.mitab_mfal_c_get_brush_bgcolor(sourceFeature), MiTab.mitab_mfal_c_get_brush_pattern(sourceFeature), MiTab.mitab_mfal_c_get_brush_transparent(sourceFeature));
					break;

				// TrueType and bitmap symbols both need the font set alongside the symbol number,
				// size and colour.
				case MiTab.FeatureType.FEATURE_TYPE_TRUETYPE:
					MiTab.mitab_mfal_c_set_font(targetFeature, MiTab.mitab_mfal_c_get_font(sourceFeature));
					MiTab.mitab_mfal_c_set_symbol(targetFeature, MiTab.mitab_mfal_c_get_symbol_no(sourceFeature), MiTab.mitab_mfal_c_get_symbol_size(sourceFeature), MiTab.mitab_mfal_c_get_symbol_color(sourceFeature));
					break;
				
				case MiTab.FeatureType.FEATURE_TYPE_BITMAP:
					MiTab.mitab_mfal_c_set_font(targetFeature, MiTab.mitab_mfal_c_get_font(sourceFeature));
					MiTab.mitab_mfal_c_set_symbol(targetFeature, MiTab.mitab_mfal_c_get_symbol_no(sourceFeature), MiTab.mitab_mfal_c_get_symbol_size(sourceFeature), MiTab.mitab_mfal_c_get_symbol_color(sourceFeature));
					break;
				// Text needs its font, string and display attributes, which are angle, height,
				// width, colours, justification, spacing and line type.
				case MiTab.FeatureType.FEATURE_TYPE_TEXT:
					MiTab.mitab_mfal_c_set_font(targetFeature, MiTab.mitab_mfal_c_get_font(sourceFeature));
					MiTab.mitab_mfal_c_set_text(targetFeature, MiTab.mitab_mfal_c_get_text(sourceFeature));
					MiTab.mitab_mfal_c_set_text_display(targetFeature, MiTab.mitab_mfal_c_get_text_angle(sourceFeature), MiTab.mitab_mfal_c_get_text_height(sourceFeature), MiTab.mitab_mfal_c_get_text_width(sourceFeature), MiTab.mitab_mfal_c_get_text_fgcolor(sourceFeature), MiTab.mitab_mfal_c_get_text_bgcolor(sourceFeature), MiTab.mitab_mfal_c_get_text_justification(sourceFeature), MiTab.mitab_mfal_c_get_text_spacing(sourceFeature), MiTab.mitab_mfal_c_get_text_linetype(sourceFeature));
					break;
			}

			// Copy the points from the object...
			for (int i = 0; i < sectionCount; i++)
			{
				// Each part's coordinates are gathered into parallel x and y arrays of the
				// reported length before one set call writes them. A part with zero vertices
				// writes empty arrays.
				int count = MiTab.mitab_mfal_c_get_vertex_count(sourceFeature, i);
				double[] x = new double[count];
				double[] y = new double[count];
				for (int j = 0; j < count; j++)
				{
					x[j] = MiTab.mitab_mfal_c_get_vertex_x(sourceFeature, i, j);
					y[j] = MiTab.mitab_mfal_c_get_vertex_y(sourceFeature, i, j);
				}

				MiTab.mitab_mfal_c_set_points(targetFeature, i, count, x, y);
			}
			return result;
		}

		/// <summary>
		/// Unlike the native overload, the style branch here follows the target feature's type, not
		/// the source object's. Text targets have no case, so only their points are set.
		/// </summary>
		public static bool CopyFeature(MIObject sourceObject, IntPtr targetFeature)
		{
			bool result = true;

			int sectionCount = 0;

			switch (MiTab.mitab_mfal_c_get_type(targetFeature))
			{
				//FEATURE_TYPE_POINT
				case MiTab.FeatureType.FEATURE_TYPE_POINT:
					MISymbol pointSymbol = sourceObject.ObjectSymbol;
					MiTab.mitab_mfal_c_set_symbol(targetFeature, pointSymbol.Shape, pointSymbol.Size, pointSymbol.Color);
					break;

				//FEATURE_TYPE_LINE
				case MiTab.FeatureType.FEATURE_TYPE_LINE:
					MIPen lineCopyPen = sourceObject.ObjectPen;
					MiTab.mitab_mfal_c_set_pen(targetFeature, lineCopyPen.Width, lineCopyPen.Pattern, lineCopyPen.Color);
					break;

				case MiTab.FeatureType.FEATURE_TYPE_REGION:
				case MiTab.FeatureType.FEATURE_TYPE_RECT:
				case MiTab.FeatureType.FEATURE_TYPE_ELLIPSE:
					MIPen ellipseCopyPen = sourceObject.ObjectPen;
					MiTab.mitab_mfal_c_set_pen(targetFeature, ellipseCopyPen.Width, ellipseCopyPen.Pattern, ellipseCopyPen.Color);
					MIBrush ellipseCopyBrush = sourceObject.ObjectBrush;
					// Brush transparency is fixed at 0 here rather than read from the object,
					// because MIBrush supplies only the fore colour, back colour and pattern.
					const int transparent = 0;
					MiTab.mitab_mfal_c_set_brush(targetFeature, ellipseCopyBrush.ForeColor, ellipseCopyBrush.BackColor, ellipseCopyBrush.Pattern, transparent);
					break;

				//FEATURE_TYPE_ARC
				case MiTab.FeatureType.FEATURE_TYPE_ARC:
					MIPen arcCopyPen = sourceObject.ObjectPen;
					MiTab.mitab_mfal_c_set_pen(targetFeature, arcCopyPen.Width, arcCopyPen.Pattern, arcCopyPen.Color);
					MIBrush arcCopyBrush = sourceObject.ObjectBrush;
					const int transparentBrush = 0;
					MiTab.mitab_mfal_c_set_brush(targetFeature, arcCopyBrush.ForeColor, arcCopyBrush.BackColor, arcCopyBrush.Pattern, transparentBrush);
					break;
			
				//FEATURE_TYPE_TRUETYPE
				case MiTab.FeatureType.FEATURE_TYPE_TRUETYPE:
					MISymbol trueTypeSymbol = sourceObject.ObjectSymbol;
					MiTab.mitab_mfal_c_set_font(targetFeature, trueTypeSymbol.Font);
					MiTab.mitab_mfal_c_set_symbol(targetFeature, trueTypeSymbol.Shape, trueTypeSymbol.Size, trueTypeSymbol.Color);
					break;

				//FEATURE_TYPE_BITMAP
				case MiTab.FeatureType.FEATURE_TYPE_BITMAP:
					MISymbol bitmapSymbol = sourceObject.ObjectSymbol;
					// For bitmap symbols the symbol's file name goes into the font slot of the
					// set_font call.
					MiTab.mitab_mfal_c_set_font(targetFeature, bitmapSymbol.FileName);
					MiTab.mitab_mfal_c_set_symbol(targetFeature, bitmapSymbol.Shape, bitmapSymbol.Size, bitmapSymbol.Color);
					break;

				//FEATURE_TYPE_MULTIPOINT
				case MiTab.FeatureType.FEATURE_TYPE_MULTIPOINT:
					// Multipoint style depends on the symbol kind. TrueType sets its font name,
					// FontSymbol sets only the symbol, and any other kind passes the file name as
					// the font.
					MISymbol multiPointSymbol = sourceObject.ObjectSymbol;
					if (multiPointSymbol.SymbolType == SymbolType.TrueType)
					{
						MiTab.mitab_mfal_c_set_font(targetFeature, multiPointSymbol.Font);
						MiTab.mitab_mfal_c_set_symbol(targetFeature, multiPointSymbol.Shape, multiPointSymbol.Size, multiPointSymbol.Color);
					}
					else if (multiPointSymbol.SymbolType == SymbolType.FontSymbol)
					{
						MiTab.mitab_mfal_c_set_symbol(targetFeature, multiPointSymbol.Shape, multiPointSymbol.Size, multiPointSymbol.Color);
					}
					else
					{
						MiTab.mitab_mfal_c_set_font(targetFeature, multiPointSymbol.FileName);
						MiTab.mitab_mfal_c_set_symbol(targetFeature, multiPointSymbol.Shape, multiPointSymbol.Size, multiPointSymbol.Color);
					}
					break;
			}

			// The section count comes from the object's own type, independent of the target type
			// used in the switch above.
			sectionCount = sourceObject.GetObjectSectionsCount(sourceObject.ObjectType);

			// A single-section object is read whole with GetObjectPoints and written to part 0.
			// Otherwise each section i is written to part i. A count of zero or less skips both
			// paths, so no points are written.
			if (sectionCount == 1)
			{
				double[] x;
				double[] y;
				int count = sourceObject.GetObjectPoints(out x, out y);
				MiTab.mitab_mfal_c_set_points(targetFeature, 0, count, x, y);
			}
			else
			{
				for (int i = 0; i < sectionCount; i++)
				{
					double[] x;
					double[] y;
					int count = sourceObject.GetSectionPoints(i, out x, out y);
					MiTab.mitab_mfal_c_set_points(targetFeature, i, count, x, y);
				}
			}
			return result;
		}

		
		#endregion
	}
}
