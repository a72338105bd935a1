/*
 * Declares the late-bound COM surface for feature databases, exposed through IDispatch with a
 * fixed dispatch ID on each method, plus a small enum hidden from COM. Data is addressed top-down
 * by integer indices: a database, then a feature set inside it, a feature type inside that, and
 * finally a field or record within the type. Create and open calls hand an ID back through a ref
 * int. Name and value getters fill ref object parameters marshalled as BSTR or VARIANT. Every
 * method reports its outcome as an RCResult.
 */
using System.Runtime.InteropServices;

namespace Galrono.PAConnection
{
	/// <summary>
	/// ComVisible(false) keeps this enum out of the exported type library, so COM clients cannot
	/// see Discover or Drillworks even though .NET code can.
	/// </summary>
	[ComVisible(false)]
	public enum DisplayModeOLD
	{
		Discover,
		Drillworks
	}

	/// <summary>
	/// Late-bound callers resolve each member to its DispId and invoke it by that number, so
	/// renumbering or reusing an ID changes which method an existing client reaches. The IDs run
	/// from 0x01 to 0x24 without gaps.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	ComProgId("PA.InterfaceFeaturesCOM"),
	ComVisible(true)]
	public interface Features
	{
		[DispId(0x01)]
		RCResult Connect();

		[DispId(0x02)]
		RCResult Disconnect();

		[DispId(0x03)]
		RCResult AddField(string sFieldName, int nDBType, int nSize,
			int nDatabaseIndex, int nFeatureSetIndex, short nFeatureTypeIndex);

		[DispId(0x04)]
		RCResult AddMultipleRecords(int nDatabaseIndex,
			int nFeatureSetIndex, int nFeatureTypeIndex, int nRecords);

		[DispId(0x05)]
		RCResult AddRecord(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex);

		/// <summary>
		/// Marshalled as I4, pnDatabaseID travels as a 32-bit value. Because it is ref rather than
		/// out, the caller has to initialise it before the call.
		/// </summary>
		[DispId(0x06)]
		RCResult OpenFeatureDatabase(string sFileAndPath,
			[MarshalAs(UnmanagedType.I4)]ref int pnDatabaseID);

		[DispId(0x07)]
		RCResult CloseFeatureDatabase(int nDatabaseIndex);

		[DispId(0x08)]
		RCResult CreateFeatureDatabase(string sFileAndPath,
			[MarshalAs(UnmanagedType.I4)]ref int pnDatabaseID);

		[DispId(0x09)]
		RCResult CreateFeatureSet(string sFeatureSetName, int nDatabaseIndex,
			[MarshalAs(UnmanagedType.I4)]ref int pnFeatureSetIndex);

		[DispId(0x0a)]
		RCResult CreateFeatureType(string sFeatureTypeName, int nDatabaseIndex,
			int nFeatureSetIndex,
			[MarshalAs(UnmanagedType.I4)]ref int pnFeatureTypeIndex);

		[DispId(0x0b)]
		RCResult DeleteFeatureSet(int nDatabaseIndex, int nFeatureSetIndex);

		[DispId(0x0c)]
		RCResult DeleteFeatureType(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex);

		[DispId(0x0d)]
		RCResult DeleteField(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex, int nFieldIndex);

		[DispId(0x0e)]
		RCResult DeleteRecord(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex, int nRecordIndex);

		/// <summary>
		/// The name comes back inside an object so the BStr marshalling can write to it. Callers
		/// cast the returned object to string, as PAVariantWrapper.StringOut does.
		/// </summary>
		[DispId(0x0f)]
		RCResult GetFeatureDatabaseNameAndPath(int nDatabaseIndex,
			[MarshalAs(UnmanagedType.BStr)]ref object psFeatureDatabaseName);

		[DispId(0x10)]
		RCResult GetFeatureSetName(int nDatabaseIndex, int nFeatureSetIndex,
			[MarshalAs(UnmanagedType.BStr)]ref object pvFeatureSetName);

		[DispId(0x11)]
		RCResult GetFeatureTypeColour(int nDatabaseIndex,
			int nFeatureSetIndex, int nFeatureTypeIndex,
			[MarshalAs(UnmanagedType.I4)]ref int pvnColour);

		[DispId(0x12)]
		RCResult GetFeatureTypeName(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex,
			[MarshalAs(UnmanagedType.BStr)]ref object pvFeatureTypeName);

		[DispId(0x13)]
		RCResult GetFieldCount(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex,
			[MarshalAs(UnmanagedType.I4)]ref int pnFieldCount);

		[DispId(0x14)]
		RCResult GetFieldIndex(string sFieldName, int nDatabaseIndex,
			int nFeatureSetIndex,
			int nFeatureTypeIndex,
			[MarshalAs(UnmanagedType.I4)]ref int pnFieldIndex);

		[DispId(0x15)]
		RCResult GetFieldName(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex, int nFieldIndex,
			[MarshalAs(UnmanagedType.BStr)]ref object psFieldName);

		[DispId(0x16)]
		RCResult GetFieldType(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex, int nFieldIndex,
			[MarshalAs(UnmanagedType.I4)]ref int pnFieldType);

		[DispId(0x17)]
		RCResult GetNumberFeatureDatabases(
			[MarshalAs(UnmanagedType.I4)]ref int pnNumberFeatureDatabases);

		[DispId(0x18)]
		RCResult GetNumberFeatureSets(int nDatabaseIndex,
			[MarshalAs(UnmanagedType.I4)]ref int pnNumberFeatureSets);

		[DispId(0x19)]
		RCResult GetNumberFeatureTypes(int nDatabaseIndex,
			int nFeatureSetIndex,
			[MarshalAs(UnmanagedType.I4)]ref int pnNumberFeatureTypes);

		[DispId(0x1a)]
		RCResult GetRecordCount(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex,
			[MarshalAs(UnmanagedType.I4)]ref int pnRecordCount);

		/// <summary>
		/// The point count and closed flag come back as 32-bit ints rather than as a bool. The X, Y
		/// and Z coordinates each arrive in a separate VARIANT, so a caller reads five outputs per
		/// shape.
		/// </summary>
		[DispId(0x1b)]
		RCResult GetShape(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex, int nFieldIndex, int nRecordIndex,
			[MarshalAs(UnmanagedType.I4)]ref int pnPoints,
			[MarshalAs(UnmanagedType.I4)]ref int pbClosed,
			[MarshalAs(UnmanagedType.Struct)]ref object pvX,
			[MarshalAs(UnmanagedType.Struct)]ref object pvY,
			[MarshalAs(UnmanagedType.Struct)]ref object pvZ);

		[DispId(0x1c)]
		RCResult GetStringValue(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex, int nFieldIndex, int nRecordIndex,
			[MarshalAs(UnmanagedType.Struct)]ref object pvData);

		[DispId(0x1d)]
		RCResult GetValue(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex, int nFieldIndex, int nRecordIndex,
			[MarshalAs(UnmanagedType.Struct)]ref object pvData);

		/// <summary>
		/// pbModified uses UnmanagedType.Bool, the 4-byte Win32 BOOL form, whereas ResetModified
		/// takes its flag as a plain bool.
		/// </summary>
		[DispId(0x1e)]
		RCResult IsFeatureModified(int nDatabaseIndex,
			int nFeatureSetIndex, int nFeatureTypeIndex,
			[MarshalAs(UnmanagedType.Bool)]ref bool pbModified);

		[DispId(0x1f)]
		RCResult ResetModified(int nDatabaseIndex, int nFeatureSetIndex,
			int nFeatureTypeIndex, bool bReset);

		/// <summary>
		/// Unlike GetShape, the point count and closed flag go in by value; only the three
		/// coordinate VARIANTs are ref.
		/// </summary>
		[DispId(0x20)]
		RCResult SetShape(int nDatabaseIndex,
			int nFeatureSetIndex, int nFeatureTypeIndex,
			int nFieldIndex, int nRecordIndex,
			int nPoints, int bClosed,
			[MarshalAs(UnmanagedType.Struct)]ref object pvX,
			[MarshalAs(UnmanagedType.Struct)]ref object pvY,
			[MarshalAs(UnmanagedType.Struct)]ref object pvZ);

		[DispId(0x21)]
		RCResult SetValue(int nDatabaseIndex,
			int nFeatureSetIndex, int nFeatureTypeIndex, int nFieldIndex,
			int nRecordIndex,
			[MarshalAs(UnmanagedType.Struct)]ref object pvData);
		/// <summary>
		/// This is the only member here that also takes a document ID, on top of the database, set
		/// and type indices.
		/// </summary>
		[DispId(0x22)]
		RCResult DisplayFeatureType(
			int nDocID, int nDatabaseIndex,
			int nFeatureSetIndex, int nFeatureTypeIndex);
		/// <summary>
		/// Reads the database's coordinate system into a VARIANT, while SetCoordSystem below takes
		/// it as a plain string.
		/// </summary>
		[DispId(0x23)]
		RCResult	GetCoordSystem(
			int	nDatabaseIndex,
			[MarshalAs(UnmanagedType.Struct)] ref object	pvProjetcion);
		[DispId(0x24)]
		RCResult	SetCoordSystem(
			int		   nDatabaseIndex, 
			string	sProjection);
}
}
