/*
 * Declares an internal IDispatch interface for one line of a dataset, connected by a dataset ID
 * and a line ID. Values are addressed by station, field and band numbers. GetData and SetData move
 * a single double. The 1D forms are keyed by station and field and the 2D forms by field alone,
 * both carrying their values in VARIANTs. PrepareLineAccess takes a VARIANT of field names and an
 * int flag.
 */
using System.Runtime.InteropServices;

namespace Galrono.PAConnection
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	ComProgId("PA.InterfaceLineCOM"),
	ComVisible(false)]
	internal interface InterfaceLine
	{
		RCResult	Connect(
			int		nDatasetID, 
			int		nLineID);
		RCResult	Disconnect();
		RCResult GetBandName(
			int		nFieldID,  
			int		nBandID,
			[MarshalAs(UnmanagedType.BStr)] ref object pvName);
		/// <summary>
		/// Minimum and maximum come back as out doubles, for one band here and for the whole field
		/// in GetFieldRange.
		/// </summary>
		RCResult GetBandRange(
			int		nFieldID,  
			int		nBandID,
			out double	pdMin, 
			out double	pdMax);
		RCResult	GetBandTotal(
			int		nFieldID,
			[MarshalAs(UnmanagedType.I4)] ref int pnBandTotal);
		RCResult GetChordValues(
			out double	pdChordX, 
			out double	pdChordY,
			out double	pdChordZ);		
		RCResult	GetData(
			int		nStatID,
			int		nFieldID,
			int		nBandID,
			[MarshalAs(UnmanagedType.R8)] ref double	pdData);
		RCResult GetData1D(
			int		nStatID,
			int		nFieldID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvData);
		RCResult GetData2D(
			int		nFieldID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvData); 
		RCResult GetDataAsVariants1D(
			int		nStatID,
			int		nFieldID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvData); 
		RCResult GetDataAsVariants2D(
			int		nFieldID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvData);
		/// <summary>
		/// Alias, derived and hidden flags come back as ints. Protection is a bool, marshalled as a
		/// Win32 BOOL in GetFieldProtected and passed as a plain bool to SetFieldProtected.
		/// </summary>
		RCResult	GetFieldAlias(
			int		nFieldID,
			[MarshalAs(UnmanagedType.I4)] ref int pnAlias);
		RCResult	GetFieldDerived(
			int		nFieldID,
			[MarshalAs(UnmanagedType.I4)] ref int pnDerived);
		RCResult	GetFieldHidden(
			int		nFieldID,
			[MarshalAs(UnmanagedType.I4)] ref int pnHidden);
		RCResult GetFieldName(
			int		nFieldID,
			[MarshalAs(UnmanagedType.BStr)] ref object pvName);
		RCResult GetFieldProtected(
			int		nFieldID,
			[MarshalAs(UnmanagedType.Bool)] ref bool pbProtected);
		RCResult GetFieldRange(
			int		nFieldID, 
			out double	pdMin, 
			out double	pdMax);
		RCResult	GetFieldStatTotal(
			int		nFieldID,
			[MarshalAs(UnmanagedType.I4)] ref int pnStatTotal);
		RCResult	GetFieldTotal(
			[MarshalAs(UnmanagedType.I4)] ref int pnFieldTotal);
		RCResult	GetFieldType(
			int		nFieldID,
			[MarshalAs(UnmanagedType.I4)] ref int pnFieldType);
		RCResult	GetLineNumber(
			[MarshalAs(UnmanagedType.I4)] ref int pnLineNumber);
		RCResult	GetLineOrdinal(
			[MarshalAs(UnmanagedType.I4)] ref int pnLineOrdinal);
		RCResult	GetLineStatTotal(	// Gets the total number of stations in the line
			[MarshalAs(UnmanagedType.I4)] ref int pnStatTotal);
		RCResult	GetName(
			[MarshalAs(UnmanagedType.BStr)] ref object pvName);
		/// <summary>
		/// The null marker is read per field as a double written into pdNull.
		/// </summary>
		RCResult	GetNullValue(
			int		nFieldID,
			[MarshalAs(UnmanagedType.R8)] ref double pdNull);
		RCResult	GetRate(
			int		nFieldID,
			[MarshalAs(UnmanagedType.I4)] ref int pnFieldRate);
		RCResult PrepareLineAccess(
			[MarshalAs(UnmanagedType.Struct)] ref object pvosFieldNames, 
			int		nLoadSurvey);
		/// <summary>
		/// Writes one double by value for a station, field and band. SetData1D and SetData2D take
		/// their values through ref VARIANTs instead.
		/// </summary>
		RCResult	SetData(
			int		nStatID,
			int		nFieldID,
			int		nBandID,
			double	dData);
		RCResult SetData1D(
			int		nStatID,
			int		nFieldID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvData);
		RCResult SetData2D(
			int		nFieldID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvData);
		RCResult	SetFieldProtected(
			int		nFieldID,
			bool	bProtect);		
	}
}
