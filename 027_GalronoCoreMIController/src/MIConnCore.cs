/*
 * Connects to a running MapInfo instance and sends it Eval and Do commands, plus commands, queries
 * and global-variable reads aimed at a named MBX. InitMapInfoConnection finds the instance in the
 * COM Running Object Table, trying a process ID first, then the active object, then the first
 * MapInfo moniker. The owner thread ID picks the channel: calls on that thread use the static .NET
 * interop, an ID of -1 uses the native dialogs DLL, and other threads use COM, through a separate
 * worker connection between WorkerStarted and WorkerFinished. The Eval and Do paths store failure
 * text in LastErrorDescription rather than throwing.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Threading;

namespace Galrono.Core.MIController
{
    internal class MIConnCore
    {
        #region Fields

        /// <summary>
        /// Main MapInfo connection, used by the COM, dialogs DLL and DDE paths;
        /// InitMapInfoConnection returns at once while this is non-null.
        /// </summary>
        private Interop.MapInfo.DMapInfo _mapInfoApp;

        /// <summary>
        /// Second connection, bound on the worker thread by WorkerStarted; the COM and MBX paths
        /// use it instead of _mapInfoApp while _workerThreadID is not -1.
        /// </summary>
        private Interop.MapInfo.DMapInfo _mapInfoAppWorker;

        /// <summary>
        /// Managed ID of the owner thread; -1 means no owner was set and routes Eval and Do through
        /// the dialogs DLL, and MBX calls through DDE.
        /// </summary>
        private int _threadID = -1;

        /// <summary>
        /// Managed ID of the thread that called WorkerStarted, or -1 when no worker connection is
        /// active.
        /// </summary>
        private int _workerThreadID = -1;

        /// <summary>
        /// When true, the COM catch blocks end the whole process if one of three listed error codes
        /// is raised.
        /// </summary>
        private bool _exitIfConnectionFails = true;

        /// <summary>
        /// Text of the most recent failure, from an exception message, from MapInfo's own answer,
        /// or from MapInfoLastError.
        /// </summary>
        private string m_strLastError;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Write-only; the value is compared with the calling thread's ManagedThreadId on every
        /// Eval and Do to choose a channel.
        /// </summary>
        internal int ThreadID
        {
            set { _threadID = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [exit if connection fails].
        /// </summary>
        /// <value><c>true</c> if [exit if connection fails]; otherwise, <c>false</c>.</value>
        internal bool ExitIfConnectionFails
        {
            get { return _exitIfConnectionFails; }
            set { _exitIfConnectionFails = value; }
        }

        internal string LastErrorDescription
        {
            get { return m_strLastError; }
            set { m_strLastError = value; }
        }

        /// <summary>
        /// Write-only, so a caller can supply a connection and InitMapInfoConnection will then skip
        /// discovery.
        /// </summary>
        internal Interop.MapInfo.DMapInfo MapInfoApp
        {
            set { _mapInfoApp = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the map info connection.
        /// </summary>
        /// <param name="discoverMustBeRunning">if set to <c>true</c> [discover must be running].</param>
        /// <exception cref="System.Exception"></exception>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal void InitMapInfoConnection(bool discoverMustBeRunning)
        {
            // Already there?
            if (_mapInfoApp != null)
                return;

            // Try to get MapInfo
            try
            {
                // We have two potential cases here: MBX, and .Net Interop.
                // 
                // If we're an MBX, then our parent is MapInfo.  In this case, we will use our parent's process ID.
                //
                // If we're an Interop, we want to start with the current process ID, as there may be more than 
                // one MapInfo instance running, with one of them 'ours'.  Once we've determined that we can't attach
                // to our own instance, then we fall back to using our parent.

                int parentProcessID;


                // An application domain whose friendly name ends in ".MBX" uses its own process
                // ID; others start from the parent process ID.
                if (AppDomain.CurrentDomain.FriendlyName.ToUpperInvariant().EndsWith(".MBX", StringComparison.Ordinal))
                {
                    parentProcessID = Process.GetCurrentProcess().Id;
                }
                else
                {
                    // Returns 0 when the parent cannot be found, which skips the search by process
                    // ID below.
                    parentProcessID = GetParentProcessID();
                }

                if (parentProcessID != 0)
                {
                    // Returns null when no moniker matches this ID, so the fallbacks below still
                    // run.
                    _mapInfoApp = ConnectToSpecificMapInfoPID(parentProcessID);
                }

                // Some MBX's can do better than just looking for their direct parent...
                if (_mapInfoApp == null)
                {
                    // Failure here is swallowed separately, so the outer catch does not stop the
                    // last fallback from running.
                    try
                    {
                        _mapInfoApp = (Interop.MapInfo.DMapInfo)Marshal.GetActiveObject("MapInfo.Application");

                    }
                    catch
                    { }
                }

                // Not found by ProcID, so try the first one we find.
                if (_mapInfoApp == null)
                {
                    // Last try; if this also finds nothing, _mapInfoApp stays null and no
                    // exception is raised.
                    _mapInfoApp = ConnectToFirstMapInfo();
                }
            }
            catch (Exception parentEx)
            {
                // Whine about the error only if we are required to find MapInfo
                if (discoverMustBeRunning)
                {
                    // Only reached when discovery itself throws; with discoverMustBeRunning false
                    // the error is dropped and the connection may stay null.
                    throw new GalronoFatalErrorException(string.Format(CultureInfo.CurrentCulture, 
                        Resource.ErrorBadMapInfoConnection_0, parentEx.Message));
                }
            }
        }

        /// <summary>
        /// Gets the parent process ID.
        /// </summary>
        /// <returns>An Integer representing our parent process ID</returns>
        internal static int GetParentProcessID()
        {
            try
            {
                if (ParentProcess.Instance.Process == null)
                {
                    return 0;
                }
                return ParentProcess.Instance.Process.Id;
            }
            catch
            {
                return 0;
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static Interop.MapInfo.DMapInfo ConnectToSpecificMapInfoPID(int processID)
        {
            // Stays null unless a moniker matches and GetObject succeeds.
            Interop.MapInfo.DMapInfo mapInfoApp = null;
            IRunningObjectTable runningObjectTable;
            // A result of 0 means success; any other code skips the search and returns null.
            var result = NativeMethods.GetRunningObjectTable(0, out runningObjectTable);
            if (result == 0)
            {
                IEnumMoniker enumMoniker;
                runningObjectTable.EnumRunning(out enumMoniker);

                enumMoniker.Reset();
                // Four-byte unmanaged buffer that Next fills with the count of monikers fetched,
                // read back below with ReadInt32.
                var pceltFetched = Marshal.AllocHGlobal(4);
                // Holds one moniker at a time; Next overwrites it on each turn, so the loop must
                // stop as soon as it matches.
                var rgelt = new IMoniker[1];

                // For process 4120 this is "!MapInfo.Application:4120", matched case-insensitively
                // against each display name.
                var contextString = string.Format(CultureInfo.InvariantCulture, "!MapInfo.Application:{0}", processID);

                var matchFound = false;
                // Next returns 0 while it still yields a moniker, so the loop ends at a match or
                // at the end of the table.
                while (!matchFound && enumMoniker.Next(1, rgelt, pceltFetched) == 0)
                {
                    var fetched = Marshal.ReadInt32(pceltFetched);
                    // Skips the turn when Next reports that no moniker was fetched.
                    if (fetched == 1)
                    {
                        IBindCtx bindCtx;
                        result = NativeMethods.CreateBindCtx(0, out bindCtx);
                        if (result == 0)
                        {
                            string displayName;
                            // The display name needs a bind context, so one is created per
                            // moniker; a failed CreateBindCtx just skips that moniker.
                            rgelt[0].GetDisplayName(bindCtx, null, out displayName);
                            if (string.Compare(displayName, contextString, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                matchFound = true;
                            }
                        }
                    }
                }

                // Extract the MapInfoApplication pointer if we've found a match
                if (matchFound)
                {
                    object mapInfoAppPtr;
                    // rgelt[0] still holds the matched moniker, because the loop stopped before
                    // Next could replace it.
                    var getObjectResultCode = runningObjectTable.GetObject(rgelt[0], out mapInfoAppPtr);
                    if (getObjectResultCode == 0)
                    {
                        mapInfoApp = (Interop.MapInfo.DMapInfo)mapInfoAppPtr;
                    }
                }
                // Frees the count buffer on the normal path.
                Marshal.FreeHGlobal(pceltFetched);
            }
            return mapInfoApp;
        }

        /// <summary>
        /// Attempt to connect to the first MapInfo that shows up in the table.
        /// </summary>
        /// <returns>A MapInfoApplication</returns>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static Interop.MapInfo.DMapInfo ConnectToFirstMapInfo()
        {
            Interop.MapInfo.DMapInfo MapInfoApp = null;
            // Compared only over its own length, so "!MapInfo.Application:4120" and any other
            // ID-suffixed name match.
            string mapInfoPrefix = "!MapInfo.Application";
            IRunningObjectTable runningObjectTable;
            var result = NativeMethods.GetRunningObjectTable(0, out runningObjectTable);
            if (result == 0)
            {
                IEnumMoniker enumMoniker;
                runningObjectTable.EnumRunning(out enumMoniker);

                enumMoniker.Reset();
                var pceltFetched = Marshal.AllocHGlobal(4);
                var rgelt = new IMoniker[1];

                var matchFound = false;
                while (!matchFound && enumMoniker.Next(1, rgelt, pceltFetched) == 0)
                {
                    var fetched = Marshal.ReadInt32(pceltFetched);
                    if (fetched == 1)
                    {
                        IBindCtx bindCtx;
                        result = NativeMethods.CreateBindCtx(0, out bindCtx);
                        if (result == 0)
                        {
                            string displayName;
                            rgelt[0].GetDisplayName(bindCtx, null, out displayName);
                            // Does this one start with what we expect?
                            if (string.Compare(displayName, 0, mapInfoPrefix, 0, mapInfoPrefix.Length, 
                                StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                matchFound = true;
                                // Leaves the loop with rgelt[0] still holding the first matching
                                // moniker for GetObject below.
                                break;
                            }
                        }
                    }
                }

                // Extract the MapInfoApplication pointer if we've found a match
                if (matchFound)
                {
                    object mapInfoAppPtr;
                    var getObjectResultCode = runningObjectTable.GetObject(rgelt[0], out mapInfoAppPtr);
                    if (getObjectResultCode == 0)
                    {
                        // The object from the table is cast straight to the MapInfo interface.
                        MapInfoApp = (Interop.MapInfo.DMapInfo)mapInfoAppPtr;
                    }
                }
                Marshal.FreeHGlobal(pceltFetched);
            }
            return MapInfoApp;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal string Eval(string strCommand)
        {
            // If we are a .NET addin and we are the "owner" of this connection, then
            // use .NET interop to execute the command directly.  This reduces custom marshalling
            // and it's overhead.

            if (_threadID == Thread.CurrentThread.ManagedThreadId)
            {
                // On the owner thread the static interop object is called directly, without the
                // lock or the COM connection.
                return EvalUseDotNet(strCommand);
            }
            // If we were unable to find MapInfo at all,
            // it could be we're in a MBX trying to invoke 'Open Menu' using the legacy DDE channel - 
            // cross our fingers and call into our dialogs.dll
            if (_threadID == -1)
            {
                // With no owner thread set, the command goes through the native MapInfoEval export
                // with _mapInfoApp, which may be null.
                return EvalUseDialogsDll(strCommand);
            }

            // Any other thread uses COM, under the shared lock.
            return EvalUseCOM(strCommand);
        }

        private string EvalUseDotNet(string strCommand)
        {
            string strAns;
            try
            {
                strAns = MapInfo.MiPro.Interop.InteropServices.MapInfoApplication.Eval(strCommand);
                // A null answer becomes empty, so callers always get a string; an empty string can
                // mean either an empty result or a failure.
                if (strAns == null)
                {
                    strAns = string.Empty;
                }
            }
            catch (COMException ex1)
            {
                m_strLastError = ex1.Message;
                strAns = "";
                // Only these three codes, and only with ExitIfConnectionFails set, end the
                // process, using the error code as the exit code; other COM errors just return an
                // empty string.
                if (_exitIfConnectionFails && (ex1.ErrorCode == -2147023179 || ex1.ErrorCode == -2147023174 || 
                    ex1.ErrorCode == -2147023170))
                {
                    Environment.Exit(ex1.ErrorCode);
                }
            }
            catch (Exception ex2)
            {
                m_strLastError = ex2.Message;
                strAns = "";
            }
            return strAns;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private string EvalUseDialogsDll(string strCommand)
        {
            string strAns;
            try
            {
                // Run the command and get the answer.
                lock (_mapInfoCommunicationLock)
                {
                    int ok;
                    // The native call reports success through ok; when ok is 0 the returned text
                    // is the error message, not a result.
                    strAns = NativeMethods.MapInfoEval(_mapInfoApp, strCommand, out ok);
                    if (strAns == null)
                    {
                        strAns = string.Empty;
                    }
                    if (ok == 0)
                    {
                        // The error text moves to LastErrorDescription and the caller gets an
                        // empty string, as with exceptions.
                        m_strLastError = strAns;
                        strAns = string.Empty;
                        return strAns;
                    }
                }
            }
            catch (COMException ex1)
            {
                m_strLastError = ex1.Message;
                strAns = string.Empty;
                if (_exitIfConnectionFails && (ex1.ErrorCode == -2147023179 || ex1.ErrorCode == -2147023174 ||
                    ex1.ErrorCode == -2147023170))
                {
                    Environment.Exit(ex1.ErrorCode);
                }
            }
            catch (Exception ex2)
            {
                m_strLastError = ex2.Message;
                strAns = "";
            }

            return strAns;
        }

        private string EvalUseCOM(string strCommand)
        {
            string strAns;
            try
            {
                lock (_mapInfoCommunicationLock)
                {
                    // A worker connection, once set, is used for every non-owner call, whichever
                    // thread makes it.
                    if (_workerThreadID != -1)
                    {
                        strAns = _mapInfoAppWorker.Eval(strCommand);
                    }
                    else
                    {
                        strAns = _mapInfoApp.Eval(strCommand);
                    }
                    if (strAns == null)
                    {
                        strAns = string.Empty;
                    }
                }
            }
            catch (COMException ex1)
            {
                m_strLastError = ex1.Message;
                strAns = "";
                
                if (_exitIfConnectionFails && (ex1.ErrorCode == -2147023179 || ex1.ErrorCode == -2147023174 || 
                    ex1.ErrorCode == -2147023170))
                {
                    Environment.Exit(ex1.ErrorCode);
                }
            }
            catch (Exception ex2)
            {
                this.m_strLastError = ex2.Message;
                strAns = "";
            }
            return strAns;
        }

        /// <summary>
        /// Uses the same channel rules as Eval but returns only success or failure.
        /// </summary>
        internal bool Do(string strCommand)
        {
            if (_threadID == Thread.CurrentThread.ManagedThreadId)
            {
                return DoUseDotNet(strCommand);
            }
            // If we were unable to find MapInfo at all,
            // it could be we're in a MBX trying to invoke 'Open Menu' using the legacy DDE channel - 
            // cross our fingers and call into our dialogs.dll
            if (_threadID == -1)
            {
                return DoUseDialogsDll(strCommand);
            }

            return DoUseCOM(strCommand);
        }

        private bool DoUseDotNet(string strCommand)
        {
            bool success = false;
            try
            {
                MapInfo.MiPro.Interop.InteropServices.MapInfoApplication.Do(strCommand);
                // Set only after Do returns, so any exception leaves the result false.
                success = true;
            }
            catch (COMException ex1)
            {
                m_strLastError = ex1.Message;
                
                if (_exitIfConnectionFails && (ex1.ErrorCode == -2147023179 || ex1.ErrorCode == -2147023174 ||
                    ex1.ErrorCode == -2147023170))
                {
                    // Disconnected RPC Connection (likely MapInfo closed)
                    // or RPC Server is unavailable (likely MapInfo crashed?)
                    // Shut ourselves down.
                    Environment.Exit(ex1.ErrorCode);
                }
            }
            catch (Exception ex2)
            {
                m_strLastError = ex2.Message;
            }
            return success;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private bool DoUseDialogsDll(string strCommand)
        {
            bool success;
            try
            {
                // Run the command and get the answer.
                lock (_mapInfoCommunicationLock)
                {
                    // MapInfoDo gives only a boolean; on false the text comes from
                    // MapInfoLastError.
                    if (NativeMethods.MapInfoDo(_mapInfoApp, strCommand))
                    {
                        success = true;
                        return success;
                    }
                    m_strLastError = NativeMethods.MapInfoLastError();
                    success = false;
                }
            }
            catch (COMException ex1)
            {
                m_strLastError = ex1.Message;
                success = false;

                if (_exitIfConnectionFails && (ex1.ErrorCode == -2147023179 || ex1.ErrorCode == -2147023174 ||
                    ex1.ErrorCode == -2147023170))
                {
                    // Disconnected RPC Connection (likely MapInfo closed)
                    // or RPC Server is unavailable (likely MapInfo crashed?)
                    // Shut ourselves down.
                    Environment.Exit(ex1.ErrorCode);
                }
            }
            
            catch (Exception)
            {
                // For non-COM exceptions the message is taken from the native error text, not from
                // the exception.
                m_strLastError = NativeMethods.MapInfoLastError();
                success = false;
            }
            return success;
        }

        internal bool DoUseCOM(string strCommand)
        {
            bool success;
            // The lock surrounds the try, so a COM failure is recorded before the lock is
            // released.
            lock (_mapInfoCommunicationLock)
            {
                try
                {
                    if (_workerThreadID != -1)
                    {
                        _mapInfoAppWorker.Do(strCommand);
                    }
                    else
                    {
                        _mapInfoApp.Do(strCommand);
                    }
                    success = true;
                }
                catch (COMException ex1)
                {
                    m_strLastError = ex1.Message;
                    success = false;
                    // Same three codes and exit rule as the other channels.
                    if (_exitIfConnectionFails && (ex1.ErrorCode == -2147023179 || ex1.ErrorCode == -2147023174
                        || ex1.ErrorCode == -2147023170))
                    {
                        Environment.Exit(ex1.ErrorCode);
                    }
                }
            }
            return success;
        }

        internal bool DoMBXCommand(string strMbx, string strCommand)
        {
            bool result = true;
            lock (_mapInfoCommunicationLock)
            {
                // With an owner thread set, the named MBX is reached through the MBApplications
                // collection; otherwise through a DDE command.
                if (_threadID != -1)
                {
                    Interop.MapInfo.DMBApplications mbxs = null;
                    Interop.MapInfo.DMapBasicApplication mbx = null;

                    try
                    {
                        if (_workerThreadID != -1)
                        {
                            // Uses the worker connection when one is active, as EvalUseCOM does.
                            mbxs = _mapInfoAppWorker.MBApplications as Interop.MapInfo.DMBApplications;
                        }
                        else
                        {
                            mbxs = _mapInfoApp.MBApplications as Interop.MapInfo.DMBApplications;
                        }
                        // If either the collection or the named application is missing, no command
                        // is sent and result stays true.
                        if (mbxs != null)
                        {
                            mbx = mbxs.Item(strMbx) as Interop.MapInfo.DMapBasicApplication;
                            if (mbx != null)
                            {
                                mbx.Do(strCommand);
                            }
                        }
                    }
                    finally
                    {
                        // Drops the local COM references on every exit, including when an
                        // exception passes through to the caller.
                        mbx = null;
                        mbxs = null;
                    }
                }
                else
                {
                    result = NativeMethods.DoDDECommand(_mapInfoApp, strMbx, strCommand);
                    if (!result)
                    {
                        // The DDE path gives only a boolean, so the text comes from
                        // MapInfoLastError.
                        m_strLastError = NativeMethods.MapInfoLastError();
                    }
                }
            }
            return result;
        }

        public bool DoMBXCommandClose(string strMbx, string strCommand)
        {
            // Always uses DDE with _mapInfoApp, takes no lock and records no error text, whatever
            // the owner thread.
            return NativeMethods.DoDDECommand(_mapInfoApp, strMbx, strCommand);
        }

        internal string DoMBXQuery(string strMbx, string strQuery)
        {
            string queryResult = string.Empty;

            lock (_mapInfoCommunicationLock)
            {
                // Same channel choice as DoMBXCommand, but the named MBX evaluates strQuery and
                // returns its answer.
                if (_threadID != -1) //IN_PROC
                {
                    Interop.MapInfo.DMBApplications mbxs = null;
                    Interop.MapInfo.DMapBasicApplication mbx = null;

                    try
                    {
                        if (_workerThreadID != -1)
                        {
                            mbxs = _mapInfoAppWorker.MBApplications as Interop.MapInfo.DMBApplications;
                        }
                        else
                        {
                            mbxs = _mapInfoApp.MBApplications as Interop.MapInfo.DMBApplications;
                        }
                        if (mbxs != null)
                        {
                            mbx = mbxs.Item(strMbx) as Interop.MapInfo.DMapBasicApplication;
                            if (mbx != null)
                            {
                                // Stays empty when the collection or the named application is
                                // missing.
                                queryResult = mbx.Eval(strQuery);
                            }
                        }
                    }
                    finally
                    {
                        mbx = null;
                        mbxs = null;
                    }
                }
                else
                {
                    int ok;
                    // As with MapInfoEval, ok of 0 means the returned text is an error message.
                    queryResult = NativeMethods.GetDDEQuery(_mapInfoApp, strMbx, strQuery, out ok);
                    if (ok == 0)
                    {
                        m_strLastError = queryResult;
                        queryResult = string.Empty;
                    }
                }
            }

            return queryResult;
        }

        internal string GetMBXVariable(string strMbx, string strVariableName)
        {
            string strAns = string.Empty;
            lock (_mapInfoCommunicationLock)
            {
                if (_threadID != -1) //IN_PROC
                {
                    Interop.MapInfo.DMBApplications mbxs = null;
                    Interop.MapInfo.DMapBasicApplication mbx = null;
                    Interop.MapInfo.DMBGlobals globals = null;
                    Interop.MapInfo.DMBGlobal global = null;

                    try
                    {
                        if (_workerThreadID != -1)
                        {
                            mbxs = _mapInfoAppWorker.MBApplications as Interop.MapInfo.DMBApplications;
                        }
                        else
                        {
                            mbxs = _mapInfoApp.MBApplications as Interop.MapInfo.DMBApplications;
                        }
                        if (mbxs != null)
                        {
                            mbx = mbxs.Item(strMbx) as Interop.MapInfo.DMapBasicApplication;
                            if (mbx != null)
                            {
                                // Walks application, then its globals collection, then the named
                                // global; a null at any step leaves the answer empty.
                                globals = mbx.MBGlobals as Interop.MapInfo.DMBGlobals;
                                if (globals != null)
                                {
                                    global = globals.Item(strVariableName) as Interop.MapInfo.DMBGlobal;
                                    if (global != null)
                                    {
                                        // The global's Value is returned as a string.
                                        strAns = global.Value;
                                        global = null;
                                    }
                                    globals = null;
                                }
                                mbx = null;
                            }
                            mbxs = null;
                        }
                    }
                    finally
                    {
                        global = null;
                        globals = null;
                        mbxs = null;
                        mbx = null;
                    }
                }
                else
                {
                    int ok;
                    // The DDE path reads the variable natively; ok of 0 turns the returned text
                    // into the error message.
                    strAns = NativeMethods.GetMBXVariable(_mapInfoApp, strMbx, strVariableName, out ok);
                    if (ok == 0)
                    {
                        m_strLastError = strAns;
                        strAns = string.Empty;
                    }
                }
            }
            return strAns;
        }

        internal void WorkerStarted()
        {
            // Has no effect without an owner thread, so dialogs DLL and DDE callers never get a
            // worker connection.
            if (_threadID != -1)
            {
                _workerThreadID = Thread.CurrentThread.ManagedThreadId;
                if (_workerThreadID != _threadID)
                {
                    // Binds a second connection to the MapInfo registered under this process's own
                    // ID, from the worker thread.
                    _mapInfoAppWorker = ConnectToSpecificMapInfoPID(Process.GetCurrentProcess().Id);
                }
                // Started on the owner thread, no connection is made, the worker field is normally
                // still null, and the ID goes back to -1.
                if (_mapInfoAppWorker == null)
                {
                    _workerThreadID = -1;
                }
            }
        }

        /// <summary>
        /// Clears the worker, so later non-owner calls go back to _mapInfoApp.
        /// </summary>
        internal void WorkerFinished()
        {
            _mapInfoAppWorker = null;
            _workerThreadID = -1;
        }

        /// <summary>
        /// After this InitMapInfoConnection will search again, because its early return checks only
        /// _mapInfoApp.
        /// </summary>
        internal void ReleaseMapInfoConnection()
        {
            _mapInfoApp = null;
            _mapInfoAppWorker = null;
        }

        /// <summary>
        /// True when MBApplications holds an item with this name; works on any supplied connection
        /// and takes no lock.
        /// </summary>
        public static bool IsMBXRunning(string strMbx, Interop.MapInfo.DMapInfo mapInfoApp)
        {
            var mbxRunningAnswer = false;
            Interop.MapInfo.DMBApplications mbxs = null;
            object theMbx = null;
            try
            {
                mbxs = mapInfoApp.MBApplications as Interop.MapInfo.DMBApplications;
                if (mbxs != null)
                {
                    // A non-null item means the named MBX is loaded.
                    theMbx = mbxs.Item(strMbx);
                    if (theMbx != null)
                    {
                        mbxRunningAnswer = true;
                        theMbx = null;
                    }
                    mbxs = null;
                }
            }
            finally
            {
                mbxs = null;
                theMbx = null;
            }
            return mbxRunningAnswer;
        }

        /// <summary>
        /// Checks the main connection, not the worker, whichever thread calls.
        /// </summary>
        internal bool IsMBXRunning(string strMbx)
        {
            return IsMBXRunning(strMbx, _mapInfoApp);
        }
        #endregion Methods

        #region Structures

        /// <summary>
        /// Static, so one lock serializes the locked paths of every MIConnCore instance in the
        /// application domain, not just this one.
        /// </summary>
        private static object _mapInfoCommunicationLock = new object();

        #endregion Structures
    }
}
