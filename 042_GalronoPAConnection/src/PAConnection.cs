/*
 * Wraps a group of COM interfaces for a host application's survey data. PAConnectionOLD creates
 * COM objects and launches the host program when none is running. PALineConnector works on lines
 * and their fields inside datasets, and PASurveyConnector works on the survey as a whole.
 * PALineConnector gets dataset interfaces and dataset validity from the PADatasetConnector given
 * to its constructor. It keeps its own cache of connected line interfaces, and a line must be
 * acquired through Acquire before any per-line query can reach it. Values cross the COM boundary
 * as variants built and unpacked by PAVariantWrapper, and any RCResult other than Success is
 * reported as failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.Win32;

namespace Galrono.PAConnection
{
    //old== OBSOLATE
    public class PAConnectionOLD
    {
        //old== OBSOLATE
        public static PAApplicationOLD CreateApplication()
        {
            // The COM object is built through COMWrapper from the interface type and then cast;
            // CreateFeatures below builds its object the same way.
            return (PAApplicationOLD)COMWrapper.CreateInstance(typeof(PAApplicationOLD));
        }

        public static Features CreateFeatures()
        {
            return (Features)COMWrapper.CreateInstance(typeof(Features));
        }

        /// <summary>
        /// Launches the host program for the requested mode. If a process with any of the four
        /// listed names is already running, it returns without starting anything, whatever mode was
        /// asked for.
        /// </summary>
        public static void Start(DisplayModeOLD mode)
        {
            // Check to see if any instance is running
            Process[] proc = Process.GetProcesses();
            // Names are compared case-insensitively, because the third Compare argument is true,
            // and the first match ends the method.
            for (int i = 0; i < proc.Length; i++)
            {
                if (string.Compare(proc[i].ProcessName, "Discover3D", true) == 0)
                {
                    return;
                }
                else if (string.Compare(proc[i].ProcessName, "Discover3DD", true) == 0)
                {
                    return;
                }
                else if (string.Compare(proc[i].ProcessName, "Engage3D", true) == 0)
                {
                    return;
                }
                else if (string.Compare(proc[i].ProcessName, "Engage3DD", true) == 0)
                {
                    return;
                }
            }

            // Any mode other than Discover takes the second branch. That single comparison picks
            // both the program path and the command-line switch.
            ProcessStartInfo info = new ProcessStartInfo();
            if (mode == DisplayModeOLD.Discover)
            {
                // The path comes from the per-user settings value. Registry.GetValue returns its
                // default argument when the value name is missing, so the lookup falls back to the
                // machine-wide value and then to a fixed install path. The machine-wide lookup
                // runs on every call because it is evaluated as an argument.
                info.FileName = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\Galrono\\Discover 3D\\Settings", "ProgramPath", Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Galrono\\Discover 3D\\", "ProgramPath", "C:\\Program Files\\Galrono\\Discover 3D\\Discover3D.exe"));

                // Each branch passes its own command-line switch along with its own path.
                info.Arguments = "-disc";
            }
            else
            {
                info.FileName = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\Galrono\\Engage 3D\\Settings", "ProgramPath", Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Galrono\\Engage 3D\\", "ProgramPath", "C:\\Program Files\\Galrono\\Engage 3D\\Engage3D.exe"));

                info.Arguments = "-en3D";
            }

            // Process.Start can return null when no new process is started, hence the check.
            // WaitForInputIdle blocks for up to 30000 ms (30 s) until the new program is idle, and
            // the Process object is disposed when the using block ends.
            using (Process p = Process.Start(info))
            {
                if (p != null)
                    p.WaitForInputIdle(30000);
            }
        }
    }


    /// <summary>
    /// Dataset-level calls go straight to the interface taken from the dataset connector.
    /// Line-level calls first check the dataset ID with IsValid, then look up a line interface
    /// connected earlier by Acquire. Query methods return true only when the COM call returns
    /// RCResult.Success.
    /// </summary>
    public class PALineConnector
    {
        /// <summary>
        /// Supplies dataset interfaces through GetInterface and the validity check that every line
        /// method runs first.
        /// </summary>
        private PADatasetConnector datasetConnector;
        /// <summary>
        /// Owns the connected line interfaces. Acquire adds entries, and Release or ReleaseAll
        /// disconnects them.
        /// </summary>
        private LineCollection lineColl = new LineCollection();

        public PALineConnector(PADatasetConnector dC)
        {
            datasetConnector = dC;
        }

        /// <summary>
        /// Connects a line interface for the line and dataset pair and caches it. If a match is
        /// already cached, it returns true without reconnecting. If the connection fails it returns
        /// false and caches nothing.
        /// </summary>
        public bool Acquire(int nLineID, int nDatasetID)
        {
            if (lineColl.Add(nLineID, nDatasetID))
                return true;
            return false;
        }

        /// <summary>
        /// Disconnects and drops the cached line only while the dataset is still valid; otherwise
        /// the entry stays in the collection. A pair with no cached entry is ignored.
        /// </summary>
        public void Release(int nLineID, int nDatasetID)
        {
            if (datasetConnector.IsValid(nDatasetID))
                lineColl.Release(nLineID, nDatasetID);
            return;
        }

        /// <summary>
        /// Disconnects every cached line without checking whether its dataset is valid.
        /// </summary>
        public void ReleaseAll()
        {
            lineColl.ReleaseAll();
        }

        /// <summary>
        /// Fetches line information for a dataset as six arrays. Empty variant arrays are passed in
        /// for the COM call to fill. The caller's arrays are replaced only on success; if the
        /// dataset interface is missing or the call fails, they keep their previous contents and
        /// the method returns false.
        /// </summary>
        public bool GetInfo(int nDatasetID, ref string[] vsLineName, ref int[] vnFieldCount, ref int[] vnStationCount, ref double[] vdChordStartX, ref double[] vdChordStartY, ref double[] vdChordStartZ)
        {
            // UnSpecified is the not-yet-called state. If no interface is found it stays unchanged
            // and the final comparison gives false, a pattern most methods below share.
            RCResult rcResult = RCResult.UnSpecified;
            InterfaceDataset dataset = datasetConnector.GetInterface(nDatasetID);
            if (null != dataset)
            {                
                object vLineName = PAVariantWrapper.StringArray();
                object vFieldCount = PAVariantWrapper.IntArray();
                object vStationCount = PAVariantWrapper.IntArray();
                object vChordStartX = PAVariantWrapper.DoubleArray();
                object vChordStartY = PAVariantWrapper.DoubleArray();
                object vChordStartZ = PAVariantWrapper.DoubleArray();

                rcResult = dataset.GetLineInfo(ref vLineName, ref vFieldCount, ref vStationCount, ref vChordStartX, ref vChordStartY, ref vChordStartZ);
                if (RCResult.Success == rcResult)
                {
                    vsLineName = PAVariantWrapper.StringArrayOut(vLineName);
                    vnFieldCount = PAVariantWrapper.IntArrayOut(vFieldCount);
                    vnStationCount = PAVariantWrapper.IntArrayOut(vStationCount);
                    vdChordStartX = PAVariantWrapper.DoubleArrayOut(vChordStartX);
                    vdChordStartY = PAVariantWrapper.DoubleArrayOut(vChordStartY);
                    vdChordStartZ = PAVariantWrapper.DoubleArrayOut(vChordStartZ);
                }
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// Sends the name as a string variant by ref. Returns false without any COM call when the
        /// dataset ID has no interface.
        /// </summary>
        public bool CreateDataset(int nDatasetID, String sName)
        {
            RCResult rcResult = RCResult.UnSpecified;
            InterfaceDataset dataset = datasetConnector.GetInterface(nDatasetID);
            if (null != dataset)
            {
                object vControl = PAVariantWrapper.String(sName);
                rcResult = dataset.CreateDataset(ref vControl);
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// nBands is passed through unchanged, next to the field-name variant.
        /// </summary>
        public bool CreateField(int nDatasetID, String sFieldName, int nBands)
        {
            RCResult rcResult = RCResult.UnSpecified;
            InterfaceDataset dataset = datasetConnector.GetInterface(nDatasetID);
            if (null != dataset)
            {
                object vFieldName = PAVariantWrapper.String(sFieldName);
                rcResult = dataset.CreateField(ref vFieldName, nBands);
            }
            return RCResult.Success == rcResult;
        }

        public bool DeleteField(int nDatasetID, String sFieldName)
        {
            RCResult rcResult = RCResult.UnSpecified;
            InterfaceDataset dataset = datasetConnector.GetInterface(nDatasetID);
            if (null != dataset)
            {
                object vFieldName = PAVariantWrapper.String(sFieldName);
                rcResult = dataset.DeleteField(ref vFieldName);
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// datsetPath is written only on success, so a failure leaves the caller's string
        /// unchanged.
        /// </summary>
        public bool GetDatasetPath(int nDatasetID, ref String datsetPath)
        {
            RCResult rcResult = RCResult.UnSpecified;
            InterfaceDataset dataset = datasetConnector.GetInterface(nDatasetID);
            if (null != dataset)
            {
                object vControl = PAVariantWrapper.String();
                rcResult = dataset.GetPath(ref vControl);
                if (RCResult.Success == rcResult)
                    datsetPath = PAVariantWrapper.StringOut(vControl);
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// The flag starts at -1, and only an exact 1 together with a Success result counts as
        /// writeable. Any other flag value, a failed call or a missing dataset interface gives
        /// false.
        /// </summary>
        public bool IsWriteable(int nDatasetID)
        {
            RCResult rcResult = RCResult.UnSpecified;
            InterfaceDataset dataset = datasetConnector.GetInterface(nDatasetID);
            if (null != dataset)
            {
                int bIsWriteable = -1;
                rcResult = dataset.IsWriteable(ref bIsWriteable);

                return (rcResult == RCResult.Success && bIsWriteable == 1);
            }

            return false;
        }

        /// <summary>
        /// Line methods need both a valid dataset ID and a line already connected by Acquire for
        /// that pair. Without them rcResult stays UnSpecified, the result is false and aName is
        /// untouched.
        /// </summary>
        public bool GetName(int nDatasetID, int nLineID, ref String aName)
        {
            RCResult rcResult = RCResult.UnSpecified;

            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    object vControl = PAVariantWrapper.String();
                    rcResult = line.GetName(ref vControl);
                    if (RCResult.Success == rcResult)
                        aName = PAVariantWrapper.StringOut(vControl);
                }
            }
            return RCResult.Success == rcResult;

        }

        /// <summary>
        /// nFieldID is the field index handed to the line interface; GetUseableFields walks it from
        /// 0 up to the field count.
        /// </summary>
        public bool GetFieldName(int nDatasetID, int nLineID, int nFieldID, ref String aName)
        {
            RCResult rcResult = RCResult.UnSpecified;

            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    object vControl = PAVariantWrapper.String();
                    rcResult = line.GetFieldName(nFieldID, ref vControl);
                    if (RCResult.Success == rcResult)
                        aName = PAVariantWrapper.StringOut(vControl);
                }
            }
            return RCResult.Success == rcResult;

        }

        /// <summary>
        /// Band names are addressed by field index and band index, and aName is written only on
        /// success.
        /// </summary>
        public bool GetBandName(int nDatasetID, int nLineID, int nFieldID, int nBandID, ref String aName)
        {
            RCResult rcResult = RCResult.UnSpecified;

            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    object vControl = PAVariantWrapper.String();
                    rcResult = line.GetBandName(nFieldID, nBandID, ref vControl);
                    if (RCResult.Success == rcResult)
                        aName = PAVariantWrapper.StringOut(vControl);
                }
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// count is set to -1 before any check and only overwritten on success, so a false result
        /// always leaves -1. For example, a line that was never acquired gives count -1 and false.
        /// </summary>
        public bool GetFieldCount(int nDatasetID, int nLineID, ref int count)
        {
            RCResult rcResult = RCResult.UnSpecified;

            count = -1;
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    int lc = 0;
                    rcResult = line.GetFieldTotal(ref lc);
                    if (RCResult.Success == rcResult)
                        count = lc;
                }
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// Uses the same -1 reset as GetFieldCount; the total comes back through a local and is
        /// copied out only on success.
        /// </summary>
        public bool GetBandCount(int nDatasetID, int nLineID, int nFieldID, ref int count)
        {
            RCResult rcResult = RCResult.UnSpecified;
            count = -1;
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    int bc = 0;
                    rcResult = line.GetBandTotal(nFieldID, ref bc);
                    if (RCResult.Success == rcResult)
                        count = bc;
                }
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// rate is -1 on every failure path. GetUseableFields keeps only fields whose rate is 4, so
        /// a failed read excludes the field.
        /// </summary>
        public bool GetFieldRate(int nDatasetID, int nLineID, int nFieldID, ref int rate)
        {
            RCResult rcResult = RCResult.UnSpecified;

            rate = -1;
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    int rt = 0;
                    rcResult = line.GetRate(nFieldID, ref rt);
                    if (RCResult.Success == rcResult)
                        rate = rt;
                }
            }
            return RCResult.Success == rcResult;

        }

        /// <summary>
        /// Min and max are copied into a new PACBand, which is assigned to br only on success. On
        /// failure br keeps whatever the caller passed in, and the (-1, -1) band built here is
        /// discarded.
        /// </summary>
        public bool GetFieldRange(int nDatasetID, int nLineID, int nFieldID, ref PACBand br)
        {
            RCResult rcResult = RCResult.UnSpecified;
            PACBand ac = new PACBand(-1.0, -1.0);

            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    double vMin = 0.0;
                    double vMax = 0.0;
                    rcResult = line.GetFieldRange(nFieldID, out vMin, out vMax);
                    if (RCResult.Success == rcResult)
                    {
                        ac.Minimum = vMin;
                        ac.Maximum = vMax;
                        br = ac;
                    }
                }
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// bProt is reset to false and then passed directly to the interface, so after a failed
        /// call it holds whatever the interface left in it.
        /// </summary>
        public bool GetFieldProtected(int nDatasetID, int nLineID, int nFieldID, ref bool bProt)
        {
            RCResult rcResult = RCResult.UnSpecified;

            bProt = false;
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    rcResult = line.GetFieldProtected(nFieldID, ref bProt);
                }
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// Writes the protection flag for one field. It succeeds only for an acquired line in a
        /// valid dataset.
        /// </summary>
        public bool SetFieldProtected(int nDatasetID, int nLineID, int nFieldID, bool bProtected)
        {
            RCResult rcResult = RCResult.UnSpecified;

            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    rcResult = line.SetFieldProtected(nFieldID, bProtected);
                }
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// Works like GetFieldRange, but for one band of a field; br changes only on success.
        /// </summary>
        public bool GetBandRange(int nDatasetID, int nLineID, int nFieldID, int nBandID, ref PACBand br)
        {
            RCResult rcResult = RCResult.UnSpecified;
            PACBand ac = new PACBand(-1.0, -1.0);

            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    double vMin = 0.0;
                    double vMax = 0.0;
                    rcResult = line.GetBandRange(nFieldID, nBandID, out vMin, out vMax);
                    if (RCResult.Success == rcResult)
                    {
                        ac.Minimum = vMin;
                        ac.Maximum = vMax;
                        br = ac;
                    }
                }
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// The line number is written straight into nLine and forced back to -1 if the call failed.
        /// Callers therefore see -1 on every failure path.
        /// </summary>
        public bool GetNumber(int nDatasetID, int nLineID, ref int nLine)
        {
            RCResult rcResult = RCResult.UnSpecified;

            nLine = -1;
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    rcResult = line.GetLineNumber(ref nLine);
                    if (RCResult.Success != rcResult)
                        nLine = -1;
                }
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// Uses the same reset-and-restore pattern as GetNumber, applied to the line's ordinal.
        /// </summary>
        public bool GetOrdinal(int nDatasetID, int nLineID, ref int nOrdinal)
        {
            RCResult rcResult = RCResult.UnSpecified;

            nOrdinal = -1;
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    rcResult = line.GetLineOrdinal(ref nOrdinal);
                    if (RCResult.Success != rcResult)
                        nOrdinal = -1;
                }
            }
            return RCResult.Success == rcResult;
        }




        /// <summary>
        /// nFieldType is -1 before the call but is passed to the interface by ref. A failed call
        /// may therefore leave a value other than -1, so the return value is what decides success.
        /// </summary>
        public bool GetFieldType(int nDatasetID, int nLineID, int nFieldID, ref int nFieldType)
        {
            RCResult rcResult = RCResult.UnSpecified;

            nFieldType = -1;
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    rcResult = line.GetFieldType(nFieldID, ref nFieldType);
                }
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// The Is* methods fold failure into false: false means either that the flag is off or that
        /// it could not be read. The integer flag is turned into a bool by
        /// PAVariantWrapper.int2bool.
        /// </summary>
        public bool IsFieldAlias(int nDatasetID, int nLineID, int nFieldID)
        {
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    int iControl = 0;
                    RCResult rcResult = line.GetFieldAlias(nFieldID, ref iControl);
                    if (rcResult == RCResult.Success)
                    {
                        return PAVariantWrapper.int2bool(iControl);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fields reported as derived here are left out by GetUseableFields.
        /// </summary>
        public bool IsFieldDerived(int nDatasetID, int nLineID, int nFieldID)
        {
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    int iControl = 0;
                    RCResult rcResult = line.GetFieldDerived(nFieldID, ref iControl);
                    if (rcResult == RCResult.Success)
                    {
                        return PAVariantWrapper.int2bool(iControl);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the same pattern as IsFieldAlias, applied to the hidden flag.
        /// </summary>
        public bool IsFieldHidden(int nDatasetID, int nLineID, int nFieldID)
        {
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    int iControl = 0;
                    RCResult rcResult = line.GetFieldHidden(nFieldID, ref iControl);
                    if (rcResult == RCResult.Success)
                    {
                        return PAVariantWrapper.int2bool(iControl);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the field's null value. It returns -1e+32 when the dataset is invalid, when the
        /// line is not acquired or when the call fails; the same number comes back on each of these
        /// paths.
        /// </summary>
        public double GetFieldNull(int nDatasetID, int nLineID, int nFieldID)
        {
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    double vControl = 0.0;
                    RCResult rcResult = line.GetNullValue(nFieldID, ref vControl);
                    if (rcResult != RCResult.Success)
                    {
                        return -1e+32;
                    }

                    return vControl;
                }
            }
            return -1e+32;
        }

        /// <summary>
        /// Returns the station total for one field, or -1 on any failure. A successful 0 comes back
        /// as 0, so only a negative result means failure.
        /// </summary>
        public int GetFieldStationCount(int nDatasetID, int nLineID, int nFieldID)
        {
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    int nControl = 0;
                    RCResult rcResult = line.GetFieldStatTotal(nFieldID, ref nControl);
                    if (rcResult != RCResult.Success)
                    {
                        return -1;
                    }

                    return nControl;
                }
            }
            return -1;
        }


        /// <summary>
        /// dX, dY and dZ are handed to the interface as out parameters, so any call that reaches it
        /// overwrites them, success or not. If the dataset or line is unavailable they are left
        /// unchanged.
        /// </summary>
        public bool GetChordStart(int nDatasetID, int nLineID, ref double dX, ref double dY, ref double dZ)
        {
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    RCResult rcResult = line.GetChordValues(out dX, out dY, out dZ);
                    return RCResult.Success == rcResult;
                }
            }

            return false;
        }

        /// <summary>
        /// The field names go over as a string-array variant, and bLoadSurvey goes over as an
        /// integer via bool2int. The return value only reports whether the interface returned
        /// Success.
        /// </summary>
        public bool PrepareLineAccess(int nDatasetID, int nLineID, String[] vsFieldNames, bool bLoadSurvey)
        {
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    int bload = PAVariantWrapper.bool2int(bLoadSurvey);

                    object vFieldNames = PAVariantWrapper.StringArray(vsFieldNames);
                    RCResult rcResult = line.PrepareLineAccess(ref vFieldNames, bload);
                    return RCResult.Success == rcResult;
                }
            }
            return false;
        }

        /// <summary>
        /// Single-field overload: it wraps fieldName in a one-element array and makes the same
        /// interface call as the array version.
        /// </summary>
        public bool PrepareLineAccess(int nDatasetID, int nLineID, String fieldName, bool bLoadSurvey)
        {
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    int bload = PAVariantWrapper.bool2int(bLoadSurvey);

                    String[] vsFieldNames = new string[1] { fieldName };

                    object vFieldNames = PAVariantWrapper.StringArray(vsFieldNames);
                    RCResult rcResult = line.PrepareLineAccess(ref vFieldNames, bload);
                    return RCResult.Success == rcResult;
                }
            }
            return false;
        }

        /// <summary>
        /// Receives the field's data as a two-dimensional double array through a variant; vvData is
        /// replaced only on success.
        /// </summary>
        public bool GetData(int nDatasetID, int nLineID, int nFieldID, ref double[,] vvData)
        {
            if (datasetConnector.IsValid(nDatasetID))
            {
                InterfaceLine line = lineColl.GetInterface(nLineID, nDatasetID);
                if (null != line)
                {
                    RCResult rcResult = RCResult.UnSpecified;

                    object vControl = PAVariantWrapper.Double2DArray();
                    rcResult = line.GetData2D(nFieldID, ref vControl);
                    if (rcResult == RCResult.Success)
                    {
                        vvData = PAVariantWrapper.Double2DArrayOut(vControl);
                    }
                    return RCResult.Success == rcResult;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the indices and names of fields that have rate 4, are not derived and are not
        /// named ProjectedDistance. Helper failures are not checked. If the field count fails,
        /// numFields becomes -1, the loop never runs and both arrays come back empty. If a field's
        /// rate read fails, the rate is -1 and the field is skipped. Example: fields 0..2 with
        /// rates 4, 1 and 4, where field 2 is derived, give ids [0].
        /// </summary>
        public void GetUseableFields(int nDatasetID, int nLineID, ref string[] fnameList, ref int[] fidList)
        {
            //construct list of useable fields (fields with rate=4)
            int numFields=0;
            GetFieldCount(nDatasetID,nLineID,ref numFields);
            List<String> namesTemp = new List<String>();
            List<int> idTemp = new List<int>();

            for (int i = 0; i < numFields; i++)
            {
                string thisName = "";
                int thisRate = 0;
                GetFieldName(nDatasetID, nLineID, i,ref thisName );
                GetFieldRate(nDatasetID, nLineID, i, ref thisRate);
                // The name test uses two-argument string.Compare, which is case-sensitive.
                if (thisRate == 4 && IsFieldDerived(nDatasetID, nLineID, i) == false && string.Compare(thisName, "ProjectedDistance") != 0)
                {
                    namesTemp.Add(thisName);
                    idTemp.Add(i);
                }
            }
            // The two arrays line up by position: fnameList[k] is the name of field fidList[k].
            fnameList = namesTemp.ToArray();
            fidList = idTemp.ToArray();
        }

        /// <summary>
        /// Keeps connected line interfaces in a list that is searched linearly. Add returns early
        /// when GetContainer already finds a match, so an existing entry is reused instead of being
        /// connected again.
        /// </summary>
        class LineCollection
        {
            List<LineContainer> interfaceLineV = new List<LineContainer>();

            public bool Add(int nLineID, int nDatasetID)
            {
                LineContainer lC = GetContainer(nLineID, nDatasetID);
                if (null != lC) return true;

                // A new COM line object is created for each connection. Connect receives the
                // dataset ID first and the line ID second, and the object is stored only if
                // Connect succeeds.
                InterfaceLine iL = (InterfaceLine)COMWrapper.CreateInstance(typeof(InterfaceLine));
                RCResult rcResult = iL.Connect(nDatasetID, nLineID);
                if (RCResult.Success == rcResult)
                {
                    lC = new LineContainer(nLineID, nDatasetID, iL);
                    interfaceLineV.Add(lC);
                    return true;
                }
                return false;
            }

            public InterfaceLine GetInterface(int nLineID, int nDatasetID)
            {
                LineContainer lC = GetContainer(nLineID, nDatasetID);
                if (null != lC)
                    return lC.iLine;
                return null;
            }

            private LineContainer GetContainer(int nLineID, int nDatasetID)
            {
                // List.Find returns the first container whose nLineID and nDatasetID properties
                // both match, or null when none does.
                LineContainer alC = interfaceLineV.Find(delegate(LineContainer al) { return al.nLineID == nLineID && al.nDatasetID == nDatasetID; });
                return alC;
            }

            public void Release(int nLineID, int nDatasetID)
            {
                LineContainer lC = GetContainer(nLineID, nDatasetID);
                if (null != lC)
                {
                    // Disconnect runs before the entry is removed, so the same call both releases
                    // the COM line and forgets it.
                    lC.iLine.Disconnect();
                    interfaceLineV.Remove(lC);
                }
            }

            public void ReleaseAll()
            {
                // Walking from the end lets RemoveAt shrink the list without shifting entries that
                // are still to be visited.
                for (int i = interfaceLineV.Count - 1; i >= 0; i--)
                {
                    LineContainer alC = interfaceLineV[i];
                    alC.iLine.Disconnect();
                    interfaceLineV.RemoveAt(i);
                }
            }

            /// <summary>
            /// Pairs a connected line interface with the dataset ID it was connected under.
            /// </summary>
            class LineContainer
            {
                InterfaceLine myLine;
                int myDatasetID;

                public LineContainer(int nLineID, int nDatasetID, InterfaceLine iLine)
                {
                    myLine = iLine;
                    myDatasetID = nDatasetID;
                }

                public int nLineID
                {
                    get
                    {
                        int nLine = -1;
                        iLine.GetLineOrdinal(ref nLine);
                        return nLine;
                    }
                }

                public int nDatasetID
                {
                    get
                    {
                        return myDatasetID;
                    }
                }

                public InterfaceLine iLine
                {
                    get
                    {
                        return myLine;
                    }
                }

                /// <summary>
                /// Reading nLineID here queries the line interface, so building this text makes a
                /// COM call.
                /// </summary>
                public override string ToString()
                {
                    return "LineContainer:" + nLineID + " datset:" + myDatasetID;
                }
            }
        }

    }

    /// <summary>
    /// Holds a single survey COM interface, which the constructor connects. A null field means not
    /// connected; each query checks for this and returns false instead of calling through.
    /// </summary>
    public class PASurveyConnector
    {
        /// <summary>
        /// Only Acquire and Release assign this field, and it is null whenever no connection is
        /// held.
        /// </summary>
        Survey m_cInterfaceSurvey;

        public PASurveyConnector()
        {
            Acquire();
        }

        /// <summary>
        /// Reflects the outcome of the constructor's connection attempt, or false after Release.
        /// </summary>
        public Boolean IsConnected
        {
            get
            {
                return IsValid;
            }
        }

        private Boolean IsValid
        {
            get
            {
                return null != m_cInterfaceSurvey;
            }
        }

        /// <summary>
        /// Any survey already held is released first, so a reconnect does not leave two connections
        /// open. If Connect fails, the new object is disconnected and the field is set back to
        /// null, so IsConnected then reads false.
        /// </summary>
        private Boolean Acquire()
        {
            RCResult rcResult = RCResult.UnSpecified;

            /* Release any existing Survey */
            Release();

            m_cInterfaceSurvey = (Survey)COMWrapper.CreateInstance(typeof(Survey));
            rcResult = m_cInterfaceSurvey.Connect();
            if (rcResult != RCResult.Success)
            {
                m_cInterfaceSurvey.Disconnect();
                m_cInterfaceSurvey = null;
            }
            return null != m_cInterfaceSurvey;
        }

        /// <summary>
        /// Does nothing when not connected, so repeated calls have no further effect.
        /// </summary>
        public void Release()
        {
            if (IsValid)
            {
                m_cInterfaceSurvey.Disconnect();
                m_cInterfaceSurvey = null;
            }
        }

        private Boolean IsValidInterfaceApp()
        {
            return true;
        }

        /// <summary>
        /// surveyName is written only when GetName succeeds.
        /// </summary>
        public Boolean GetSurveyName(ref String surveyName)
        {
            RCResult rcResult = RCResult.UnSpecified;

            if (!IsValidInterfaceApp()) return false;
            if (!IsValid) return false;

            object vControl = PAVariantWrapper.String();
            rcResult = m_cInterfaceSurvey.GetName(ref vControl);
            if (rcResult == RCResult.Success)
            {
                surveyName = PAVariantWrapper.StringOut(vControl);
            }

            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// Returns false without calling the interface when not connected; otherwise it reports
        /// whether Flush returned Success.
        /// </summary>
        public Boolean FlushSurvey()
        {
            RCResult rcResult = RCResult.UnSpecified;

            if (!IsValidInterfaceApp()) return false;
            if (!IsValid) return false;

            rcResult = m_cInterfaceSurvey.Flush();
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// Returns false without calling through when not connected. Otherwise the dataset ID is
        /// passed unchanged to the survey interface.
        /// </summary>
        public Boolean CloseDataset(int nDatasetID)
        {
            RCResult rcResult = RCResult.UnSpecified;

            if (!IsValidInterfaceApp()) return false;
            if (!IsValid) return false;

            rcResult = m_cInterfaceSurvey.CloseDataset(nDatasetID);
            return RCResult.Success == rcResult;
        }

        public Boolean ReloadDataset(int nDatasetID)
        {
            RCResult rcResult = RCResult.UnSpecified;

            if (!IsValidInterfaceApp()) return false;
            if (!IsValid) return false;

            rcResult = m_cInterfaceSurvey.ReloadDataset(nDatasetID);
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// nDatasetTotal is set to -1 before the connection check and again after a failed call, so
        /// the output is -1 whenever the result is false.
        /// </summary>
        public Boolean GetDatasetCount(ref int nDatasetTotal)
        {
            RCResult rcResult = RCResult.UnSpecified;

            nDatasetTotal = -1;
            if (!IsValidInterfaceApp()) return false;
            if (!IsValid) return false;

            rcResult = m_cInterfaceSurvey.GetDatasetTotal(ref nDatasetTotal);
            if (rcResult != RCResult.Success)
            {
                nDatasetTotal = -1;
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// Uses the same -1 convention as GetDatasetCount, applied to the count of valid datasets.
        /// </summary>
        public Boolean GetValidDatasetCount(ref int nValidDatasetTotal)
        {
            RCResult rcResult = RCResult.UnSpecified;

            nValidDatasetTotal = -1;
            if (!IsValidInterfaceApp()) return false;
            if (!IsValid) return false;

            rcResult = m_cInterfaceSurvey.GetValidDatasetTotal(ref nValidDatasetTotal);
            if (rcResult != RCResult.Success)
            {
                nValidDatasetTotal = -1;
            }
            return RCResult.Success == rcResult;
        }

        /// <summary>
        /// Returns the interface's bool directly; false also covers the not-connected case.
        /// </summary>
        public Boolean IsValidDataset(int nDatasetID)
        {
            if (!IsValidInterfaceApp()) return false;
            if (!IsValid) return false;

            return m_cInterfaceSurvey.IsDatasetValid(nDatasetID);
        }
    }


}
