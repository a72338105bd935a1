using Galrono.PAConnection;
using System;
using System.Linq;

namespace Galrono.PAConnection
{
	#region Enums
	/// <summary>
	/// Values are passed as the nFileType argument of AddFile, OpenFile and IsFileOpen, so each
	/// number is fixed once callers depend on it; renumbering or reordering breaks existing
	/// clients.
	/// </summary>
	public enum RCFileType
	{
		GRID_FILE = 0,
		VECTOR_3D_FILE = 1,
		VECTOR_2D_FILE = 2,
		VOXEL_MODEL_FILES = 3,
		TAB_DRILLHOLE_FILES = 4,
		LOCATED_BITMAP_2D_FILES = 5,
		LOCATED_BITMAP_3D_FILES = 6,
		TAB_DATASET = 7
	}
	/// <summary>
	/// Numbering is implicit from 0, so PA is 2.
	/// </summary>
	public enum RCDisplayMode
	{
		Discover3D = 0,
		Engage3D,
		PA
	}
	/// <summary>
	/// The values equal the number of dimensions (2 and 3) rather than starting at 0.
	/// </summary>
	public enum RCDimension
	{
		Dim2d = 2,
		Dim3d = 3,
	}
	/// <summary>
	/// DAO-style field type codes. dbGUID is pinned to 15, so no value is given to 13 or 14; dbMemo
	/// is 12 and the implicit numbering runs on from 16 for dbBigInt.
	/// </summary>
	public enum RCDataType
	{
		/// <summary>
		/// -1 marks a field with no type, apart from the real types that start at 1.
		/// </summary>
		dbNull = -1,
		dbBoolean = 1,
		dbByte,
		dbInteger,
		dbLong,
		dbCurrency,
		dbSingle,
		dbDouble,
		dbDate,
		dbBinary,
		dbText,
		dbLongBinary,
		dbMemo,
		dbGUID = 15,
		dbBigInt,
		dbVarBinary,
		dbChar,
		dbNumeric,
		dbDecimal,
		dbFloat,
		dbTime,
		dbTimeStamp
	};
	public enum RCFrameType
	{
		/// <summary>
		/// Layout is -1 so that the frame kinds Graph, Profile and Map count up from 0; inserting a
		/// member before Graph would shift Profile and Map.
		/// </summary>
		Layout = -1,
		Graph = 0,
		Profile,
		Map
	};
	public enum RCView
	{
		/// <summary>
		/// Default is -1 and the real views run from 0, so Normal is 1 and PlotAreaFast is 2.
		/// </summary>
		Default = -1,
		Layout = 0,
		Normal,
		PlotAreaFast
	};
	/// <summary>
	/// Values repeat across groups: Graph_Default and Profile_Profile are both 0, and
	/// Graph_Scattergram, Profile_Section and Map_Default are all 1. The meaning depends on the
	/// frame type sent alongside it, and a switch over this enum cannot list two members that share
	/// a value.
	/// </summary>
	public enum RCGraphStyle
	{	
		// Graph
		Graph_Other = -1,
		/// <summary>
		/// Graph styles count up from 0, so Graph_Decay is 3.
		/// </summary>
		Graph_Default = 0,
		Graph_Scattergram,
		Graph_Transverse,
		Graph_Decay,

		// Profile
		Profile_Profile = 0,
		Profile_Section,

		// Map
		Map_Default = 1,
		Map_GridImage,
		Map_Scattergram,
	}
	/// <summary>
	/// Only Success (1) means the call worked. UnSpecified is 0 and Exists is 2, so testing for a
	/// non-zero result treats Exists as success.
	/// </summary>
	public enum RCResult
	{	
		Xtra = -99,			// Reserved
		/// <summary>
		/// NoDispatch is -1, and the implicit numbering that follows makes UnSpecified 0, Success 1
		/// and Exists 2.
		/// </summary>
		NoDispatch = -1,
		UnSpecified,
		Success,
		Exists
	};
	/// <summary>
	/// Values are passed as nSeriesType to AddSeries, RemoveSeries, IsSeriesAvailable and
	/// CreateDocument. NONE is -1 and CURVE starts at 0, so GRIDGROUPALG ends up as 23.
	/// </summary>
	public enum RCDocumentSeries
	{	
		NONE = -1,
		CURVE = 0,
		CURVE_SCATTER,
		CURVEGROUP,
		CURVEGROUP_SCATTER,
		SECTION,
		SECTIONGROUP,
		DRILLHOLEGROUP,
		FLIGHTPATH,
		FEATURETYPE,
		GRIDGROUP,
		LOCATEDBITMAP,
		VECTOR2D,
		VECTOR3D,
		EMGUI,
		DECAY,
		TRACKMAP,
		/// <summary>
		/// Keeps its slot even though it is unsupported, because removing it would shift every
		/// later member down by one.
		/// </summary>
		VOXELMODEL,		// Not supported
		CURVEGROUP_POINTCLOUD,
		AXIS2D,
		AXIS3D,
		SECTIONGRIDGROUP,
		GRIDGROUPCONTOUR,
		GRIDGROUPECW,
		GRIDGROUPALG
	};
	public enum RCTreeSeries
	{	
		/// <summary>
		/// NONE is -99, apart from the rest. SUBIMAGE is -2, so MAP is -1, GRID_GROUP_SERIES is 0
		/// and the members up to FEATURE run on from there.
		/// </summary>
		NONE = -99,
		/// <summary>
		/// Adding a member between SUBIMAGE and FEATURE changes the number of every member after
		/// it.
		/// </summary>
		SUBIMAGE = -2,
		MAP,
		GRID_GROUP_SERIES,
		VECTOR_2D_SERIES,
		VECTOR_3D_SERIES,
		VOXEL_MODEL_SERIES,
		DRILLHOLE_GROUP_SERIES,
		LOCATED_BITMAP_2D_SERIES,
		LOCATED_BITMAP_3D_SERIES,
		POINT_CLOUD_SERIES,
		LINE_SERIES,
		ANNOTATION_3D,
		FEATURE
	};
	#endregion

	/// <summary>
	/// Clients create this interface through the ProgId string, so changing it breaks late-bound
	/// callers. Methods return RCResult rather than throwing, so every result needs checking
	/// against Success. Ids and lists travel as ref object variants, which lets the server replace
	/// them with its own values.
	/// </summary>
	[ComProgId("PA.InterfaceCOM")]
	public interface PAApplicationOLD
	{
		/* void CloseProfileAnalyst() 
		Closes the instance of Profile Analyst created by PAConnection.dll. */
		void CloseProfileAnalyst();

		/* RCResult Connect()
		Launches Profile Analyst. */
		RCResult Connect();

		/* RCResult Disconnect()
		Releases the connection between the application connecting to Profile Analyst via PAConnection.dll and Profile Analyst. */
		RCResult Disconnect();

		/* RCResult SilentRunning(int nSilent)
		Turns Profile Analyst silent running on or off (true=1, false=0). */
		RCResult SilentRunning(int nSilent);

		/* RCResult SetParentWindow(int nWindowHandle)
		Set the parent window handle for Profile Analyst. */
		RCResult SetParentWindow(int nWindowHandle);
        
        /* RCResult ShowHowTo(string sHowTo)
        Opens a specified HowTo. */
        RCResult ShowHowTo(string sHowTo);
        
        /* RCResult ResetProperties(int nDocID, int nViewID)
		Undoes all customized settings for the specified document and view. */
		RCResult ResetProperties(int nDocID, int nViewID);
		
		/* RCResult InitDefaultProperties(int nDocID, int nViewID)
		Initialize the views default properties. */
		RCResult InitDefaultProperties(int nDocID, int nViewID);

		/* RCResult SetObjectProperties(int nDocID, ref object pvObjectID, ref object pvsProperties)
		Sets the properties passed into the method on the object passed into the method. */
		RCResult SetObjectProperties(int nDocID, ref object pvObjectID, ref object pvsProperties);

		/* RCResult GetObjectProperties(int nDocID, ref object pvObjectID, ref object pvsProperties)
		Gets the properties of the object passed into the method. */
		RCResult GetObjectProperties(int nDocID, ref object pvObjectID, ref object pvsProperties);

		/* RCResult GetVersion(ref object pvVersion)
		Gets the version of Profile Analyst. */
		RCResult GetVersion(ref object pvVersion);

		/* RCResult DisplayToolbars(int bShowAll)
		Controls whether all toolbars should show, or if only the tabbed toolbars should show. */
		RCResult DisplayToolbars(int bShowAll);

		/* RCResult AddFile(int nDocID, ref object pvvFileNames, int nReload, int nFileType)
		Adds a new file (of type nFileType) to a document. */
		RCResult AddFile(int nDocID, ref object pvvFileNames, int nReload, int nFileType);

		/* RCResult AddSeries(int nDocID, int nSeriesType, ref object pvvFileNames)
		Adds a new series (of type nSeriesType) to a document. */
		RCResult AddSeries(int nDocID, int nSeriesType, ref object pvvFileNames);

		/* RCResult AddSeriesAndShowProperties(int nDocID, int nSeriesType, ref object pvvParams)
		Adds a new series (of type nSeriesType) to a document and displays the property dialog after series has been added */
		RCResult AddSeriesAndShowProperties(int nDocID, int nSeriesType, ref object pvvParams);

		

		/* RCResult RemoveSeries(int nDocID, int nSeriesType, ref object pvvDetails)
		Removes a series (of type nSeriesType) from a document. */
		RCResult RemoveSeries(int nDocID, int nSeriesType, ref object pvvDetails);

		/* RCResult OpenFile(int nDocID, ref object pvvFileNames, int nReload, int nFileType)
		Opens a new series (of type nFileType) in a new document. */
		RCResult OpenFile(int nDocID, ref object pvvFileNames, int nReload, int nFileType);

		/* RCResult IsFileOpen(int nDocID, string sVectorFileName, int nFileType, ref int nOpen)
		Determines if the specified file is currently open in the specified document. */
		RCResult IsFileOpen(int nDocID, string sVectorFileName, int nFileType, ref int nOpen);

		/* RCResult IsSeriesAvailable(int nDocID, int nSeriesType, ref object pvvDetails, ref int nAvailable)
		Determines if the specified series is available in the specified document. */
		RCResult IsSeriesAvailable(int nDocID, int nSeriesType, ref object pvvDetails, ref int nAvailable);

		/* RCResult RunMenuCommand(int nCommandID)
		Allows the running of any menu command via its number. */
		RCResult RunMenuCommand(int nCommandID);

		/* RCResult DocDefaultLayout(int nDocID)
		Set the specified document to use the default Profile Analyst layout. */
		RCResult DocDefaultLayout(int nDocID);

		/* RCResult FitToDocData(int nDocID)
		Sizes the specified document to fit the data within it. */
		RCResult FitToDocData(int nDocID);

		/* RCResult Draw(int nDocID)
		Repaints the specified document. */
		RCResult Draw(int nDocID);

		/* RCResult CloseDocument(int nDocID)
		Closes the specified document. */
		RCResult CloseDocument(int nDocID);

		/* RCResult BringWindowToFront()
		Sets Profile Analyst in focus. */
		RCResult BringWindowToFront();

		/* RCResult LoadSession(string sSessionPathAndName)
		Loads the specified Profile Analyst session. */
		RCResult LoadSession(string sSessionPathAndName);

		/* RCResult SaveSession(string sSessionPathAndName)
		Saves the current Profile Analyst session at the specified location. */
		RCResult SaveSession(string sSessionPathAndName);

		/* RCResult OpenSurveyFile(string sSurveyDir, string sSurveyName)
		Opens the specified Profile Analyst survey, from a Profile Analyst project directory, and a specified survey name. */
		RCResult OpenSurveyFile(string sSurveyDir, string sSurveyName);

		/* RCResult OpenSurvey(string sSurveyDir)
		Opens the specified Profile Analyst survey, from a full filepath. */
		RCResult OpenSurvey(string sSurveyDir);

		/* RCResult CloseSurvey()
		Closes the Profile Analyst survey object. This will be most commonly used shortly after calling OpenSurveyFile
		as it is used to access Profile Analyst's survey header and file information. */
		RCResult CloseSurvey();

		/* RCResult OpenDocument(int nDocType, ref int pnDocID)
		Creates a new document. */
		RCResult OpenDocument(int nDocType, ref int pnDocID);

		/* RCResult GetFirstDocument(ref int pnDocID)
		Returns the DocID of the first open document. */
		RCResult GetFirstDocument(ref int pnDocID);

		/* RCResult GetNextDocument(ref int pnDocID)
		Returns the DocID of the next open document. */
		RCResult GetNextDocument(ref int pnDocID);

		/* RCResult GetCurrentDocument(int b3D, ref int pnDocID)
		Return the DocID of the current document of the nominated type (ie 2D or 3D). */
		RCResult GetCurrentDocument(int b3D, ref int pnDocID);

		/* RCResult GetFirstView(int nDocID, ref int pnViewID)
		Returns the ViewID of the first view in the specified document. */
		RCResult GetFirstView(int nDocID, ref int pnViewID);

		/* RCResult GetNextView(int nDocID, ref int pnViewID)
		Returns the ViewID of the next view in the specified document. */
		RCResult GetNextView(int nDocID, ref int pnViewID);

		/* RCResult ShowGuides(int bShow)
		Toggle showing graph guides. This will need to be called before setting the 
		graph in View mode, or if the graph is already in View mode, call ResetProperties). */
		RCResult ShowGuides(int bShow);

		/* RCResult CreateDocument(ref int pnDocID, int nFrameType, int nGraphStyle, int nDimension, int nSeriesType, int nViewMode, ref object pvsFilenames, ref object pvnSeriesHint)
		Create a new document. */
		RCResult CreateDocument(ref int pnDocID, int nFrameType, int nGraphStyle, int nDimension, int nSeriesType, int nViewMode, ref object pvsFilenames, ref object pvnSeriesHint);

		/* RCResult SetWindowMode(int nDocID, int nViewID, int nCmdMode)
		Set the window mode of the specified view. */
		RCResult SetWindowMode(int nDocID, int nViewID, int nCmdMode);

		/* RCResult SetCurveData(int nDocID, ref object pvObjectID, int nCmdData, int nDataset, int nField, ref object pvBands)
		Select which data field to use on curve data - pvObjectID is the Curve, Curve Group, or Curve Group Scatter
		nCmdData is whether we are setting a data field (0) or a class filter (1)*/
		RCResult SetCurveData(int nDocID, ref object pvObjectID, int nCmdData, int nDataset, int nField, ref object pvBands);

		/* RCResult SetLayerData(int nDocID, ref object pvObjectID, int nCmdData, int nDataset, int nField, ref object pvBands)
		Select which data field to use on a grid layer - pvObjectID is the grid layer
		nCmdData is whether we are setting a data field (0) or a class filter (1)*/
		RCResult SetLayerData(int nDocID, ref object pvObjectID, int nCmdData, int nDataset, int nField, ref object pvBands);

		/* RCResult GraphZoom1D(int nDocID, ref object pvObjectID, int nCmdZoom, double dMin, double dMax)
		Zoom in on a 1D Graph. pvObjectID is the Graph to zoom on, and nCmdZoom is either zoom in (0), 
		or zoom out(1). */
		RCResult GraphZoom1D(int nDocID, ref object pvObjectID, int nCmdZoom, double dMin, double dMax);

		/* RCResult GraphZoom2D(int nDocID, ref object pvObjectID, int nCmdZoom, double dXMin, double dXMax, double dYMin, double dYMax)
		Zoom in on a 2D Graph. pvObjectID is the Graph to zoom on, and nCmdZoom is either zoom in (0), 
		or zoom out(1). */
		RCResult GraphZoom2D(int nDocID, ref object pvObjectID, int nCmdZoom, double dXMin, double dXMax, double dYMin, double dYMax);

		/* RCResult GetFirstObject(int nDocID, ref object pvObjectID)
		Returns the ObjectID of the first graph (or layer) */
		RCResult GetFirstObject(int nDocID, ref object pvObjectID);

		/* RCResult GetNextObject(int nDocID, ref object pvObjectID)
		Returns the ObjectID of the next graph (or layer) */
		RCResult GetNextObject(int nDocID, ref object pvObjectID);
	

		/* RCResult GetFirstChildObject(int nDocID, ref object pvParentObjectID, ref object pvChildObjectID)
		Returns the ObjectID of first child of the specified graph or layer*/
		RCResult GetFirstChildObject(int nDocID, ref object pvParentObjectID, ref object pvChildObjectID);

		/* RCResult GetNextChildObject(int nDocID, ref object pvParentObjectID, ref object pvChildObjectID)
		Returns the ObjectID of next child of the specified graph or layer*/
		RCResult GetNextChildObject(int nDocID, ref object pvParentObjectID, ref object pvChildObjectID);
		


		/* RCResult ToggleTreeObject(int nTreeObjectIndex, int bVisible)
		Sets a Tree Object as visible or invisible. */
		RCResult ToggleTreeObject(int nTreeObjectIndex, int bVisible);

		/* RCResult EnumerateTreeObjects(int nDocID, ref int nObjects, ref object pvsNames, ref object pvnTypes, ref object pvnState)
		Recursively enumerates all graph objects in the tree of the specified document*/
		RCResult EnumerateTreeObjects(int nDocID, ref int nObjects, ref object pvsNames, ref object pvnTypes, ref object pvnState);

		/* RCResult ShowTreeObjectProperties(int nTreeObjectIndex)
		Show the properties dialog for a Tree Object. */
		RCResult ShowTreeObjectProperties(int nTreeObjectIndex);

		/* RCResult DeleteTreeObject(int nDocID, int nTreeObjectIndex)
		Deletes the specified Tree Object */
		RCResult DeleteTreeObject(int nDocID, int nTreeObjectIndex);

		/* RCResult SetDrillholeEGB(int nDocID, string sEGBFilenameAndPath)
		Adds the selected *.egb file to a drillhole series*/
		RCResult SetDrillholeEGB(int nDocID, string sEGBFilenameAndPath);

		/* RCResult SelectDrillholes(int nDocID, string sDrillholeGroupID, int nDataset, ref object pvvSelectHoleIndex)
		Selects drillholes to display data from in a Drillhole Group Series*/
		RCResult SelectDrillholes(int nDocID, string sDrillholeGroupID, int nDataset, ref object pvvSelectHoleIndex);

		/* RCResult SelectCurveGroupLines(int nDocID, string sCurveGroupID, int nDataset, ref object pvvSelectLineIndex)
		Selects lines to display data from in a Curve Group Series*/
		RCResult SelectCurveGroupLines(int nDocID, string sCurveGroupID, int nDataset, ref object pvvSelectLineIndex);

		/* RCResult SelectPointCloudLines(int nDocID, string sPointCloudID, int nDataset, ref object pvvSelectLineIndex)
		Selects Point Cloud lines to display data from in a Curve Group Series*/
		RCResult SelectPointCloudLines(int nDocID, string sPointCloudID, int nDataset, ref object pvvSelectLineIndex);

		///////// Methods to manage Vector and Voxel Model Data
		/* RCResult OpenTemplateDoc(string sTemplateName, ref int pnDocID, int nSilent)
		Opens a Template Document specified either by with a filepath or the template name.  */
		RCResult OpenTemplateDoc(string sTemplateName, ref int pnDocID, int nSilent);

		/* RCResult Set2DVecFile(int nDocID, string s2DVecFileName, int nReload)
		Adds a supplied 2D vector file to an existing 2D Plot Area document*/
		RCResult Set2DVecFile(int nDocID, string s2DVecFileName, int nReload);

		/* RCResult Set3DVecFile(int nDocID, string s3DVecFileName, int nReload)
		Adds a supplied 3D vector file to an existing 3D Plot Area document*/
		RCResult Set3DVecFile(int nDocID, string s3DVecFileName, int nReload);


		/* RCResult ActivateView(int nDocID, int nViewID)
		Switches in focus to a specified 2D Plot Area document.  */
		RCResult ActivateView(int nDocID, int nViewID);

		/* RCResult SetProperties(int nDocID, int nViewID, ref object pvsProperties)
		Sets the properties passed in.  */
		RCResult SetProperties(int nDocID, int nViewID, ref object pvsProperties);

		/* RCResult EnumerateGridFiles(ref object pvsGirdFiles)
		Returns the list of grid files in the current Images folder.  */
		RCResult EnumerateGridFiles(ref object pvsGirdFiles);

		/* RCResult GetNamesForSeriesType(int nDocID, int nViewID, int nSeriesType, ref object pvsNames)
		Returns the names of the series of the specified type in the doc and view.  */
		RCResult GetNamesForSeriesType(int nDocID, int nViewID, int nSeriesType, ref object pvsNames);


		/* RCResult GetDocumentClass(int nDocID, ref object pvClassName)
		Returns the document class.  */
		RCResult GetDocumentClass(int nDocID, ref object pvClassName);

		/* RCResult GetViewClass(int nDocID, int nViewID, ref object pvClassName)
		Returns the view class.  */
		RCResult GetViewClass(int nDocID, int nViewID, ref object pvClassName);

		/* RCResult GetObjectClass(int nDocID, ref object vObjectID, ref object pvClassName)
		Returns the class of the specified object.  */
		RCResult GetObjectClass(int nDocID, ref object vObjectID, ref object pvClassName);

		/* RCResult GetViewDimensions(int nDocID, int nViewID, ref double dXMin, ref double dXMax, ref double dYMin, ref double dYMax, ref double dZMin, ref double dZMax)
		Returns the view dimensions.  */
		RCResult GetViewDimensions(int nDocID, int nViewID, ref double dXMin, ref double dXMax, ref double dYMin, ref double dYMax, ref double dZMin, ref double dZMax);

		/* RCResult FitToViewData(int nDocID, int nViewID)
		Automatically sizes the view to the bounds of data in the document.  */
		RCResult FitToViewData(int nDocID, int nViewID);

		/* RCResult GetEyeAt(int nDocID, int nViewID, ref double dEyeX, ref double dEyeY, ref double dEyeZ)
		Returns the position of the eye in the view.  */
		RCResult GetEyeAt(int nDocID, int nViewID, ref double dEyeX, ref double dEyeY, ref double dEyeZ);

		/* RCResult GetLookAt(int nDocID, int nViewID, ref double dLookX, ref double dLookY, ref double dLookZ)
		Returns the position of the look in the view.  */
		RCResult GetLookAt(int nDocID, int nViewID, ref double dLookX, ref double dLookY, ref double dLookZ);

		/* RCResult SetEyeAndLook(int nDocID, int nViewID, double dEyeX, double dEyeY, double dEyeZ, double dLookX, double dLookY, double dLookZ)
		Sets the position of the eye and look in the view.  */
		RCResult SetEyeAndLook(int nDocID, int nViewID, double dEyeX, double dEyeY, double dEyeZ, double dLookX, double dLookY, double dLookZ);

		/* RCResult GetFrustrumAngle(int nDocID, int nViewID, ref double dAngle)
		Returns the frustrum angle in the view.  */
		RCResult GetFrustrumAngle(int nDocID, int nViewID, ref double dAngle);

		/* RCResult FlyToPosition(int nDocID, int nViewID, double dEyeX, double dEyeY, double dEyeZ, double dLookX, double dLookY, double dLookZ, double dTime)
		Fly from current view to new view.  */
		RCResult FlyToPosition(int nDocID, int nViewID, double dEyeX, double dEyeY, double dEyeZ, double dLookX, double dLookY, double dLookZ, double dTime);

		/* RCResult DisplayFlyThrough(int nDocID, int nViewID, string sFlyThroughFile)
		Display a fly through in the view.  */
		RCResult DisplayFlyThrough(int nDocID, int nViewID, string sFlyThroughFile);
		
		/* RCResult StopFlyThrough(int nDocID, int nViewID)
		Stop a fly through in the view.  */
		RCResult StopFlyThrough(int nDocID, int nViewID);

		/* RCResult AddGridToGridManager(string sGrid, int nBand)
		Adds the specified grid file to the grid manager.  */
		RCResult AddGridToGridManager(string sGrid, int nBand);

		/* RCResult SetGridFile(int nDocID, string sGridFileName, int nReload)
		Adds a grid file to the document and view.  */
		RCResult SetGridFile(int nDocID, string sGridFileName, int nReload);

		/* RCResult ShowWindow(int nDocID, int nViewID, int nCmdShow)
		Show the document.  */
		RCResult ShowWindow(int nDocID, int nViewID, int nCmdShow);

		/* RCResult LineMove(int nDocID, ref object pvObjectID, int nCmdMove)
		Moves a profile line on a profile graph.  */
		RCResult LineMove(int nDocID, ref object pvObjectID, int nCmdMove);

		/* RCResult LineSelect(int nDocID, ref object pvObjectID, int nLineOrdinal, int nForceSelection)
		Selects a profile line on a profile graph.  */
		RCResult LineSelect(int nDocID, ref object pvObjectID, int nLineOrdinal, int nForceSelection);
	
		/* RCResult AddPlotXSeries(ref object psSeriesID, int nDocID, ref object psFrameID, ref object psGraphID, int nSeriesType, ref object pvsFilenames, ref object pvnSeriesHint, int nShowProperties, int nLowLevel)
		Adds a data series to the document and view.  */
		RCResult AddPlotXSeries(ref object psSeriesID, int nDocID, ref object psFrameID, ref object psGraphID, int nSeriesType, ref object pvsFilenames, ref object pvnSeriesHint, int nShowProperties, int nLowLevel);

		/* RCResult AttachToEGBSeries(string sTableName, int nRecordID)
		 Opens a dataset attached to a record in an activity*/
		RCResult AttachToEGBSeries(string sTableName, int nRecordID);

		/* RCResult AddLostFilePath(string sPath)
		Adds a lost file path to paths that Geosoft will search.  */
		RCResult AddLostFilePath(string sPath);

		/* RCResult ClearLostFilePaths()
		Clears the lost file paths to paths that Geosoft will search.  */
		RCResult ClearLostFilePaths();

		/* RCResult GetColourLookupTableList(int nDocID, int nViewID, ref object pvsTables)
		Returns a list of all the colour lookup tables that can be used in the doc and view.  */
		RCResult GetColourLookupTableList(int nDocID, int nViewID, ref object pvsTables);

		/* RCResult GetVoxelProperties(int nDocID, int nViewID, string sVoxelName, ref object pvsProperties)
		Returns a voxel shell's properties.  */
		RCResult GetVoxelProperties(int nDocID, int nViewID, string sVoxelName, ref object pvsProperties);

		/* RCResult GetAllGraphFrames(int nDocID, ref object pvsObjectID)
		Returns a list of all the graphs (frames) in the specified document.  */
		RCResult GetAllGraphFrames(int nDocID, ref object pvsObjectID);

		/* RCResult GetAllGraphsinFrame(int nDocID, ref object psFrameID, ref object pvsObjectID)
		Returns a list of all the graphs in the specified frame.  */
		RCResult GetAllGraphsinFrame(int nDocID, ref object psFrameID, ref object pvsObjectID);

		/* RCResult GetAllSeriesInGraph(int nDocID, ref object psGraphID, ref object pvsObjectID, int nLowLevel)
		Returns a list of all the series in the specified graph.  */
		RCResult GetAllSeriesInGraph(int nDocID, ref object psGraphID, ref object pvsObjectID, int nLowLevel);

		/* RCResult GetGridInfo(string sGridNameAndPath, ref object pvGridInfo)
		Returns a list of information about the specified grid file.  */
		RCResult GetGridInfo(string sGridNameAndPath, ref object pvGridInfo);

		/* RCResult GetDatasetID(ref object pvvDetails, int nDatasetType, ref int nDataset)
		Returns a dataset ID index.  */
		RCResult GetDatasetID(ref object pvvDetails, int nDatasetType, ref int nDataset);

		/* RCResult SaveViewFrame(int nDocID, int nViewID, string sFilename)
		Saves an image of the specified document and view to a bitmap file.  */
		RCResult SaveViewFrame(int nDocID, int nViewID, string sFilename);

		/* RCResult DeleteBitmapDisplayLists()
		Releases all memory used by bitmap display lists.  */
		RCResult DeleteBitmapDisplayLists();

		/* RCResult RestorePropertyPages()
		Resizes and restores the size and ordering of the property pages.  */
		RCResult RestorePropertyPages();

		/* RCResult RemoveTreeItemsForDataset(int nDocID, int nDataset)
		Removes selected tree items for specified dataset.   */
		RCResult RemoveTreeItemsForDataset(int nDocID, int nDataset);

		/* RCResult SelectObject(int nDocID, ref object pvObjectID)
		Select and display the properties of object.  */
		RCResult SelectObject(int nDocID, ref object pvObjectID);
	} //  End public interface PAApplicationOLD

} // End Namespace
