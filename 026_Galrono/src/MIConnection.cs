/*
 * Wraps a connection to a running MapInfo instance and sends MapBasic Eval and Do commands through
 * one of three channels chosen per call: the in-process .NET interop API when called on the thread
 * recorded by InitConnection(string), the native dialogs.dll exports when no thread was recorded,
 * and the COM dispatch object otherwise. Each channel runs its MapInfo call under the shared
 * static _mapInfoCommunicationLock, turns a failure into an empty string or false, keeps the
 * message for LastErrorDescription and may log the command. Worker threads register with
 * WorkerStarted and unregister with WorkerFinished, so that COM calls use a second dispatch object
 * for the current process while a worker is registered. Queries to named MBX applications,
 * shell-specific help file paths and cached directory preferences build on the same channels.
 */
#pragma warning disable 108,114
#pragma warning disable 1591

namespace Galrono
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.IO;
    using System.Linq;
    using System.Diagnostics;
    using System.Data.SqlClient;
    using System.Data.OleDb;
    using System.Runtime.InteropServices;
    using System.Globalization;
    using System.Threading;

    public partial class MIConnection
    {
        private const string _logCategory = "Core";
        public const int TIME_ONLY_YEAR = 1901;
        public const string DATACOLUMN_DATEONLY_MARKER = "DateOnly";
        public const string DATACOLUMN_TIMEONLY_MARKER = "TimeOnly";
        public const string DATACOLUMN_DATETIME_MARKER = "DateTime";

        /// <summary>
        /// Main MapInfo dispatch object; the dialogs.dll calls, the COM path when no worker is
        /// registered, and the MBX lookups all go through it.
        /// </summary>
        Interop.MapInfo.DMapInfo _mapInfoApp;
        Logger _logger = null;
        /// <summary>
        /// Set by IsLoggerEnabled; the Eval and Do paths test its flags bitwise to decide whether a
        /// success or a failure gets written.
        /// </summary>
        LogOption _logOption = LogOption.None;

        /// <summary>
        /// Second dispatch object obtained by WorkerStarted for the current process; it replaces
        /// _mapInfoApp only while _workerThreadID is not -1, and WorkerFinished clears both.
        /// </summary>
        Interop.MapInfo.DMapInfo _mapInfoAppWorker;
        string _strProgramDir;
        string _strConfigDir;
        string _strMainMbx;
        string _strTempDir;
        string _strPickListDir;
        /// <summary>
        /// Message of the most recent failed Eval or Do on any channel; successful calls do not
        /// clear it, so LastErrorDescription can report an older failure, and it is null until the
        /// first failure.
        /// </summary>
        private string m_strLastError;
        /// <summary>
        /// Filled lazily by the MIProDirectoryPreferences property the first time it reports itself
        /// uninitialised.
        /// </summary>
        private MIProDirectoryPreferences _MIProDirectoryPreferences = new MIProDirectoryPreferences();
        private int _threadID = -1; //worker threads call connect from InitConnection so can disconnect from local one
        /// <summary>
        /// Managed thread id of the worker that called WorkerStarted, or -1; any other value makes
        /// the COM paths and the MBX lookups use _mapInfoAppWorker.
        /// </summary>
        private int _workerThreadID = -1;
        private bool _exitIfConnectionFails = true; //should call Application.Exit if connection fails

        //section added for  MapInfo dll Entry Points

        [DllImport("user32.dll")]
        private static extern bool InSendMessage();

        /// <summary>
        /// The dialogs.dll entry points below use cdecl and ANSI strings; those that return IntPtr
        /// hand back a native ANSI string, which the private wrappers convert with
        /// Marshal.PtrToStringAnsi once the native call returns.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("dialogs.dll", EntryPoint = "GetMBXVariable", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr GetMBXVariable0(Interop.MapInfo.DMapInfo hMapInfo, string strMbxApp, string strVariable);

        [System.Runtime.InteropServices.DllImportAttribute("dialogs.dll", EntryPoint = "GetDDEQuery", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr GetDDEQuery0(Interop.MapInfo.DMapInfo hMapInfo, string strMbxApp, string strQuery);

        [System.Runtime.InteropServices.DllImportAttribute("dialogs.dll", EntryPoint = "DoDDECommand", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern bool DoDDECommand(Interop.MapInfo.DMapInfo hMapInfo, string strMbxApp, string strCommand);

        /// <summary>
        /// A return of zero means failure; DoUseDialogsDll then reads the reason through
        /// MapInfoLastError.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("dialogs.dll", EntryPoint = "MapInfoDo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int MapInfoDo(Interop.MapInfo.DMapInfo hMapInfo, string strCommand);

        [System.Runtime.InteropServices.DllImportAttribute("dialogs.dll", EntryPoint = "MapInfoEval", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr MapInfoEval0(Interop.MapInfo.DMapInfo hMapInfo, string strCommand);

        [System.Runtime.InteropServices.DllImportAttribute("dialogs.dll", EntryPoint = "MapInfoLastError", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr MapInfoLastError0();

        [System.Runtime.InteropServices.DllImportAttribute("dialogs.dll", EntryPoint = "ConnectToMapInfoWithoutAppCheck", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int ConnectToMapInfoWithoutAppCheck(System.IntPtr nMapInfoHandle);

        [System.Runtime.InteropServices.DllImportAttribute("dialogs.dll", EntryPoint = "ConnectToMapInfoWithoutAppCheckDispatch", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int ConnectToMapInfoWithoutAppCheckDispatch(Interop.MapInfo.DMapInfo hMapInfo);

        [System.Runtime.InteropServices.DllImportAttribute("dialogs.dll", EntryPoint = "ConnectToMapInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int ConnectToMapInfo(System.IntPtr hMapInfo);

        /// <summary>
        /// Standard OLE call that resolves a ProgID to its CLSID and returns an HRESULT.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)] string lpszProgID,
                                                   out Guid pclsid);

        [System.Runtime.InteropServices.DllImportAttribute("dialogs.dll", EntryPoint = "GetMapInfoTableFieldValue", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern string GetMapInfoTableFieldValue(Interop.MapInfo.DMapInfo hMapInfo, string strTable, string strField);

        //end section

        public void WriteLog(string type, string method, string command, string result, string exception)
        {
            // Unlike the Eval and Do paths, this checks only that logging is on, not which
            // category is chosen, so any option other than None writes the entry.
            if (_logger != null && _logOption != LogOption.None)
            {
                _logger.Write(type, method, command, result, exception);
            }
        }

        /// <summary>
        /// Lazily loaded view of MapInfo's directory preferences.
        /// </summary>
        public MIProDirectoryPreferences MIProDirectoryPreferences
        {
            get
            {
                // The first read runs fourteen Eval calls, so it needs a live connection; an Eval
                // that fails leaves its entry as an empty string.
                if (!_MIProDirectoryPreferences.Initialized)
                {
                    GetMIProDirectoryPreferences();
                }
                
                return _MIProDirectoryPreferences;
            }
        }

        /// <summary>
        /// Asks MapInfo for each directory preference by index through Eval, which picks the
        /// channel for the calling thread; the properties are not filled in index order, and index
        /// 10 fills RemoteTables between indices 0 and 1.
        /// </summary>
        private void GetMIProDirectoryPreferences()
        {
            _MIProDirectoryPreferences.Tables = Eval("GetPreferencePath$(0)");
            _MIProDirectoryPreferences.RemoteTables = Eval("GetPreferencePath$(10)");
            _MIProDirectoryPreferences.Workspaces = Eval("GetPreferencePath$(1)");
            _MIProDirectoryPreferences.MapBasicPrograms = Eval("GetPreferencePath$(2)");
            _MIProDirectoryPreferences.ImportFiles = Eval("GetPreferencePath$(3)");
            _MIProDirectoryPreferences.SQLQueries = Eval("GetPreferencePath$(4)");
            _MIProDirectoryPreferences.Themetemplates = Eval("GetPreferencePath$(5)");
            _MIProDirectoryPreferences.SavedQueries = Eval("GetPreferencePath$(6)");
            _MIProDirectoryPreferences.NewGrids = Eval("GetPreferencePath$(7)");
            _MIProDirectoryPreferences.CrystalReportsFiles = Eval("GetPreferencePath$(8)");
            _MIProDirectoryPreferences.GraphSupportFiles = Eval("GetPreferencePath$(9)");
            _MIProDirectoryPreferences.ShapeFilesTables = Eval("GetPreferencePath$(11)");
            _MIProDirectoryPreferences.WFSTables = Eval("GetPreferencePath$(12)");
            _MIProDirectoryPreferences.WMSTables = Eval("GetPreferencePath$(13)");

        }

        /// <summary>
        /// Sets _logOption as a side effect as well as returning whether logging is on; the key
        /// path depends on ShellName, so the result follows whatever main MBX name is known when
        /// this runs.
        /// </summary>
        private bool IsLoggerEnabled()
        {
            // Reads LoggingOption from HKCU\Software\Galrono\<ShellName>\Setup. A missing key, a
            // missing value or an unrecognised string all leave logging off.
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(String.Format("Software\\Galrono\\{0}\\Setup", ShellName()));
            if (registryKey == null || registryKey.GetValue("LoggingOption") == null)
            {
                return false;
            }

            // The value is lower-cased before matching, so "EvalFailure" and "evalfailure" both
            // select LogOption.EvalFailure.
            string strLogOption = registryKey.GetValue("LoggingOption").ToString();
            strLogOption = strLogOption.ToLowerInvariant();

            if (strLogOption == "all")
            {
                _logOption = LogOption.All;
            }
            else if (strLogOption == "do")
            {
                _logOption = LogOption.Do;
            }
            else if (strLogOption == "eval")
            {
                _logOption = LogOption.Eval;
            }
            else if (strLogOption == "allfailure")
            {
                _logOption = LogOption.AllFailure;
            }
            else if (strLogOption == "dofailure")
            {
                _logOption = LogOption.DoFailure;
            }
            else if (strLogOption == "evalfailure")
            {
                _logOption = LogOption.EvalFailure;
            }
            else
            {
                _logOption = LogOption.None;
            }

            return (_logOption != LogOption.None);
        }

        public Interop.MapInfo.DMapInfo MapInfoApp
        {
            get { return _mapInfoApp; }
        }

        //needed because calls to Application.Exit() were being
        //called when the MI process is started on a secondary thread.
        public bool ExitIfConnectionFails
        {
            get { return _exitIfConnectionFails; }
            set { _exitIfConnectionFails = value; }
        }

        /// <summary>
        /// Singleton instance of the Mapinfo connection class
        /// </summary>
        public static MIConnection Instance
        {
            // The first read creates the object with the default constructor, which connects with
            // hooks on. Every constructor and InitConnection overload also stores itself here, so
            // the most recently built or initialised object becomes the instance.
            get
            {
                if (_instance == null)
                {
                    _instance = new MIConnection();
                }
                return _instance;
            }
        }

        #region Comms Constructors
        /// <summary>
        /// Constructor for the MICOnnection Class
        /// </summary>
        public MIConnection()
        {
            // Registering before connecting means any code reached during InitMapInfoConnection
            // that reads Instance gets this object and does not build a second one.
            _instance = this;
            InitMapInfoConnection(true, true);

            // ShellName reads _strMainMbx, so this check runs after the connection step; the
            // registry key and the log folder follow the main MBX name known at this point and
            // fall back to Shell when it matches none.
            if (IsLoggerEnabled())
            {
                // The log file lands at %AppData%\Galrono\<ShellName>\GalronoEvalDo.log, e.g.
                // ...\Galrono\Discover\GalronoEvalDo.log for discover.mbx.
                _logger = new Logger(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Galrono\" + ShellName() + @"\GalronoEvalDo.log"), _logOption);
            }
        }

        /// <summary>
        /// Constructor for the MIConnection Class
        /// </summary>
        /// <param name="bInitConnection">If true make connection to MapInfo</param>
        public MIConnection(bool bInitConnection)
        {
            // Without bInitConnection no connection is made, but logging is still configured,
            // using whatever _strMainMbx already holds for the shell name.
            _instance = this;
            if (bInitConnection)
                InitMapInfoConnection(true, true);

            if (IsLoggerEnabled())
            {
                _logger = new Logger(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Galrono\" + ShellName() + @"\GalronoEvalDo.log"), _logOption);
            }
        }

        /// <summary>
        /// Constructor for the MIConnection Class
        /// </summary>
        /// <param name="bInitConnection">Initialise the connection to the Mapinfo app</param>
        /// <param name="hookEvents"> </param>
        /// <param name="nMapInfoWinID"> </param>
        public MIConnection(bool bInitConnection, bool hookEvents, int nMapInfoWinID)
        {
            // nMapInfoWinID goes to the InitMapInfoConnection overload that takes a window id; the
            // constructors without it use the overload without it.
            _instance = this;
            if (bInitConnection)
            {
                InitMapInfoConnection(true, hookEvents, nMapInfoWinID);
            }

            if (IsLoggerEnabled())
            {
                _logger = new Logger(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Galrono\" + ShellName() + @"\GalronoEvalDo.log"), _logOption);
            }
        }

        /// <summary>
        /// Constructor for the MIConnection Class
        /// </summary>
        /// <param name="bInitConnection">Initialise the connection to the Mapinfo app</param>
        /// <param name="hookEvents"> </param>
        public MIConnection(bool bInitConnection, bool hookEvents)
        {
            _instance = this;
            if (bInitConnection)
            {
                InitMapInfoConnection(true, hookEvents);
            }

            if (IsLoggerEnabled())
            {
                _logger = new Logger(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Galrono\" + ShellName() + @"\GalronoEvalDo.log"), _logOption);
            }
        }

        /// <summary>
        /// Used when you wish to know the type of the parent thread.
        /// </summary>
        /// <param name="parentType">Used by the MICallback controls to determine its time of the parents thread.</param>
        public void InitConnection(string parentType)
        {
            // Only this overload records the calling thread. Afterwards Eval and Do on this thread
            // use the .NET interop API and calls from other threads use COM, while DoMBXCommand,
            // DoMBXQuery and GetMBXVariable switch from dialogs.dll to the COM application
            // collection.
            _threadID = Thread.CurrentThread.ManagedThreadId;
            _instance = this;
            // Hooks are off for every InitConnection overload that does not take
            // ensureGalronoShellRunning.
            InitMapInfoConnection(true, false);
        }

        public void InitConnection()
        {
            // Leaves _threadID as it is, so if InitConnection(string) never ran, Eval and Do keep
            // using dialogs.dll.
            _instance = this;
            InitMapInfoConnection(true, false);
        }

        /// <summary>
        /// Passes nMapInfoWinID through with hooks off and does not record a thread.
        /// </summary>
        public void InitConnection(int nMapInfoWinID)
        {
            _instance = this;
            InitMapInfoConnection(true, false, nMapInfoWinID);
        }

        public void InitConnection(bool ensureGalronoShellRunning, int nMapInfoWinID)
        {
            _instance = this;
            // Overloads that take ensureGalronoShellRunning always connect with hooks on.
            InitMapInfoConnection(ensureGalronoShellRunning, true, nMapInfoWinID);
        }

        public void InitConnection(bool ensureGalronoShellRunning)
        {
            _instance = this;
            InitMapInfoConnection(ensureGalronoShellRunning, true);
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread, not on the thread recorded in
        /// _threadID.
        /// </summary>
        ~MIConnection()
        {
            ReleaseMapInfoConnection();
        }
        #endregion

        /// <summary>
        /// Must be called on the worker thread itself, because it records Thread.CurrentThread; it
        /// does nothing unless InitConnection(string) recorded a parent thread first.
        /// </summary>
        public void WorkerStarted()
        {
            if (_threadID != -1) //the parent thread had to be the main thread
            {
                //update so we know we are on another thread
                _workerThreadID = Thread.CurrentThread.ManagedThreadId;
                // When called on the parent thread no new connection is made, and if no worker
                // connection exists the reset below keeps the COM paths on _mapInfoApp.
                if (_workerThreadID != _threadID)
                {
   
                    Process process = System.Diagnostics.Process.GetCurrentProcess();

                    // Connects to the MapInfo instance in this same process by its process id,
                    // which gives the worker its own dispatch object.
                    _mapInfoAppWorker = ConnectToSpecificMapInfoPID(process.Id);
                
                    process = null;
                }

                // A failed connection must reset the id, or the COM paths would call through a
                // null _mapInfoAppWorker.
                if (_mapInfoAppWorker == null)
                {
                    _workerThreadID = -1;
                }
            }
        }

        /// <summary>
        /// Pairs with WorkerStarted; after it, the COM paths and the MBX lookups go back to
        /// _mapInfoApp.
        /// </summary>
        public void WorkerFinished()
        {
            _mapInfoAppWorker = null;
            _workerThreadID = -1;
        }

        /// <summary>
        /// The ref-bool form of Monitor.Enter lets the finally block release the lock only if it
        /// was acquired. Monitor is reentrant, so a caller that already holds the lock can still
        /// use this wrapper, and a zero native pointer comes back from Marshal.PtrToStringAnsi as
        /// null.
        /// </summary>
        private static string GetMBXVariable(Interop.MapInfo.DMapInfo hMapInfo, string strMbxApp, string strVariable)
        {
            IntPtr pResult;
            bool gotLockMapInfoCommunication = false;
            try
            {
                Monitor.Enter(_mapInfoCommunicationLock, ref gotLockMapInfoCommunication);
                pResult = GetMBXVariable0(hMapInfo, strMbxApp, strVariable);
            }
            finally
            {
                if (gotLockMapInfoCommunication)
                {
                    Monitor.Exit(_mapInfoCommunicationLock);
                }
            }
            return Marshal.PtrToStringAnsi(pResult);
        }

        private static string GetDDEQuery(Interop.MapInfo.DMapInfo hMapInfo, string strMbxApp, string strQuery)
        {
            IntPtr pResult;
            bool gotLockMapInfoCommunication = false;
            try
            {

                Monitor.Enter(_mapInfoCommunicationLock, ref gotLockMapInfoCommunication);
                pResult = GetDDEQuery0(hMapInfo, strMbxApp, strQuery);
            }
            finally
            {
                if (gotLockMapInfoCommunication)
                {
                    Monitor.Exit(_mapInfoCommunicationLock);
                }
            }
            return Marshal.PtrToStringAnsi(pResult);
        }

        private static string MapInfoEval(Interop.MapInfo.DMapInfo hMapInfo, string strCommand)
        {
            IntPtr pResult;
            bool gotLockMapInfoCommunication = false;
            try
            {
                Monitor.Enter(_mapInfoCommunicationLock, ref gotLockMapInfoCommunication);
                pResult = MapInfoEval0(hMapInfo, strCommand);
            }
            finally
            {
                if (gotLockMapInfoCommunication)
                {
                    Monitor.Exit(_mapInfoCommunicationLock);
                }
            }
            return Marshal.PtrToStringAnsi(pResult);
        }

        /// <summary>
        /// Reads the native error text without taking the lock; DoUseDialogsDll calls it while it
        /// already holds the lock.
        /// </summary>
        private static string MapInfoLastError()
        {
            IntPtr pResult;

            pResult = MapInfoLastError0();

            return Marshal.PtrToStringAnsi(pResult);
        }

        /// <summary>
        /// Public entry to the private dispatcher that picks a channel by thread; the EvalUse
        /// methods skip that choice.
        /// </summary>
        public string EvalRaw(string strCommand)
        {
            return Eval(strCommand);
        }

        /// <summary>
        /// Chooses the channel by thread: the thread recorded by InitConnection(string) uses .NET
        /// interop, no recorded thread (-1) uses dialogs.dll, and any other thread uses COM. With
        /// _threadID 5, a call from thread 5 goes to EvalUseDotNet and a call from thread 9 goes to
        /// EvalUseCOM.
        /// </summary>
        private string Eval(string strCommand)
        {
            if (_threadID == Thread.CurrentThread.ManagedThreadId)
            {
                return EvalUseDotNet(strCommand);
            }

            if (_threadID == -1)
            {
                return EvalUseDialogsDll(strCommand);
            }

            return EvalUseCOM(strCommand);
        }

        /// <summary>
        /// Can be called directly to force the .NET interop channel whatever the thread; it never
        /// returns null, and any failure yields an empty string with the message kept in
        /// m_strLastError.
        /// </summary>
        public string EvalUseDotNet(string strCommand)
        {
            string strResult;

            bool gotLockMapInfoCommunication = false;

            try
            {
                try
                {
                    Monitor.Enter(_mapInfoCommunicationLock, ref gotLockMapInfoCommunication);

                    strResult = MapInfo.MiPro.Interop.InteropServices.MapInfoApplication.Eval(strCommand);

                }
                finally
                {
                    if (gotLockMapInfoCommunication)
                    {
                        Monitor.Exit(_mapInfoCommunicationLock);
                    }
                }

                if (strResult == null)
                {
                    strResult = string.Empty;
                }

                // The bitwise test means that any option whose flags include Eval logs successful
                // evaluations.
                if (_logger != null && (_logOption & LogOption.Eval) == LogOption.Eval)
                {
                    _logger.Write("Eval", "DotNet", strCommand, strResult, "");
                }
            }
            catch (COMException com)
            {
                m_strLastError = com.Message;
                if (_logger != null && (_logOption & LogOption.EvalFailure) == LogOption.EvalFailure)
                {
                    _logger.Write("Eval", "DotNet", strCommand, "", m_strLastError);
                }
                strResult = string.Empty;
                // Only the three listed COM error codes end the application, and only while
                // ExitIfConnectionFails is true; any other COM error just returns an empty string.
                if (_exitIfConnectionFails)
                {
                    if (com.ErrorCode == unchecked((int)0x800706B5) ||
                        com.ErrorCode == unchecked((int)0x800706BA) ||
                        com.ErrorCode == unchecked((int)0x800706BE))
                    {

                        Application.Exit();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions that are not COM exceptions never close the application.
                m_strLastError = ex.Message;
                if (_logger != null && (_logOption & LogOption.EvalFailure) == LogOption.EvalFailure)
                {
                    _logger.Write("Eval", "DotNet", strCommand, "", m_strLastError);
                }
                strResult = string.Empty;
            }

            return strResult;
        }

        public string EvalUseDialogsDll(string strCommand)
        {
            string strResult = "";

            bool gotLockMapInfoCommunication = false;

            try
            {
                try
                {
                    Monitor.Enter(_mapInfoCommunicationLock, ref gotLockMapInfoCommunication);
                    // MapInfoEval takes the same lock again; Monitor is reentrant on one thread,
                    // so the nested acquire does not block.
                    strResult = MapInfoEval(_mapInfoApp, strCommand);
                    if (strResult == null)
                    {
                        strResult = string.Empty;
                    }
                }
                finally
                {
                    if (gotLockMapInfoCommunication)
                    {
                        Monitor.Exit(_mapInfoCommunicationLock);
                    }
                }

                if (_logger != null && (_logOption & LogOption.Eval) == LogOption.Eval)
                {
                    _logger.Write("Eval", "Dll", strCommand, strResult, "");
                }
            }
            catch (COMException com)
            {
                m_strLastError = com.Message;
                if (_logger != null && (_logOption & LogOption.EvalFailure) == LogOption.EvalFailure)
                {
                    _logger.Write("Eval", "Dll", strCommand, "", m_strLastError);
                }
                strResult = "";
                if (_exitIfConnectionFails)
                {
                    if (com.ErrorCode == unchecked((int)0x800706B5) ||
                        com.ErrorCode == unchecked((int)0x800706BA) ||
                        com.ErrorCode == unchecked((int)0x800706BE))
                    {
                        Application.Exit();
                    }
                }
            }
            catch (Exception ex)
            {
                m_strLastError = ex.Message;
                if (_logger != null && (_logOption & LogOption.EvalFailure) == LogOption.EvalFailure)
                {
                    _logger.Write("Eval", "Dll", strCommand, "", m_strLastError);
                }
                strResult = "";
            }

            return strResult;
        }

        public string EvalUseCOM(string strCommand)
        {
            string strResult;
            bool gotLockMapInfoCommunication = false;
            try
            {
                try
                {
                    Monitor.Enter(_mapInfoCommunicationLock, ref gotLockMapInfoCommunication);
                    // The test reads the shared _workerThreadID, not the calling thread, so while
                    // a worker is registered every COM call, from whatever thread, goes through
                    // _mapInfoAppWorker.
                    if (_workerThreadID != -1)
                    {
                        strResult = _mapInfoAppWorker.Eval(strCommand);
                    }
                    else
                    {
                        strResult = _mapInfoApp.Eval(strCommand);
                    }
                }
                finally
                {
                    if (gotLockMapInfoCommunication)
                    {
                        Monitor.Exit(_mapInfoCommunicationLock);
                    }
                }

                if (strResult == null)
                {
                    strResult = string.Empty;
                }

                if (_logger != null && (_logOption & LogOption.Eval) == LogOption.Eval)
                {
                    _logger.Write("Eval", "COM", strCommand, strResult, "");
                }
            }
            catch (COMException com)
            {
                m_strLastError = com.Message;
                if (_logger != null && (_logOption & LogOption.EvalFailure) == LogOption.EvalFailure)
                {
                    _logger.Write("Eval", "COM", strCommand, "", m_strLastError);
                }
                strResult = "";
                if (_exitIfConnectionFails)
                {
                    if (com.ErrorCode == unchecked((int)0x800706B5) ||
                        com.ErrorCode == unchecked((int)0x800706BA) ||
                        com.ErrorCode == unchecked((int)0x800706BE))
                    {
                        Application.Exit();
                    }
                }
            }
            catch (Exception ex)
            {
                m_strLastError = ex.Message;
                if (_logger != null && (_logOption & LogOption.EvalFailure) == LogOption.EvalFailure)
                {
                    _logger.Write("Eval", "COM", strCommand, "", m_strLastError);
                }
                strResult = "";
            }

            return strResult;
        }

        /// <summary>
        /// Calls Do without format arguments, so braces in strCommand are never treated as
        /// placeholders.
        /// </summary>
        public bool DoRaw(string strCommand)
        {
            return Do(strCommand);
        }

        /// <summary>
        /// Executes a MapBasic Do command within MapInfo
        /// </summary>
        /// <param name="strCommand">MapBasic command to execute</param>
        /// <returns>True = Success, False = Failure</returns>
        internal bool Do(string strCommand, params object[] args)
        {
            // Formatting runs only when arguments are given, so a command with literal braces and
            // no arguments passes unchanged, while Do("Close Table {0}", "Roads") sends "Close
            // Table Roads".
            if (args.Length > 0)
            {
                strCommand = string.Format(strCommand, args);
            }
            //place the Do on correct thread
            if (_threadID == Thread.CurrentThread.ManagedThreadId)
            {
                return DoUseDotNet(strCommand);
            }
            if (_threadID == -1)
            {
                return DoUseDialogsDll(strCommand);
            }

            return DoUseCOM(strCommand);

        }

        /// <summary>
        /// Sets the Window object for Map Basic to associate connect it to.
        /// </summary>
        /// <param name="handle">The messager handle of a wnidow or IntPtr.Zero</param>
        /// <returns>True: The call completed successfully.</returns>
        public bool SetApplicationWindow(IntPtr handle)
        {
            // IntPtr formats as a decimal number, so a handle of 0x1A2B sends "Set Application
            // Window 6699"; the invariant culture keeps locale settings out of the text.
            if (handle == IntPtr.Zero)
                return DoRaw("Set Application Window 0");
            else
                return DoRaw(
                    string.Format(CultureInfo.InvariantCulture,
                    "Set Application Window {0}", handle)
                );
        }

        public bool DoUseDotNet(string strCommand)
        {
            bool bSuccess;
            bool gotLockMapInfoCommunication = false;

            try
            {
                try
                {
                    Monitor.Enter(_mapInfoCommunicationLock, ref gotLockMapInfoCommunication);
                    MapInfo.MiPro.Interop.InteropServices.MapInfoApplication.Do(strCommand);
                }
                finally
                {
                    if (gotLockMapInfoCommunication)
                    {
                        Monitor.Exit(_mapInfoCommunicationLock);
                    }
                }

                // Success here means only that the interop call returned without throwing.
                bSuccess = true;
                if (_logger != null && (_logOption & LogOption.Do) == LogOption.Do)
                {
                    _logger.Write("Do", "DotNet", strCommand, "", "");
                }
            }
            catch (COMException com)
            {
                m_strLastError = com.Message;
                if (_logger != null && (_logOption & LogOption.DoFailure) == LogOption.DoFailure)
                {
                    _logger.Write("Do", "DotNet", strCommand, "", m_strLastError);
                }
                bSuccess = false;
                if (_exitIfConnectionFails)
                {
                    if (com.ErrorCode == unchecked((int)0x800706B5) ||
                        com.ErrorCode == unchecked((int)0x800706BA) ||
                        com.ErrorCode == unchecked((int)0x800706BE))
                    {

                        Application.Exit();
                    }
                }
            }
            catch (Exception ex)
            {
                m_strLastError = ex.Message;
                if (_logger != null && (_logOption & LogOption.DoFailure) == LogOption.DoFailure)
                {
                    _logger.Write("Do", "DotNet", strCommand, "", m_strLastError);
                }
                bSuccess = false;
            }

            return bSuccess;
        }

        public bool DoUseDialogsDll(string strCommand)
        {
            bool bSuccess;
            int nSuccess;
            bool gotLockMapInfoCommunication = false;
            try
            {
                try
                {
                    Monitor.Enter(_mapInfoCommunicationLock, ref gotLockMapInfoCommunication);

                    //ask the DLL
                    if (MapInfoDo(_mapInfoApp, strCommand) == 0)
                    {
                        // A zero return is retried once with the same command; only a second zero
                        // counts as failure and fetches the native error text.
                        nSuccess = MapInfoDo(_mapInfoApp, strCommand);
                        if (nSuccess == 0)
                        {
                            m_strLastError = MapInfoLastError();
                            bSuccess = false;
                            if (_logger != null && (_logOption & LogOption.DoFailure) == LogOption.DoFailure)
                            {
                                _logger.Write("Do", "Dll", strCommand, "", m_strLastError);
                            }
                        }
                        else
                        {
                            bSuccess = true;
                        }
                    }
                    else
                    {
                        bSuccess = true;
                    }
                }
                finally
                {
                    if (gotLockMapInfoCommunication)
                    {
                        Monitor.Exit(_mapInfoCommunicationLock);
                    }
                }

                if (_logger != null && (_logOption & LogOption.Do) == LogOption.Do)
                {
                    _logger.Write("Do", "Dll", strCommand, "", "");
                }

            }
            catch (COMException com)
            {
                m_strLastError = com.Message;
                if (_logger != null && (_logOption & LogOption.DoFailure) == LogOption.DoFailure)
                {
                    _logger.Write("Do", "Dll", strCommand, "", m_strLastError);
                }
                bSuccess = false;
                if (_exitIfConnectionFails)
                {
                    if (com.ErrorCode == unchecked((int)0x800706B5) ||
                        com.ErrorCode == unchecked((int)0x800706BA) ||
                        com.ErrorCode == unchecked((int)0x800706BE))
                    {
                        Application.Exit();
                    }
                }
            }
            catch (Exception ex)
            {
                m_strLastError = ex.Message;
                if (_logger != null && (_logOption & LogOption.DoFailure) == LogOption.DoFailure)
                {
                    _logger.Write("Do", "Dll", strCommand, "", m_strLastError);
                }
                bSuccess = false;
            }

            return bSuccess;
        }

        public bool DoUseCOM(string strCommand)
        {
            bool bSuccess;
            bool gotLockMapInfoCommunication = false;
            try
            {
                try
                {
                    Monitor.Enter(_mapInfoCommunicationLock, ref gotLockMapInfoCommunication);

                    // Same worker selection as EvalUseCOM.
                    if (_workerThreadID != -1)
                    {
                        _mapInfoAppWorker.Do(strCommand);

                    }
                    else
                    {
                        _mapInfoApp.Do(strCommand);

                    }
                }
                finally
                {
                    if (gotLockMapInfoCommunication)
                    {
                        Monitor.Exit(_mapInfoCommunicationLock);
                    }
                }
                bSuccess = true;
                if (_logger != null && (_logOption & LogOption.Do) == LogOption.Do)
                {
                    _logger.Write("Do", "COM", strCommand, "", "");
                }
            }
            catch (COMException com)
            {
                m_strLastError = com.Message;
                if (_logger != null && (_logOption & LogOption.DoFailure) == LogOption.DoFailure)
                {
                    _logger.Write("Do", "COM", strCommand, "", m_strLastError);
                }
                bSuccess = false;
                if (_exitIfConnectionFails)
                {
                    if (com.ErrorCode == unchecked((int)0x800706B5) ||
                        com.ErrorCode == unchecked((int)0x800706BA) ||
                        com.ErrorCode == unchecked((int)0x800706BE))
                    {
                        Application.Exit();
                    }
                }
            }
            catch (Exception ex)
            {
                m_strLastError = ex.Message;
                if (_logger != null && (_logOption & LogOption.DoFailure) == LogOption.DoFailure)
                {
                    _logger.Write("Do", "COM", strCommand, "", m_strLastError);
                }
                bSuccess = false;
            }

            return bSuccess;
        }

        public string GetVersion()
        {
            // Asks the main MBX application for its version through DoMBXQuery; on the COM path an
            // empty string comes back when the application is not found or the call throws.
            string strVersion = DoMBXQuery(_strMainMbx, "GetVersion;");
            return strVersion;
        }

        public string GetMainMbx()
        {
            return _strMainMbx;
        }

        #region   string ShellName()
        /// <summary>
        /// Identifies the Shell type
        /// </summary>
        public string ShellName()
        {
            // The comparison is exact and case-sensitive, so "Discover.mbx" returns Shell, and
            // utilities.mbx maps to CrimeProfiler. The result also names the registry key and the
            // log folder used by the constructors.
            if (_strMainMbx == "discover.mbx")
            {
                return "Discover";
            }
            else if (_strMainMbx == "engage3d.mbx")
            {
                return "Engage3D";
            }
            else if (_strMainMbx == "engage.mbx")
            {
                return "Engage";
            }
            else if (_strMainMbx == "utilities.mbx")
            {
                return "CrimeProfiler";
            }
            return "Shell";
        }
        #endregion

        public string HelpPath()
        {
            // Joins the program directory and the .chm name with a forward slash; discmobile.mbx
            // defers to HelpPathMobile, which can return an empty string, and any unlisted MBX
            // falls back to Discover.chm.
            if (_strMainMbx == "discover.mbx")
            {
                return GetDiscoverProgramDirectory() + @"/Discover.chm";
            }
            if (_strMainMbx == "engage3d.mbx")
            {
                return GetDiscoverProgramDirectory() + @"/Engage3D.chm";
            }
            if (_strMainMbx == "engage.mbx")
            {
                return GetDiscoverProgramDirectory() + @"/Engage.chm";
            }
            if (_strMainMbx == "utilities.mbx")
            {
                return GetDiscoverProgramDirectory() + @"/CrimeProfiler.chm";
            }

            if (_strMainMbx == "discmobile.mbx")
            {
                return HelpPathMobile();
            }
            else
            {
                return GetDiscoverProgramDirectory() + @"/Discover.chm";
            }
        }

        /// <summary>
        /// Finds each product's help file in three steps: the Installation folder from the
        /// registry, then the folder of the ProgramPath value, then the program directory. Every
        /// MBX other than discover.mbx and utilities.mbx falls through to the Engage3D keys.
        /// </summary>
        public string HelpPath3D()
        {
            string helpPath;
            if (_strMainMbx == "discover.mbx")
            {
                // Registry.GetValue returns null when the key is missing and the empty default
                // when the value is missing; IsNullOrWhiteSpace catches both before the next
                // source is tried.
                helpPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Galrono\\Discover 3D\\", "Installation", "");
                if (!string.IsNullOrWhiteSpace(helpPath))
                {
                    return Path.Combine(helpPath, "Discover3D.chm");
                }

                helpPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Galrono\\Discover 3D\\", "ProgramPath", "");
                if (!string.IsNullOrWhiteSpace(helpPath))
                {
                    // ProgramPath is treated as a file path, so its directory is taken first: a
                    // value of D:\Apps\D3D\run.exe gives D:\Apps\D3D\Discover3D.chm.
                    return Path.Combine(Path.GetDirectoryName(helpPath), "Discover3D.chm");
                }

                return Path.Combine(GetDiscoverProgramDirectory(), @"Discover3D.chm");
            }
            if (_strMainMbx == "utilities.mbx")
            {
                helpPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Galrono\\CrimeProfiler\\", "Installation", "");
                if (!string.IsNullOrWhiteSpace(helpPath))
                {
                    return Path.Combine(helpPath, "CrimeProfiler.chm");
                }

                helpPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Galrono\\CrimeProfiler\\", "ProgramPath", "");
                if (!string.IsNullOrWhiteSpace(helpPath))
                {
                    return Path.Combine(Path.GetDirectoryName(helpPath), "CrimeProfiler.chm");
                }

                return Path.Combine(GetDiscoverProgramDirectory(), @"CrimeProfiler.chm");
            }

            helpPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Galrono\\Engage3D\\", "Installation", "");
            if (!string.IsNullOrWhiteSpace(helpPath))
            {
                return Path.Combine(helpPath, "Engage3D.chm");
            }

            helpPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Galrono\\Engage3D\\", "ProgramPath", "");
            if (!string.IsNullOrWhiteSpace(helpPath))
            {
                return Path.Combine(Path.GetDirectoryName(helpPath), "Engage3D.chm");
            }

            return Path.Combine(GetDiscoverProgramDirectory(), @"Engage3D.chm");
        }
        // end HelpPath3D section

        public string HelpPathMobile()
        {
            // Has no ProgramPath or program-directory fallback; without an Installation value it
            // returns an empty string.
            string helpPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Galrono\\DiscoverMobile\\", "Installation", "");
            if (!string.IsNullOrWhiteSpace(helpPath))
            {
                return Path.Combine(helpPath, "DiscoverMobile.chm");
            }

            return string.Empty;
        }
        public string LastErrorDescription()
        {
            return m_strLastError;
        }

        /// <summary>
        /// With a recorded thread it finds the named MBX in the COM application collection and runs
        /// the command there; otherwise it sends the command to that MBX through dialogs.dll.
        /// </summary>
        public bool DoMBXCommand(string strMbx, string strCommand)
        {
            bool bSuccess = true;
            if (_threadID != -1)
            {
                Interop.MapInfo.DMBApplications mbApps;
                Interop.MapInfo.DMapBasicApplication mbApp;
                try
                {
                    // Uses the worker's dispatch object while a worker is registered, as the COM
                    // Eval and Do paths do.
                    if (_workerThreadID != -1)
                    {
                        mbApps = _mapInfoAppWorker.MBApplications as Interop.MapInfo.DMBApplications;
                    }
                    else
                    {
                        mbApps = _mapInfoApp.MBApplications as Interop.MapInfo.DMBApplications;
                    }

                    if (mbApps != null)
                    {
                        mbApp = mbApps.Item(strMbx) as Interop.MapInfo.DMapBasicApplication;
                        if (mbApp != null)
                        {
                            mbApp.Do(strCommand);
                            mbApp = null;
                        }

                        mbApps = null;
                    }
                }
                catch
                {
                    mbApps = null;
                    mbApp = null;
                }
            }
            else
            {
                // The dialogs.dll route returns the native success flag directly.
                bSuccess = DoDDECommand(_mapInfoApp, strMbx, strCommand);
            }

            return bSuccess;
        }

        /// <summary>
        /// Evaluates a query inside a named MBX application. On the COM path it runs under the
        /// communication lock and returns an empty string when the collection or application is
        /// missing or the call throws; otherwise it uses the dialogs.dll DDE query.
        /// </summary>
        public string DoMBXQuery(string strMbx, string strQuery)
        {
            string strResult = string.Empty;

            Interop.MapInfo.DMBApplications mbApps;
            Interop.MapInfo.DMapBasicApplication mbApp;

            if (_threadID != -1)
            {
                bool gotLockMapInfoCommunication = false;
                try
                {

                    // The lock covers both the lookup and the evaluation, so no other thread can
                    // run a MapInfo call between finding the application and evaluating the query.
                    Monitor.Enter(_mapInfoCommunicationLock, ref gotLockMapInfoCommunication);
                    try
                    {
                        if (_workerThreadID != -1)
                        {
                            mbApps =
                                 _mapInfoAppWorker.MBApplications as Interop.MapInfo.DMBApplications;
                        }
                        else
                        {
                            mbApps =
                                _mapInfoApp.MBApplications as Interop.MapInfo.DMBApplications;
                        }

                        if (mbApps != null)
                        {
                            mbApp =
                                mbApps.Item(strMbx) as Interop.MapInfo.DMapBasicApplication;
                            if (mbApp != null)
                            {
                                strResult = mbApp.Eval(strQuery);
                                mbApp = null;
                            }

                            mbApps = null;
                        }
                    }
                    catch
                    {
                        mbApps = null;
                        mbApp = null;
                    }
                }
                finally
                {
                    if (gotLockMapInfoCommunication)
                    {
                        Monitor.Exit(_mapInfoCommunicationLock);
                    }
                }
            }
            else
            {
                // This path returns whatever GetDDEQuery converts, which is null when the native
                // call returns a zero pointer.
                strResult = GetDDEQuery(_mapInfoApp, strMbx, strQuery);
            }
            return strResult;
        }

        /// <summary>
        /// Reads an MBX global variable by walking from the application collection to the
        /// application, its globals and the named global on the COM path, or through dialogs.dll
        /// otherwise.
        /// </summary>
        public string GetMBXVariable(string strMbx, string strVariableName)
        {
            string strResult = string.Empty;

            if (_threadID != -1)
            {
                Interop.MapInfo.DMBApplications mbApps;
                Interop.MapInfo.DMapBasicApplication mbApp;
                Interop.MapInfo.DMBGlobals mbGlobals;
                Interop.MapInfo.DMBGlobal mbGlobal;

                try
                {
                    if (_workerThreadID != -1)
                    {
                        mbApps =
                            _mapInfoAppWorker.MBApplications as Interop.MapInfo.DMBApplications;
                    }
                    else
                    {
                        mbApps =
                           _mapInfoApp.MBApplications as Interop.MapInfo.DMBApplications;

                    }

                    if (mbApps != null)
                    {
                        mbApp = mbApps.Item(strMbx) as Interop.MapInfo.DMapBasicApplication;
                        if (mbApp != null)
                        {
                            mbGlobals = mbApp.MBGlobals as Interop.MapInfo.DMBGlobals;
                            if (mbGlobals != null)
                            {
                                mbGlobal = mbGlobals.Item(strVariableName) as Interop.MapInfo.DMBGlobal;
                                if (mbGlobal != null)
                                {
                                    // A value that is not a string, such as a number, yields an
                                    // empty string because the as cast gives null.
                                    strResult = mbGlobal.Value as string;
                                    if (strResult == null)
                                    {
                                        strResult = string.Empty;
                                    }

                                    mbGlobal = null;
                                }

                                mbGlobals = null;
                            }

                            mbApp = null;
                        }

                        mbApps = null;
                    }
                }
                catch
                {
                    // A COM failure anywhere along the walk leaves strResult as the empty string
                    // it started with.
                    mbGlobal = null;
                    mbGlobals = null;
                    mbApps = null;
                    mbApp = null;
                }
            }
            else
            {
                strResult = GetMBXVariable(_mapInfoApp, strMbx, strVariableName);
            }

            return strResult;
        }

    }
}
