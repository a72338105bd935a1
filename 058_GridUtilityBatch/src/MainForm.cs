/*
 * Runs a queue of grid-processing jobs for a parent mapping session, in order, through a native
 * grid engine. The user queues grid files, pairs each with a utility and its settings, and runs
 * the queue. The constructor parses the command line, attaches to the parent process's COM object
 * by its PID and creates the engine handle that every later engine call takes. UtilProperties and
 * the list view rows are parallel lists, so entry i and row i describe the same job, and every
 * add, remove, move and load changes both. buttonRun_Click dispatches each entry on its
 * sUtilityName to one engine call, then writes a TAB for the output, copies a CLR beside it and
 * can open it in the host, while MyCallback reports progress and carries the Stop request back to
 * the engine. Settings can be edited for several rows of one type at once, and single rows or the
 * whole queue can be saved to and loaded from XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GridUtilityBatch
{
	/// <summary>
	/// The static members bHalt, statProgBar and statProgMsg let the static MyCallback reach the
	/// halt flag and the progress controls without an instance, and the two static host references
	/// are set once in the constructor.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		// Error codes as defined in DLL header
		public const int GU_SUCCESS = 0;
		/// <summary>
		/// Codes 1 through 7 are used directly as indexes into sErrorMessages, so their values must
		/// stay in step with the string table the constructor builds from these same constants.
		/// </summary>
		public const int GU_ERR_INPUT = 1;
		public const int GU_ERR_OUTPUT = 2;
		public const int GU_ERR_PARAM = 3;
		public const int GU_ERR_HALTED = 4;
		public const int GU_ERR_OUTPUT_TOO_LARGE = 5;
		public const int GU_ERR_BAD_GRID_ENGINE = 6;
		public const int GU_ERR_MEMORY = 7;
		public const int GU_ERR_METADATA = 8;

		// Class to store imported OS region's RECT
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			/// <summary>
			/// Sequential layout with four ints in left, top, right, bottom order is what
			/// GetWindowRect fills; the width is right minus left and the height is bottom minus
			/// top.
			/// </summary>
			public int left;
			public int top;
			public int right;
			public int bottom;
		}		

		// private members
		private bool bDisplayedWarningThisRun;
		/// <summary>
		/// Preselected in the utility chooser on the next Add; it starts as "Convert" and is
		/// replaced by every choice confirmed there.
		/// </summary>
		public String sLastUtilChosen;
		/// <summary>
		/// Coordinate system clause remembered once the host supplies one for a grid that has none,
		/// then reused for later grids without one; buttonRun_Click clears it, so each run asks the
		/// host again at most once.
		/// </summary>
		string sCoordSysChosen;
		/// <summary>
		/// Holds the last mode switch from the command line, upper-cased; "-CP" trims the list Add
		/// offers from 16 utilities to 13.
		/// </summary>
		private string sCommandLineMode;
		private ResourceManager resman;
		/// <summary>
		/// Localized messages indexed by engine return code, filled in the constructor for codes 0
		/// through 7.
		/// </summary>
		private string[] sErrorMessages;
		/// <summary>
		/// Host connection created only after a successful -PID attach, and null otherwise; when
		/// null, Add offers no open tables and Help does nothing.
		/// </summary>
		public static Galrono.MIConnection _mapInfo = null;
		/// <summary>
		/// Set by Stop, read by MyCallback on each progress report and by the run loop after each
		/// job; every run resets it to false before starting.
		/// </summary>
		public static bool  bHalt;
		/// <summary>
		/// One properties object per queued job, index-aligned with listView1.Items. Elements are
		/// cast to GridUtilityProperties to read sUtilityName, then to the concrete class that name
		/// selects.
		/// </summary>
		public ArrayList UtilProperties;
		/// <summary>
		/// Engine handle from GUCreateGridEngine, passed first to every engine call; a value of 0
		/// at creation ends the process.
		/// </summary>
		public Int32 nGridEngine;
		/// <summary>
		/// COM object of the parent process, found in the running object table; a null result makes
		/// the constructor exit.
		/// </summary>
		public static Interop.MapInfo.DMapInfo _mapInfoApp = null;
		/// <summary>
		/// Recreated at each run over progressBar1's bounds and kept static so MyCallback can set
		/// its value.
		/// </summary>
		public static System.Windows.Forms.ProgressBar statProgBar;
		public static System.Windows.Forms.Label statProgMsg;
		/// <summary>
		/// Process number read after -PID, used to build the moniker display name that
		/// ConnectToSpecificMapInfoPID matches.
		/// </summary>
		public Int32 nParentPID;
		/// <summary>
		/// Program code set by the mode switch and passed to GUCreateGridEngine; it stays 0 when no
		/// mode switch is given.
		/// </summary>
		public Int32 nSecProgID;
		/// <summary>
		/// Kept in a static field for the life of the process, so the named mutex stays referenced
		/// and later launches keep seeing it.
		/// </summary>
		private static System.Threading.Mutex m_mutex = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Queue display whose row order is the run order; during a run the sub-item at index 4
		/// holds each row's status text.
		/// </summary>
		private ProcessingListView listView1;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonRun;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label labelProgress;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ToolTip toolTip2;
		private System.Windows.Forms.ToolTip toolTip4;
		private System.Windows.Forms.ToolTip toolTip3;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.Button buttonUp;
		private System.Windows.Forms.ToolTip toolTip6;
		private System.Windows.Forms.ToolTip toolTip5;
		private System.Windows.Forms.Button buttonProperties;
		private System.Windows.Forms.ToolTip toolTip7;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.ToolTip toolTip8;
		private System.Windows.Forms.Button buttonSaveRecipe;
		private System.Windows.Forms.Button buttonLoadRecipe;
		private System.Windows.Forms.ToolTip toolTip9;
		private System.Windows.Forms.ToolTip toolTip10;

		/// <summary>
		/// Win32 call that fills rect with a window's screen bounds and returns false on failure;
		/// here it is used only to centre this form over the host window.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool GetWindowRect(
			IntPtr hWnd,  				// handle to window
			ref RECT rect 			// window coordinates
			);

		/// <summary>
		/// Builds the UI, enforces a single instance, loads localized strings, parses switches and
		/// creates the engine. Every failure path shows a message and calls Environment.Exit(1)
		/// instead of throwing.
		/// </summary>
		public MainForm(string[] Args)
		{
			// Controls and the designer size must exist first, because the -PID branch centres the
			// form using this.Width and this.Height.
			InitializeComponent();
			// A second copy exits with code 1 before any resource, host connection or engine is
			// touched.
			if(IsAlreadyRunning())
			{
				Environment.Exit(1);
			}
			// Load resources
			resman = new ResourceManager("GridUtilityBatch.Resources.StringResources",
				System.Reflection.Assembly.GetExecutingAssembly() );

			// Load resource strings for errors
			// Must be in same order as C header
			sErrorMessages = new string[GU_ERR_MEMORY+1];
			// Each slot is indexed by its own constant, so only the constant values matter, not
			// the order of these assignments.
			sErrorMessages[GU_SUCCESS] = resman.GetString("ErrorSuccess");
			sErrorMessages[GU_ERR_INPUT] = resman.GetString("ErrorInputFile");
			sErrorMessages[GU_ERR_OUTPUT] = resman.GetString("ErrorOutputFile");
			sErrorMessages[GU_ERR_PARAM] = resman.GetString("ErrorInvalidParams");
			sErrorMessages[GU_ERR_HALTED] = resman.GetString("ErrorHalted");
			sErrorMessages[GU_ERR_OUTPUT_TOO_LARGE] = resman.GetString("ErrorOutputGridTooLarge");
			sErrorMessages[GU_ERR_BAD_GRID_ENGINE] = resman.GetString("ErrorGridEngine");
			sErrorMessages[GU_ERR_MEMORY] = resman.GetString("ErrorOutOfMemory");

			// Default utility preselected the first time Add opens the chooser.
			sLastUtilChosen = "Convert";
			UtilProperties = new ArrayList();

			// At least one switch is required; with none, the else branch shows a message and ends
			// the process.
			if( Args.Length > 0)
			{
				sCommandLineMode = "";
				int nNofArgs = Args.Length;
				for (int i=0;i<nNofArgs;i++)
				{
					// Matching is case-insensitive, so "-pid", "-Pid" and "-PID" are the same
					// switch.
					string sArg = Args[i].ToUpper();
					// Each mode switch overwrites nSecProgID and sCommandLineMode, so if several
					// are given the last one wins.
					if (sArg == "-DISC")
					{
						nSecProgID=11;
						sCommandLineMode = sArg;
					}
					else if (sArg == "-EN3D" || sArg == "-ENGAGE3D")
					{
						nSecProgID=12;
						sCommandLineMode = sArg;
					}
					else if (sArg == "-ENGAGE")
					{
						nSecProgID=15;
						sCommandLineMode = sArg;
					}
					else if (sArg == "-PA")
					{
						nSecProgID=8;
						sCommandLineMode = sArg;
					}
					else if (sArg == "-CP")
					{
						nSecProgID=17;
						sCommandLineMode = sArg;
					}
					else if (sArg == "-PID")
					{
						// -PID takes the next argument as the process number, and i++ skips that
						// argument so it is not read as a switch. Example: "-DISC -PID 4321" gives
						// nSecProgID 11 and nParentPID 4321.
						if (i+1 < nNofArgs)
						{
							nParentPID = Int32.Parse(Args[i+1]);
							i++;
							// The attach returns null, and the process exits with the PID in the
							// message, when no running-object entry carries that PID.
							_mapInfoApp = ConnectToSpecificMapInfoPID( nParentPID );
							if( _mapInfoApp == null)
							{
								string sMessageBoxText = resman.GetString("CouldNotConnectToMapInfo");
								MessageBox.Show(this, sMessageBoxText + " " + nParentPID.ToString() );
								Environment.Exit(1);
							}
							_mapInfo = new Galrono.MIConnection();
							// The host window's bounds are used only to place this form; if
							// GetWindowRect fails, the form stays at its default location.
							IntPtr hWnd = _mapInfo.GetMainWindow();
							RECT rc = new RECT();
							bool rcOk = GetWindowRect(hWnd,	ref rc);
							if( rcOk)
							{
								// Worked example: host left 100 and right 1300 give a width of
								// 1200; a form 400 wide gets X = 100 + 600 - 200 = 500, so the two
								// centres line up. Y is computed the same way.
								int OSWidth = rc.right - rc.left;
								int OSHeight = rc.bottom - rc.top;
								this.Location = new Point(rc.left + OSWidth/2 - this.Width/2,
									rc.top + OSHeight/2 - this.Height/2);
							}
						}
						else
						{
							// -PID given as the last argument has no number after it and ends the
							// process.
							MessageBox.Show(this, resman.GetString("NeedProcessID"));
							Environment.Exit(1);
						}
					}
					else
					{
						// Any unrecognised argument is fatal; the message echoes the argument as
						// typed, not upper-cased.
						string sErrMsg = resman.GetString("NotValidCommandLineArg");
						MessageBox.Show(this, Args[i] + " " + sErrMsg);
						Environment.Exit(1);
					}

				}	// next command line arg
			}
			else
			{
				// Started with no arguments at all, the tool refuses to run on its own.
				MessageBox.Show(this, resman.GetString("CannotRunStandAlone") );
				Environment.Exit(1);
			}
			// The engine is created only after all switches are read, so it receives the final
			// nSecProgID together with this executable's path.
			nGridEngine = API.GUCreateGridEngine(nSecProgID, Application.ExecutablePath);
			if( nGridEngine == 0)
			{
				MessageBox.Show(this, resman.GetString("ToolCannotRun") );
				Environment.Exit(1);
			}
		}

		/// <summary>
		/// Opens or creates the named mutex without taking ownership. createdNew is false when
		/// another process already created one with that name, so true here means another copy is
		/// running.
		/// </summary>
		private bool IsAlreadyRunning()
		{
			bool createdNew;
			m_mutex = new System.Threading.Mutex(false, "GridUtilityBatch", out createdNew);
			return !createdNew;		
		}

		/// <summary>
		/// Hands the queue view to other code; any change made through it must keep rows aligned
		/// with UtilProperties.
		/// </summary>
		public System.Windows.Forms.ListView GetListView()
		{
			return listView1;
		}

		// Callback to check for process requested and updata progress bars
		public static int MyCallback( Int32 nCallbackData, float fProgress, int nStage)
		{
			// Progress arrives as a fraction and is scaled to the bar's default 0 to 100 range, so
			// 0.42 becomes 42. nCallbackData and nStage are not used.
			statProgBar.Value = (int) (fProgress * 100);
			statProgMsg.Text = "Processing...";
			// The engine runs on the UI thread, so pumping pending messages here is what lets a
			// Stop click be handled and set bHalt mid-job, and lets the bar repaint.
			System.Windows.Forms.Application.DoEvents();
			// Returns 1 once Stop has been pressed and 0 otherwise; this value goes back to the
			// engine on every progress report.
			return (bHalt == true) ? 1 : 0;
		}

		private void EnableButtons()
		{
			// Remove and Properties need a selection, while Run and Save need at least one queued
			// job. Up and Down stay enabled and check the selection themselves.
			// Stop is enabled only while a run goes; a row clicked then must not re-enable these.
			if( buttonStop.Enabled) return;
			Int32 nNofRows = UtilProperties.Count;
			Int32 nSelectedRows = listView1.SelectedItems.Count;

			buttonRemove.Enabled = nSelectedRows > 0;
			buttonRun.Enabled = nNofRows > 0;
			buttonUp.Enabled = true;
			buttonDown.Enabled = true;
			buttonProperties.Enabled = nSelectedRows > 0;
			buttonSaveRecipe.Enabled = nNofRows > 0;
		}

		/// <summary>
		/// Lets the user pick grid files or open host tables, then one utility, and appends one
		/// queue entry per input with that utility's default settings; the new rows become the only
		/// selection.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			// The filter string and the index of its all-recognised entry come from the engine, so
			// the dialog offers whatever formats the engine reads.
			string sFilter = Marshal.PtrToStringAnsi( API.GUGetGridOpenFilter(nGridEngine));
			int nFilterIndex = API.GUGetGridOpenFilterAllRecognizedIndex(nGridEngine);

			string[] tableNames; // List of tables if running in MapInfo, empty otherwise
			// Open host tables are listed only when attached to a parent process.
			if( _mapInfo != null)
			{
				tableNames = _mapInfo.GetTableArray(false,false,false,true,false);
			}
			else
			{
				tableNames = new string[0];
			}
			string sOpenTitle = resman.GetString("OpenGrids");
			string sOpenPrompt = resman.GetString("SelectGrids");
			string sListBoxPrompt = resman.GetString("ChooseInputGrids");
			OpenFileForm openform = new OpenFileForm(tableNames, sFilter, nFilterIndex, sOpenTitle, sOpenPrompt, sListBoxPrompt, true);
			openform.Location = Common.GetLocationToCentreDialog(this, openform);
			// Cancelling either the file dialog or the utility chooser adds nothing and leaves the
			// button states as they were.
			if( openform.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				if( openform.sFilePaths != null)
				{
					// GetLength(0) counts the chosen paths or table names, one queue entry each.
					int nNofFilesChosen = openform.sFilePaths.GetLength(0);
					// In -CP mode Curvature, Slope and Surface area are skipped, so 16 - 3 = 13
					// slots; the array size must match the number of names written below, or the
					// last write falls outside it.
					int nNofUtilities = sCommandLineMode == "-CP" ? 13: 16;	// Change if new utility added
					String[] sUtilities = new string[nNofUtilities];
					int nUtil=0;
					// These names must match character for character the sUtilityName strings
					// tested by the run, edit, save, load and display dispatchers, since every one
					// of them compares by string equality.
					sUtilities[nUtil++] = "Classify";
					sUtilities[nUtil++] = "Clip";
					sUtilities[nUtil++] = "Convert";
					if( sCommandLineMode != "-CP")
						sUtilities[nUtil++] = "Curvature";
					sUtilities[nUtil++] = "Flip";
					sUtilities[nUtil++] = "Grid to grid clip";
					sUtilities[nUtil++] = "Overlay";
					sUtilities[nUtil++] = "Replace";
					sUtilities[nUtil++] = "Reproject";
					sUtilities[nUtil++] = "Resample";
					sUtilities[nUtil++] = "Rotate";
					sUtilities[nUtil++] = "Shift";
					if( sCommandLineMode != "-CP")
						sUtilities[nUtil++] = "Slope";
					sUtilities[nUtil++] = "Statistics";
					if( sCommandLineMode != "-CP")
						sUtilities[nUtil++] = "Surface area";
					sUtilities[nUtil++] = "Vectorize";
					ChooseUtilityForm chooseUtlityForm = new ChooseUtilityForm(sUtilities, sLastUtilChosen);
					chooseUtlityForm.Location = Common.GetLocationToCentreDialog(this, chooseUtlityForm);
					if( chooseUtlityForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						string sUtilityChosen = chooseUtlityForm.sUtilityChosen;
						// Remembered so the next Add preselects the same utility.
						sLastUtilChosen = sUtilityChosen;
						// The row count before insertion marks where the new rows start, so they
						// can be selected afterwards.
						int nNofRowsBeforeInsertion = listView1.Items.Count;
						for( int i=0; i<nNofFilesChosen; i++)
						{
							string sInputFile = openform.sFilePaths[i];
							// A table name picked from the host list is turned into a file path in
							// two host calls: GetTablePath first, then GetTabImageFile on that
							// result.
							if( openform.bFilePathsAreTableNames)
							{
								sInputFile = _mapInfo.GetTablePath(sInputFile);
								sInputFile = _mapInfo.GetTabImageFile(sInputFile, true);
							}
							
							// Add utilty to list view
							if( sUtilityChosen == "Classify")
							{
								// Each branch follows the same order: create the properties, set
								// the input grid, append to UtilProperties, then fill and append
								// the row, so entry and row indexes advance together.
								ListViewItem listItem = new ListViewItem();
								ClassifyProperties props = new ClassifyProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);

							}
							else if( sUtilityChosen == "Clip")
							{
								ListViewItem listItem = new ListViewItem();
								ClipProperties props = new ClipProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Convert")
							{
								ListViewItem listItem = new ListViewItem();
								ConvertProperties props = new ConvertProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Curvature")
							{
								ListViewItem listItem = new ListViewItem();
								CurvatureProperties props = new CurvatureProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Flip")
							{
								ListViewItem listItem = new ListViewItem();
								FlipProperties props = new FlipProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Grid to grid clip")
							{
								ListViewItem listItem = new ListViewItem();
								GridToGridClipProperties props = new GridToGridClipProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Overlay")
							{
								ListViewItem listItem = new ListViewItem();
								OverlayProperties props = new OverlayProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Replace")
							{
								ListViewItem listItem = new ListViewItem();
								ReplaceProperties props = new ReplaceProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Reproject")
							{
								ListViewItem listItem = new ListViewItem();
								ReprojectProperties props = new ReprojectProperties();
								props.SetInputGrid(sInputFile);
								// Reproject alone looks up the input grid's coordinate system when
								// the job is added. If the grid has none, the lookup may take the
								// remembered clause or ask the host.
								string sSourceCoordSys = GetCoordSysFromTABorPromptUser(sInputFile);
								if( sSourceCoordSys != null && sSourceCoordSys.Length > 0)
								{
									StringBuilder sCategory = new StringBuilder("", 1024);
									StringBuilder sMember = new StringBuilder("", 1024);
									// The lookup returns 1 when it recognises the clause, filling
									// the category and member names into the two 1024-character
									// buffers.
									int retval = ETCS_FindCoordSys(sSourceCoordSys, sCategory, sMember);
									if( retval == 1)
									{
										// Copy from source as default
										props.sSourceCoordSys = sSourceCoordSys;
										props.sSourceCoordSysCategory = sCategory.ToString();
										props.sSourceCoordSysMember = sMember.ToString();
										// The target starts equal to the source, so an unedited
										// Reproject row keeps the same system until its settings
										// are changed.
										props.sTargetCoordSys = sSourceCoordSys;
										props.sTargetCoordSysCategory = sCategory.ToString();
										props.sTargetCoordSysMember = sMember.ToString();
									}
								}
								// If the lookup fails or finds nothing, the entry is still queued,
								// with its coordinate fields left at their defaults.
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Resample")
							{
								ListViewItem listItem = new ListViewItem();
								ResampleProperties props = new ResampleProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Rotate")
							{
								ListViewItem listItem = new ListViewItem();
								RotateProperties props = new RotateProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Shift")
							{
								ListViewItem listItem = new ListViewItem();
								ShiftProperties props = new ShiftProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Slope")
							{
								ListViewItem listItem = new ListViewItem();
								SlopeProperties props = new SlopeProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Statistics")
							{
								ListViewItem listItem = new ListViewItem();
								StatisticsProperties props = new StatisticsProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Surface area")
							{
								ListViewItem listItem = new ListViewItem();
								SurfaceAreaProperties props = new SurfaceAreaProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}
							else if( sUtilityChosen == "Vectorize")
							{
								ListViewItem listItem = new ListViewItem();
								VectorizeProperties props = new VectorizeProperties();
								props.SetInputGrid(sInputFile);
								UtilProperties.Add(props);
								props.SetListItem(ref listItem);
								listView1.Items.Add(listItem);
							}

						}	// Next input file

						// Select newly added rows							
						if( nNofFilesChosen > 0)
						{
							// The whole selection is cleared so that only the rows just added end
							// up highlighted, ready for Properties.
							int nNofRowsAfterInsertion = listView1.Items.Count;

							// Deselect all rows
							for( int iRow = 0; iRow < nNofRowsAfterInsertion; iRow++)
							{
								listView1.Items[iRow].Selected = false;
							}
							for( int i=0; i<nNofFilesChosen; i++)
							{
								int nRow = nNofRowsBeforeInsertion + i;
								// This guard keeps the index inside the view when fewer rows were
								// added than inputs chosen, for example when the chosen name
								// matched no branch.
								if( nRow < nNofRowsAfterInsertion)
								{
									listView1.Items[nRow].Selected = true;
								}
							}
						}
						// Refreshes Remove, Run, Properties and Save for the enlarged queue and
						// the new selection.
						EnableButtons();
					}

				}	// End if grid table paths returned
			}
		}

		/// <summary>
		/// Asks for confirmation, then removes every selected row from both the view and
		/// UtilProperties; the guard below turns the call into a no-op during a run.
		/// </summary>
		private void DeleteSelectedRows()
		{
			// The row menu's Remove must not shrink the queue while a run goes.
			if( buttonStop.Enabled) return;
			int nSelected = listView1.SelectedItems.Count;
			string sMessageBoxText = resman.GetString("AboutToRemove");
			// The plural is made by appending "s" to the localized word, so 1 row gives "Row" and
			// 3 give "Rows".
			string sRows =  resman.GetString("Row") + (nSelected > 1 ? "s" : "");
			string sContinue = resman.GetString("Continue");
			string sText = sMessageBoxText + " " + nSelected.ToString() + " " + sRows + ". " + sContinue;
			if ( MessageBox.Show(this, sText, resman.GetString("Remove"), MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// Walks the selection from its last entry backwards, so each removal leaves the
				// indexes of rows still waiting unchanged. Each entry is dropped from
				// UtilProperties while the item's Index is still valid, before the item leaves the
				// view. Example: with rows 2 and 5 selected, row 5 goes first, then row 2.
				for (int i=nSelected-1;i>=0; i--)
				{
					int nSelectedRow = listView1.SelectedItems[i].Index;
					UtilProperties.RemoveAt(nSelectedRow);
					listView1.SelectedItems[i].Remove();
				}

				// Button states are refreshed only when something was removed.
				if (nSelected > 0) EnableButtons();
			}
		}


		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			DeleteSelectedRows();
		}

		/// <summary>
		/// Moves a single selected row up one place, swapping both the view item and its
		/// UtilProperties entry. With no row or several rows selected, or the top row selected,
		/// nothing happens.
		/// </summary>
		private void buttonUp_Click(object sender, System.EventArgs e)
		{
			int nNofSelectedRows = listView1.SelectedItems.Count;
			if( nNofSelectedRows == 1)
			{
				int nSelectedRow = listView1.SelectedItems[0].Index;
				if( nSelectedRow > 0)
				{
					ListViewItem itemUp = listView1.Items[nSelectedRow-1];
					ListViewItem itemDn = listView1.Items[nSelectedRow  ];

					// Worked example with row 3 selected: slot 2 gets a blank item, slot 3 takes
					// the old row 2, then slot 2 takes the old row 3. The blank first frees slot
					// 2, because the same ListViewItem cannot sit in a list view twice.
					listView1.Items[nSelectedRow-1] = new ListViewItem();   // Create empty item - just needed for next line
					listView1.Items[nSelectedRow  ] = itemUp;
					listView1.Items[nSelectedRow-1] = itemDn; 				// Have to do it like this coz you can't just swap item rows

					// The same swap on the data list keeps entry i matched to row i.
					Object utilUp = UtilProperties[nSelectedRow-1];
					UtilProperties[nSelectedRow-1] = UtilProperties[nSelectedRow];
					UtilProperties[nSelectedRow  ] = utilUp;

					// The selection follows the moved row, so repeated clicks keep moving the same
					// job.
					listView1.Items[nSelectedRow-1].Selected = true;
				}
			}
		}

		/// <summary>
		/// Mirror of buttonUp_Click: moves the single selected row down one place and does nothing
		/// when it is already last.
		/// </summary>
		private void buttonDown_Click(object sender, System.EventArgs e)
		{
			int nNofSelectedRows = listView1.SelectedItems.Count;
			if( nNofSelectedRows == 1)
			{
				int nSelectedRow = listView1.SelectedItems[0].Index;
				int nNofRows = listView1.Items.Count;
				if( nSelectedRow < nNofRows-1)
				{
					ListViewItem itemDn = listView1.Items[nSelectedRow+1];
					ListViewItem itemUp = listView1.Items[nSelectedRow  ];

					listView1.Items[nSelectedRow+1] = new ListViewItem();   // Create empty item - just needed for next line
					listView1.Items[nSelectedRow  ] = itemDn;
					listView1.Items[nSelectedRow+1] = itemUp; 				// Have to do it like this coz you can't just swap item rows

					Object utilUp = UtilProperties[nSelectedRow+1];
					UtilProperties[nSelectedRow+1] = UtilProperties[nSelectedRow];
					UtilProperties[nSelectedRow  ] = utilUp;

					listView1.Items[nSelectedRow+1].Selected = true;
				}
			}
		}

		private void listView1_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A double-click opens the editor for the whole current selection, not only the row
			// under the pointer.
			EditSelectedUtilProperties();
		}

		/// <summary>
		/// Replaces the extension with ".TAB" in the same folder, so "C:\data\dem.ers" becomes
		/// "C:\data\dem.TAB". Only the last extension is dropped: "a.b.ers" gives "a.b.TAB".
		/// </summary>
		public static string GetTABFileForGrid(string sGridFile)
		{
			return Path.GetDirectoryName(sGridFile) + "\\" + Path.GetFileNameWithoutExtension(sGridFile) + ".TAB";
		}
		
		/// <summary>
		/// Finds a coordinate system clause for a grid, trying in turn the grid's TAB file, the
		/// projection the engine reports, the clause remembered earlier in this run, the host's
		/// current projection, and finally a non-earth metres clause.
		/// </summary>
		public string GetCoordSysFromTABorPromptUser( string sInputGridFile)
		{
			string sCoordSys = Marshal.PtrToStringAnsi(API.GUGetCoordSysFromTABFile(sInputGridFile));
			if( sCoordSys.Length == 0)
			{
				// Ask for column and row counts, cell sizes and extents of output grid
				Int32 nColCount = 0;
				Int32 nRowCount = 0;
				Int32 nBandCount = 1;
				double dCellWidth = 0.0;
				double dCellHeight = 0.0;
				double dMinX = 0.0;
				double dMinY = 0.0;
				double dMaxX = 0.0;
				double dMaxY = 0.0;
				float fNull = 0.0F;

				StringBuilder sb = new StringBuilder(1024);
				double minHist = 0;
				double maxHist = 0;
				// Only the projection text placed in sb is used; the other values the engine fills
				// are ignored here.
				API.GUGridInfoEx( nGridEngine, new API.ProgressCallback(MyCallback), 0,	// callback
					sInputGridFile,			// grid filepath
					ref nColCount,				// columns to output
					ref nRowCount,				// rows to output
					ref nBandCount,				// bands 
					ref dMinX,					// min X to output
					ref dMinY,					// min Y to output
					ref dCellWidth,				// cell size X
					ref dCellHeight,			// cell size Y
					ref dMaxX,					// max X to output
					ref dMaxY,					// max Y to output
					ref fNull,					// null value
					sb,							// projection
					ref minHist,				// min hist range
					ref maxHist);				// max hist range
				sCoordSys = sb.ToString();
				if( sCoordSys.Length == 0)
				{
					// No coord sys in .TAB, so either ask user, or use remembered one from another layer
					if( sCoordSysChosen != null && sCoordSysChosen.Length > 0)
					{
						sCoordSys = sCoordSysChosen;
					}
					else
					{
						// A fresh host connection is asked for its projection. A clause it returns
						// is remembered, so later grids in the same run reuse it without asking
						// again.
						Galrono.MIConnection mapInfo = new Galrono.MIConnection();
						string sMIcoordSysClause;
						string sDisplayUnit;
						mapInfo.GetProjection(out sMIcoordSysClause, out sDisplayUnit);
						// Briefly setting TopMost and repainting brings this form back in front
						// after the host interaction.
						this.TopMost = true;
						Update();
						this.TopMost = false;
						if( sMIcoordSysClause.Length > 0)
						{
							sCoordSysChosen = sMIcoordSysClause;
							sCoordSys = sMIcoordSysClause;
						}
						else
						{
							sCoordSys = "CoordSys NonEarth Units \"m\"";		// Assume something
						}
					}
				}
			}
			return sCoordSys;
		}

		// Make TAB file for grid based on details of .grid / .ers / BIL
		// Match it's colouring if flag set and CLR exists.
		// Returns GU_SUCCESS or error code
		public Int32 CreateTABFileForGrid( string sInputGridFile, string sOutputGridFile, string sCoordSys, bool bMatchColouring)
		{
			// An empty sCoordSys means a clause is derived from the input grid; a non-empty one,
			// such as the target system Reproject passes, is used as given.
			string sCoordSysParsed = sCoordSys;
			if( sCoordSysParsed.Length == 0)
			{
				sCoordSysParsed = GetCoordSysFromTABorPromptUser(sInputGridFile);
				if( sCoordSysParsed.Length == 0)
				{
					sCoordSysParsed = "CoordSys NonEarth Units \"m\"";		// Assume something
				}
			}

			string sInputTabPath = null;
			// With colour matching on, the input grid's TAB path is passed to the engine call;
			// otherwise null is passed.
			if( bMatchColouring == true) sInputTabPath = GetTABFileForGrid(sInputGridFile);
			// The engine's GU_* code is returned unchanged.
			return API.GUCreateTABFileForGrid( sOutputGridFile,			// grid filepath
				sCoordSysParsed,	// mapinfo coordsys clause  e.g. "CoordSys NonEarth Units ""m"""
				sInputTabPath);
		}

		/// <summary>
		/// Derives a table name from the file name, replacing space, brackets and hyphen with "_",
		/// so "My Grid (v2)-a.TAB" becomes "My_Grid__v2__a". The length and leading-digit checks
		/// apply only when the output will be opened.
		/// </summary>
		public string MakeMapInfoMapName(string sTABPath, bool bSilent, bool bAutoOpen, ref bool bWarningIssued )
		{
			// Map to MapInfo safe map name
			string sMapName = Path.GetFileNameWithoutExtension(sTABPath);
			sMapName = sMapName.Replace(' ', '_');
			sMapName = sMapName.Replace('(', '_');
			sMapName = sMapName.Replace(')', '_');
			sMapName = sMapName.Replace('-', '_');
			if( bAutoOpen == true)
			{
				// Names longer than 30 characters are cut to 30 whether or not a warning appears;
				// bSilent suppresses only the message and the setting of bWarningIssued.
				if( sMapName.Length > 30)
				{
					if( bSilent == false)
					{
						MessageBox.Show(this, resman.GetString("LongTableNameWarning"));
						bWarningIssued = true;
					}
					sMapName = sMapName.Substring(0, 30);
				}
				else if( (sMapName[0] >= '0' && sMapName[0] <= '9') && bSilent == false)
				{
					// A leading digit only triggers a warning; unlike the length case, the name is
					// returned as it is.
					MessageBox.Show(this, resman.GetString("TableNameStartsWithNumber"));
					bWarningIssued = true;
				}
			}
			return sMapName;
		}
		
		// Make TAB file for grid based on details of .grid / .ers / BIL
		// and > if flag set open grid.
		// Match coordinate systems and colouring
		// Returns GU_SUCCESS or error code
		public Int32 CreateTABandOpenOutputGrid( string sInputGridFile, string sOutputGridFile, bool bOpenOutputFiles,
												string sCoordSys, bool bMatchColouring = false )
		{
			// Close table in MapInfo if already open.
			string sTABPath = GetTABFileForGrid(sOutputGridFile);
			// A new host connection is made on each call and is used only when bOpenOutputFiles is
			// set.
			Galrono.MIConnection mapInfo = new Galrono.MIConnection();

			// Once any name warning has appeared in this run, later outputs get their table names
			// silently; MakeMapInfoMapName sets bDisplayedWarningThisRun through ref when it
			// warns.
			bool suppressMapNameTooLongWarning = bDisplayedWarningThisRun;
			string sMapName = MakeMapInfoMapName(sTABPath, suppressMapNameTooLongWarning, bOpenOutputFiles, ref bDisplayedWarningThisRun);

			// An open table with the same name is closed before the output's TAB is regenerated.
			if( bOpenOutputFiles && mapInfo.GetTableOpen(sMapName) == true)
			{
				mapInfo.CloseTable(sMapName);
			}
			// Make TAB file from other grid filesparameters
			Int32 retval = CreateTABFileForGrid(sInputGridFile, sOutputGridFile, sCoordSys, bMatchColouring);

			// And CLR
			if( retval == GU_SUCCESS)
			{
				// The CLR path is built like the TAB path, so input "C:\in\dem.ers" is checked for
				// "C:\in\dem.CLR".
				string sInputClrPath = Path.GetDirectoryName(sInputGridFile) + "\\" + Path.GetFileNameWithoutExtension(sInputGridFile) + ".CLR";

				if( File.Exists(sInputClrPath))
				{
					string sOutputClrPath = Path.GetDirectoryName(sOutputGridFile) + "\\" + Path.GetFileNameWithoutExtension(sOutputGridFile) + ".CLR";

					// An older CLR at the output is deleted first, because File.Copy without its
					// overwrite flag throws when the target already exists.
					if( File.Exists(sOutputClrPath))
						File.Delete(sOutputClrPath);
					
					File.Copy( sInputClrPath, sOutputClrPath);
				}

				// If running inside MapInfo, open tables			
				if( bOpenOutputFiles == true)
				{
					// Open it and add it to mapper
					mapInfo.OpenTable(sTABPath);
					// The mapper opens under the sanitised, possibly shortened, name derived
					// above.
					mapInfo.NewMapper(sMapName);
				}
			}
			return retval;
		}

		// Connect to a specific instance of MapInfo, given its PID
		private static Interop.MapInfo.DMapInfo ConnectToSpecificMapInfoPID( int processID )
		{
			// The target display name carries the PID, so 4321 gives "!MapInfo.Application:4321";
			// each running-object entry is compared with it, ignoring case.
			string sTarget = String.Format("!MapInfo.Application:{0}", processID );  
			Interop.MapInfo.DMapInfo app = null;
			
			System.Runtime.InteropServices.ComTypes.IRunningObjectTable pprot;
			Galrono.NativeWIN32.GetRunningObjectTable(0, out pprot );
		  
			System.Runtime.InteropServices.ComTypes.IEnumMoniker pEnum;
			// Enumerates every moniker registered in the running object table, starting from the
			// first.
			pprot.EnumRunning( out pEnum );		  
			pEnum.Reset();	
	  

			// Get root element of running object table		
			IntPtr fetched = Marshal.AllocHGlobal(4);
			System.Runtime.InteropServices.ComTypes.IMoniker[] rgelt = new System.Runtime.InteropServices.ComTypes.IMoniker[1];
			bool bFound = false;

			// Next returns 0 (S_OK) while it yields a moniker. The loop stops at the first name
			// match or when the table runs out, leaving the match in rgelt[0].
			while( bFound==false && pEnum.Next( 1, rgelt, fetched ) == 0 )
			{
				int nFetched = Marshal.ReadInt32(fetched);						

				System.Runtime.InteropServices.ComTypes.IBindCtx ppbc;
				// GetDisplayName needs a bind context to produce the moniker's text.
				Galrono.NativeWIN32.CreateBindCtx(0, out ppbc );

				string str;
				rgelt[0].GetDisplayName( ppbc, null, out str );

				if( String.Compare(str, sTarget, true) == 0)
				{
					bFound = true;
				}
			}

			if( bFound==true)
			{
				Object mapInfoApp;
				// The matching object is fetched from the table and cast to the host's COM
				// interface.
				pprot.GetObject( rgelt[0], out mapInfoApp );
				app = (Interop.MapInfo.DMapInfo) mapInfoApp;		  

				Marshal.FreeHGlobal( fetched );
			}
			// Null is returned when no entry matched the PID.
			return app;
		}
		
		/// <summary>
		/// Checks every queued entry before a run and collects one message per problem into sError
		/// instead of stopping at the first. Only Clip and Overlay entries can fail, and only when
		/// their vector file is empty.
		/// </summary>
		bool IsUtilsValid(ref string sError)
		{
			bool bRetVal = true;
			Int32 nUtilities = UtilProperties.Count;
			for (Int32 i=0; i<nUtilities; i++)
			{
				// Check for common errors
				string sUtilityName = ((GridUtilityProperties) UtilProperties[i]).sUtilityName;
				if( sUtilityName == "Classify")
				{
				}
				else if( sUtilityName == "Clip")
				{
					// CheckForPolyFile if clip to vector polys
					ClipProperties properties = (ClipProperties) UtilProperties[i];
					// A Clip entry with no vector file fails; its message names the utility and
					// the input grid and ends with a blank line to separate it from the next.
					if( properties.sInputVectorFile.Length == 0)
					{
						bRetVal = false;
						sError = sError + resman.GetString("Utility");
						sError = sError + " ";
						sError = sError + "Clip";
						sError = sError + " ";
						sError = sError + properties.sInputGridFile;
						sError = sError + " - ";
						sError = sError + resman.GetString("EnterPolygonFile");
						sError = sError + "\n\n";
					}
				}
				else if( sUtilityName == "Convert")
				{
				}
				else if( sUtilityName == "Curvature")
				{
				}
				else if( sUtilityName == "Flip")
				{
				}
				else if( sUtilityName == "Grid to grid clip")
				{
				}
				else if( sUtilityName == "Overlay")
				{
					// CheckForPolyFile if overlaying vectors
					OverlayProperties properties = (OverlayProperties) UtilProperties[i];
					if( properties.sInputVectorFile.Length == 0)
					{
						bRetVal = false;
						sError = sError + resman.GetString("Utility");
						sError = sError + " ";
						sError = sError + "Overlay";
						sError = sError + " ";
						sError = sError + properties.sInputGridFile;
						sError = sError + " - ";
						sError = sError + resman.GetString("EnterPolygonFile");
						sError = sError + "\n\n";
					}
				}
				else if( sUtilityName == "Replace")
				{
				}
				else if( sUtilityName == "Reproject")
				{
				}
				else if( sUtilityName == "Resample")
				{
				}
				else if( sUtilityName == "Rotate")
				{
				}
				else if( sUtilityName == "Shift")
				{
				}
				else if( sUtilityName == "Slope")
				{
				}
				else if( sUtilityName == "Statistics")
				{
				}
				else if( sUtilityName == "Surface area")
				{
				}
				else if( sUtilityName == "Vectorize")
				{
				}
			}	// Next utility
			return bRetVal;
		}

		/// <summary>
		/// Runs the whole queue once, top to bottom, on the UI thread, writing each row's status,
		/// then reports the counts and restores the buttons.
		/// </summary>
		private void buttonRun_Click(object sender, System.EventArgs e)
		{
			// Make all tables for totally new run
			sCoordSysChosen = null;

			// Check for some common errors

			string sError = "";
			// Any invalid entry aborts the run before anything executes, and every problem found
			// is listed in one message.
			bool bUtilsAreValid = IsUtilsValid(ref sError);
			if( !bUtilsAreValid)
			{
				string sProcessingHaltedMsg = resman.GetString("ProcessingHalted");
				string sMessage = sProcessingHaltedMsg + "\n\n" + sError;
				MessageBox.Show(this, sMessage);
				return;
			}
			// Stop is enabled first; EnableButtons and DeleteSelectedRows test it to know a run is
			// in progress, since MyCallback's DoEvents lets other clicks through.
			buttonStop.Enabled = true;
			buttonRun.Enabled = false;
			buttonAdd.Enabled = false;
			buttonRemove.Enabled = false;
			buttonLoadRecipe.Enabled = false;
			buttonUp.Enabled = false;
			buttonDown.Enabled = false;

			// Initialise result strings
			int nNofRows = UtilProperties.Count;
			// Each row gets its status column set to the pending text, reusing the column if an
			// earlier run already added it.
			for (int i=0; i<nNofRows; i++)
			{
				String sStatusText = resman.GetString("Pending");
				if( listView1.Items[i].SubItems.Count >= 5)
					listView1.Items[i].SubItems[4].Text = sStatusText;
				else
					listView1.Items[i].SubItems.Add(sStatusText);

			}	

			// Clearing the flag keeps a Stop from an earlier run from halting this one.
			bHalt = false;

			// Use progress message bar instead of progress bar
			MainForm.statProgBar = new ProgressBar();
			// New controls take progressBar1's and labelProgress's places on this form, and
			// MyCallback writes to them through the static fields.
			MainForm.statProgBar.Parent = this;
			MainForm.statProgBar.Location = progressBar1.Location;
			MainForm.statProgBar.Size = progressBar1.Size;

			MainForm.statProgMsg = new Label();
			MainForm.statProgMsg.Parent = this;
			MainForm.statProgMsg.Location = labelProgress.Location;
			MainForm.statProgMsg.Size = labelProgress.Size;

			// labelProgress is hidden so statProgMsg can show in its place.
			this.labelProgress.Hide();

			// Run utilities serially			
			int nSucceeded = 0;
			int nFailed = 0;
			// The warning flag resets per run, so the first over-long table name of each run can
			// still warn.
			bDisplayedWarningThisRun = false;
			for (int i=0; i<nNofRows; i++)
			{
				// The bar returns to zero before each job.
				MainForm.statProgBar.Value = 0;
							
				// Call util
				string sUtilityName = ((GridUtilityProperties) UtilProperties[i]).sUtilityName;
				// -1 stays when no branch matches the name, and is then counted as a failure with
				// the unknown-error text.
				int retval = -1;
				if( sUtilityName == "Classify")
				{
					// Classify first reads the input grid's null value, so class outputs written
					// as "null" can be replaced with it.
					ClassifyProperties classifyProperties = (ClassifyProperties) UtilProperties[i];

					// Get grid range for converting the "Null:" strings to values
					Int32 nColCount = 0;
					Int32 nRowCount = 0;
					Int32 nBandCount = 1;
					double dCellWidth = 0.0;
					double dCellHeight = 0.0;
					double dMinX = 0.0;
					double dMinY = 0.0;
					double dMaxX = 0.0;
					double dMaxY = 0.0;
					float fNull = 0.0F;
					API.GUGridInfo( nGridEngine, new API.ProgressCallback(MyCallback), 0,	// callback
						classifyProperties.sInputGridFile,			// grid filepath
						ref nColCount,				// columns to output
						ref nRowCount,				// rows to output
						ref nBandCount,				// bands 
						ref dMinX,					// min X to output
						ref dMinY,					// min Y to output
						ref dCellWidth,				// cell size X
						ref dCellHeight,			// cell size Y
						ref dMaxX,					// max X to output
						ref dMaxY,					// max Y to output
						ref fNull);					// null value

					// Convert "Null:" strings to value (only subs in first band, as they should all be the same across bands)
					float[] fClassOutputValue = new float[classifyProperties.sClassOutputValue.Length];
					for( int iClass=0; iClass<classifyProperties.sClassOutputValue.Length; iClass++)
					{
						// Worked example: outputs {"1", "null", "5"} with a grid null of -9999
						// become {1, -9999, 5}; the comparison ignores case, and any other text is
						// parsed as a float.
						string sClassOutputValue = classifyProperties.sClassOutputValue[iClass].ToString().ToUpper();
						if( sClassOutputValue == "NULL")
						{
							fClassOutputValue[iClass] = fNull;
						}
						else
						{
							fClassOutputValue[iClass] = float.Parse(classifyProperties.sClassOutputValue[iClass]);
						}
					}
					retval = API.GUClassify( nGridEngine,
					MyCallback,
					0,
					classifyProperties.sInputGridFile,
					classifyProperties.sOutputGridFile,
					classifyProperties.sOutputFormat,
                    classifyProperties.nNofClasses,
					classifyProperties.fClassInputMin,
					classifyProperties.fClassInputMax,
					fClassOutputValue);
					// Post-processing runs only after the engine reports success, and Classify is
					// the only utility that passes its colour-matching flag through to it.
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(classifyProperties.sInputGridFile, classifyProperties.sOutputGridFile,
											 classifyProperties.bOpenOutputFiles, "", classifyProperties.bMatchColouring);
					}
				}
				else if( sUtilityName == "Clip")
				{
					ClipProperties clipProperties = (ClipProperties) UtilProperties[i];
					retval = API.GUClip( nGridEngine,
						MyCallback,
						0,
						clipProperties.sInputGridFile,
						clipProperties.sOutputGridFile,
						clipProperties.sOutputFormat,
						clipProperties.nAction,
						clipProperties.nRegion,
						clipProperties.dClipRectMinX,
						clipProperties.dClipRectMinY,
						clipProperties.dClipRectMaxX,
						clipProperties.dClipRectMaxY,
						clipProperties.sInputVectorFile);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(clipProperties.sInputGridFile, clipProperties.sOutputGridFile,
											 clipProperties.bOpenOutputFiles, "");
					}

				}
				else if( sUtilityName == "Convert")
				{
					ConvertProperties convertProperties = (ConvertProperties) UtilProperties[i];
					retval = API.GUConvert( nGridEngine,
						MyCallback,
						0,
						convertProperties.sInputGridFile,
						convertProperties.sOutputGridFile,
						convertProperties.sOutputFormat,
						convertProperties.nOutputDataType,
						convertProperties.nOverrideOutputNull,
						convertProperties.fOutputNull);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(convertProperties.sInputGridFile, convertProperties.sOutputGridFile,
											 convertProperties.bOpenOutputFiles, "");
					}

				}
				else if( sUtilityName == "Curvature")
				{
					CurvatureProperties curvatureProperties = (CurvatureProperties) UtilProperties[i];
					retval = API.GUCurvature( nGridEngine,
						MyCallback,
						0,
						curvatureProperties.sInputGridFile,
						curvatureProperties.sOutputGridFile,
						curvatureProperties.sOutputFormat,
						curvatureProperties.nCurvatureType);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(curvatureProperties.sInputGridFile, curvatureProperties.sOutputGridFile,
											 curvatureProperties.bOpenOutputFiles, "");
					}
				}
				else if( sUtilityName == "Flip")
				{
					FlipProperties flipProperties = (FlipProperties) UtilProperties[i];
					// The two flip flags are passed to the engine as 1 or 0.
					retval = API.GUFlip( nGridEngine,
						MyCallback,
						0,
						flipProperties.sInputGridFile,
						flipProperties.sOutputGridFile,
						flipProperties.sOutputFormat,
						(flipProperties.bFlipEastWest ? 1 : 0),
						(flipProperties.bFlipNorthSouth ? 1 : 0));
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(flipProperties.sInputGridFile, flipProperties.sOutputGridFile,
											 flipProperties.bOpenOutputFiles, "");
					}

				}
				else if( sUtilityName == "Grid to grid clip")
				{
					GridToGridClipProperties gridToGridClipProperties = (GridToGridClipProperties) UtilProperties[i];
					retval = API.GUGridToGridClip( nGridEngine,
						MyCallback,
						0,
						gridToGridClipProperties.sInputGridFile,
						gridToGridClipProperties.sSecondaryGridFile,
						gridToGridClipProperties.nSecondaryGridBand,
						gridToGridClipProperties.sOutputGridFile,
						gridToGridClipProperties.sOutputFormat,
						gridToGridClipProperties.nAction);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(gridToGridClipProperties.sInputGridFile, gridToGridClipProperties.sOutputGridFile,
											 gridToGridClipProperties.bOpenOutputFiles, "");
					}
				}
				else if( sUtilityName == "Overlay")
				{
					OverlayProperties overlayProperties = (OverlayProperties) UtilProperties[i];
					retval = API.GUOverlayEx( nGridEngine,
						MyCallback,
						0,
						overlayProperties.sInputGridFile,
						overlayProperties.sOutputGridFile,
						overlayProperties.sOutputFormat,
						overlayProperties.sInputVectorFile,
						overlayProperties.nOverlayType,
						overlayProperties.fOverlayValue,
						overlayProperties.sOverlayFieldName,
						overlayProperties.fBufferZone,
						overlayProperties.nBufferZoneUnits,
						overlayProperties.nBackgroundType,
						overlayProperties.fBackgroundValue,
						overlayProperties.nOverlapOption);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(overlayProperties.sInputGridFile, overlayProperties.sOutputGridFile,
											 overlayProperties.bOpenOutputFiles, "");
					}

				}
				else if( sUtilityName == "Replace")
				{
					ReplaceProperties replaceProperties = (ReplaceProperties) UtilProperties[i];
					retval = API.GUReplace( nGridEngine,
						MyCallback,
						0,
						replaceProperties.sInputGridFile,
						replaceProperties.sOutputGridFile,
						replaceProperties.sOutputFormat,
						replaceProperties.nFindNulls,
						replaceProperties.fFindRangeMinimum,
						replaceProperties.fFindRangeMaximum,
						replaceProperties.nReplaceWithNulls,
						replaceProperties.fReplaceWithValue);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(replaceProperties.sInputGridFile, replaceProperties.sOutputGridFile,
											 replaceProperties.bOpenOutputFiles, "");
					}
				}
				else if( sUtilityName == "Reproject")
				{
					ReprojectProperties reprojectProperties = (ReprojectProperties) UtilProperties[i];
					retval = API.GUReproject( nGridEngine,
						MyCallback,
						0,
						reprojectProperties.sInputGridFile,
						reprojectProperties.sOutputGridFile,
						reprojectProperties.sOutputFormat,
						reprojectProperties.sSourceCoordSys,		// internal representation e.g. "CoordSys Earth Projection 3, 33 "
						reprojectProperties.sTargetCoordSys,
						reprojectProperties.nUseNTv2GridShift,		// bUseNTv2GridShift 0 or >0=Sydney method
						reprojectProperties.nInterpMethod,
						reprojectProperties.nMakeCellsSquare);
					if( retval == GU_SUCCESS)
					{
						// Reproject is the one utility whose TAB uses its target clause instead of
						// a clause derived from the input grid.
						CreateTABandOpenOutputGrid(reprojectProperties.sInputGridFile, reprojectProperties.sOutputGridFile,
											 reprojectProperties.bOpenOutputFiles, reprojectProperties.sTargetCoordSys);
					}
				}
				else if( sUtilityName == "Resample")
				{
					ResampleProperties resampleProperties = (ResampleProperties) UtilProperties[i];
					retval = API.GUResample( nGridEngine,
						MyCallback,
						0,
						resampleProperties.sInputGridFile,
						resampleProperties.sOutputGridFile,
						resampleProperties.sOutputFormat,
						resampleProperties.dNewCellSizeX,
						resampleProperties.dNewCellSizeY,
						resampleProperties.nInterpMethod);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(resampleProperties.sInputGridFile, resampleProperties.sOutputGridFile,
											 resampleProperties.bOpenOutputFiles, "");
					}

				}
				else if( sUtilityName == "Rotate")
				{
					RotateProperties rotateProperties = (RotateProperties) UtilProperties[i];
					retval = API.GURotate( nGridEngine,
						MyCallback,
						0,
						rotateProperties.sInputGridFile,
						rotateProperties.sOutputGridFile,
						rotateProperties.sOutputFormat,
						rotateProperties.dRotationAngle,
						rotateProperties.nRotateAbout,
						rotateProperties.nInterpMethod);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(rotateProperties.sInputGridFile, rotateProperties.sOutputGridFile,
											 rotateProperties.bOpenOutputFiles, "");
					}
				}
				else if( sUtilityName == "Shift")
				{
					ShiftProperties shiftProperties = (ShiftProperties) UtilProperties[i];
					// Shift goes through the scale-and-shift call with its two value arguments
					// fixed at 1.0 and 0.0, so only the X and Y offsets come from the properties.
					retval = API.GUScaleAndShift( nGridEngine,
						MyCallback,
						0,
						shiftProperties.sInputGridFile,
						shiftProperties.sOutputGridFile,
						shiftProperties.sOutputFormat,
						1.0F,
						0.0F,
						shiftProperties.dShiftX,
						shiftProperties.dShiftY);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(shiftProperties.sInputGridFile, shiftProperties.sOutputGridFile,
											 shiftProperties.bOpenOutputFiles, "");
					}
				}
				else if( sUtilityName == "Slope")
				{
					SlopeProperties slopeProperties = (SlopeProperties) UtilProperties[i];
					retval = API.GUSlope( nGridEngine,
						MyCallback,
						0,
						slopeProperties.sInputGridFile,
						slopeProperties.sOutputGridFile,
						slopeProperties.sOutputFormat,
						slopeProperties.fPreConditionScale,
						slopeProperties.nOutputType,
						slopeProperties.nOutputUnits);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(slopeProperties.sInputGridFile, slopeProperties.sOutputGridFile,
											 slopeProperties.bOpenOutputFiles, "");
					}

				}
				else if( sUtilityName == "Statistics")
				{
					StatisticsProperties statisticsProperties = (StatisticsProperties) UtilProperties[i];

					// sGridPath starts as the polygon or grid source chosen in the settings and is
					// passed to the statistics call as the regions source.
					string sGridPath = statisticsProperties.sInputVectorOrGridFile;
					string sRegionField = statisticsProperties.sIDField;
					Int32 nFormat = 0;

					// The clause is looked up once from the input grid and used for every TAB and
					// temporary grid this job writes.
					string sCoordSys = GetCoordSysFromTABorPromptUser(statisticsProperties.sInputGridFile);

					if( statisticsProperties.nInputType == (int)EnvPages.Statistics.eInputType.InputVectorFile)
					{
						// First regionize input vector, then set that as input grid path
						// and run regionized statistics utility.

						// If needed close map with same name as new output file
						string sNewOutputMapName = "";
						// An open table named like the output is closed before the engine writes
						// the new file.
						if( statisticsProperties.bOpenOutputFiles == true)
						{
							sNewOutputMapName = MakeMapInfoMapName(statisticsProperties.sOutputFile, true, true, ref bDisplayedWarningThisRun );
							
							Galrono.MIConnection mapinfo = new Galrono.MIConnection();
							if( mapinfo.GetTableOpen(sNewOutputMapName) == true)
							{
								mapinfo.CloseTable(sNewOutputMapName);
							}
						}

						// The regionized grid goes next to the vector file, so "C:\v\zones.TAB"
						// gives "C:\v\zones_regionized.ers".
						string sregionizeErs = Path.GetDirectoryName(statisticsProperties.sInputVectorOrGridFile) + "\\" + Path.GetFileNameWithoutExtension(statisticsProperties.sInputVectorOrGridFile) + "_regionized.ers";
						retval = API.GURegionize( nGridEngine,
							MyCallback,
							0,
							statisticsProperties.sInputVectorOrGridFile,
							sregionizeErs,
							"ERMapper");

						// Each step runs only when the one before succeeded, so retval ends
						// holding the first failing code.
						if( retval == GU_SUCCESS)
						{
							// Now calculate regionized statistics with regionized grid and region IDs
							retval = API.GURegionStats( nGridEngine,
								MyCallback,
								0,
								statisticsProperties.sInputGridFile,
								sregionizeErs,
								statisticsProperties.sOutputFile,
								statisticsProperties.sOutputFormat,
								statisticsProperties.nGridOutputProperty);
							if( retval == GU_SUCCESS)
							{
								string sOutputFileTAB = Path.GetDirectoryName(statisticsProperties.sOutputFile) + "\\" + Path.GetFileNameWithoutExtension(statisticsProperties.sOutputFile) + ".TAB";
								// The output TAB gets the input grid's clause and no colour
								// source.
								retval = API.GUCreateTABFileForGrid(statisticsProperties.sOutputFile, sCoordSys, null);
								if( retval == GU_SUCCESS)
								{
									if( statisticsProperties.bOpenOutputFiles == true)
									{
										Galrono.MIConnection mapinfo = new Galrono.MIConnection();
										mapinfo.OpenTable(sOutputFileTAB);
										mapinfo.NewMapper(sNewOutputMapName);
									}
								}
							}
						}
					}
					else
					{
						// Is straight grid, or input vector already converted to grid

						string sRegionCoordSys = null;
						// nFormat is 0 when regions come from polygons or a bounding box and 1
						// when they come from an existing integer grid.
						if( statisticsProperties.nInputType == (int)EnvPages.Statistics.eInputType.InputGridBBox)
						{							
							nFormat = 0;
						}
						else if( statisticsProperties.nInputType == (int)EnvPages.Statistics.eInputType.InputVectorFile)
						{
							nFormat = 0;

							sGridPath = Path.GetDirectoryName(statisticsProperties.sInputVectorOrGridFile) + "\\" + Path.GetFileNameWithoutExtension(statisticsProperties.sInputVectorOrGridFile) + "_vector_tmp.TAB";

							API.GUVectorizeEx( nGridEngine,
								MyCallback,
								0,
								statisticsProperties.sInputVectorOrGridFile,
								sGridPath,
								"TAB",
								sCoordSys,
								1,	// fill all space
								0,	// not outlined 
								1, // all polygons are outlines
								null);	// no colour table sampling
						}
						else if( statisticsProperties.nInputType == (int)EnvPages.Statistics.eInputType.UseIntegerGrid)
						{
							nFormat = 1;
							// Only the integer-grid mode passes a coordinate clause to the
							// statistics call; the other modes pass null.
							sRegionCoordSys = GetCoordSysFromTABorPromptUser(statisticsProperties.sInputGridFile);
						}


						Int32 nObjectsToProcess = statisticsProperties.nObjectsToProcess;

						// If needed close map with same name as new output file
						string sNewOutputMapName = "";
						if( statisticsProperties.nOutputType == (int)EnvPages.Statistics.eOutputType.OutputToVectorFile)
						{
							if( statisticsProperties.bOpenOutputFiles == true)
							{
								sNewOutputMapName = MakeMapInfoMapName(statisticsProperties.sOutputFile, true, true, ref bDisplayedWarningThisRun );
								
								Galrono.MIConnection mapinfo = new Galrono.MIConnection();
								if( mapinfo.GetTableOpen(sNewOutputMapName) == true)
								{
									mapinfo.CloseTable(sNewOutputMapName);
								}
							}
						}

						// Set output gridder to the final result if outputting a table, else
						// to temporary table
						string sGridderPath = statisticsProperties.sOutputFile;
						// For grid output the statistics table goes to a temporary TAB beside the
						// input grid ("dem.ers" gives "dem_stats_tmp.TAB"), which is later
						// overlaid into the final grid; for vector output the engine writes
						// straight to sOutputFile.
						if( statisticsProperties.nOutputType == (int)EnvPages.Statistics.eOutputType.OutputToGrid)
						{
							sGridderPath = Path.GetDirectoryName(statisticsProperties.sInputGridFile) + "\\" + Path.GetFileNameWithoutExtension(statisticsProperties.sInputGridFile) + "_stats_tmp.TAB";
						}

						retval = API.GUStatisticsEx( nGridEngine,
							MyCallback,
							0,
							statisticsProperties.sInputGridFile,			// Input grid (region grid in regionized stats mode)
							sGridderPath,									// Output grid
							statisticsProperties.sOutputFormat,
							nFormat,										// whether we're regionizing an existing grid or not
							sGridPath,				// Polygons to regionize (If flag set then assume polygons are already in a grid)
							sRegionField,			// the field containing region IDs
							nObjectsToProcess,		// Which regions to process e.g. ALL, FIRST, LAST, RANDOM e.t.c
							sRegionCoordSys);		// coordsys for output (if nType == 3)

							if( retval == GU_SUCCESS)
							{
								if( statisticsProperties.nOutputType == (int)EnvPages.Statistics.eOutputType.OutputToGrid)		// Outputting grid
								{
									// Make some constants for overlay
									string sstatsGridErs = Path.GetDirectoryName(statisticsProperties.sOutputFile) + "\\" + Path.GetFileNameWithoutExtension(statisticsProperties.sOutputFile) + "_grid_tmp.ers";
									string sOutputProperty = "";
									// The chosen statistic becomes the field name the overlay
									// reads from the statistics table; a value matching no case
									// leaves the name empty.
									switch( statisticsProperties.nGridOutputProperty)
									{
										case (int)EnvPages.Statistics.eGridOutputProperty.TotalCells:
											sOutputProperty = "TotalCells";
											break;
										case (int)EnvPages.Statistics.eGridOutputProperty.ValidCells:
											sOutputProperty = "ValidCells";
											break;
										case (int)EnvPages.Statistics.eGridOutputProperty.NullCells:
											sOutputProperty = "NullCells";
											break;
										case (int)EnvPages.Statistics.eGridOutputProperty.Min:
											sOutputProperty = "Min";
											break;
										case (int)EnvPages.Statistics.eGridOutputProperty.Max:
											sOutputProperty = "Max";
											break;
										case (int)EnvPages.Statistics.eGridOutputProperty.Mean:
											sOutputProperty = "Mean";
											break;
										case (int)EnvPages.Statistics.eGridOutputProperty.Range:
											sOutputProperty = "Range";
											break;
										case (int)EnvPages.Statistics.eGridOutputProperty.Variance:
											sOutputProperty = "Variance";
											break;
										case (int)EnvPages.Statistics.eGridOutputProperty.StdDev:
											sOutputProperty = "StdDev";
											break;
										case (int)EnvPages.Statistics.eGridOutputProperty.Sum:
											sOutputProperty = "Sum";
											break;
									}

									// Make constant grid for grid statistics (memory efficient as only need one row at a time)
									Int32 colCount = 0, rowCount = 0, bandCount = 1;
									double minx = 0.0, miny = 0.0, maxx = 0.0, maxy = 0.0, cellSizeX = 0.0, cellSizeY = 0.0;
									float nullValue = 0.0F;
									// The input grid's geometry is read so the constant grid
									// matches it cell for cell.
									API.GUGridInfo( nGridEngine, new API.ProgressCallback(MyCallback), 0,	// callback
										statisticsProperties.sInputGridFile,			// grid filepath
										ref colCount,				// columns to output
										ref rowCount,				// rows to output
										ref bandCount,				// bands 
										ref minx,					// min X to output
										ref miny,					// min Y to output
										ref cellSizeX,				// cell size X
										ref cellSizeY,			// cell size Y
										ref maxx,					// max X to output
										ref maxy,					// max Y to output
										ref nullValue);				// null value

									// The engine creates a single-band float grid with the input's
									// column and row counts, cell size and origin.
									retval = API.GUCreateGrid( nGridEngine,
										new API.ProgressCallback(MyCallback), 0,
										sstatsGridErs,
										"ERMapper",
										6,				// g_float32
										0,				// no compression
										0.0F,			// no null value
										colCount,rowCount,				// use params in parent grid
										1,					// ... only one band
										cellSizeX,cellSizeY,	// ... same cell size
										minx,miny,			// ... same origin
										1,					// ... same null handling algo
										0.0f,				// ... same null fill value
										sCoordSys);	// coordsys

									// The overlay paints each region's chosen statistic onto the
									// constant grid, producing the final output grid.
									if( retval == GU_SUCCESS)
									retval = API.GUOverlayEx( nGridEngine,
										MyCallback,
										0,
										sstatsGridErs,			// The constant grid
										statisticsProperties.sOutputFile,
										statisticsProperties.sOutputFormat,
										sGridderPath,		// statistics table to overlay
										3,			// nType 0=free text 1=int from 2=float from 3=regionize by RGB
										0,					// fOverlayValue, nType==1 relevant only. Value to put in area covered by poly
										sOutputProperty,	// text string e.g. "TotalCells"
										0,					// fBufferZone, always 0 
										0,
										0,
										0,
										0);

									// Make TAB for final output grid
									if( retval == GU_SUCCESS)
										CreateTABandOpenOutputGrid(statisticsProperties.sInputGridFile, statisticsProperties.sOutputFile, statisticsProperties.bOpenOutputFiles, "");
								}
								else
								{
									// Open region stats in MI
									if( statisticsProperties.bOpenOutputFiles == true)
									{
										// Vector output gets no generated TAB here; the file the
										// engine wrote is opened directly.
										Galrono.MIConnection mapinfo = new Galrono.MIConnection();
										mapinfo.OpenTable(statisticsProperties.sOutputFile);
										mapinfo.NewMapper(sNewOutputMapName);
									}
								}
							}

					}
				}
				else if( sUtilityName == "Surface area")
				{
					SurfaceAreaProperties surfaceAreaProperties = (SurfaceAreaProperties) UtilProperties[i];
					double dSurfaceArea = 0.0;
					double dPlanarArea = 0.0;
					double dRoughness = 0.0;
					retval = API.GUSurfaceArea( nGridEngine,
						MyCallback,
						0,
						surfaceAreaProperties.sInputGridFile,
						surfaceAreaProperties.sOutputGridFile,
						surfaceAreaProperties.sOutputFormat,
                        surfaceAreaProperties.nSurfaceAreaType,
						ref dSurfaceArea,
						ref dPlanarArea,
						ref dRoughness);
					if( retval == GU_SUCCESS)
					{
						CreateTABandOpenOutputGrid(surfaceAreaProperties.sInputGridFile, surfaceAreaProperties.sOutputGridFile,
											 surfaceAreaProperties.bOpenOutputFiles, "");
					}
				}
				else if( sUtilityName == "Vectorize")
				{
					VectorizeProperties vectorizeProperties = (VectorizeProperties) UtilProperties[i];
	
					// If needed, rename original maps with same name as new output file (to free
					// the mapinfo stuff up, then rename back)
					string sNewOutputMapName = "";
					// Vectorize writes a vector file, so it closes and reopens the table itself
					// instead of going through CreateTABandOpenOutputGrid.
					if( vectorizeProperties.bOpenOutputFiles == true)
					{
						sNewOutputMapName = MakeMapInfoMapName(vectorizeProperties.sOutputVectorFile, true, true, ref bDisplayedWarningThisRun );
						Galrono.MIConnection mapinfo = new Galrono.MIConnection();
						if( mapinfo.GetTableOpen(sNewOutputMapName) == true)
						{
							mapinfo.CloseTable(sNewOutputMapName);
						}
					}

					string sCoordSys = GetCoordSysFromTABorPromptUser( vectorizeProperties.sInputGridFile);

					// Check for .tab and make sure it exists
					string sColourTab = null;
					// Colouring is matched only when asked for and when the input grid's TAB
					// exists; otherwise null is passed as the colour source.
					if( vectorizeProperties.nMatchColouring == (int)EnvPages.Vectorize.eState.Yes)
					{
						sColourTab = GetTABFileForGrid(vectorizeProperties.sInputGridFile);
						if( File.Exists(sColourTab) == false)
						{
							sColourTab = null;
						}
					}

					retval = API.GUVectorizeEx(	nGridEngine,
						MyCallback,
						0,
						vectorizeProperties.sInputGridFile,
						vectorizeProperties.sOutputVectorFile,
						vectorizeProperties.sOutputFormat,
						sCoordSys,
						vectorizeProperties.nMode,
						vectorizeProperties.nFilled,
						vectorizeProperties.nOutlined,
						sColourTab);
					if( retval == GU_SUCCESS)
					{
						if( vectorizeProperties.bOpenOutputFiles == true)
						{
							// Open new output mapper
							Galrono.MIConnection mapinfo = new Galrono.MIConnection();
							mapinfo.OpenTable(vectorizeProperties.sOutputVectorFile);
							mapinfo.NewMapper(sNewOutputMapName);
						}	
					}
				}


				string sResultText;
				// Success counts as done. Codes 1 to 7 show their table message with a full stop.
				// -1 or any other code shows the unknown-error text followed by the number, as in
				// "... = -1)".
				if( retval == GU_SUCCESS)
				{
					nSucceeded++;
					sResultText = resman.GetString("Done");
				}
				else
				{
					nFailed++;
					if( retval > 0 && retval < sErrorMessages.Length)
					{
						sResultText = sErrorMessages[retval] + ".";
					}
					else
					{
						sResultText = resman.GetString("UnknownError") + " = " + retval +")";
					}
				}

				// Stop is checked after the job returns: the row is marked "halted!", later rows
				// keep their pending text, and no summary appears.
				if( bHalt == true)
				{
					MessageBox.Show(this, resman.GetString("ProcessingHalted"));
					if( this.listView1.Items[i].SubItems.Count >= 5)
						this.listView1.Items[i].SubItems[4].Text = "halted!";
					break;
				}

				// The status column is written only when present, which the pending pass above
				// ensures.
				if( this.listView1.Items[i].SubItems.Count >= 5)
					this.listView1.Items[i].SubItems[4].Text = sResultText;
			}

			// Tell user what happened
			if( bHalt == false)
			{
				// The plural text is used only above 1, so 3 succeeded and 1 failed read as "3
				// <UtilitiesRun>, 1 <UtilityFailed>."; 0 succeeded takes the singular text.
				string sResults = nSucceeded.ToString() + " " + (nSucceeded > 1 ? resman.GetString("UtilitiesRun") : resman.GetString("UtilityRun"));
				if( nFailed > 0) sResults +=  ", " + nFailed.ToString() + " " + (nFailed > 1 ? resman.GetString("UtilitiesFailed") : resman.GetString("UtilityFailed"));
				sResults += ".";
				String sCaption = resman.GetString("ProcessingComplete");
				MessageBox.Show(this, sResults, sCaption);		
			}

			// Restore ui back to normal
			MainForm.statProgBar.Hide();
			MainForm.statProgMsg.Hide();
			this.labelProgress.Show();
			// Stop is disabled before EnableButtons, because its guard returns early while Stop is
			// enabled.
			buttonStop.Enabled = false;
			buttonAdd.Enabled = true;
			buttonLoadRecipe.Enabled = true;
			EnableButtons();
		}

		/// <summary>
		/// Only raises the flag: MyCallback reports it on the next progress call, and the run loop
		/// checks it after the current job returns.
		/// </summary>
		private void buttonStop_Click(object sender, System.EventArgs e)
		{
			bHalt = true;
		}

	
		/// <summary>
		/// Opens the settings form for the selected rows' utility, seeded from the first selected
		/// row. On OK, the form writes its settings into every selected row and each row is
		/// redrawn; a selection of mixed types is refused with a message.
		/// </summary>
		private void EditSelectedUtilProperties()
		{
				int nSelectedRows = listView1.SelectedItems.Count;
				if (nSelectedRows == 0) return;

				// All run through the same grid utility editor, so they should all be the same grid utility type
				string sFirstUtilityType = "";
				for( int j=0; j<nSelectedRows; j++)
				{
					int nSelectedRow0 = listView1.SelectedItems[j].Index;
					string sNextUtilType = ((GridUtilityProperties) UtilProperties[nSelectedRow0]).sUtilityName;
					if( j == 0)
					{
						sFirstUtilityType = sNextUtilType;
					}
					else if( sFirstUtilityType != sNextUtilType)
					{
						MessageBox.Show( this, resman.GetString("SetPropertiesMoreThanOneRow"));
						return; 
					}
				}

				// SelectedItems comes in view order, so the topmost selected row seeds the form.
				int nSelectedRow = listView1.SelectedItems[0].Index;
				GridUtilityProperties properties = (GridUtilityProperties) UtilProperties[nSelectedRow];

				bool bMultipleFilesSelected = nSelectedRows > 1;

				// Open the relevant form for the selected utility, passing this object and nSelected. Form should then open the grid at this objct's input file,
				// and load this objects parameters from it. Then make sure this objects member variables are saved back to form.
				string sFilter = Marshal.PtrToStringAnsi( API.GUGetGridOpenFilter(nGridEngine));
				int nFilterIndex = API.GUGetGridOpenFilterAllRecognizedIndex(nGridEngine);
				// The save filter and the index computed per branch let the form's output dialog
				// start on the format already stored in the properties.
				string sSaveFilter = Marshal.PtrToStringAnsi( API.GUGetGridSaveFilter(nGridEngine));

				if( sFirstUtilityType == "Classify")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((ClassifyProperties) properties).sOutputFormat) + 1;

					// Launch form
					ClassifyForm form = new ClassifyForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					// The engine's save index for the stored format is raised by one because a
					// file dialog's FilterIndex counts from 1.
					form.SetProps((ClassifyProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							ClassifyProperties props = (ClassifyProperties) UtilProperties[nSelectedRow1];
							// GetProps is called once per selected row and writes the form's
							// settings into that row's own object, after which the row is redrawn
							// from it.
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Clip")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((ClipProperties) properties).sOutputFormat) + 1;

					// Launch form
					ClipForm form = new ClipForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex, _mapInfo);
					// The Clip, Overlay and Statistics forms also receive the host connection.
					form.SetProps((ClipProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							ClipProperties props = (ClipProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Convert")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((ConvertProperties) properties).sOutputFormat) + 1;

					// Launch form
					ConvertForm form = new ConvertForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((ConvertProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							ConvertProperties props = (ConvertProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Curvature")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((CurvatureProperties) properties).sOutputFormat) + 1;

					// Launch form
					CurvatureForm form = new CurvatureForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((CurvatureProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							CurvatureProperties props = (CurvatureProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Flip")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((FlipProperties) properties).sOutputFormat) + 1;

					// Launch form
					FlipForm form = new FlipForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((FlipProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							FlipProperties props = (FlipProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Grid to grid clip")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((GridToGridClipProperties) properties).sOutputFormat) + 1;

					// Launch form
					GridToGridClipForm form = new GridToGridClipForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((GridToGridClipProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							GridToGridClipProperties props = (GridToGridClipProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Overlay")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((OverlayProperties) properties).sOutputFormat) + 1;

					// Launch form
					OverlayForm form = new OverlayForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex,_mapInfo);
					form.SetProps((OverlayProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							OverlayProperties props = (OverlayProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Replace")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((ReplaceProperties) properties).sOutputFormat) + 1;

					// Launch form
					ReplaceForm form = new ReplaceForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((ReplaceProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							ReplaceProperties props = (ReplaceProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Reproject")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((ReprojectProperties) properties).sOutputFormat) + 1;

					// Launch form
					ReprojectForm form = new ReprojectForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((ReprojectProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							ReprojectProperties props = (ReprojectProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Resample")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((ResampleProperties) properties).sOutputFormat) + 1;

					// Launch form
					ResampleForm form = new ResampleForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((ResampleProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							ResampleProperties props = (ResampleProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Rotate")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((RotateProperties) properties).sOutputFormat) + 1;

					// Launch form
					RotateForm form = new RotateForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((RotateProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							RotateProperties props = (RotateProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Shift")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((ShiftProperties) properties).sOutputFormat) + 1;

					// Launch form
					ShiftForm form = new ShiftForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((ShiftProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							ShiftProperties props = (ShiftProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Slope")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((SlopeProperties) properties).sOutputFormat) + 1;

					// Launch form
					SlopeForm form = new SlopeForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((SlopeProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							SlopeProperties props = (SlopeProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Statistics")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((StatisticsProperties) properties).sOutputFormat) + 1;

					// Launch form
					StatisticsForm form = new StatisticsForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex,_mapInfo);
					form.SetProps((StatisticsProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							StatisticsProperties props = (StatisticsProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Surface area")
				{
					// Setup variables for this utility
					int nSaveFilterIndex = API.GUGetGridSaveIndex(nGridEngine, ((SurfaceAreaProperties) properties).sOutputFormat) + 1;

					// Launch form
					SurfaceAreaForm form = new SurfaceAreaForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex, sSaveFilter, nSaveFilterIndex);
					form.SetProps((SurfaceAreaProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							SurfaceAreaProperties props = (SurfaceAreaProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}
				}
				else if( sFirstUtilityType == "Vectorize")
				{
					// Setup variables for this utility
					VectorizeForm form = new VectorizeForm(bMultipleFilesSelected, nGridEngine, sFilter, nFilterIndex);
					form.SetProps((VectorizeProperties) properties);
					form.Location = Common.GetLocationToCentreDialog(this, form);
					if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Store changes
						for( int j=0; j<nSelectedRows; j++)
						{
							int nSelectedRow1 = listView1.SelectedItems[j].Index;
							VectorizeProperties props = (VectorizeProperties) UtilProperties[nSelectedRow1];
							form.GetProps(ref props);								// Come back through for each row
							ListViewItem listItem = listView1.Items[nSelectedRow1];
							props.SetListItem(ref listItem);
						}
					}

				}

		}

		/// <summary>
		/// Writes the single selected row's properties to an XML file with a serializer built for
		/// its concrete class; with no row or several rows selected it returns silently.
		/// </summary>
		private void SaveSelectedUtilProperties()
		{			
			// We only allow one selection for save properties
			int nNofRows = listView1.SelectedItems.Count;
			if( nNofRows != 1)
			{
				return;
			}
			int nSelectedRow = listView1.SelectedItems[0].Index;
			string sUtilityName = ((GridUtilityProperties) UtilProperties[nSelectedRow]).sUtilityName;

			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.Filter = "Grid utility batch property files (*.xml)|*.xml||";
			// The default name is the utility name followed by "Properties.xml", so "Grid to grid
			// clip" gives "Grid to grid clipProperties.xml".
			saveFileDialog1.FileName = sUtilityName + "Properties.xml";
			if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				string sSerialiseFilePath = saveFileDialog1.FileName;							

				// Save parameters of current edit box to XML file
				System.Xml.Serialization.XmlSerializer ser;
				// The serializer is built for the concrete class, because XmlSerializer rejects an
				// object whose runtime type is a derived class it was not told about.
				if( sUtilityName == "Classify")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(ClassifyProperties));
				}
				else if( sUtilityName == "Clip")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(ClipProperties));
				}
				else if( sUtilityName == "Convert")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(ConvertProperties));
				}
				else if( sUtilityName == "Curvature")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(CurvatureProperties));
				}
				else if( sUtilityName == "Flip")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(FlipProperties));
				}
				else if( sUtilityName == "Grid to grid clip")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(GridToGridClipProperties));
				}
				else if( sUtilityName == "Overlay")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(OverlayProperties));
				}
				else if( sUtilityName == "Replace")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(ReplaceProperties));
				}
				else if( sUtilityName == "Reproject")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(ReprojectProperties));
				}
				else if( sUtilityName == "Resample")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(ResampleProperties));
				}
				else if( sUtilityName == "Rotate")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(RotateProperties));
				}
				else if( sUtilityName == "Shift")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(ShiftProperties));
				}
				else if( sUtilityName == "Slope")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(SlopeProperties));
				}
				else if( sUtilityName == "Statistics")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(StatisticsProperties));
				}
				else if( sUtilityName == "Surface area")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(SurfaceAreaProperties));
				}
				else if( sUtilityName == "Vectorize")
				{
					ser = new System.Xml.Serialization.XmlSerializer(typeof(VectorizeProperties));
				}
				else
				{
					MessageBox.Show(this, resman.GetString("PropertiesCannotBeSaved"));
					return;
				}

				// The writer creates the chosen file or overwrites it.
				System.IO.StreamWriter sw = new System.IO.StreamWriter(sSerialiseFilePath);
				// The entry is serialized by its row index, so the file holds exactly the settings
				// shown in the selected row.
				ser.Serialize(sw,UtilProperties[nSelectedRow]);
				sw.Close();
			}			
		}

		/// <summary>
		/// Applies one saved properties file to every selected row; all selected rows must share
		/// one utility type, or a message is shown and nothing changes.
		/// </summary>
		private void LoadUtilProperties()
		{			
			// Only allow loading of properties into *same* rows e.g. all must be clips, otherwise ignore  
			String sFirstRowUtilType = "";

			int nSelectedUtils = listView1.SelectedItems.Count;
			// With nothing selected the check loop is skipped, the open dialog still appears, and
			// no row changes.
			for( int i=0; i<nSelectedUtils; i++)
			{
				int nSelectedRow = listView1.SelectedItems[i].Index;
				String sUtilityType = ((GridUtilityProperties) UtilProperties[nSelectedRow]).sUtilityName;
				if( i == 0)
					sFirstRowUtilType = sUtilityType;
				else 
				{
					if( sFirstRowUtilType != sUtilityType)
					{
						MessageBox.Show(this, resman.GetString("AllUtilsMustBeSameType"));
						return;
					}
				}
			}

			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.Filter = "Grid utility batch property files (*.xml)|*.xml||";
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				string sSerialiseFilePath = openFileDialog1.FileName;							

				// See if the parameters in those files match the current utility. If so, restore those parameters, ignoring 
                // input grid and output grid
				for( int i=0; i<nSelectedUtils; i++)
				{
					// The file is reopened and deserialized once per row, so each row gets its own
					// restored object to copy from.
					int nSelectedRow = listView1.SelectedItems[i].Index;
					try
					{
						// Load parameters from XML file into the selected row
						if( sFirstRowUtilType == "Classify")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ClassifyProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							ClassifyProperties restoredProperties = (ClassifyProperties) ser.Deserialize(fs);
							((ClassifyProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((ClassifyProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);
						}
						else if( sFirstRowUtilType == "Clip")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ClipProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							ClipProperties restoredProperties = (ClipProperties) ser.Deserialize(fs);
							((ClipProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((ClipProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);

						}
						else if( sFirstRowUtilType == "Convert")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ConvertProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							ConvertProperties restoredProperties = (ConvertProperties) ser.Deserialize(fs);
							((ConvertProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((ConvertProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);

						}
						else if( sFirstRowUtilType == "Curvature")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(CurvatureProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							CurvatureProperties restoredProperties = (CurvatureProperties) ser.Deserialize(fs);
							((CurvatureProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((CurvatureProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);

						}
						else if( sFirstRowUtilType == "Flip")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(FlipProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							FlipProperties restoredProperties = (FlipProperties) ser.Deserialize(fs);
							((FlipProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((FlipProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);	
						}
						else if( sFirstRowUtilType == "Grid to grid clip")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(GridToGridClipProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							GridToGridClipProperties restoredProperties = (GridToGridClipProperties) ser.Deserialize(fs);
							((GridToGridClipProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((GridToGridClipProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);								
						}
						else if( sFirstRowUtilType == "Overlay")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(OverlayProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							OverlayProperties restoredProperties = (OverlayProperties) ser.Deserialize(fs);
							((OverlayProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((OverlayProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);	
						}
						else if( sFirstRowUtilType == "Replace")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ReplaceProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							ReplaceProperties restoredProperties = (ReplaceProperties) ser.Deserialize(fs);
							((ReplaceProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((ReplaceProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);								
						}
						else if( sFirstRowUtilType == "Reproject")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ReprojectProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							ReprojectProperties restoredProperties = (ReprojectProperties) ser.Deserialize(fs);
							((ReprojectProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((ReprojectProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);								
						}
						else if( sFirstRowUtilType == "Resample")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ResampleProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							ResampleProperties restoredProperties = (ResampleProperties) ser.Deserialize(fs);
							((ResampleProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((ResampleProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);								
						}
						else if( sFirstRowUtilType == "Rotate")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(RotateProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							RotateProperties restoredProperties = (RotateProperties) ser.Deserialize(fs);
							((RotateProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((RotateProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);	
						}
						else if( sFirstRowUtilType == "Shift")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ShiftProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							ShiftProperties restoredProperties = (ShiftProperties) ser.Deserialize(fs);
							((ShiftProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((ShiftProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);							
						}
						else if( sFirstRowUtilType == "Slope")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(SlopeProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							SlopeProperties restoredProperties = (SlopeProperties) ser.Deserialize(fs);
							((SlopeProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((SlopeProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);
						}
						else if( sFirstRowUtilType == "Statistics")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(StatisticsProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							StatisticsProperties restoredProperties = (StatisticsProperties) ser.Deserialize(fs);
							((StatisticsProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((StatisticsProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);							
						}
						else if( sFirstRowUtilType == "Surface area")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(SurfaceAreaProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							SurfaceAreaProperties restoredProperties = (SurfaceAreaProperties) ser.Deserialize(fs);
							((SurfaceAreaProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((SurfaceAreaProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);
						}
						else if( sFirstRowUtilType == "Vectorize")
						{
							System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(VectorizeProperties));
							System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
							VectorizeProperties restoredProperties = (VectorizeProperties) ser.Deserialize(fs);
							((VectorizeProperties) UtilProperties[nSelectedRow]).CopySharableProperties(restoredProperties);
							fs.Close();
							ListViewItem listItem = listView1.Items[nSelectedRow];
							((VectorizeProperties) UtilProperties[nSelectedRow]).SetListItem( ref listItem);
						}
						else
						{
							// A type name with no branch ends the load on the first row.
							MessageBox.Show(this, resman.GetString("PropertiesCannotBeLoaded"));
							return;
						}
					}
					catch (Exception)
					{
						// Any failure, such as a file holding another utility's properties, stops
						// the remaining rows, while rows already updated keep their new settings.
						MessageBox.Show(this, resman.GetString("PropertiesFileCannotBeLoaded"));
						return;
					}
				}
			}			
		}

		/// <summary>
		/// A right-click builds a fresh context menu from the current selection: Edit and Load need
		/// every selected row to share one type, Save and grid info need exactly one row, and
		/// Remove is always offered.
		/// </summary>
		private void listView1_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Right)
			{
				// See if right click is within the selected row. If not do nothing
				bool bSameAllTypes = true;

				// Must all be same type to show this menu
				int nSelectedRows = listView1.SelectedItems.Count;
				String sFirstRowUtilityType = "";
				for( int j=0; j<nSelectedRows; j++)
				{
					int nSelectedRow0 = listView1.SelectedItems[j].Index;
					String sNextUtilType = ((GridUtilityProperties) UtilProperties[nSelectedRow0]).sUtilityName;
					if( j == 0)
					{
						sFirstRowUtilityType = sNextUtilType;
					}
					else if( sFirstRowUtilityType != sNextUtilType)
					{
						bSameAllTypes = false;
						break;
					}
				}
				ContextMenu m = new ContextMenu();
				if( bSameAllTypes == true)
				{
					MenuItem mi2 = new MenuItem(resman.GetString("EditProperties"));
					mi2.Click += new System.EventHandler(OnShowProperties);
					m.MenuItems.Add(mi2);		

					MenuItem mi6 = new MenuItem(resman.GetString("LoadProperties"));
					mi6.Click += new System.EventHandler(OnLoadProperties);
					m.MenuItems.Add(mi6);			
				}

				// Add save to file menu option. Only valid if one grid utility selected
				if( nSelectedRows == 1)
				{
					MenuItem mi5 = new MenuItem(resman.GetString("SaveProperties"));
					mi5.Click += new System.EventHandler(OnSaveProperties);
					m.MenuItems.Add(mi5);			

					MenuItem mi7 = new MenuItem( resman.GetString("ShowInputGridInfo"));
					mi7.Click += new System.EventHandler(OnShowGridInfo);
					m.MenuItems.Add(mi7);								
				}

				MenuItem mi3 = new MenuItem(resman.GetString("RemoveSelectedRows"));
				mi3.Click += new System.EventHandler(OnDelete);
				m.MenuItems.Add(mi3);		
				
				
				if( m.MenuItems.Count > 0)
				{
					m.Show(this, new Point(e.Location.X, e.Location.Y));
				}
					
			}
		}

		/// <summary>
		/// The menu handlers call the same methods as the buttons, so both paths share the same
		/// guards.
		/// </summary>
		private void OnDelete(Object objSrc, System.EventArgs args)
		{
			DeleteSelectedRows();
		}

		private void OnShowProperties(Object objSrc, System.EventArgs args)
		{
			EditSelectedUtilProperties();
		}

		private void OnSaveProperties(Object objSrc, System.EventArgs args)
		{
			SaveSelectedUtilProperties();
		}			

		private void OnLoadProperties(Object objSrc, System.EventArgs args)
		{
			LoadUtilProperties();
		}

		/// <summary>
		/// Redraws row nIndex from its entry by calling SetListItem on the concrete class; a name
		/// matching no branch leaves the row as it is.
		/// </summary>
		private void UpdateListViewProperties( int nIndex)
		{
			// Setup common elements of list view item
			string sUtilityName = ((GridUtilityProperties) UtilProperties[nIndex]).sUtilityName;
			ListViewItem listItem = listView1.Items[nIndex];
			if( sUtilityName == "Classify")
			{
				((ClassifyProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Clip")
			{
				((ClipProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Convert")
			{
				((ConvertProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Curvature")
			{
				((CurvatureProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Flip")
			{
				((FlipProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Grid to grid clip")
			{
				((GridToGridClipProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Overlay")
			{
				((OverlayProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Replace")
			{
				((ReplaceProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Reproject")
			{
				((ReprojectProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Resample")
			{
				((ResampleProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Rotate")
			{
				((RotateProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Shift")
			{
				((ShiftProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Slope")
			{
				((SlopeProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Statistics")
			{
				((StatisticsProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Surface area")
			{
				((SurfaceAreaProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
			else if( sUtilityName == "Vectorize")
			{
				((VectorizeProperties) UtilProperties[nIndex]).SetListItem( ref listItem);
			}
		}
	
		// Return the path of the grid with the same file name (but not extension) as the output filepath
		private string GetOutputGridForUtil( int nIndex)
		{
			// Reads the output path of entry nIndex through its concrete class. Statistics keeps
			// it in sOutputFile, and a name with no branch here, Vectorize included, yields an
			// empty string.
			string sUtilityName = ((GridUtilityProperties) UtilProperties[nIndex]).sUtilityName;
			string sOutputFilePath = "";
			if( sUtilityName == "Classify")
			{
				sOutputFilePath = ((ClassifyProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Clip")
			{
				sOutputFilePath = ((ClipProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Convert")
			{
				sOutputFilePath = ((ConvertProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Curvature")
			{
				sOutputFilePath = ((CurvatureProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Flip")
			{
				sOutputFilePath = ((FlipProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Grid to grid clip")
			{
				sOutputFilePath = ((GridToGridClipProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Overlay")
			{
				sOutputFilePath = ((OverlayProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Replace")
			{
				sOutputFilePath = ((ReplaceProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Reproject")
			{
				sOutputFilePath = ((ReprojectProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Resample")
			{
				sOutputFilePath = ((ResampleProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Rotate")
			{
				sOutputFilePath = ((RotateProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Shift")
			{
				sOutputFilePath = ((ShiftProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Slope")
			{
				sOutputFilePath = ((SlopeProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			else if( sUtilityName == "Statistics")
			{
				sOutputFilePath = ((StatisticsProperties) UtilProperties[nIndex]).sOutputFile;
			}
			else if( sUtilityName == "Surface area")
			{
				sOutputFilePath = ((SurfaceAreaProperties) UtilProperties[nIndex]).sOutputGridFile;
			}
			return sOutputFilePath;
		}

		/// <summary>
		/// Shows what the engine reports about the selected row's input grid in a message box.
		/// </summary>
		private void OnShowGridInfo(Object objSrc, System.EventArgs args)
		{
			// Only do this if one row selected
			if( listView1.SelectedItems.Count == 1)
			{
				// Get output grid of selected utility
				Int32 nRow = listView1.SelectedItems[0].Index;
				GridUtilityProperties properties = (GridUtilityProperties) UtilProperties[nRow];

				Int32 nColumns=0, nRows=0, nBands=0;
				double dMinX=0.0, dMinY=0.0, dCellX=0.0, dCellY=0.0, dMaxX=0.0, dMaxY=0.0;
				float nullValue=0;
				StringBuilder sbProj = new StringBuilder(1024);
				double minHist = 0;
				double maxHist = 0;
				API.GUGridInfoEx( nGridEngine, new API.ProgressCallback(MyCallback), 0,	// callback
					properties.sInputGridFile,				// grid filepath
					ref nColumns,						// columns to output
					ref nRows,							// rows to output
					ref nBands,							// bands 
					ref dMinX,
					ref dMinY,
					ref dCellX,
					ref dCellY,
					ref dMaxX,							// max X to output
					ref dMaxY,							// max Y to output
					ref nullValue,						// null value
					sbProj,								// projection
					ref minHist,						// min hist
					ref maxHist);						// max hist

				// Tabs line up the values, with shorter labels getting two tabs and longer ones
				// one.
				string sResult = resman.GetString("Name") + ":\t\t" + properties.sInputGridFile + "\n";
				sResult += resman.GetString("Columns") + ":\t\t" + nColumns.ToString() + "\n";
				sResult += resman.GetString("Rows") + ":\t\t" + nRows.ToString() + "\n";
				sResult += resman.GetString("Bands") + ":\t\t" + nBands.ToString() + "\n";
				sResult += resman.GetString("CellWidth") + ":\t" + dCellX.ToString() + "\n";
				sResult += resman.GetString("CellHeight") + ":\t" + dCellY.ToString() + "\n";
				sResult += resman.GetString("XRange") + ":\t\t" + dMinX.ToString() + " .. " + dMaxX.ToString() + "\n";
				sResult += resman.GetString("YRange") + ":\t\t" + dMinY.ToString() + " .. " + dMaxY.ToString() + "\n";
				sResult += resman.GetString("HistogramRange") + ":\t" + minHist.ToString() + " .. " + maxHist.ToString() + "\n";
				sResult += resman.GetString("NullValue") + ":\t" + nullValue.ToString() + "\n";
				string sMIProj = sbProj.ToString();
				// An empty projection from the engine shows the localized unknown text instead.
				if( sMIProj != null && sMIProj.Length > 0)
				{
					sResult += resman.GetString("Projection") + ":\t" + sMIProj + "\n";
				}
				else
				{
					sResult += resman.GetString("Projection") + ":\t" + resman.GetString("Unknown") + "\n";
				}
				MessageBox.Show( this, sResult, resman.GetString("GridInfo"));
			}
		}

		private void buttonProperties_Click(object sender, System.EventArgs e)
		{
			EditSelectedUtilProperties();
		}

		/// <summary>
		/// Help opens only when attached to a host, using the help file path the host connection
		/// returns and a fixed topic id.
		/// </summary>
		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			if (_mapInfo != null) // null if testing outside MI
			{
				string helpFilePath = _mapInfo.HelpPath();
				System.Windows.Forms.Help.ShowHelp(this, helpFilePath, HelpNavigator.TopicId, "160142");
			}
		}

		/// <summary>
		/// Every selection change refreshes the button states, subject to EnableButtons' guard
		/// during a run.
		/// </summary>
		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

		/// <summary>
		/// Replaces the whole queue with a saved session. Both lists are cleared before reading, so
		/// a failed load leaves the queue empty.
		/// </summary>
		private void buttonLoadRecipe_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.Filter = "Grid utility batch sessions (*.xml)|*.xml||";
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				string sSerialiseFilePath = openFileDialog1.FileName;							

				UtilProperties.Clear();
				listView1.Items.Clear();

				try
				{
					// Load this recipe	
					System.Type[] extraTypes = new Type[16];
					// All 16 concrete property classes are declared so the ArrayList elements are
					// read back as their real types; this list must match the one in
					// buttonSaveRecipe_Click, or a session holding a missing type fails to load.
					int nType = 0;
					extraTypes[nType++] = typeof(ClassifyProperties);
					extraTypes[nType++] = typeof(ClipProperties);
					extraTypes[nType++] = typeof(ConvertProperties);
					extraTypes[nType++] = typeof(CurvatureProperties);
					extraTypes[nType++] = typeof(FlipProperties);
					extraTypes[nType++] = typeof(GridToGridClipProperties);
					extraTypes[nType++] = typeof(OverlayProperties);
					extraTypes[nType++] = typeof(ReplaceProperties);
					extraTypes[nType++] = typeof(ReprojectProperties);
					extraTypes[nType++] = typeof(ResampleProperties);
					extraTypes[nType++] = typeof(RotateProperties);
					extraTypes[nType++] = typeof(ShiftProperties);
					extraTypes[nType++] = typeof(SlopeProperties);
					extraTypes[nType++] = typeof(StatisticsProperties);
					extraTypes[nType++] = typeof(SurfaceAreaProperties);
					extraTypes[nType++] = typeof(VectorizeProperties);
					System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ArrayList), extraTypes);

					System.IO.FileStream fs = new System.IO.FileStream(sSerialiseFilePath, System.IO.FileMode.Open);
					// UtilProperties is replaced by the deserialized list, then one blank row per
					// entry is added and filled, restoring the index match between entries and
					// rows.
					UtilProperties = (ArrayList) ser.Deserialize(fs);
					fs.Close();
					int nNofRows = UtilProperties.Count;
					for (int i=0; i<nNofRows; i++)
					{
						ListViewItem listItem = new ListViewItem();
						listView1.Items.Add(listItem);

						// Read values into other text boxes for display	
						UpdateListViewProperties(listView1.Items[i].Index);
					}
				}
				catch (Exception)
				{
					MessageBox.Show(this, resman.GetString("SessionCouldNotBeLoaded"));
				}

				// This runs after success and failure alike, so Run and Save match the new queue.
				EnableButtons();
			}			
		}

		/// <summary>
		/// Writes the whole queue, in order, as one XML ArrayList, creating or overwriting the
		/// chosen file.
		/// </summary>
		private void buttonSaveRecipe_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.Filter = "Grid utility batch sessions (*.xml)|*.xml||";
			saveFileDialog1.FileName = "Session1.xml";
			if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				string sSerialiseFilePath = saveFileDialog1.FileName;		
				System.IO.StreamWriter sw = new System.IO.StreamWriter(sSerialiseFilePath);
				System.Type[] extraTypes = new Type[16];
				int nType = 0;
				extraTypes[nType++] = typeof(ClassifyProperties);
				extraTypes[nType++] = typeof(ClipProperties);
				extraTypes[nType++] = typeof(ConvertProperties);
				extraTypes[nType++] = typeof(CurvatureProperties);
				extraTypes[nType++] = typeof(FlipProperties);
				extraTypes[nType++] = typeof(GridToGridClipProperties);
				extraTypes[nType++] = typeof(OverlayProperties);
				extraTypes[nType++] = typeof(ReplaceProperties);
				extraTypes[nType++] = typeof(ReprojectProperties);
				extraTypes[nType++] = typeof(ResampleProperties);
				extraTypes[nType++] = typeof(RotateProperties);
				extraTypes[nType++] = typeof(ShiftProperties);
				extraTypes[nType++] = typeof(SlopeProperties);
				extraTypes[nType++] = typeof(StatisticsProperties);
				extraTypes[nType++] = typeof(SurfaceAreaProperties);
				extraTypes[nType++] = typeof(VectorizeProperties);
				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(ArrayList),extraTypes);
				ser.Serialize(sw,UtilProperties);
				sw.Close();
			}			
		}

		/// <summary>
		/// Native coordinate-system lookup called with ANSI strings and the cdecl convention; its
		/// caller treats 1 as found and reads the two StringBuilders, whose capacity the caller
		/// sets.
		/// </summary>
		[DllImport("ETCoordSys.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
		internal static extern Int32 ETCS_FindCoordSys( string sCoordSys, StringBuilder sCategory, StringBuilder sMember);	

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container, which owns the tooltips, is disposed only on explicit
			// disposal.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.labelProgress = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.buttonAdd = new System.Windows.Forms.Button();
			this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonRun = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonSaveRecipe = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.buttonProperties = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonLoadRecipe = new System.Windows.Forms.Button();
			this.toolTip3 = new System.Windows.Forms.ToolTip(this.components);
			this.toolTip4 = new System.Windows.Forms.ToolTip(this.components);
			this.toolTip5 = new System.Windows.Forms.ToolTip(this.components);
			this.toolTip6 = new System.Windows.Forms.ToolTip(this.components);
			this.toolTip7 = new System.Windows.Forms.ToolTip(this.components);
			this.toolTip8 = new System.Windows.Forms.ToolTip(this.components);
			this.toolTip9 = new System.Windows.Forms.ToolTip(this.components);
			this.toolTip10 = new System.Windows.Forms.ToolTip(this.components);
			this.listView1 = new GridUtilityBatch.ProcessingListView();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			// 
			// labelProgress
			// 
			resources.ApplyResources(this.labelProgress, "labelProgress");
			this.labelProgress.MinimumSize = new System.Drawing.Size(800, 0);
			this.labelProgress.Name = "labelProgress";
			// 
			// buttonAdd
			// 
			this.buttonAdd.BackColor = System.Drawing.Color.White;
			this.buttonAdd.ForeColor = System.Drawing.Color.White;
			this.buttonAdd.Image = global::GridUtilityBatch.Properties.Resources.AddButton;
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.toolTip1.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
			this.buttonAdd.UseVisualStyleBackColor = false;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.ForeColor = System.Drawing.Color.White;
			this.buttonRemove.Image = global::GridUtilityBatch.Properties.Resources.RemoveButton;
			this.buttonRemove.Name = "buttonRemove";
			this.toolTip2.SetToolTip(this.buttonRemove, resources.GetString("buttonRemove.ToolTip"));
			this.buttonRemove.UseVisualStyleBackColor = false;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonRun
			// 
			this.buttonRun.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonRun, "buttonRun");
			this.buttonRun.ForeColor = System.Drawing.Color.White;
			this.buttonRun.Image = global::GridUtilityBatch.Properties.Resources.PlayButton;
			this.buttonRun.Name = "buttonRun";
			this.toolTip2.SetToolTip(this.buttonRun, resources.GetString("buttonRun.ToolTip"));
			this.toolTip3.SetToolTip(this.buttonRun, resources.GetString("buttonRun.ToolTip1"));
			this.buttonRun.UseVisualStyleBackColor = false;
			this.buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
			// 
			// buttonStop
			// 
			this.buttonStop.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonStop, "buttonStop");
			this.buttonStop.ForeColor = System.Drawing.Color.White;
			this.buttonStop.Image = global::GridUtilityBatch.Properties.Resources.StopButton;
			this.buttonStop.Name = "buttonStop";
			this.toolTip4.SetToolTip(this.buttonStop, resources.GetString("buttonStop.ToolTip"));
			this.toolTip2.SetToolTip(this.buttonStop, resources.GetString("buttonStop.ToolTip1"));
			this.buttonStop.UseVisualStyleBackColor = false;
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// buttonUp
			// 
			this.buttonUp.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonUp, "buttonUp");
			this.buttonUp.ForeColor = System.Drawing.Color.White;
			this.buttonUp.Image = global::GridUtilityBatch.Properties.Resources.UpArrow2;
			this.buttonUp.Name = "buttonUp";
			this.toolTip2.SetToolTip(this.buttonUp, resources.GetString("buttonUp.ToolTip"));
			this.toolTip5.SetToolTip(this.buttonUp, resources.GetString("buttonUp.ToolTip1"));
			this.buttonUp.UseVisualStyleBackColor = false;
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// buttonSaveRecipe
			// 
			resources.ApplyResources(this.buttonSaveRecipe, "buttonSaveRecipe");
			this.buttonSaveRecipe.BackColor = System.Drawing.Color.White;
			this.buttonSaveRecipe.ForeColor = System.Drawing.Color.White;
			this.buttonSaveRecipe.Image = global::GridUtilityBatch.Properties.Resources.Save;
			this.buttonSaveRecipe.Name = "buttonSaveRecipe";
			this.toolTip2.SetToolTip(this.buttonSaveRecipe, resources.GetString("buttonSaveRecipe.ToolTip"));
			this.toolTip10.SetToolTip(this.buttonSaveRecipe, resources.GetString("buttonSaveRecipe.ToolTip1"));
			this.buttonSaveRecipe.UseVisualStyleBackColor = false;
			this.buttonSaveRecipe.Click += new System.EventHandler(this.buttonSaveRecipe_Click);
			// 
			// buttonDown
			// 
			this.buttonDown.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonDown, "buttonDown");
			this.buttonDown.ForeColor = System.Drawing.Color.White;
			this.buttonDown.Image = global::GridUtilityBatch.Properties.Resources.DownArrow2;
			this.buttonDown.Name = "buttonDown";
			this.toolTip2.SetToolTip(this.buttonDown, resources.GetString("buttonDown.ToolTip"));
			this.toolTip6.SetToolTip(this.buttonDown, resources.GetString("buttonDown.ToolTip1"));
			this.buttonDown.UseVisualStyleBackColor = false;
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// buttonProperties
			// 
			this.buttonProperties.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonProperties, "buttonProperties");
			this.buttonProperties.ForeColor = System.Drawing.Color.White;
			this.buttonProperties.Image = global::GridUtilityBatch.Properties.Resources.Properties;
			this.buttonProperties.Name = "buttonProperties";
			this.toolTip2.SetToolTip(this.buttonProperties, resources.GetString("buttonProperties.ToolTip"));
			this.toolTip7.SetToolTip(this.buttonProperties, resources.GetString("buttonProperties.ToolTip1"));
			this.buttonProperties.UseVisualStyleBackColor = false;
			this.buttonProperties.Click += new System.EventHandler(this.buttonProperties_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.BackColor = System.Drawing.Color.White;
			this.buttonHelp.ForeColor = System.Drawing.Color.White;
			this.buttonHelp.Image = global::GridUtilityBatch.Properties.Resources.Help2;
			this.buttonHelp.Name = "buttonHelp";
			this.toolTip2.SetToolTip(this.buttonHelp, resources.GetString("buttonHelp.ToolTip"));
			this.toolTip8.SetToolTip(this.buttonHelp, resources.GetString("buttonHelp.ToolTip1"));
			this.buttonHelp.UseVisualStyleBackColor = false;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonLoadRecipe
			// 
			resources.ApplyResources(this.buttonLoadRecipe, "buttonLoadRecipe");
			this.buttonLoadRecipe.BackColor = System.Drawing.Color.White;
			this.buttonLoadRecipe.ForeColor = System.Drawing.Color.White;
			this.buttonLoadRecipe.Image = global::GridUtilityBatch.Properties.Resources.Open;
			this.buttonLoadRecipe.Name = "buttonLoadRecipe";
			this.toolTip2.SetToolTip(this.buttonLoadRecipe, resources.GetString("buttonLoadRecipe.ToolTip"));
			this.toolTip9.SetToolTip(this.buttonLoadRecipe, resources.GetString("buttonLoadRecipe.ToolTip1"));
			this.buttonLoadRecipe.UseVisualStyleBackColor = false;
			this.buttonLoadRecipe.Click += new System.EventHandler(this.buttonLoadRecipe_Click);
			// 
			// listView1
			// 
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.FullRowSelect = true;
			this.listView1.HideSelection = false;
			this.listView1.Name = "listView1";
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseClick);
			this.listView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDoubleClick);
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonLoadRecipe);
			this.Controls.Add(this.buttonSaveRecipe);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonProperties);
			this.Controls.Add(this.buttonDown);
			this.Controls.Add(this.buttonUp);
			this.Controls.Add(this.labelProgress);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.buttonStop);
			this.Controls.Add(this.buttonRun);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.listView1);
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
