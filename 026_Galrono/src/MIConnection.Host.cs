/*
 * Connects a .NET host to a running MapInfo instance over COM and wraps MapBasic statements, MBX
 * variables and queries, and table metadata for the xsects.mbx drillhole module.
 * InitMapInfoConnection finds the instance in a fixed order and stores it in _mapInfoApp: first
 * the Running Object Table (ROT) entry for the parent process, then the registered active
 * MapInfo.Application object, then the first ROT entry whose display name starts with
 * !MapInfo.Application. It then calls InitializeMIConnection, which chooses _strMainMbx and caches
 * the program, config and temp directories that the directory getters return. IsMapInfoRunning and
 * the shell checks look up an instance again on each call. Instance methods go through
 * _mapInfoApp, so they depend on a successful connection. The drillhole methods read project
 * settings from xsects.mbx globals and update the xs_mngr and xs_projects tables.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Data.Odbc;
using Interop.MapInfo;
using Microsoft.Win32;

namespace Galrono
{
    public partial class MIConnection
    {
        /// <summary>
        /// Turns MapBasic event processing on or off by sending the matching Set Event Processing
        /// statement through Do. The result is always Do's answer, so the initial true is always
        /// replaced.
        /// </summary>
        public bool SetEventProcessing(bool bEventProcessing)
        {
            bool bRet = true;

            if (bEventProcessing)
            {
                bRet = Do("Set Event Processing On");
            }
            else
            {
                bRet = Do("Set Event Processing Off");
            }

            return bRet;
        }

        /// <summary>
        /// Builds "Set Map Window &lt;id&gt; Redraw On|Off" from the map window id. For example, id
        /// 5 with bOnOff false sends "Set Map Window 5 Redraw Off". Returns Do's result.
        /// </summary>
        public bool SetMapRedraw(int nMapperID, bool bOnOff)
        {
            bool bRet = true;

            if (bOnOff)
            {
                bRet = Do(string.Format("Set Map Window {0} Redraw On", nMapperID));
            }
            else
            {
                bRet = Do(string.Format("Set Map Window {0} Redraw Off", nMapperID));
            }

            return bRet;
        }

        /// <summary>
        /// Get a list of the running MapInfo objects
        /// </summary>
        /// <returns>The list of the running mapinfo objects</returns>
        public static List<object> GetRunningMapInfoObjects()
        {
            List<object> runningObjects = new List<object>();
            IntPtr fetched = IntPtr.Zero;
            System.Runtime.InteropServices.ComTypes.IRunningObjectTable runningObjectTable = null;
            System.Runtime.InteropServices.ComTypes.IEnumMoniker monikerEnumerator = null;
            System.Runtime.InteropServices.ComTypes.IMoniker[] monikers = new System.Runtime.InteropServices.ComTypes.IMoniker[1];

            NativeWIN32.GetRunningObjectTable(0, out runningObjectTable);
            runningObjectTable.EnumRunning(out monikerEnumerator);
            monikerEnumerator.Reset();

            // Next is asked for one moniker at a time, so passing a null fetched-count pointer is
            // allowed. A return of 0 means monikers[0] holds a new entry, and any other value ends
            // the walk.
            while (monikerEnumerator.Next(1, monikers, fetched) == 0)
            {
                System.Runtime.InteropServices.ComTypes.IBindCtx bindCtx;
                NativeWIN32.CreateBindCtx(0, out bindCtx);
                string uniqueRotKey;
                monikers[0].GetDisplayName(bindCtx, null, out uniqueRotKey);

                object retrievedObject;
                runningObjectTable.GetObject(monikers[0], out retrievedObject);
                // Every ROT entry is fetched, but only objects that expose DMapInfo are kept, so
                // the list is empty when no MapInfo instance is registered.
                DMapInfo app = retrievedObject as DMapInfo;

                if (app != null)
                {
                    runningObjects.Add(app);
                }
            }

            return runningObjects;
        }

        /// <summary>
        /// Get a list of the running MapInfo objects
        /// </summary>
        /// <returns>The list of the running mapinfo objects</returns>
        public static SortedList<string, object> GetRunningObjectTable()
        {
            // Unlike GetRunningMapInfoObjects, this keeps every ROT entry whatever its type, keyed
            // and sorted by its moniker display name.
            SortedList<string, object> runningObjects = new SortedList<string, object>();
            IntPtr fetched = IntPtr.Zero;
            System.Runtime.InteropServices.ComTypes.IRunningObjectTable runningObjectTable = null;
            System.Runtime.InteropServices.ComTypes.IEnumMoniker monikerEnumerator = null;
            System.Runtime.InteropServices.ComTypes.IMoniker[] monikers = new System.Runtime.InteropServices.ComTypes.IMoniker[1];

            NativeWIN32.GetRunningObjectTable(0, out runningObjectTable);
            runningObjectTable.EnumRunning(out monikerEnumerator);
            monikerEnumerator.Reset();

            while (monikerEnumerator.Next(1, monikers, fetched) == 0)
            {
                System.Runtime.InteropServices.ComTypes.IBindCtx bindCtx;
                NativeWIN32.CreateBindCtx(0, out bindCtx);
                string uniqueRotKey;
                monikers[0].GetDisplayName(bindCtx, null, out uniqueRotKey);

                object retrievedObject;
                runningObjectTable.GetObject(monikers[0], out retrievedObject);

                // SortedList.Add throws on a duplicate key, so two entries with the same display
                // name would end the call with an exception.
                runningObjects.Add(uniqueRotKey, retrievedObject);
            }

            return runningObjects;
        }

        private void InitMapInfoConnection(bool discoverMustBeRunning, bool hookEvents)
        {
            // Delegates with a window id of 0.
            InitMapInfoConnection(discoverMustBeRunning, hookEvents, 0);
        }

        private void InitMapInfoConnection(bool discoverMustBeRunning, bool hookEvents, int nMapInfoWinID)
        {
            // The connection is made only once. Later calls keep the existing instance until
            // ReleaseMapInfoConnection clears _mapInfoApp.
            if (_mapInfoApp != null)
            {
                return;
            }

            try
            {
                int nParentPID;

                // The suffix test is case-insensitive, so a name ending in ".MBX" takes this
                // branch too.
                if (AppDomain.CurrentDomain.FriendlyName.ToLowerInvariant().EndsWith(".mbx"))
                {
                    //This is being called by the ParentProcess object to discover the PID of the MapInfo.exe that started it.
                    nParentPID = Process.GetCurrentProcess().Id;
                }
                else
                {
                    nParentPID = GetParentProcessID();
                }

                // A parent PID of 0 means no parent was resolved, so the PID-specific ROT lookup
                // is skipped and only the fallbacks below run.
                if (0 != nParentPID)
                {
                    _mapInfoApp = ConnectToSpecificMapInfoPID(nParentPID);
                }

                // First fallback is the registered active MapInfo.Application object. A failure
                // here is swallowed so the ROT prefix search can still run.
                if (null == _mapInfoApp)
                {
                    try
                    {
                        _mapInfoApp = (DMapInfo)Marshal.GetActiveObject("MapInfo.Application");
                    }
                    catch { }
                }

                // Last fallback is the first ROT entry whose name starts with
                // !MapInfo.Application, whichever process it belongs to.
                if (_mapInfoApp == null)
                {
                    _mapInfoApp = ConnectToFirstMapInfo();
                }

                if (_mapInfoApp != null)
                {
                    //Tell MapInfoShell to temporarily ignore the fact this isn't a MapInfo service instance.
                    int nRetVal = ConnectToMapInfoWithoutAppCheckDispatch(_mapInfoApp);
                }
            }
            catch (Exception ex)
            {
                // If any step of the lookup throws, the message is shown. With
                // discoverMustBeRunning the process exits with code 1; otherwise the method
                // returns without calling InitializeMIConnection, so the cached directories are
                // not refreshed.
                MessageBox.Show(String.Format(Resource.ErrorBadMapInfoConnection_0, ex.Message));
                if (discoverMustBeRunning)
                {
                    Environment.Exit(1);
                }

                return;
            }

            // Finding no instance is fatal only when discoverMustBeRunning is set. Otherwise
            // control still reaches InitializeMIConnection with _mapInfoApp null.
            if (_mapInfoApp == null)
            {
                if (discoverMustBeRunning)
                {
                    MessageBox.Show(Resource.ErrorShellNotRunning);
                    Environment.Exit(1);
                    return;
                }
            }

            InitializeMIConnection(discoverMustBeRunning);
        }

        private void InitializeMIConnection(bool discoverMustBeRunning)
        {
            // Tries the host MBX files in a fixed order: discover.mbx, engage3d.mbx, engage.mbx,
            // then utilities.mbx. It keeps the first whose DiscoDir and CfgDir both come back
            // non-empty, and _strMainMbx names that file for later queries.
            _strMainMbx = "discover.mbx";
            string strProgramDirVar = "DiscoDir";
            string strCfgDirVar = "CfgDir";
            string strTempDirVar = "TmpDir";
            string strPickListDirVar = "PickListDir";
            _strProgramDir = GetRunningMBXVariable(_strMainMbx, strProgramDirVar);
            _strConfigDir = GetRunningMBXVariable(_strMainMbx, strCfgDirVar);
            _strTempDir = GetRunningMBXVariable(_strMainMbx, strTempDirVar);
            // PickListDir is cached only for discover.mbx. The fallback branches leave
            // _strPickListDir as read here, and GetDiscoverPickListDirectory queries the variable
            // fresh instead.
            _strPickListDir = GetRunningMBXVariable(_strMainMbx, strPickListDirVar);
            if (_strProgramDir == "" || _strConfigDir == "")
            {
                _strMainMbx = "engage3d.mbx";
                _strProgramDir = GetRunningMBXVariable(_strMainMbx, strProgramDirVar);
                _strConfigDir = GetRunningMBXVariable(_strMainMbx, strCfgDirVar);
                _strTempDir = GetRunningMBXVariable(_strMainMbx, strTempDirVar);
                if (_strProgramDir == "" || _strConfigDir == "")
                {
                    //Try engage.mbx
                    _strMainMbx = "engage.mbx";
                    _strProgramDir = GetRunningMBXVariable(_strMainMbx, strProgramDirVar);
                    _strConfigDir = GetRunningMBXVariable(_strMainMbx, strCfgDirVar);
                    _strTempDir = GetRunningMBXVariable(_strMainMbx, strTempDirVar);
                    if (_strProgramDir == "" || _strConfigDir == "")
                    {
                        //Try utilities.mbx
                        _strMainMbx = "utilities.mbx";
                        _strProgramDir = GetRunningMBXVariable(_strMainMbx, strProgramDirVar);
                        _strConfigDir = GetRunningMBXVariable(_strMainMbx, strCfgDirVar);
                        _strTempDir = GetRunningMBXVariable(_strMainMbx, strTempDirVar);
                        // When none of the four files yields both directories, _strMainMbx stays
                        // "utilities.mbx" with whatever values were read. Only with
                        // discoverMustBeRunning is the error shown and the process ended.
                        if (_strProgramDir == "" || _strConfigDir == "")
                        {
                            if (discoverMustBeRunning)
                            {
                                MessageBox.Show(string.Format(Resource.ErrorShellNotRunning));
                                Environment.Exit(1);
                            }
                        }
                    }
                }
            }
        }

        ///https://stackoverflow.com/questions/15410244/wmi-query-for-parent-process-to-hide-processes-from-task-manager
        public static int GetParentProcessID()
        {
            try
            {
                // Any failure while resolving the parent, and a parent with no process, both give
                // 0, which callers treat as no parent.
                var parentProcess = ParentProcess.Instance;

                if (parentProcess.Process == null)
                    return 0;

                return parentProcess.Process.Id;
            }
            catch
            {
                return 0;
            }
        }

        private static DMapInfo ConnectToSpecificMapInfoPID(int processID)
        {
            // The searched display name is built from the PID; for PID 4321 it is
            // "!MapInfo.Application:4321". The comparison below matches the whole name, ignoring
            // case.
            string myMon = string.Format(CultureInfo.InvariantCulture, "!MapInfo.Application:{0}", processID);

            DMapInfo app = null;

            System.Runtime.InteropServices.ComTypes.IRunningObjectTable runningObjectTbl;

            NativeWIN32.GetRunningObjectTable(0, out runningObjectTbl);
            System.Runtime.InteropServices.ComTypes.IEnumMoniker monikerEnumerator;
            runningObjectTbl.EnumRunning(out monikerEnumerator);
            monikerEnumerator.Reset();
            // Four bytes of unmanaged memory receive the fetched count from each Next call and are
            // freed before the method returns.
            IntPtr ptrFetched = Marshal.AllocHGlobal(4);

            System.Runtime.InteropServices.ComTypes.IMoniker[] monikers = new System.Runtime.InteropServices.ComTypes.IMoniker[1];

            bool bFound = false;
            // The loop stops as soon as a match is seen, so monikers[0] still holds the matching
            // moniker when it is bound below. If the enumeration ends first, app stays null.
            while (!bFound && monikerEnumerator.Next(1, monikers, ptrFetched) == 0)
            {
                var nProcID = Marshal.ReadInt32(ptrFetched);
                System.Runtime.InteropServices.ComTypes.IBindCtx bindCtx;
                NativeWIN32.CreateBindCtx(0, out bindCtx);


                string str;
                monikers[0].GetDisplayName(bindCtx, null, out str);

                if (string.Compare(str, myMon, true) == 0)
                {
                    bFound = true;
                }
            }

            if (bFound)
            {
                object o;
                runningObjectTbl.GetObject(monikers[0], out o);
                app = (DMapInfo)o;
            }

            Marshal.FreeHGlobal(ptrFetched);

            return app;
        }

        private static DMapInfo ConnectToFirstMapInfo()
        {
            // Matching only the prefix lets any process-suffixed entry such as
            // "!MapInfo.Application:4321" qualify. The comparison is culture-sensitive and
            // case-sensitive, and the first match in enumeration order wins.
            string myColl = "!MapInfo.Application";

            DMapInfo app = null;

            System.Runtime.InteropServices.ComTypes.IRunningObjectTable runningObjectTbl;

            NativeWIN32.GetRunningObjectTable(0, out runningObjectTbl);
            System.Runtime.InteropServices.ComTypes.IEnumMoniker monikerEnumerator;
            runningObjectTbl.EnumRunning(out monikerEnumerator);
            monikerEnumerator.Reset();
            // A pointer-sized unmanaged buffer receives the fetched count and is released before
            // returning.
            IntPtr ptrFetched = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));

            System.Runtime.InteropServices.ComTypes.IMoniker[] monikers = new System.Runtime.InteropServices.ComTypes.IMoniker[1];

            bool bFound = false;
            while (!bFound && monikerEnumerator.Next(1, monikers, ptrFetched) == 0)
            {
                System.Runtime.InteropServices.ComTypes.IBindCtx bindCtx;
                NativeWIN32.CreateBindCtx(0, out bindCtx);

                string str;
                monikers[0].GetDisplayName(bindCtx, null, out str);

                if (string.Compare(str, 0, myColl, 0, myColl.Length) == 0)
                {
                    bFound = true;
                }
            }

            if (bFound)
            {
                object o;
                runningObjectTbl.GetObject(monikers[0], out o);
                app = (DMapInfo)o;
            }

            Marshal.FreeHGlobal(ptrFetched);

            return app;
        }

        /// <summary>
        /// Binds every ROT entry, keeps only DMapInfo instances, and returns the first whose
        /// evaluated SystemInfo(9) result equals nMapInfoWinID.
        /// </summary>
        private DMapInfo ConnectToSpecificMapInfo(int nMapInfoWinID)
        {
            IntPtr fetched = IntPtr.Zero;
            System.Runtime.InteropServices.ComTypes.IRunningObjectTable runningObjectTable = null;
            System.Runtime.InteropServices.ComTypes.IEnumMoniker monikerEnumerator = null;
            System.Runtime.InteropServices.ComTypes.IMoniker[] monikers = new System.Runtime.InteropServices.ComTypes.IMoniker[1];

            try
            {
                // IID of IUnknown, the interface requested when binding each entry.
                Guid clsid = new Guid("00000000-0000-0000-C000-000000000046");

                NativeWIN32.GetRunningObjectTable(0, out runningObjectTable);
                runningObjectTable.EnumRunning(out monikerEnumerator);
                monikerEnumerator.Reset();

                while (monikerEnumerator.Next(1, monikers, fetched) == 0)
                {
                    System.Runtime.InteropServices.ComTypes.IBindCtx bindCtx;
                    NativeWIN32.CreateBindCtx(0, out bindCtx);
                    string uniqueRotKey;
                    monikers[0].GetDisplayName(bindCtx, null, out uniqueRotKey);

                    object retrievedObject;

                    try
                    {
                        // An entry that cannot be bound is skipped rather than ending the search.
                        monikers[0].BindToObject(bindCtx, null, ref clsid, out retrievedObject);
                    }
                    catch (System.Exception ex)
                    {
                        continue;
                    }
                    DMapInfo app = retrievedObject as DMapInfo;

                    if (app == null)
                    {
                        // An object that is not MapInfo is disposed when it implements
                        // IDisposable, then dropped before moving on.
                        IDisposable objDispose = retrievedObject as IDisposable;
                        if (objDispose != null)
                        {
                            objDispose.Dispose();
                        }

                        retrievedObject = null;
                        continue;
                    }

                    // uniqueRotKey is reused here to hold the MapBasic expression, so from this
                    // point it no longer holds the display name.
                    uniqueRotKey = string.Format("SystemInfo({0})", 9);
                    int nMapInfoObjWinID;

                    try
                    {
                        // An instance whose evaluation throws, or returns something that is not an
                        // integer, is skipped.
                        nMapInfoObjWinID = Convert.ToInt32(app.Eval(uniqueRotKey));
                    }
                    catch (System.Exception ex)
                    {
                        continue;
                    }

                    if (nMapInfoObjWinID == nMapInfoWinID)
                        return app;
                    else
                    {
                        retrievedObject = null;
                        app = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // An error during the ROT walk is shown to the user. Reaching the end without a
                // match also shows ErrorMatchingWindow and returns null, so a failed lookup can
                // raise two message boxes.
                MessageBox.Show(ex.Message);
            }

            MessageBox.Show(Resource.ErrorMatchingWindow);
            return null;
        }

        public void WindowContentsChanged(int nWinID)
        { }

        /// <summary>
        /// Returns true when either the active object or a prefix-matching ROT entry is found. The
        /// false set in the catch is overridden when the ROT search succeeds.
        /// </summary>
        public static bool IsMapInfoRunning()
        {
            bool bRet = true;

            DMapInfo app = null;

            //Is MapInfo running.
            try
            {
                app = (DMapInfo)Marshal.GetActiveObject("MapInfo.Application");
            }
            catch
            {
                bRet = false;
            }

            if (app == null)
            {
                app = ConnectToFirstMapInfo();
            }

            if (app != null)
            {
                bRet = true;
            }

            return bRet;
        }
        public bool IsDiscoverRunningInInstance()
        {
            bool bRet = false;
            string strMbx = "discover.mbx";

            // Looks only at the instance held in _mapInfoApp. If MBApplications.Item returns an
            // object, discover.mbx is loaded there.
            DMBApplications mbApps = _mapInfoApp.MBApplications as DMBApplications;
            if (null != mbApps)
            {
                object foundObject = mbApps.Item(strMbx);
                if (null != foundObject)
                {
                    bRet = true;
                    foundObject = null;
                }

                mbApps = null;
            }

            return bRet;
        }

        public static bool IsGalronoShellRunning()
        {
            // The checks run in order and short-circuit, so a later check runs only when the
            // earlier ones return false. Each check locates a MapInfo instance again.
            return IsDiscoverRunning() || IsEngageRunning() || IsEngage3DRunning() || IsCrimeProfilerRunning();
        }

        public static bool IsDiscoverRunning()
        {
            bool bRet = true;

            DMapInfo app = null;

            //Find the right instance of MapInfo that contains an instance of discover.mbx

            //Is MapInfo running.
            try
            {
                app = (DMapInfo)Marshal.GetActiveObject("MapInfo.Application");
            }
            catch
            {
                bRet = false;
            }

            if (app == null)
            {
                app = ConnectToFirstMapInfo();
            }

            if (app != null)
            {
                bRet = true;
            }

            // The MBX lookup runs against one instance only: the active object, or else the first
            // ROT match. A discover.mbx loaded only in another MapInfo instance is not seen.
            if (bRet)
            {
                bRet = IsMBXRunning("discover.mbx", app);
            }

            app = null;
            return bRet;
        }

        public static bool IsEngageRunning()
        {
            bool bRet = true;

            DMapInfo app = null;

            //Find the right instance of MapInfo that contains an instance of engage.mbx

            //Is MapInfo running.
            try
            {
                app = (DMapInfo)Marshal.GetActiveObject("MapInfo.Application");
            }
            catch
            {
                bRet = false;
            }

            if (app == null)
            {
                app = ConnectToFirstMapInfo();
            }

            if (app != null)
            {
                bRet = true;
            }

            if (bRet)
            {
                // Same single-instance lookup as IsDiscoverRunning, here for engage.mbx.
                bRet = IsMBXRunning("engage.mbx", app);
            }

            app = null;

            return bRet;
        }

        public static bool IsCrimeProfilerRunning()
        {
            bool bRet = true;

            DMapInfo app = null;

            //Find the right instance of MapInfo that contains an instance of crimeprofiler.mbx

            //Is MapInfo running.
            try
            {
                app = (DMapInfo)Marshal.GetActiveObject("MapInfo.Application");
            }
            catch
            {
                bRet = false;
            }

            if (app == null)
            {
                app = ConnectToFirstMapInfo();
            }

            if (app != null)
            {
                bRet = true;
            }

            if (bRet)
            {
                // Same single-instance lookup as IsDiscoverRunning, here for crimeprofiler.mbx.
                bRet = IsMBXRunning("crimeprofiler.mbx", app);
            }

            app = null;

            return bRet;
        }

        public static bool IsEngage3DRunning()
        {
            bool bRet = true;

            DMapInfo app = null;

            //Find the right instance of MapInfo that contains an instance of engage3d.mbx

            //Is MapInfo running.
            try
            {
                app = (DMapInfo)Marshal.GetActiveObject("MapInfo.Application");
            }
            catch
            {
                bRet = false;
            }

            if (app == null)
            {
                app = ConnectToFirstMapInfo();
            }

            if (app != null)
            {
                bRet = true;
            }

            if (bRet)
            {
                // Same single-instance lookup as IsDiscoverRunning, here for engage3d.mbx.
                bRet = IsMBXRunning("engage3d.mbx", app);
            }

            app = null;

            return bRet;
        }

        public bool IsEngage3DProRunning()
        {
            bool bRet = false;

            if (IsEngage3DRunning())
            {
                // The query goes to _strMainMbx, the file chosen by InitializeMIConnection. The
                // answer counts as Pro when it is "1" or "true" in any letter case.
                string strQueryOut = DoMBXQuery(_strMainMbx, "IsEngage3DProVersion;");

                if (strQueryOut == "1" || strQueryOut.ToUpper() == "TRUE")
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        public bool IsMBXRunning(string strMbx)
        {
            return IsMBXRunning(strMbx, _mapInfoApp);
        }

        /// <summary>
        /// Any exception, including one from a null mapInfoApp, is caught and reported as not
        /// running.
        /// </summary>
        public static bool IsMBXRunning(string strMbx, DMapInfo mapInfoApp)
        {
            bool bRet = false;
            DMBApplications mbApps;

            try
            {
                mbApps = mapInfoApp.MBApplications as DMBApplications;

                if (mbApps != null)
                {
                    object foundObject = mbApps.Item(strMbx);
                    if (null != foundObject)
                    {
                        bRet = true;
                        foundObject = null;
                    }
                    mbApps = null;
                }

            }
            catch
            {
                mbApps = null;
            }

            return bRet;
        }

        /// <summary>
        /// Once _mapInfoApp is null, the next InitMapInfoConnection call searches for an instance
        /// again.
        /// </summary>
        private void ReleaseMapInfoConnection()
        {
            //Clean up after ourselves.
            _mapInfoApp = null;
            _mapInfoAppWorker = null;
        }

        public int GetMapInfoVersion()
        {
            // There is no error handling, so a missing connection or a non-numeric result throws
            // to the caller.
            string strWinHandle = string.Format("SystemInfo({0})", 3);
            return Convert.ToInt32(_mapInfoApp.Eval(strWinHandle));
        }

        public string GetMapInfoProgramDirectory()
        {
            // Registry.GetValue returns the "" default when the value is absent but null when the
            // key itself is missing, so callers can receive either.
            return (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\MapInfo\\MapInfo\\Professional\\",
                "ProgramDirectory", "");
        }

        public static string GetMapInfoPenFile()
        {
            string strValue = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\GALRONO\\COMMON\\",
                "PEN_FILE", "");

            // PEN_PATH is read only when PEN_FILE is null or empty.
            if (string.IsNullOrEmpty(strValue))
            {
                strValue = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\GALRONO\\COMMON\\",
                    "PEN_PATH", "");
            }

            return strValue;
        }

        public static string GetMapInfoLUTDirectory()
        {
            string strValue = string.Empty;
            // Read failures are swallowed and give an empty string. A missing key still gives
            // null.
            try
            {
                strValue = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\GALRONO\\COMMON\\",
                    "LUT_PATH", "");
            }
            catch (Exception)
            {
            }

            return strValue;
        }

        private IntPtr GetMapInfoHandleInternal()
        {
            IntPtr handle;

            try
            {
                // The handle is built from the integer MapInfo returns for this SystemInfo code.
                // Any failure gives IntPtr.Zero.
                string strWinHandle = string.Format("SystemInfo({0})", 17);
                handle = new IntPtr(Convert.ToInt32(_mapInfoApp.Eval(strWinHandle)));
            }
            catch
            {
                handle = IntPtr.Zero;
            }

            return handle;
        }

        public IntPtr GetMapInfoHandle()
        {
            IntPtr handle;

            try
            {
                // Same evaluation as GetMapInfoHandleInternal, exposed publicly; IntPtr.Zero on
                // failure.
                string strWinHandle = string.Format("SystemInfo({0})", 17);
                handle = new IntPtr(Convert.ToInt32(_mapInfoApp.Eval(strWinHandle)));
            }
            catch
            {
                handle = IntPtr.Zero;
            }

            return handle;
        }

        /// <summary>
        /// Get the path to the galrono bin directory.
        /// **DEPRECATED, USE GetDiscoverProgramDirectory INSTEAD
        /// </summary>
        /// <returns>A string containing the program directory.</returns>
        public string GetProgramDirectory()
        {
            // Returns the DiscoDir value cached by InitializeMIConnection from the chosen MBX.
            return _strProgramDir;
        }

        /// <summary>
        /// Get the path to the galrono bin directory.
        /// </summary>
        /// <returns>A string containing the program directory.</returns>
        public string GetDiscoverProgramDirectory()
        {
            return _strProgramDir;
        }

        public string GetConfigDirectory()
        {
            // Returns the CfgDir value cached by InitializeMIConnection.
            return _strConfigDir;
        }

        /// <summary>
        /// Retrieve the Galrono global Temp Directory.
        /// </summary>
        /// <returns>The Galrono Global Temp Directory returned by MapInfo "TmpDir" query.</returns>
        public string GetTempDirectory()
        {
            // Returns the TmpDir value cached by InitializeMIConnection.
            return _strTempDir;
        }

        /// <summary>
        /// Get the path to the config directory.
        /// </summary>
        /// <returns>A string containing the config directory path.</returns>
        public string GetDiscoverConfigDirectory()
        {
            return _strConfigDir;
        }

        /// <summary>
        /// Get the path to the picklist directory.
        /// </summary>
        /// <returns>A string containing the picklist directory path.</returns>
        public string GetDiscoverPickListDirectory()
        {
            // Unlike the other directory getters, this queries the main MBX on every call instead
            // of using a cached field.
            string strPickListDirVar = "PickListDir";
            return GetRunningMBXVariable(_strMainMbx, strPickListDirVar);
        }

        public IntPtr GetMainWindow()
        {
            IntPtr mHandle;
            //Get the current MapInfo window handle.

            try
            {
                string strWinHandle = string.Format("SystemInfo({0})", 9);
                // Evaluated through this object's own Eval rather than _mapInfoApp directly. Any
                // failure, including a non-integer result, gives IntPtr.Zero.
                mHandle = (IntPtr)Convert.ToInt32(this.Eval(strWinHandle));
            }
            catch
            {
                mHandle = IntPtr.Zero;
            }

            return mHandle;
        }

        /// <summary>
        /// Retrieve the users Appdata directory.
        /// </summary>
        /// <returns>Discover Config Directory specific local user setting or if it doesn't exist the MapInfo Config Directory path.</returns>
        public string GetCurrentUserConfigDirectory()
        {
            // The user settings are read from an ini file under the roaming AppData folder, at
            // Galrono\\<shell>\\<shell>.ini. When no config directory is set there, the folder
            // that holds that ini file is used instead.
            string mapInfoVersion = ShellName();
            string iniFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                string.Format("Galrono\\{0}\\{0}.ini", mapInfoVersion));
            IniFile iniFile = new IniFile(iniFilePath);

            String configDir = iniFile.ReadValue("Directories", "Discover Config Directory");

            if (String.IsNullOrEmpty(configDir))
            {
                configDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    string.Format("Galrono\\{0}", mapInfoVersion));
            }

            return configDir;
        }

        public IntPtr GetMDIClientWindow()
        {
            IntPtr mMDIClientWindowHandle;
            //Get the current MapInfo window handle.

            try
            {
                string strWinHandle = string.Format("SystemInfo({0})", 15);
                // Same pattern as GetMainWindow with SystemInfo code 15; IntPtr.Zero on failure.
                mMDIClientWindowHandle = (IntPtr)Convert.ToInt32(this.Eval(strWinHandle));
            }
            catch
            {
                mMDIClientWindowHandle = IntPtr.Zero;
            }

            return mMDIClientWindowHandle;
        }

        public string GetRunningMBXVariable(string strMbx, string strVariableName)
        {
            // Thin wrapper: the value comes straight from GetMBXVariable for the named MBX.
            return GetMBXVariable(strMbx, strVariableName);
        }

        //Xsects Variable Wrappers

        public bool GetDrillholeModuleRunning()
        {
            bool bRet = false;
            try
            {
                // Same check as IsMBXRunning for xsects.mbx on the connected instance. Any
                // exception leaves the result false.
                DMBApplications mbApps = _mapInfoApp.MBApplications as DMBApplications;
                if (mbApps != null)
                {
                    object foundObject = mbApps.Item("xsects.mbx");
                    if (null != foundObject)
                    {
                        bRet = true;
                        foundObject = null;
                    }
                }
            }
            catch
            {
            }

            return bRet;
        }

        public bool SetDrillholeProject(string projectName)
        {
            bool bRet = false;

            // The command sent is "OpenProject;<name>", for example "OpenProject;Gold". The return
            // value is DoMBXCommand's result; the name check afterwards runs only after a success
            // and keeps it true.
            bRet = DoMBXCommand("xsects.mbx", String.Format("OpenProject;{0}", projectName));

            if (bRet && GetDrillholeProject() == projectName)
            {
                bRet = true;
            }

            return bRet;
        }

        public bool RefreshSectionFromData(string sectionName)
        {
            bool bRet = false;

            bRet = DoMBXCommand("xsects.mbx", String.Format("RefreshSectionFromData;{0}",
                sectionName));

            return bRet;
        }

        public bool SetDrillholeSectionOpen(string baseSectionName, bool bSection)
        {
            bool bRet = false;
            // string.Format writes the bool as True or False, giving for example
            // "AddSectionToOpenSectionArray;North;True".
            bRet = DoMBXCommand("xsects.mbx", String.Format("AddSectionToOpenSectionArray;{0};{1}",
                baseSectionName, bSection));

            return bRet;
        }

        public bool SetDrillholeSectionInProject(string baseSectionPath)
        {
            bool bRet = false;
            string strTempSectionName = "xs_mngr";
            // An empty path returns false before the manager table is opened.
            if (baseSectionPath.Length == 0)
                return false;

            this.OpenDrillholeSectionManagerTable();
            if (this.GetTableOpen(strTempSectionName))
            {
                // Section settings come from the metadata of a detail table named after the
                // section file plus "D"; C:\Sections\Line1.tab gives Line1D. Missing keys default
                // to 0.0, except xs_v (1.0), type ("Plan") and IsTrench ("0").
                string strBaseSectionName = Path.GetFileNameWithoutExtension(baseSectionPath);
                string strDetailBaseName = strBaseSectionName + "D";
                double dblNN = Statistics.ToDouble(this.GetTableMetadata(strDetailBaseName,
                    "\\Discover\\xsects\\xs_n", "0.0"));
                double dblEE = Statistics.ToDouble(this.GetTableMetadata(strDetailBaseName,
                    "\\Discover\\xsects\\xs_e", "0.0"));
                double dblOO = Statistics.ToDouble(this.GetTableMetadata(strDetailBaseName,
                    "\\Discover\\xsects\\xs_o", "0.0"));
                double dblVV = Statistics.ToDouble(this.GetTableMetadata(strDetailBaseName,
                    "\\Discover\\xsects\\xs_v", "1.0"));
                double dblWW = Statistics.ToDouble(this.GetTableMetadata(strDetailBaseName,
                    "\\Discover\\xsects\\xs_w", "0.0"));
                double dblLL = Statistics.ToDouble(this.GetTableMetadata(strDetailBaseName,
                    "\\Discover\\xsects\\xs_l", "0.0"));
                double dblRR = Statistics.ToDouble(this.GetTableMetadata(strDetailBaseName,
                    "\\Discover\\xsects\\xs_r", "0.0"));
                string strSectionType = this.GetTableMetadata(strDetailBaseName,
                    "\\Discover\\xsects\\type", "Plan");
                // IsTrench must convert to an integer. Any non-zero value marks a trench, and
                // non-numeric text throws.
                bool bIsTrench = System.Convert.ToInt32(this.GetTableMetadata(strDetailBaseName,
                    "\\Discover\\xsects\\IsTrench", "0")) == 0 ? false : true;

                // Pending edits are saved first, so a rollback after a failed insert discards only
                // the delete and insert below.
                this.SaveTable(strTempSectionName);

                // Any existing row for this project and section is removed so the insert leaves
                // one row per pair. Embedded double quotes are doubled to keep the MapBasic string
                // literals intact.
                this.DeleteTableRowsWhere(strTempSectionName,
                    string.Format("Project = \"{0}\" AND Section = \"{1}\"",
                        this.GetDrillholeProject().Replace("\"", "\"\""),
                        Path.GetFileNameWithoutExtension(baseSectionPath).Replace("\"", "\"\"")));

                // Plan sections store no NN or EE. SS is true when the survey table name is
                // non-empty, using the trench survey table for trenches.
                if (strSectionType == "Plan")
                {
                    string[] astrFields = { "Project",
                        "Path", "Section", "OO",
                        "VV", "XSXS", "NumTabs" , "SS"
                    };

                    object[] oTestValues = { this.GetDrillholeProject(), Path.GetDirectoryName(baseSectionPath), Path.GetFileNameWithoutExtension(baseSectionPath),
                        dblOO, dblVV, dblRR, this.GetDrillholeDownholeTableArray().Length,  bIsTrench ?
                        this.GetDrillholeTrenchSurveyTable().Length > 0 : this.GetDrillholeSurveyTable().Length > 0 };

                    bRet = this.InsertTableFieldValue(strTempSectionName, astrFields, oTestValues);
                }
                else
                {
                    // Non-plan sections also store NN and EE. SS is additionally true whenever at
                    // least one downhole table is configured.
                    int nNumTabs = this.GetDrillholeDownholeTableArray().Length;
                    string[] astrFields = { "Project",
                        "Path", "Section", "NN",
                        "EE", "OO", "VV", "XSXS", "NumTabs" , "SS"
                    };

                    object[] oTestValues = { this.GetDrillholeProject(), Path.GetDirectoryName(baseSectionPath), Path.GetFileNameWithoutExtension(baseSectionPath),
                    dblNN, dblEE, dblOO, dblVV, dblRR, nNumTabs, bIsTrench ? nNumTabs > 0 || this.GetDrillholeTrenchSurveyTable().Length > 0 :
                    nNumTabs > 0 || this.GetDrillholeSurveyTable().Length > 0 };

                    bRet = this.InsertTableFieldValue(strTempSectionName, astrFields, oTestValues);
                }

                // A failed insert rolls xs_mngr back and a successful one saves it. If the table
                // could not be opened, nothing changes and false is returned.
                if (!bRet)
                {
                    this.RollbackTable(strTempSectionName);
                }
                else
                    this.SaveTable(strTempSectionName);
            }

            return bRet;
        }

        public string GetDrillholeLastProject()
        {
            string[] astrProjects = GetDrillholeProjectArray();

            IniFile iniFile = new IniFile(Path.Combine(GetDiscoverConfigDirectory(), "xsects.ini"));
            int nIndex;
            // A stored 3 selects astrProjects[1]. Values of 0 or 1, an index past the end, or an
            // empty project list give "". A missing or non-numeric value falls back to the first
            // project, if any.
            if (int.TryParse(iniFile.ReadValue("Main Settings", "Project"), out nIndex))
            {
                //Weird, but MapInfo returns an index that includes the optimize and close options.
                nIndex -= 2;

                if (nIndex >= 0 && astrProjects.Length > nIndex)
                {
                    return astrProjects[nIndex];
                }
            }
            else if (astrProjects.Length > 0)
            {
                return astrProjects[0];
            }

            return "";
        }

        /// <summary>
        /// This and the getters below read named globals from xsects.mbx through GetMBXVariable and
        /// return the text as given.
        /// </summary>
        public string GetDrillholeProject()
        {
            return this.GetMBXVariable("xsects.mbx", "g_strCurrentProjectName");
        }

        public string GetDrillholeProjectPath()
        {
            return this.GetMBXVariable("xsects.mbx", "DrillPath");
        }

        public string GetDrillholeCollarTable()
        {
            return this.GetMBXVariable("xsects.mbx", "DrillPlan");
        }

        public bool IsNegativeDipDown()
        {
            bool bIsNegativeDipDown = false;
            if (GetDrillholeModuleRunning())
            {
                string strProjectPath = GetDrillholeProjectPath();
                string strProject = GetDrillholeProject();
                string strProjectSetupExtension = ".Setup.xml";

                // The path is joined by plain concatenation, so it relies on DrillPath ending with
                // a separator; "C:\Drill\" and "Gold" give "C:\Drill\Gold.Setup.xml".
                string strProjectSetupPath = string.Format("{0}{1}{2}",
                    strProjectPath,
                    strProject,
                    strProjectSetupExtension);

                if (File.Exists(strProjectSetupPath))
                {
                    using (XmlTextReader reader = new XmlTextReader(strProjectSetupPath))
                    {
                        // With no resolver, external entities and DTDs referenced by the file are
                        // not fetched.
                        reader.XmlResolver = null;

                        // Load the XmlDocument with the XML.
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(reader);
                        XmlNode node;

                        XmlElement root = xmlDoc.DocumentElement;

                        // The XPath is absolute, so the flag is found only as a direct child of a
                        // MapInfoDrillholeProject root.
                        node = root.SelectSingleNode("/MapInfoDrillholeProject/IsNegativeDipDown");
                        if (node != null)
                        {
                            // bool.TryParse accepts True or true, with surrounding whitespace
                            // allowed. Any other text leaves the result false.
                            bool.TryParse(node.InnerText, out bIsNegativeDipDown);
                        }
                    }
                }
            }

            return bIsNegativeDipDown;
        }

        public bool GetDrillholeDipNegative()
        {
            string strDipNegative;
            bool bRet = false;
            strDipNegative = this.GetMBXVariable("xsects.mbx", "NegDip");

            double dblDipNegative;
            // The value is parsed with invariant-style formatting that allows a decimal point and
            // a leading sign. A value such as "-1" returns true.
            if (double.TryParse(strDipNegative, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, US_CULTURE, out dblDipNegative))
            {
                // "0" and "1" both return false. Text that does not parse, such as a value with an
                // exponent or thousands separator, also returns false.
                if (dblDipNegative < 0.0)
                {
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }
            }

            return bRet;
        }

        public string GetDrillholeSurveyTable()
        {
            return this.GetMBXVariable("xsects.mbx", "Dhole");
        }

        public string GetDrillholeTrenchCollarTable()
        {
            return this.GetMBXVariable("xsects.mbx", "g_strTrenchPlan");
        }

        public string GetDrillholeTrenchSurveyTable()
        {
            return this.GetMBXVariable("xsects.mbx", "g_strTrenchSurvey");
        }

        public string GetDrillholeTopographyPlanTable()
        {
            return this.GetMBXVariable("xsects.mbx", "TopoPlan");
        }

        public string GetDrillholeGeologyPlanTable()
        {
            return this.GetMBXVariable("xsects.mbx", "GeolPlan");
        }

        public int GetDrillholeDownholeTableCount()
        {
            // Convert.ToInt32 returns 0 for a null string but throws for non-numeric text.
            return Convert.ToInt32(this.GetMBXVariable("xsects.mbx", "NumDHTabs"));
        }

        public string[] GetDrillholeDownholeTableArray()
        {
            string[] acOutputArray;
            string strQueryIndex;

            int nCount = GetDrillholeDownholeTableCount();
            acOutputArray = new string[nCount];

            // The MBX is queried with 1-based index strings; a count of 3 sends "1", "2" and "3"
            // and stores the answers in slots 0 to 2.
            for (int i = 0; i < nCount; ++i)
            {
                strQueryIndex = string.Format("{0}", i + 1);
                acOutputArray[i] = DoMBXQuery("xsects.mbx", strQueryIndex);
            }

            return acOutputArray;
        }

        public int GetDrillholeOtherTableCount()
        {
            int nTableCount = 0;

            string strProjectTableName = "xs_projects";
            this.OpenDrillholeProjectTable();
            if (this.GetTableOpen(strProjectTableName))
            {
                string strOtherLayerTableName = "_otherSurfaces";
                // Selects the xs_projects rows for the current project with Table_Type 6 into the
                // temporary _otherSurfaces table, then counts them. The count stays 0 if the
                // project table is not open or the query fails.
                if (this.CreateTableQuery(string.Format("SELECT * FROM xs_projects WHERE Project_Name = \"{0}\" AND Table_Type = 6",
                    this.GetDrillholeProject().Replace("\"", "\"\"")),
                    strOtherLayerTableName))
                {
                    nTableCount = this.GetTableRowCount(strOtherLayerTableName);

                    this.CloseTable(strOtherLayerTableName);
                }

                this.CloseTable(strOtherLayerTableName);
            }


            return nTableCount;
        }

        public string[] GetDrillholeOtherTableArray()
        {
            this.OpenDrillholeProjectTable();

            string[] astrOutputArray;

            // GetDrillholeOtherTableCount closes _otherSurfaces after counting, so the same query
            // runs again here to read the Table_Name column.
            int nCount = GetDrillholeOtherTableCount();

            if (nCount > 0)
            {
                string strOtherLayerTableName = "_otherSurfaces";
                if (this.CreateTableQuery(string.Format("SELECT * FROM xs_projects WHERE Project_Name = \"{0}\" AND Table_Type = 6",
                    this.GetDrillholeProject().Replace("\"", "\"\"")),
                    strOtherLayerTableName))
                {
                    astrOutputArray = this.GetTableFieldValueArray(strOtherLayerTableName, "Table_Name");

                    for (int i = 0; i < astrOutputArray.Length; ++i)
                    {
                        // Each stored table path is replaced by the table name
                        // GetTablePathTableName derives from it.
                        astrOutputArray[i] = this.GetTablePathTableName(astrOutputArray[i]);
                    }
                }
                else
                {
                    astrOutputArray = new string[0];
                }
            }
            else
            {
                // With no matching tables nCount is 0, so this yields an empty array.
                astrOutputArray = new string[nCount];
            }

            return astrOutputArray;
        }

        public bool InsertDrillholeProjectTable(string tablePath, DrillholeProjectTableType type)
        {
            // Uses the project that xsects.mbx currently reports as open.
            return InsertDrillholeProjectTable(this.GetDrillholeProject(), tablePath, type);
        }

        public bool SetDrillholeProjectDirectory(string projectName, string projectDirPath)
        {
            bool bRet = false;
            string strTempSectionName = "xs_mngr";
            if (projectDirPath.Length == 0)
                return false;

            this.OpenDrillholeSectionManagerTable();
            if (this.GetTableOpen(strTempSectionName))
            {

                string[] astrFields = { "Project", "Path",
                    "SS"
                };

                // Adds a row carrying only Project, Path and an SS of false. The table is neither
                // saved nor rolled back here.
                object[] oTestValues = { projectName, projectDirPath, false };

                bRet = this.InsertTableFieldValue(strTempSectionName, astrFields, oTestValues);
            }

            return bRet;
        }

        public bool GetDrillholeTableType(string tableName, out DrillholeProjectTableType type)
        {
            bool bRet = true;

            string strTableType = GetTableMetadata(tableName, "\\Discover\\xsects\\type", "");

            // Unknown or missing type metadata gives Assay with a false return. Trench variants
            // are never returned, because they are stored under the same text as Collar and
            // Survey; a TrenchCollar written by SetDrillholeTableType reads back as Collar.
            switch (strTableType)
            {
                case "Collar":
                    type = DrillholeProjectTableType.Collar;
                    break;
                case "Downhole Surveys":
                    type = DrillholeProjectTableType.Survey;
                    break;
                case "Polygon Surface":
                    type = DrillholeProjectTableType.Geology;
                    break;
                case "Downhole Data":
                    type = DrillholeProjectTableType.Assay;
                    break;
                default:
                    type = DrillholeProjectTableType.Assay;
                    bRet = false;
                    break;
            }

            return bRet;
        }

        public bool SetDrillholeTableType(string tableName, DrillholeProjectTableType type)
        {
            bool bRet = false;
            string strTableType;

            // TrenchCollar, TrenchSurvey and ODBCSurvey share text with their plain counterparts.
            // Any other enum value writes an empty type string. The result is SetTableMetadata's.
            switch (type)
            {
                case DrillholeProjectTableType.TrenchCollar:
                case DrillholeProjectTableType.Collar:
                    strTableType = "Collar";
                    break;
                case DrillholeProjectTableType.TrenchSurvey:
                case DrillholeProjectTableType.Survey:
                case DrillholeProjectTableType.ODBCSurvey:
                    strTableType = "Downhole Surveys";
                    break;
                case DrillholeProjectTableType.Geology:
                    strTableType = "Polygon Surface";
                    break;
                case DrillholeProjectTableType.Assay:
                    strTableType = "Downhole Data";
                    break;
                default:
                    strTableType = "";
                    break;
            }

            bRet = this.SetTableMetadata(tableName, "\\Discover\\xsects\\type", strTableType);

            return bRet;
        }
    }
}
