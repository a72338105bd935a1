using System;

namespace Galrono.PAConnection
{
    /// <summary>
    /// Provides easy and advanced access to datasets in PA.
    /// </summary>
    public class PADatasetConnector
    {
        #region	Interface

        #region	Connection handling

        /// <summary>
        /// Sets up the connection and prepares the connector to return values on requests.
        /// </summary>
        /// <param name="nDatasetID">PA dataset ID.</param>
        /// <returns>Boolean indicating success.</returns>
        public bool Acquire(Int32 nDatasetID)
        {
            // Returns true both for a new connection and for an ID already held by this connector.
            if (datasetColl.Add(nDatasetID))
                return true;
            return false;
        }

        /// <summary>
        /// Use when a dataset is not used anymore. Frees up a bit of memory.
        /// </summary>
        /// <param name="nDatasetID">PA dataset ID.</param>
        public void Release(Int32 nDatasetID)
        {
            datasetColl.Release(nDatasetID);
        }
        public void ReleaseAll()
        {
            datasetColl.ReleaseAll();
        }
        #endregion	Connection handling

        public bool IsValid(Int32 nDatasetID)
        {
            // Valid means only that a connection was acquired and not yet released; the dataset
            // itself is not queried.
            if (GetInterface(nDatasetID) == null)
                return false;
            return true;
        }


        public bool GetClassification(Int32 nDatasetID, ref Int32 nClass)
        {
            RCResult retP = RCResult.UnSpecified;
            InterfaceDataset pInterfaceDataset = GetInterface(nDatasetID);
            // The class is set to -1 before any lookup, so callers see -1 whenever the dataset was
            // not acquired.
            nClass = -1;
            if (pInterfaceDataset != null)
            {
                // On a failed call nClass holds whatever the interface left in it, so only a true
                // return makes the value usable.
                retP = pInterfaceDataset.GetDatasetClassification(ref nClass);
                return retP == RCResult.Success;
            }
            return false;
        }

        /// <summary>
        /// Main request to get a dataset name.
        /// </summary>
        /// <param name="nDatasetID">PA dataset ID.</param>
        /// <param name="datasetName">Dataset name.</param>
        /// <returns>Boolean indicating success.</returns>
        public bool GetName(Int32 nDatasetID, ref string datasetName)
        {
            // The name is reset to null first, so a false return always leaves datasetName null.
            datasetName = null;
            RCResult retP = RCResult.UnSpecified;
            InterfaceDataset pInterfaceDataset = GetInterface(nDatasetID);
            if (pInterfaceDataset != null)
            {
                // The out argument is prepared as a string variant before the call, and only
                // converted back to a string after a successful result.
                Object sV = PAVariantWrapper.String();
                retP = pInterfaceDataset.GetName(ref sV);
                if (retP == RCResult.Success)
                    datasetName = PAVariantWrapper.StringOut(sV);
            }
            // retP stays UnSpecified when the dataset was not acquired, which makes this return
            // false.
            return retP == RCResult.Success;
        }

        /// <summary>
        /// Main request to get the line count of a dataset.
        /// </summary>
        /// <param name="nDatasetID">PA dataset ID.</param>
        /// <returns>Line count, or -1 on failure.</returns>
        public Int32 GetLineCount(Int32 nDatasetID)
        {
            RCResult retP = RCResult.UnSpecified;
            InterfaceDataset pInterfaceDataset = GetInterface(nDatasetID);
            if (pInterfaceDataset != null)
            {
                Int32 lineCount = 0;
                retP = pInterfaceDataset.GetLineTotal(ref lineCount);
                // Both a failed call and an unacquired dataset give -1, so a valid count is never
                // negative here.
                if (retP != RCResult.Success)
                    return -1;
                return lineCount;
            }
            return -1;
        }


        /// <summary>
        /// Main request to get the name of the first ("x") data field of a dataset.
        /// </summary>
        /// <param name="nDatasetID">PA dataset ID.</param>
        /// <returns>Name of field.</returns>
        public string GetXFieldName(Int32 nDatasetID)
        {
            // Returns null when the dataset was not acquired or the interface call fails, with no
            // way to tell the two apart.
            InterfaceDataset pInterfaceDataset = GetInterface(nDatasetID);
            
            if (pInterfaceDataset != null)
            {
                RCResult retP = RCResult.UnSpecified;

                Object sV = PAVariantWrapper.String();
                retP = pInterfaceDataset.GetXFieldName(ref sV);
                if (retP == RCResult.Success)
                    return PAVariantWrapper.StringOut(sV);
            }
            return null;
        }

        /// <summary>
        /// Main request to get the name of the second ("y") data field of a dataset.
        /// </summary>
        /// <param name="nDatasetID">PA dataset ID.</param>
        /// <returns>Name of field.</returns>
        public string GetYFieldName(Int32 nDatasetID)
        {
            // Returns null when the dataset was not acquired or the interface call fails.
            InterfaceDataset pInterfaceDataset = GetInterface(nDatasetID);

            if (pInterfaceDataset != null)
            {
                RCResult retP = RCResult.UnSpecified;

                Object sV = PAVariantWrapper.String();
                retP = pInterfaceDataset.GetYFieldName(ref sV);
                if (retP == RCResult.Success)
                    return PAVariantWrapper.StringOut(sV);
            }
            return null;
        }

        /// <summary>
        /// Main request to get the name of the third ("z"), for some datasets optional, data field of a dataset.
        /// </summary>
        /// <param name="nDatasetID">PA dataset ID.</param>
        /// <returns>Name of field.</returns>
        public string GetZFieldName(Int32 nDatasetID)
        {
            // Returns null when the dataset was not acquired or the call fails, which can also
            // happen when the dataset has no third field.
            InterfaceDataset pInterfaceDataset = GetInterface(nDatasetID);

            if (pInterfaceDataset != null)
            {
                RCResult retP = RCResult.UnSpecified;

                Object sV = PAVariantWrapper.String();
                retP = pInterfaceDataset.GetZFieldName(ref sV);
                if (retP == RCResult.Success)
                    return PAVariantWrapper.StringOut(sV);
            }
            return null;
        }
        
        public PADatasetConnector()
        {
        }

        #endregion	/Interface

        #region	Internals
        /// <summary>
        /// One collection per connector; connections acquired through one instance are not visible
        /// through another.
        /// </summary>
        private DatasetCollection datasetColl = new DatasetCollection();

        internal InterfaceDataset GetInterface(Int32 nDatasetID)
        {
            return datasetColl.GetInterface(nDatasetID);
        }

        private class DatasetCollection
        {
            private class DatasetContainer
            {
                private InterfaceDataset myDataset;
                private Int32 myDatasetID;
                public DatasetContainer(Int32 nDatasetID, InterfaceDataset iDataset)
                {
                    myDataset = iDataset;
                    myDatasetID = nDatasetID;
                }

                public Int32 nDatasetID
                {
                    get { return myDatasetID; }
                }

                public InterfaceDataset iDataset
                {
                    get { return myDataset; }
                }

                public override string ToString()
                {
                    return "DatasetContainer: datset:" + myDatasetID;
                }
            }

            private System.Collections.Generic.List<DatasetContainer> datasetV = new System.Collections.Generic.List<DatasetContainer>();

            public bool Add(Int32 nDatasetID)
            {
                DatasetContainer pidC = GetContainer(nDatasetID);
                // An already acquired ID counts as success, so one Release after any number of
                // Acquire calls drops the connection.
                if (pidC != null)
                    return true;
                // A new COM instance is created only when no container exists for this ID, so
                // acquiring the same dataset twice reuses the first connection instead of opening
                // another.
                InterfaceDataset iDataset = (InterfaceDataset)COMWrapper.CreateInstance(typeof(InterfaceDataset));
                RCResult pRCRes = iDataset.Connect(nDatasetID);
                // On a failed Connect the instance is not stored, so later lookups for this ID
                // return null and every getter reports failure.
                if (pRCRes == RCResult.Success)
                {
                    pidC = new DatasetContainer(nDatasetID, iDataset);
                    datasetV.Add(pidC);
                    return true;
                }
                return false;
            }

            public InterfaceDataset GetInterface(Int32 nDatasetID)
            {
                DatasetContainer pidC = GetContainer(nDatasetID);
                if (pidC != null)
                    return pidC.iDataset;
                return null;
            }

            private DatasetContainer GetContainer(Int32 nDatasetID)
            {
                // Linear search by ID; the list holds at most one container per ID because Add
                // returns early on a match.
                DatasetContainer pidC = datasetV.Find(delegate(DatasetContainer adC) { return adC.nDatasetID == nDatasetID; });
                return pidC;
            }

            public void Release(Int32 nDatasetID)
            {
                DatasetContainer pidC = GetContainer(nDatasetID);
                if (pidC != null)
                {
                    // Disconnect runs before removal; a Release for an unknown ID does nothing.
                    pidC.iDataset.Disconnect();
                    datasetV.Remove(pidC);
                }
            }


            public void ReleaseAll()
            {
                // Walks from the end so RemoveAt never shifts an entry that has not yet been
                // visited; each container is disconnected before it leaves the list.
                for (int nI = datasetV.Count - 1; nI >= 0; nI--)
                {
                    DatasetContainer pidC = datasetV[nI];
                    pidC.iDataset.Disconnect();
                    datasetV.RemoveAt(nI);
                }
            }
        }
        #endregion	/Internals
    }
}
