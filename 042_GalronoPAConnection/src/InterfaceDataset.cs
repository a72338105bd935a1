/*
 * Declares an internal IDispatch interface for reading and editing a dataset: name and path,
 * coordinate system, line totals and per-line details, X/Y/Z field names, writeability, and field
 * creation and deletion. Only Connect takes a dataset ID; the remaining members name no dataset of
 * their own.
 */
using System.Runtime.InteropServices;

namespace Galrono.PAConnection
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	ComProgId("PA.InterfaceDatasetCOM"),
	ComVisible(false)]
	internal interface InterfaceDataset
	{
		RCResult	Connect(
			int		nDatasetID);
		RCResult CreateDataset(
			[MarshalAs(UnmanagedType.BStr)] ref object pvName);
		RCResult CreateField(
			[MarshalAs(UnmanagedType.BStr)] ref object pvName,
			int		nBands);
		RCResult DeleteField(
			[MarshalAs(UnmanagedType.BStr)] ref object pvName);
		RCResult	Disconnect();
		/// <summary>
		/// The projection travels as a BSTR inside a ref object here and in SetCoordSystem alike.
		/// </summary>
		RCResult GetCoordSystem(
			[MarshalAs(UnmanagedType.BStr)] ref object pvProjection);
		RCResult	GetDatasetClassification(
			[MarshalAs(UnmanagedType.I4)] ref int pnClass);
		/// <summary>
		/// Line details come back as six separate VARIANTs, one per attribute, rather than as one
		/// record per line.
		/// </summary>
		RCResult GetLineInfo(
			[MarshalAs(UnmanagedType.Struct)] ref object pvosLineName,
			[MarshalAs(UnmanagedType.Struct)] ref object pvonFieldCount,
			[MarshalAs(UnmanagedType.Struct)] ref object pvonStationCount,
			[MarshalAs(UnmanagedType.Struct)] ref object pvodChordStartX,
			[MarshalAs(UnmanagedType.Struct)] ref object pvodChordStartY,
			[MarshalAs(UnmanagedType.Struct)] ref object pvodChordStartZ);
		RCResult	GetLineTotal(
			[MarshalAs(UnmanagedType.I4)] ref int pnLineTotal);
		RCResult	GetName(
			[MarshalAs(UnmanagedType.BStr)] ref object pvName);
		RCResult	GetPath(
			[MarshalAs(UnmanagedType.BStr)] ref object pvPath);
		RCResult GetXFieldName(
			[MarshalAs(UnmanagedType.BStr)] ref object pvXFieldName);
		RCResult GetYFieldName(
			[MarshalAs(UnmanagedType.BStr)] ref object pvYFieldName);
		RCResult GetZFieldName(
			[MarshalAs(UnmanagedType.BStr)] ref object pvZFieldName);
		/// <summary>
		/// Writeability comes back as an I4 int rather than as a bool.
		/// </summary>
		RCResult	IsWriteable(
			[MarshalAs(UnmanagedType.I4)] ref int pnWriteable);
		RCResult SetCoordSystem(
			[MarshalAs(UnmanagedType.BStr)] ref object pvProjection);
	}
}
