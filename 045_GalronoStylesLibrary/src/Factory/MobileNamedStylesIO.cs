/*
 * Converts between style objects and a flat 25-column table with one row per point, line or region
 * style, and between that table and a comma-separated file. Either constructor fills the table:
 * one from style objects through the Add methods, the other by parsing a file through
 * AddFieldsToTable. ExportStylesToMobileStyles writes the table out with a quoted header. The Get
 * methods filter rows by the kind string in Desc2 and hand them to the ColourMap field to rebuild
 * styles. Every row carries all columns, so columns a kind does not use get fixed fill values.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;

using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Styles;

using DT = System.Data.DataTable;
using DataRow = System.Data.DataRow;
using DataColumn = System.Data.DataColumn;

namespace Galrono.StylesLibrary.Factory
{
	public class MobileNamedStylesIO
	{
		private ColourMap cm = new ColourMap("", "Desc1");

		private DT _dt;

		public DT DataTable { get { return _dt; } }

		/// <summary>
		/// Returns a new table holding only the rows whose Desc2 equals objectType, the same kind
		/// string the Add methods write; callers dispose this copy, not _dt.
		/// </summary>
		private DT FilteredDataTable(string objectType)
		{
			if (_dt == null) return null;

			return new System.Data.DataView(_dt, string.Format("desc2='{0}'", objectType), "", System.Data.DataViewRowState.CurrentRows).ToTable();
		}

		#region Constructors

		/// <summary>
		/// Each style is routed by its runtime type to one Add method, so rows get MapCode 1, 2, 3
		/// in input order; a StructureStyle is stored as its point form, and types matching no
		/// branch add no row.
		/// </summary>
		public MobileNamedStylesIO(IEnumerable<StyleBase> plb)
		{
			_dt = CreateBlankDataTable();

			foreach (StyleBase sb in plb)
			{
				if (sb is PointStyle) AddPointToDataTable(sb as PointStyle);
				if (sb is StructureStyle) AddPointToDataTable((sb as StructureStyle).AsPointStyle());
				else if (sb is LineStyle) AddLineToDataTable(sb as LineStyle);
				else if (sb is PolygonStyle) AddPolygonToDataTable(sb as PolygonStyle);
			}
		}

		/// <summary>
		/// A missing file leaves an empty table that still has all columns, so export and the Get
		/// methods still work on it.
		/// </summary>
		public MobileNamedStylesIO(string path)
		{
			_dt = CreateBlankDataTable();
			if (!File.Exists(path)) return;

			using (TextFieldParser tfp = new TextFieldParser(path))
			{
				tfp.SetDelimiters(",");

				if (!tfp.EndOfData)
				{
					// The first record is the header line that export writes, so it is read and
					// discarded.
					tfp.ReadFields();
					while (!tfp.EndOfData)
					{
						AddFieldsToTable(tfp.ReadFields());
					}
				}
			}
		}

		#endregion

		public void AddPolygonToDataTable(PolygonStyle polyStyle)
		{
			if (_dt == null) return;

			DataRow dr = _dt.NewRow();

			// MapCode is one more than the current row count: with two rows already, the new row
			// gets "3", stored in a string column.
			dr["MapCode"] = _dt.Rows.Count + 1;

			// Only the R, G and B bytes of each colour reach the table; the alpha set here is
			// never written.
			Color foreC = Color.FromArgb(0, Color.FromArgb(polyStyle.ForeColour));
			Color backC = Color.FromArgb(0, Color.FromArgb(polyStyle.BackColour));
			Color borderC = Color.FromArgb(0, Color.FromArgb(polyStyle.BorderColour));

			dr["Desc1"] = polyStyle.Description;
			dr["Desc2"] = "Region";
			dr["Desc3"] = "";

			dr["Fore_Red"] = foreC.R;
			dr["Fore_Green"] = foreC.G;
			dr["Fore_Blue"] = foreC.B;
			dr["Pattern"] = polyStyle.Pattern;
			dr["Back_Red"] = backC.R;
			dr["Back_Green"] = backC.G;
			dr["Back_Blue"] = backC.B;
			dr["Pen_Red"] = borderC.R;
			dr["Pen_Green"] = borderC.G;
			dr["Pen_Blue"] = borderC.B;
			dr["Pen_Style"] = polyStyle.BorderStyle;
			dr["Pen_Thick"] = polyStyle.BorderWidth;

			// Regions do not use the symbol columns, but they still get fixed fill values because
			// every row carries all columns.
			dr["Sym_Name"] = "MapInfo Symbols"; // CAREFUL!!!!
			dr["Sym_Size"] = 10;
			dr["Sym_Char"] = 33;
			dr["Sym_FRed"] = 0;
			dr["Sym_FGreen"] = 0;
			dr["Sym_FBlue"] = 0;
			dr["Sym_BRed"] = 255;
			dr["Sym_BGreen"] = 255;
			dr["Sym_BBlue"] = 255;

			_dt.Rows.Add(dr);
		}

		public void AddLineToDataTable(LineStyle lineStyle)
		{
			if (_dt == null) return;

			DataRow dr = _dt.NewRow();

			dr["MapCode"] = _dt.Rows.Count + 1;

			Color c = Color.FromArgb(0, Color.FromArgb(lineStyle.LineColour));

			dr["Desc1"] = lineStyle.Description;
			dr["Desc2"] = "Line";
			dr["Desc3"] = "";

			dr["Fore_Red"] = 0;
			dr["Fore_Green"] = 0;
			dr["Fore_Blue"] = 0;
			// Only the Pen columns come from the line style; fill and symbol columns get fixed
			// values.
			dr["Pattern"] = 2;
			dr["Back_Red"] = 255;
			dr["Back_Green"] = 255;
			dr["Back_Blue"] = 255;
			dr["Pen_Red"] = c.R;
			dr["Pen_Green"] = c.G;
			dr["Pen_Blue"] = c.B;
			dr["Pen_Style"] = lineStyle.Style;
			dr["Pen_Thick"] = lineStyle.Width;

			dr["Sym_Name"] = "MapInfo Symbols"; // CAREFUL!!!!
			dr["Sym_Size"] = 10;
			dr["Sym_Char"] = 33;
			dr["Sym_FRed"] = 0;
			dr["Sym_FGreen"] = 0;
			dr["Sym_FBlue"] = 0;
			dr["Sym_BRed"] = 255;
			dr["Sym_BGreen"] = 255;
			dr["Sym_BBlue"] = 255;

			_dt.Rows.Add(dr);
		}

		public void AddPointToDataTable(PointStyle ps)
		{
			if (_dt == null) return;

			DataRow dr = _dt.NewRow();

			dr["MapCode"] = _dt.Rows.Count + 1;

			Color c = Color.FromArgb(0, Color.FromArgb(ps.Colour));

			dr["Desc1"] = ps.Description;
			dr["Desc2"] = "Point";
			dr["Desc3"] = "";

			// Points use only the Sym columns; fill and pen columns get fixed values.
			dr["Fore_Red"] = 0;
			dr["Fore_Green"] = 0;
			dr["Fore_Blue"] = 0;
			dr["Pattern"] = 2;
			dr["Back_Red"] = 255;
			dr["Back_Green"] = 255;
			dr["Back_Blue"] = 255;
			dr["Pen_Red"] = 0;
			dr["Pen_Green"] = 0;
			dr["Pen_Blue"] = 0;
			dr["Pen_Style"] = 2;
			dr["Pen_Thick"] = 1;

			dr["Sym_Name"] = ps.FontName;
			dr["Sym_Size"] = ps.Size;
			dr["Sym_Char"] = ps.Shape;
			dr["Sym_FRed"] = c.R;
			dr["Sym_FGreen"] = c.G;
			dr["Sym_FBlue"] = c.B;
			dr["Sym_BRed"] = 255;
			dr["Sym_BGreen"] = 255;
			dr["Sym_BBlue"] = 255;

			_dt.Rows.Add(dr);
		}

		/// <summary>
		/// Column order is the file's field order: AddFieldsToTable maps fields by index and export
		/// writes cells in this order, so reordering here changes the file format.
		/// </summary>
		private DT CreateBlankDataTable()
		{
			return new DT
			{
				Columns =
	{
		{"MapCode", typeof(string)},
		{"Desc1", typeof(string)},
		{"Desc2", typeof(string)},
		{"Desc3", typeof(string)},
		{"Fore_Red", typeof(int)},
		{"Fore_Green", typeof(int)},
		{"Fore_Blue", typeof(int)},
		{"Pattern", typeof(int)},
		{"Back_Red", typeof(int)},
		{"Back_Green", typeof(int)},
		{"Back_Blue", typeof(int)},
		{"Pen_Red", typeof(int)},
		{"Pen_Green", typeof(int)},
		{"Pen_Blue", typeof(int)},
		{"Pen_Style", typeof(int)},
		{"Pen_Thick", typeof(int)},
		{"Sym_Name", typeof(string)},
		{"Sym_Size", typeof(int)},
		{"Sym_Char", typeof(int)},
		{"Sym_FRed", typeof(int)},
		{"Sym_FGreen", typeof(int)},
		{"Sym_FBlue", typeof(int)},
		{"Sym_BRed", typeof(int)},
		{"Sym_BGreen", typeof(int)},
		{"Sym_BBlue", typeof(int)}
		}
			};
		}

		/// <summary>
		/// Yields the header of quoted column names, then one line per row. Int cells are written
		/// bare; every other cell is quoted with inner quotes doubled, so a Desc1 of Road "A"
		/// becomes "Road ""A""". An empty cell becomes a quoted empty field.
		/// </summary>
		private IEnumerable<string> GetDataTableAsMobileStyle(DT table)
		{
			yield return string.Join(",",
				 from DataColumn dc in table.Columns
				 select "\"" + dc.ColumnName + "\""
				);

			foreach (DataRow dr in table.AsEnumerable())
			{
				yield return string.Join(",",
					 from object cell in dr.ItemArray
					 select cell is int
						 ? cell.ToString()
						 : "\"" + cell.ToString().Replace("\"", "\"\"") + "\""
					);
			}
		}

		public void ExportStylesToMobileStyles(string filename)
		{
			File.WriteAllLines(filename, GetDataTableAsMobileStyle(_dt));
		}

		public void AddFieldsToTable(string[] values)
		{
			// A record whose field count differs from the column count is dropped without error.
			if (values.Length != _dt.Columns.Count) return;

			DataRow dr = _dt.NewRow();
			for (int i = 0; i < values.Length; i++)
			{
				if (_dt.Columns[i].DataType == typeof(int))
				{
					try
					{
						// One unparsable integer field discards the whole record, since the row
						// has not been added yet.
						dr[i] = int.Parse(values[i]);
					}
					catch
					{
						return;
					}
				}
				else dr[i] = values[i].Replace("\"", "");
			}
			_dt.Rows.Add(dr);
		}

		public StylesCollection<PointStyle> GetPointStyles()
		{
			using (DT dt = FilteredDataTable("Point"))
				return cm.ReadPointStylesFromColourTable(dt);
		}

		public StylesCollection<LineStyle> GetLineStyles()
		{
			using (DT dt = FilteredDataTable("Line"))
				return cm.ReadLineStylesFromColourTable(dt);
		}

		public StylesCollection<PolygonStyle> GetPolygonStyles()
		{
			using (DT dt = FilteredDataTable("Region"))
				return cm.ReadPolygonStylesFromColourTable(dt);
		}

	}
}
