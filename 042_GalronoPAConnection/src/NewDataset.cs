/*
 * Declares an internal IDispatch interface for building a dataset, with begin, create and end
 * calls. AddField and AddLine return a field ID and a line ordinal through ref ints, and SetData
 * writes a VARIANT of values addressed by a line ordinal and field ID.
 */
using System.Runtime.InteropServices;

namespace Galrono.PAConnection
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	ComProgId("PA.InterfaceNewDatasetCOM"),
	ComVisible(false)]
	internal interface NewDataset
	{
		RCResult	AddField(
			string	sName,
			int		nBands,
			int		nRate,
			int		nType,
			[MarshalAs(UnmanagedType.I4)] ref int pnFieldID);
		RCResult AddLine(
			int		nNumber,
			int		nFlight,
			int		nStations,
			int		nOrd,
			int		nGlobalOrd,
			[MarshalAs(UnmanagedType.I4)] ref int pnOrdinal);
		RCResult	BeginNewDataset(
			string	sDir,
			string	sName,
			int		nType);
		RCResult	Connect();
		RCResult	CreateNewDataset();
		RCResult	Disconnect();
		RCResult	EndNewDataset();
		/// <summary>
		/// nFlush is an int flag passed with each block of data.
		/// </summary>
		RCResult SetData(
			int		nLineOrd,
			int		nFieldID,
			int		nFlush,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvData);
		RCResult	SetNull(
			double	dNull);
	}
}
