/*
 * Declares an internal IDispatch interface that drives a viewer application: documents and their
 * views, data series, graphs and frames, tree objects, camera position, sessions and surveys. Most
 * calls name their target by an integer document ID and, where a window is involved, a view ID.
 * Graph items and objects are named by string IDs passed as BSTRs inside ref object parameters.
 * Lists and arrays travel as VARIANTs (UnmanagedType.Struct), and flags are ints rather than
 * bools. Every member except CloseProfileAnalyst returns an RCResult.
 */
using System.Runtime.InteropServices;

namespace Galrono.PAConnection
{
	/// <summary>
	/// ComVisible(false) and internal scope keep this declaration out of the exported type library.
	/// Unlike Features, no member here carries a DispId attribute.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	ComProgId("PA.InterfaceCOM"),
	ComVisible(false)]
	internal interface Interface
	{
		RCResult	ActivateView(
			int		nDocID,
			int		nViewID);
		/// <summary>
		/// nReload, like the other flag arguments here (bShowAll, nSilent, bVisible and so on), is
		/// an int. PAVariantWrapper.bool2int turns a bool into 1 or 0 for such parameters.
		/// </summary>
		RCResult AddFile(
			int		nDocID, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvvFileNames,
			int		nReload,
			int		nFileType);
		RCResult	AddGridToGridManager(
			string	sGrid, 
			int		nBand);
		RCResult AddLostFilePath(
			string	sPath);
		/// <summary>
		/// Series, frame and graph IDs go as BSTRs inside ref objects, so the method can write back
		/// into any of them. File names and series hints travel as VARIANTs.
		/// </summary>
		RCResult AddPlotXSeries(
			[MarshalAs(UnmanagedType.BStr)] ref object psSeriesID, 
			int		nDocID, 
			[MarshalAs(UnmanagedType.BStr)] ref object psFrameID, 
			[MarshalAs(UnmanagedType.BStr)] ref object psGraphID, 
			int		nSeriesType,
			[MarshalAs(UnmanagedType.Struct)] ref object pvsFilenames,
			[MarshalAs(UnmanagedType.Struct)] ref object pvnSeriesHint, 
			int		nShowProperties,
			int		nLowLevel);
		RCResult AddSeries(
			int		nDocID, 
			int		nSeriesType,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvFileNames);
		RCResult AddSeriesAndShowProperties(
			int		nDocID, 
			int		nSeriesType,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvParams);
		RCResult AttachToEGBSeries(
			string sTableName,
			int nRecordID);
		RCResult BringWindowToFront();
		RCResult ClearLostFilePaths();
		RCResult CloseDocument(
			int		nDocID);
		/// <summary>
		/// This is the single member that returns nothing, so a caller has no RCResult to check
		/// after it.
		/// </summary>
		void CloseProfileAnalyst();
		RCResult CloseSurvey();
		RCResult Connect();
		/// <summary>
		/// pnDocID is out, so the caller need not initialise it; the document ID comes back there.
		/// Frame, graph, dimension, series and view-mode settings go in as plain ints.
		/// </summary>
		RCResult CreateDocument(
			[MarshalAs(UnmanagedType.I4)] out int pnDocID, 
			int		nFrameType,
			int		nGraphStyle,
			int		nDimension,
			int		nSeriesType,
			int		nViewMode,
			[MarshalAs(UnmanagedType.Struct)] ref object pvsFilenames, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvnSeriesHint );
		RCResult DeleteBitmapDisplayLists();
		RCResult DeleteTreeObject(
			int	nDocID, 
			int	nTreeObjectIndex);
		RCResult Disconnect();
		RCResult DisplayFlyThrough(
			int		nDocID, 
			int		nViewID, 
			string	sFlyThroughFile );
		RCResult DisplayGuide(
			string sHowTo);
		RCResult DisplayToolbars(
			int		bShowAll);
		RCResult DocDefaultLayout(
			int		nDocID);
		RCResult Draw(
			int		nDocID);
		RCResult EnumerateGridFiles(
			[MarshalAs(UnmanagedType.Struct)] ref object pvsGirdFiles);
		/// <summary>
		/// nObjects is an out int, while names, types and states come back as three separate
		/// VARIANTs. DeleteTreeObject, ToggleTreeObject and the other TreeObject calls address an
		/// entry by an int index rather than by name.
		/// </summary>
		RCResult EnumerateTreeObjects(
			int		nDocID, 
			out int      nObjects,
			[MarshalAs(UnmanagedType.Struct)] ref object pvsNames, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvnTypes, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvnState ); 
		RCResult FitToDocData(
			int		nDocID);
		RCResult FitToViewData(
			int		nDocID, 
			int		nViewID); 
		RCResult FlyToPosition(
			int		nDocID, 
			int		nViewID, 
			double	dEyeX, 
			double	dEyeY, 
			double	dEyeZ,
			double	dLookX, 
			double	dLookY, 
			double	dLookZ,
			double	dTime );
		RCResult GetAllGraphFrames(
			int		nDocID, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvsObjectID);
		RCResult GetAllGraphsinFrame(
			int		nDocID,
			[MarshalAs(UnmanagedType.BStr)] ref object psFrameID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvsObjectID);
		RCResult GetAllSeriesInGraph(
			int		nDocID,
			[MarshalAs(UnmanagedType.BStr)] ref object psGraphID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvsObjectID,
			int		nLowLevel);
		RCResult GetColourLookupTableList(
			int		nDocID, 
			int		nViewID, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvsTables );
		RCResult	GetCurrentDocument(
			int		b3D, 
			[MarshalAs(UnmanagedType.I4)] ref int pnDocID);
		RCResult GetDatasetID(
			[MarshalAs(UnmanagedType.Struct)] ref object pvvDetails,
			int		nDatasetType,
			[MarshalAs(UnmanagedType.I4)] ref int nDataset);
		RCResult GetDocumentClass(
			int		nDocID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvClassName);
		/// <summary>
		/// The eye position comes back through out doubles. GetLookAt uses ref doubles instead, so
		/// its three arguments must be initialised before the call even though they are only read
		/// back.
		/// </summary>
		RCResult GetEyeAt(
			int		nDocID, 
			int		nViewID, 
			out double	dEyeX,
			out double	dEyeY,
			out double	dEyeZ);
		RCResult GetFirstChildObject(
			int		nDocID, 
			[MarshalAs(UnmanagedType.BStr)] ref object pvParentObjectID,
			[MarshalAs(UnmanagedType.BStr)] ref object pvChildObjectID);
		/// <summary>
		/// GetFirstDocument and GetNextDocument both take pnDocID by ref, so one variable can be
		/// seeded by the first call and passed back into each next call. Views, objects and child
		/// objects follow the same First/Next pairing.
		/// </summary>
		RCResult	GetFirstDocument(
			[MarshalAs(UnmanagedType.I4)] ref int pnDocID);
		RCResult GetFirstObject(
			int		nDocID,
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID);
		RCResult	GetFirstView(
			int		nDocID, 
			[MarshalAs(UnmanagedType.I4)] ref int pnViewID);
		RCResult GetFrustrumAngle(
			int		nDocID, 
			int		nViewID, 
			[MarshalAs(UnmanagedType.R8)] ref double	dAngle);
		RCResult GetGridInfo(
			string	sGridNameAndPath, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvGridInfo ); 
		RCResult GetLookAt(
			int		nDocID, 
			int		nViewID, 
			[MarshalAs(UnmanagedType.R8)] ref double	dLookX,
			[MarshalAs(UnmanagedType.R8)] ref double	dLookY,
			[MarshalAs(UnmanagedType.R8)] ref double	dLookZ);
		RCResult GetNamesForSeriesType(
			int		nDocID, 
			int		nViewID, 
			int		nSeriesType, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvsNames); 
		RCResult GetNextChildObject(
			int		nDocID, 
			[MarshalAs(UnmanagedType.BStr)] ref object pvParentObjectID,
			[MarshalAs(UnmanagedType.BStr)] ref object pvChildObjectID);
		RCResult GetNextDocument(
			[MarshalAs(UnmanagedType.I4)] ref int pnDocID);
		RCResult GetNextObject(
			int		nDocID,
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID);
		RCResult	GetNextView(
			int		nDocID, 
			[MarshalAs(UnmanagedType.I4)] ref int pnViewID);
		/// <summary>
		/// Here vObjectID is a Struct VARIANT, whereas most other calls pass an object ID as a
		/// BSTR.
		/// </summary>
		RCResult GetObjectClass(
			int		nDocID, 
			[MarshalAs(UnmanagedType.Struct)] ref object vObjectID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvClassName );
		RCResult GetObjectProperties(
			int		nDocID, 
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvsProperties );
		/// <summary>
		/// Reports the query, selectable and editable state of the tree object at nTreeObjectIndex
		/// as three out ints.
		/// </summary>
		RCResult GetTreeObjectState(
			int		nDocID, 
			int		nTreeObjectIndex, 
			out int		pnIsQuery,
			out int		pnSelectable, 
			out int		pnEditable );
		RCResult GetVersion(
			[MarshalAs(UnmanagedType.Struct)] ref object pvVersion );
		RCResult GetViewClass(
			int		nDocID, 
			int		nViewID, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvClassName );
		/// <summary>
		/// Returns the view's extent as six out doubles, min before max for each of X, Y and Z.
		/// </summary>
		RCResult GetViewDimensions(
			int		nDocID,  
			int		nViewID,
			out double	dXMin, 
			out double	dXMax, 
			out double	dYMin, 
			out double	dYMax, 
			out double	dZMin, 
			out double	dZMax );
		RCResult GetVoxelProperties(
			int		nDocID, 
			int		nViewID,
			string	sVoxelName, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvsProperties ); 
		/// <summary>
		/// nCmdZoom picks the zoom action. The 1D form takes a single min/max pair, while
		/// GraphZoom2D below takes one pair per axis.
		/// </summary>
		RCResult GraphZoom1D(
			int		nDocID, 
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID,
			int		nCmdZoom,
			double	dMin,  
			double	dMax );  
		RCResult GraphZoom2D(
			int		nDocID, 
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID,
			int		nCmdZoom,
			double	dXMin,	
			double	dXMax, 
			double	dYMin, 
			double	dYMax );
		RCResult InitDefaultProperties(
			int		nDocID,  
			int		nViewID );
		/// <summary>
		/// nOpen, like nAvailable in IsSeriesAvailable, is an out int marshalled as I4 that carries
		/// the answer in place of a bool.
		/// </summary>
		RCResult IsFileOpen(
			int		nDocID, 
			string	sVectorFileName,
			int		nFileType,
			[MarshalAs(UnmanagedType.I4)] out int nOpen);
		RCResult IsSeriesAvailable(
			int		nDocID, 
			int		nSeriesType,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvDetails,
			[MarshalAs(UnmanagedType.I4)] out int nAvailable); 
		RCResult LineMove(
			int		nDocID, 
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID,
			int		nCmdMove);
		RCResult LineSelect(
			int		nDocID,  
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID,
			int		nLineOrdinal,
			int		nForceSelection);
		RCResult LoadSession(
			string	sSessionPathAndName ); 
		RCResult OpenDocument(
			int		nDocType,
			[MarshalAs(UnmanagedType.I4)] ref int pnDocID);
		RCResult OpenFile(
			int		nDocID,  
			[MarshalAs(UnmanagedType.Struct)] ref object pvvFileNames,
			int		nReload,
			int		nFileType );
		RCResult OpenSurvey(
			string	sSurveyDir);
		RCResult OpenSurveyFile(
			string	sSurveyDir,
			string	sSurveyName );
		RCResult OpenTemplateDoc(
			string	sTemplateName, 
			[MarshalAs(UnmanagedType.I4)] ref int pnDocID,
			int		nSilent);
		/// <summary>
		/// Identifies the series by a type number plus a VARIANT of details, the same shape
		/// IsSeriesAvailable takes.
		/// </summary>
		RCResult RemoveSeries(
			int		nDocID, 
			int		nSeriesType,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvDetails );
			
		/// <summary>
		/// Removes tree items by dataset number, the kind of int GetDatasetID writes into its
		/// nDataset parameter.
		/// </summary>
		RCResult RemoveTreeItemsForDataset(
			int		nDocID, 
			int		nDataset );
		RCResult ResetProperties(
			int		nDocID,  
			int		nViewID );
		RCResult RestorePropertyPages();
		RCResult RunMenuCommand(
			int		nCommandID);
		RCResult SaveSession(
			string	sSessionPathAndName);
		RCResult SaveViewFrame(
			int		nDocID,  
			int		nViewID,
			string	sFilename);
		/// <summary>
		/// Curve-group, drillhole and point-cloud selection each pass a string group ID, a dataset
		/// number and a VARIANT list of line or hole indices to select.
		/// </summary>
		RCResult SelectCurveGroupLines(
			int		nDocID, 
			string	sCurveGroupID,
			int		nDataset,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvSelectLineIndex );
		RCResult SelectDrillholes(
			int		nDocID, 
			string	sDrillholeGroupID,
			int		nDataset,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvSelectHoleIndex );
		RCResult SelectObject(
			int		nDocID, 
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID);
		RCResult SelectPointCloudLines(
			int		nDocID, 
			string	sPointCloudID,
			int		nDataset,
			[MarshalAs(UnmanagedType.Struct)] ref object pvvSelectLineIndex );
		RCResult Set2DVecFile(
			int		nDocID,  
			string	s2DVecFileName,
			int		nReload);
		RCResult Set3DVecFile(
			int		nDocID, 
			string	s3DVecFileName,
			int		nReload);
		/// <summary>
		/// SetCurveData and SetLayerData share one signature: an object ID, a command code, dataset
		/// and field numbers, and the bands as a VARIANT.
		/// </summary>
		RCResult SetCurveData(
			int		nDocID,  
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID,
			int		nCmdData,
			int		nDataset, 
			int		nField,  
			[MarshalAs(UnmanagedType.Struct)] ref object pvBands);
		RCResult SetDrillholeEGB(
			int		nDocID, 
			string	sEGBFilenameAndPath );
		/// <summary>
		/// Sets the eye and look-at points in one call; FlyToPosition takes the same six
		/// coordinates plus dTime.
		/// </summary>
		RCResult SetEyeAndLook(
			int		nDocID, 
			int		nViewID, 
			double	dEyeX, 
			double	dEyeY, 
			double	dEyeZ,
			double	dLookX, 
			double	dLookY, 
			double	dLookZ );
		RCResult SetGridFile(
			int		nDocID, 
			string	sGridFileName,
			int		nReload);
		RCResult SetLayerData(
			int		nDocID,  
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID,
			int		nCmdData, 
			int		nDataset, 
			int		nField,  
			[MarshalAs(UnmanagedType.Struct)] ref object pvBands);
		RCResult SetObjectProperties(
			int		nDocID, 
			[MarshalAs(UnmanagedType.BStr)] ref object pvObjectID,
			[MarshalAs(UnmanagedType.Struct)] ref object pvsProperties );
		/// <summary>
		/// The window handle is passed as a 32-bit int.
		/// </summary>
		RCResult SetParentWindow(
			int		nWindowHandle);
		RCResult SetProperties(
			int		nDocID, 
			int		nViewID, 
			[MarshalAs(UnmanagedType.Struct)] ref object pvsProperties );
		RCResult SetWindowMode(
			int		nDocID,  
			int		nViewID,
			int		nCmdMode);
		RCResult ShowGuides(
			int		bShow);
		RCResult ShowTreeObjectProperties(
			int		nDocID, 
			int		nTreeObjectIndex); 
		RCResult ShowWindow(
			int		nDocID,  
			int		nViewID,
			int		nCmdShow);
		RCResult SilentRunning(
			int		nSilent);
		RCResult StopFlyThrough(
			int		nDocID, 
			int		nViewID); 
		RCResult ToggleTreeObject(
			int		nDocID, 
			int		nTreeObjectIndex,
			int		bVisible );
		RCResult ToggleTreeObjectEditState(
			int		nDocID, 
			int		nTreeObjectIndex, 
			int		bEdit);
		RCResult ToggleTreeObjectSelectState(
			int		nDocID, 
			int		nTreeObjectIndex, 
			int		bSelect);
		RCResult TreeObjectZoom(
			int		nDocID,
			int		nTreeObjectIndex);
		RCResult GetObjectName(
			int		nDocID, 
			[MarshalAs(UnmanagedType.BStr)] ref object psGraphID,
			[MarshalAs(UnmanagedType.BStr)] ref object psObjectID,
			[MarshalAs(UnmanagedType.BStr)] ref object psObjectName);
		/// <summary>
		/// The XML property calls take document IDs, series and properties as VARIANTs; only this
		/// setter reports back, through nUpdated.
		/// </summary>
		RCResult SetObjectPropertiesXML(
			[MarshalAs(UnmanagedType.Struct)] ref object pvnDocIDs,		
			[MarshalAs(UnmanagedType.Struct)] ref object pvsSerieses,
			[MarshalAs(UnmanagedType.Struct)] ref object pvsProperties,
			[MarshalAs(UnmanagedType.I4)] ref int nUpdated);
		RCResult GetObjectPropertiesXML(
			[MarshalAs(UnmanagedType.Struct)] ref object pvnDocIDs,		
			[MarshalAs(UnmanagedType.Struct)] ref object pvsSerieses,
			[MarshalAs(UnmanagedType.Struct)] ref object pvsProperties);
		RCResult SetTime(
			int nDocID,
			double dSeconds);
		/// <summary>
		/// GetViewMode and SetViewMode take no document or view ID, unlike SetWindowMode and
		/// ShowWindow.
		/// </summary>
		RCResult	GetViewMode(
			out int		pnMode);
		RCResult	SetViewMode(
			int		nMode);
		/// <summary>
		/// bLock is an int flag, in line with the other toggles in this interface.
		/// </summary>
		RCResult	Lock3DNormCentre(
			int		nDocID, 
			int		nViewID, 
			int		bLock);
	};
}
