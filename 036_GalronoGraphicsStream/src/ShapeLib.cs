using System;
using System.Runtime.InteropServices;

namespace Galrono.GraphicsStream
{
	/// <summary>
	/// P/Invoke wrapper of the native shapelib C library (shapelib.dll) for the calls GSEsriOutput
	/// makes. Where the library is absent, a call throws DllNotFoundException.
	/// </summary>
	internal static class ShapeLib
	{
		/// <summary>
		/// Every call below loads this file by name; where it cannot be found, the call throws
		/// DllNotFoundException.
		/// </summary>
		private const string SHAPELIB = "shapelib.dll";

		/// <summary>
		/// The values go to the native calls as plain ints, so each one must keep the library's
		/// number.
		/// </summary>
		public enum ShapeType
		{
			NullShape = 0,
			Point = 1,
			PolyLine = 3,
			Polygon = 5,
			PointZ = 11,
			PolyLineZ = 13,
			PolygonZ = 15,
			MultiPointZ = 18
		}

		/// <summary>
		/// The values are passed to DBFAddField unchanged and must match the library's field type
		/// codes.
		/// </summary>
		public enum DBFFieldType
		{
			FTString = 0,
			FTInteger = 1,
			FTDouble = 2,
			FTLogical = 3,
			FTInvalid = 5
		}

		/// <summary>
		/// The path is marshalled as an ANSI string, so characters outside the system code page do
		/// not survive.
		/// </summary>
		[DllImport(SHAPELIB, CharSet = CharSet.Ansi)]
		public static extern IntPtr SHPCreate(string pszShapeFile, ShapeType shpType);

		/// <summary>
		/// The native call fills four doubles (x, y, z, m) into each bound array, so both arrays
		/// need at least four elements.
		/// </summary>
		[DllImport(SHAPELIB)]
		public static extern void SHPGetInfo(IntPtr hSHP, ref int pnEntities, ref ShapeType pshpType, double[] adfMinBound, double[] adfMaxBound);

		/// <summary>
		/// The caller owns the returned object and frees it with SHPDestroyObject once it has been
		/// written.
		/// </summary>
		[DllImport(SHAPELIB)]
		public static extern IntPtr SHPCreateSimpleObject(ShapeType shpType, int nVertices, double[] adfX, double[] adfY, double[] adfZ);

		[DllImport(SHAPELIB)]
		public static extern void SHPComputeExtents(IntPtr psObject);

		/// <summary>
		/// An iShape of -1 appends a new shape. The result is the index of the shape written.
		/// </summary>
		[DllImport(SHAPELIB)]
		public static extern int SHPWriteObject(IntPtr hSHP, int iShape, IntPtr psObject);

		[DllImport(SHAPELIB)]
		public static extern void SHPDestroyObject(IntPtr psObject);

		[DllImport(SHAPELIB)]
		public static extern void SHPClose(IntPtr hSHP);

		[DllImport(SHAPELIB, CharSet = CharSet.Ansi)]
		public static extern IntPtr DBFCreate(string pszDBFFile);

		[DllImport(SHAPELIB, CharSet = CharSet.Ansi)]
		public static extern int DBFAddField(IntPtr hDBF, string pszFieldName, DBFFieldType eType, int nWidth, int nDecimals);

		[DllImport(SHAPELIB)]
		public static extern int DBFWriteIntegerAttribute(IntPtr hDBF, int iShape, int iField, int nFieldValue);

		[DllImport(SHAPELIB)]
		public static extern int DBFWriteDoubleAttribute(IntPtr hDBF, int iShape, int iField, double dFieldValue);

		[DllImport(SHAPELIB, CharSet = CharSet.Ansi)]
		public static extern int DBFWriteStringAttribute(IntPtr hDBF, int iShape, int iField, string pszFieldValue);

		[DllImport(SHAPELIB)]
		public static extern int DBFWriteNULLAttribute(IntPtr hDBF, int iShape, int iField);

		[DllImport(SHAPELIB, EntryPoint = "DBFWriteLogicalAttribute")]
		private static extern int DBFWriteLogical(IntPtr hDBF, int iShape, int iField, byte lFieldValue);

		/// <summary>
		/// shapelib stores a logical as the character 'T' or 'F'.
		/// </summary>
		public static int DBFWriteLogicalAttribute(IntPtr hDBF, int iShape, int iField, bool bFieldValue)
		{
			// The native side takes a single char, and 'T' and 'F' both fit in one byte.
			return DBFWriteLogical(hDBF, iShape, iField, (byte)(bFieldValue ? 'T' : 'F'));
		}

		[DllImport(SHAPELIB)]
		public static extern void DBFClose(IntPtr hDBF);
	}
}
