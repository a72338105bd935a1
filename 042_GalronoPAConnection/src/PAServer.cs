using System.Diagnostics;

namespace Galrono.PAConnection
{
    public class PAServer
    {
        private NewDataset m_cInterfaceNewDataset;
        private PAInterfaceConnector interfaceConnector;
        private PASurveyConnector surveyConnector;
        private PALineConnector lineConnector;
        private PADatasetConnector datasetConnector;
		
		//  Constructor or Connect
        public PAServer()
        {
            interfaceConnector = new PAInterfaceConnector();
            // The survey connector is created only when the interface connection succeeded.
            // Otherwise it stays null, which is why SurveyConnector can return null.
            if (interfaceConnector.IsConnected) surveyConnector = new PASurveyConnector();
            datasetConnector = new PADatasetConnector();
            // The line connector is built over the dataset connector, so both share one dataset
            // connector.
            lineConnector = new PALineConnector(datasetConnector);
        }
		
		//  Destructor
        ~PAServer()
        {}

        /// <summary>
        /// Starts the viewer for the given mode only if none of the listed process names is
        /// running, then connects. Any exception while starting or connecting is swallowed, and the
        /// caller gets null.
        /// </summary>
        public static PAServer Start(RCDisplayMode mode)
        {
            // First check to see if the PA process is already loaded
            Process[] allProcesses = Process.GetProcesses();
            bool runThingy = true;
            for (int i = 0; i < allProcesses.Length; i++)
            {
                // The comparison ignores case, and a match on any listed name counts as already
                // running, whatever the mode. No new process is started then.
                if (string.Compare(allProcesses[i].ProcessName, "Discover3D.exe", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "Discover3DD.exe", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "Engage3D.exe", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "Engage3DD.exe", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "PA.exe", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "PAD.exe", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "Discover3D", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "Discover3DD", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "Engage3D", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "Engage3DD", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "PA", true) == 0 ||
                     string.Compare(allProcesses[i].ProcessName, "PAD", true) == 0)
                {
                    runThingy = false;
                    break;
                }
            }
            PAServer server = null;
            try
            {
                if (runThingy)
                {
                    System.Diagnostics.ProcessStartInfo startInfo = new ProcessStartInfo();
                    switch (mode)
                    {
                        case RCDisplayMode.Discover3D:
                            // The HKCU lookup is tried first, then the HKLM lookup, then the
                            // fixed path. The same pattern is used for each mode.
                            startInfo.FileName = (string)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Galrono\\Discover 3D\\Settings", "ProgramPath", null) ?? Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Galrono\\Discover 3D\\", "ProgramPath", null) ?? "C:\\Program Files\\Galrono\\Discover 3D\\Discover3D.exe");
                            startInfo.Arguments = "-disc";
                            break;
                        case RCDisplayMode.Engage3D:
                            startInfo.FileName = (string)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Galrono\\Engage3D\\Settings", "ProgramPath", null) ?? Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Galrono\\Engage3D\\", "ProgramPath", null) ?? "C:\\Program Files\\Galrono\\Engage 3D\\Engage3D.exe");
                            startInfo.Arguments = "-en3D";
                            break;
                        case RCDisplayMode.PA:
                            startInfo.FileName = (string)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Galrono\\PA\\Settings", "ProgramPath", null) ?? Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Galrono\\PA\\", "ProgramPath", null) ?? "C:\\Program Files\\Galrono\\PA\\PA.exe");
                            startInfo.Arguments = "-en3D";
                            break;
                    }
                    // Only the launch is requested here. Nothing waits for the process to finish
                    // starting before the connectors below are built.
                    Process.Start(startInfo);
                }
                // This runs whether or not a process was started.
                server = new PAServer();
            }
            catch
            {
                server = null;
            }
            return server;
        }

        //  Provides access to the DatasetConnector
        public PADatasetConnector DatasetConnector
        {
            get { return datasetConnector; }
        }

        //  Provides access to the LineConnector
        public PALineConnector LineConnector
        {
            get { return lineConnector; }
        }

        //  Provides access to the InterfaceConnector
        public PAInterfaceConnector InterfaceConnector
        {
            get { return interfaceConnector; }
        }

        //  Provides access to the SurveyConnector.  The returned
        //  value may be null if the PA application isn't running.
        public PASurveyConnector SurveyConnector
        {
            get { return surveyConnector; }
        }

        //  Releases everything:- Datasets and lines, the survey if 
        //  valid and the interface connection.
        public void ReleaseAll()
        {
            // Lines are released before datasets, because the line connector was built over the
            // dataset connector. The survey connector is skipped when it was never created.
            lineConnector.ReleaseAll();
            datasetConnector.ReleaseAll();
            if (surveyConnector != null) surveyConnector.Release();
            interfaceConnector.Release();
            // ReleaseNewDataset does nothing when no new dataset interface is held, so it is safe
            // to call here.
            ReleaseNewDataset();
        }
        /// <summary>
        /// Tests wether the named process is running on the local machine
        /// </summary>
        /// <param name="processName">A string containing the name</param>
        /// <returns>a bool</returns>
        public bool IsProcessRunning(string processName)
        {
            // First check to see if the PA process is already loaded
            Process[] allProcesses = Process.GetProcesses();
            for (int i = 0; i < allProcesses.Length; i++)
            {
                // The comparison ignores case. Process names are compared as given, with no
                // extension added or removed.
                if (string.Compare(allProcesses[i].ProcessName, processName, true) == 0) return true;
            }
            return false;
        }
        /// <summary>
        /// Tests if we have a valid New dataset aquired.
        /// </summary>
        /// <returns>a bool indicating there is a valid dataset</returns>
        public bool IsValidNewDataset()
        {
            return m_cInterfaceNewDataset != null;
        }
        /// <summary>
        /// Aquires the New dataset interface
        /// </summary>
        /// <returns>A bool indicating success</returns>
        public bool AcquireNewDataset()
        {
            // Only one new dataset interface is held at a time, so any earlier one is disconnected
            // first.
            if (IsValidNewDataset())
                ReleaseNewDataset();

            m_cInterfaceNewDataset = (NewDataset)COMWrapper.CreateInstance(typeof(NewDataset));

            // If Connect fails, the instance is still kept. IsValidNewDataset then returns true
            // even though this call returned false.
            RCResult rcRes = m_cInterfaceNewDataset.Connect();

            return (rcRes == RCResult.Success);
        }
        /// <summary>
        /// Releases the New dataset interface
        /// </summary>
        public void ReleaseNewDataset()
        {
            if (IsValidNewDataset())
            {
                m_cInterfaceNewDataset.Disconnect();
                // Clearing the field is what marks the interface as released for the
                // IsValidNewDataset checks.
                m_cInterfaceNewDataset = null;
            }
        }
        /// <summary>
        /// Prepares to create a new dataset
        /// </summary>
        /// <param name="psDir">The folder to write to</param>
        /// <param name="psName">The dataset name</param>
        /// <param name="nType">The data type</param>
        /// <returns>A bool indicating success</returns>
        public bool BeginNewDataset(string psDir, string psName, int nType)
        {
            // Each wrapper below returns false when no new dataset interface is held. The caller
            // cannot tell this apart from a failed call.
            if (IsValidNewDataset())
            {
                RCResult rcRes = m_cInterfaceNewDataset.BeginNewDataset(psDir, psName, nType);
                return (rcRes == RCResult.Success);
            }
            return false;
        }
        /// <summary>
        /// Aborts the dataset
        /// </summary>
        /// <returns>a bool indicating success</returns>
        public bool EndNewDataset()
        {
            if (IsValidNewDataset())
            {
                RCResult rcRes = m_cInterfaceNewDataset.EndNewDataset();
                return (rcRes == RCResult.Success);
            }
            return false;
        }
        /// <summary>
        /// Adds a new line to the dataset
        /// </summary>
        /// <param name="nNumber">The line number</param>
        /// <param name="nFlight">The flight number</param>
        /// <param name="nStations">The number of stations on the line</param>
        /// <param name="nOrd">the line order</param>
        /// <param name="nGlobalOrd">the global order</param>
        /// <param name="nOrdinal">The line ordinal</param>
        /// <returns>a bool indciating success</returns>
        public bool AddLine(int nNumber, int nFlight, int nStations, int nOrd, int nGlobalOrd, ref int nOrdinal)
        {
            if (IsValidNewDataset())
            {
                // The ordinal written back through nOrdinal is the line ordinal that SetData
                // expects.
                RCResult rcRes = m_cInterfaceNewDataset.AddLine(nNumber, nFlight, nStations, nOrd, nGlobalOrd, ref nOrdinal);
                return (rcRes == RCResult.Success);
            }
            return false;
        }
        /// <summary>
        /// Adds a new field to the dataset
        /// </summary>
        /// <param name="psName">Field Name</param>
        /// <param name="nBands">Number of doubles ber item (always 1?)</param>
        /// <param name="nRate">Cadence</param>
        /// <param name="nType">Data type - see RCDataType</param>
        /// <param name="nFieldID">The Field Ordinal</param>
        /// <returns>a bool indicating success</returns>
        public bool AddField(string psName, int nBands, int nRate, int nType, ref int nFieldID)
        {
            if (IsValidNewDataset())
            {
                // The id written back through nFieldID is the field id that SetData expects.
                RCResult rcRes = m_cInterfaceNewDataset.AddField(psName, nBands, nRate, nType, ref nFieldID);
                return (rcRes == RCResult.Success);
            }
            return false;
        }
        /// <summary>
        /// Sets the data for a Line and Field
        /// </summary>
        /// <param name="nLineOrd">The Line ordinal (Returned from AddLine!!)</param>
        /// <param name="nFieldID">The Field ID</param>
        /// <param name="nFlush">nFlush == (0 or 1) -- 1 to realease memory and save file </param>
        /// <param name="vwData">The variant data to add</param>
        /// <returns>a bool indicating success</returns>
        public bool SetData(int nLineOrd, int nFieldID, int nFlush, ref object vwData)
        {
            if (IsValidNewDataset())
            {
                // The line ordinal and field id must be the values returned from AddLine and
                // AddField.
                RCResult rcRes = m_cInterfaceNewDataset.SetData(nLineOrd, nFieldID, nFlush, ref vwData);
                return (rcRes == RCResult.Success);
            }
            return false;
        }
        /// <summary>
        /// Creates the new Dataset specified in BeginNewDataset
        /// </summary>
        /// <returns>a bool indicating success</returns>
        public bool CreateNewDataset()
        {
            if (IsValidNewDataset())
            {
                // This creates the dataset set up by BeginNewDataset, so BeginNewDataset must have
                // succeeded first.
                RCResult rcRes = m_cInterfaceNewDataset.CreateNewDataset();
                return (rcRes == RCResult.Success);

            }
            return false;
        }
        /// <summary>
        /// Sets the dummy value for the dataset
        /// </summary>
        /// <param name="dNull">The nulll valye</param>
        /// <returns>a bool indicating success</returns>
        public bool SetNewDatasetNull(double dNull)
        {
            if (IsValidNewDataset())
            {
                RCResult rcRes = m_cInterfaceNewDataset.SetNull(dNull);
                return (rcRes == RCResult.Success);
            }
            return false;
        }
    }
}
