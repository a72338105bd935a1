/*
 * Wraps one COM-created Features object and turns its RCResult codes into bool, count or string
 * results. The constructor calls Acquire, which creates the object and calls Connect. If Connect
 * fails, the field is left null, and from then on every public method returns its failure value
 * without making a COM call. Results are addressed by a chain of indices: a database index from
 * OpenDatabase or CreateDatabase, then set, type, field and record indices, each passed down to
 * the next call. Release is the only path to Disconnect.
 */
using System;

namespace Galrono.PAConnection
{
	public class PAFeatureConnector
	{
		/// <summary>
		/// Holds the connected Features object, or null when Connect failed or Release has run;
		/// IsValidFeature tests only this.
		/// </summary>
		private Features m_cInterfaceFeature;

		public PAFeatureConnector()
		{
			// The bool from Acquire is dropped here; callers learn the outcome through IsOK.
			Acquire();
		}

		/// <summary>
		/// The finalizer is empty, so an object dropped without calling Release never reaches
		/// Disconnect.
		/// </summary>
		~PAFeatureConnector()
		{
		}

		/// <summary>
		/// Returns false after a failed Connect and after Release, because both leave the field
		/// null.
		/// </summary>
		public bool IsOK()
		{
			return IsValidFeature();
		}

		private bool Acquire()
		{
			// If a connection is already held, it is disconnected first so it is not overwritten
			// while still open.
			if (IsValidFeature())
			{
				Release();
			}

			// The instance is cast to Features, so if CreateInstance returns any other type, this
			// throws InvalidCastException.
			m_cInterfaceFeature = (Features)COMWrapper.CreateInstance(typeof(Features));

			RCResult nErrorUnused = m_cInterfaceFeature.Connect();
			if (nErrorUnused == RCResult.Success)
			{
				return true;
			}
			else
			{
				// Disconnect is skipped after a failed Connect; nulling the field makes every
				// later call fail fast instead.
				m_cInterfaceFeature = null;
				return false;
			}
		}

		public void Release()
		{
			if (IsValidFeature())
			{
				// Disconnect runs before the field is nulled, so a second Release finds null and
				// does nothing.
				m_cInterfaceFeature.Disconnect();
				m_cInterfaceFeature = null;
			}
		}

		private bool IsValidFeature()
		{
			return (m_cInterfaceFeature != null);
		}

		public bool OpenDatabase(ref int nDBIndex, string sFileAndPath)            // given a correct filename, open the database and return index.
		{
			// Starting from UnSpecified makes the method return false when there is no connection;
			// the index is preset to -1 for that case, but a failing COM call may leave its own
			// value in it.
			RCResult nErrorUnused = RCResult.UnSpecified;
			nDBIndex = -1;
			if (IsValidFeature())
			{
				nErrorUnused = m_cInterfaceFeature.OpenFeatureDatabase(sFileAndPath, ref nDBIndex);
			}
			return (nErrorUnused == RCResult.Success);
		}

		public bool CloseDatabase(int nDBIndex)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			if (IsValidFeature())
			{
				nErrorUnused = m_cInterfaceFeature.CloseFeatureDatabase(nDBIndex);
			}
			return (nErrorUnused == RCResult.Success);
		}

		public string GetDatabaseNameAndPath(int nDBIndex)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			if (IsValidFeature())
			{
				// The value is passed to COM through a variant holder and converted back with
				// StringOut; null, not an empty string, signals failure.
				Object vwOutput = PAVariantWrapper.String();
				nErrorUnused = m_cInterfaceFeature.GetFeatureDatabaseNameAndPath(nDBIndex, ref vwOutput);
				if (nErrorUnused == RCResult.Success)
				{
					return PAVariantWrapper.StringOut(vwOutput);
				}
			}
			return null;
		}

		public int GetSetCount(int nDBIndex)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			// Zero is returned both for a failed query and for a database with no sets; the same
			// holds for GetTypeCount.
			int nN = 0;
			if (IsValidFeature())
			{
				nErrorUnused = m_cInterfaceFeature.GetNumberFeatureSets(nDBIndex, ref nN);
			}
			if (nErrorUnused == RCResult.Success)
			{
				return nN;
			}
			return 0;
		}

		public bool CreateSet(int nDBIndex, ref int nSetIndex, string sFeatureSetName)           // given a correct set filename, create the set and return index
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			nSetIndex = -1;
			if (IsValidFeature())
			{
				nErrorUnused = m_cInterfaceFeature.CreateFeatureSet(sFeatureSetName, nDBIndex, ref nSetIndex);
			}
			return (nErrorUnused == RCResult.Success);
		}

		public bool DeleteSet(int nDBIndex, int nSetIndex)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			if (IsValidFeature())
			{
				nErrorUnused = m_cInterfaceFeature.DeleteFeatureSet(nDBIndex, nSetIndex);
			}
			return (nErrorUnused == RCResult.Success);
		}

		public int GetTypeCount(int nDBIndex, int nSetIndex)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			if (IsValidFeature())
			{
				int nCount = 0;
				nErrorUnused = m_cInterfaceFeature.GetNumberFeatureTypes(nDBIndex, nSetIndex, ref nCount);
				if (nErrorUnused == RCResult.Success)
				{
					return nCount;
				}
			}
			return 0;
		}

		public bool CreateType(int nDBIndex, int nSetIndex, ref int nTypeIndex, string sFeatureTypeName)        // given a correct type name, create the type and return index    
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			nTypeIndex = -1;
			if (IsValidFeature())
			{
				nErrorUnused = m_cInterfaceFeature.CreateFeatureType(sFeatureTypeName, nDBIndex, nSetIndex, ref nTypeIndex);
			}
			return (nErrorUnused == RCResult.Success);
		}

		public bool DeleteType(int nDBIndex, int nSetIndex, int nTypeIndex)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			if (IsValidFeature())
			{
				nErrorUnused = m_cInterfaceFeature.DeleteFeatureType(nDBIndex, nSetIndex, nTypeIndex);
			}
			return (nErrorUnused == RCResult.Success);
		}

		public string GetTypeName(int nDBIndex, int nSetIndex, int nTypeIndex)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			if (IsValidFeature())
			{
				Object vwOutput = PAVariantWrapper.String();
				nErrorUnused = m_cInterfaceFeature.GetFeatureTypeName(nDBIndex, nSetIndex, nTypeIndex, ref vwOutput);
				if (nErrorUnused == RCResult.Success)
				{
					return PAVariantWrapper.StringOut(vwOutput);
				}
			}
			return null;
		}

		public bool GetTypeColour(int nDBIndex, int nSetIndex, int nTypeIndex, ref int color)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			// A failure reports colour 0, the same as a real colour 0, so callers must check the
			// return value.
			int nColor = 0;
			if (IsValidFeature())
			{
				nErrorUnused = m_cInterfaceFeature.GetFeatureTypeColour(nDBIndex, nSetIndex, nTypeIndex, ref nColor);
				if (nErrorUnused != RCResult.Success)
				{
					nColor = 0;
				}
			}
			color = nColor;
			return (nErrorUnused == RCResult.Success);
		}

		public int GetFieldCount(int nDBIndex, int nSetIndex, int nTypeIndex)
		{
			// Unlike the set and type counts, failure gives -1 here, which AddField relies on
			// below.
			int nFields = -1;
			if (IsValidFeature())
			{
				RCResult nErrorUnused = m_cInterfaceFeature.GetFieldCount(nDBIndex, nSetIndex, nTypeIndex, ref nFields);
				if (nErrorUnused != RCResult.Success)
				{
					nFields = -1;
				}
			}
			return nFields;
		}

		public bool AddField(int nDBIndex, int nSetIndex, int nTypeIndex, ref int nFieldIndex, string sFieldName, RCDataType nDBType, int nSize)      // a type is an ordered sequence of fields
		{
			nFieldIndex = -1;
			if (IsValidFeature())
			{
				// Only this call narrows the type index to short; in an unchecked context a value
				// like 70000 wraps to 4464.
				RCResult nErrorUnused = m_cInterfaceFeature.AddField(sFieldName, (int)nDBType, nSize, nDBIndex, nSetIndex, (short)nTypeIndex);
				if (nErrorUnused == RCResult.Success)
				{
					// After adding a third field the count is 3, so the new index is 2; if the
					// count query fails it returns -1, giving -2 while the method still returns
					// true.
					nFieldIndex = GetFieldCount(nDBIndex, nSetIndex, nTypeIndex) - 1;   // the new field is the last one
					return true;
				}
			}
			return false;
		}

		public bool DeleteField(int nDBIndex, int nSetIndex, int nTypeIndex, int nFieldIndex)
		{
			if (IsValidFeature())
			{
				RCResult nErrorUnused = m_cInterfaceFeature.DeleteField(nDBIndex, nSetIndex, nTypeIndex, nFieldIndex);
				return (nErrorUnused == RCResult.Success);
			}
			return false;
		}

		public bool GetFieldIndex(int nDBIndex, int nSetIndex, int nTypeIndex, ref int nFieldIndex, string sFieldName)
		{
			nFieldIndex = -1;
			if (IsValidFeature())
			{
				// The COM call takes the field name first and writes the found index back through
				// the ref argument.
				RCResult nErrorUnused = m_cInterfaceFeature.GetFieldIndex(sFieldName, nDBIndex, nSetIndex, nTypeIndex, ref nFieldIndex);
				return (nErrorUnused == RCResult.Success);
			}
			return false;
		}

		public string GetFieldName(int nDBIndex, int nSetIndex, int nTypeIndex, int nFieldIndex)
		{
			if (IsValidFeature())
			{
				Object vwOutput = PAVariantWrapper.String();
				RCResult nErrorUnused = m_cInterfaceFeature.GetFieldName(nDBIndex, nSetIndex, nTypeIndex, nFieldIndex, ref vwOutput);
				if (nErrorUnused == RCResult.Success)
				{
					return PAVariantWrapper.StringOut(vwOutput);
				}
			}
			return null;
		}

		public RCDataType GetFieldType(int nDBIndex, int nSetIndex, int nTypeIndex, int nFieldIndex)
		{
			// dbNull covers both no connection and a failed query; on success the raw int is cast
			// to RCDataType without a range check.
			RCDataType nDBType = RCDataType.dbNull;
			if (IsValidFeature())
			{
				int nDBTypeOut = -1; 
				RCResult nErrorUnused = m_cInterfaceFeature.GetFieldType(nDBIndex, nSetIndex, nTypeIndex, nFieldIndex, ref nDBTypeOut);
				if (nErrorUnused != RCResult.Success)
				{
					nDBType = RCDataType.dbNull;
				}
				else
				{
					nDBType = (RCDataType)nDBTypeOut;
				}
			}
			return nDBType;
		}

		public int GetRecordCount(int nDBIndex, int nSetIndex, int nTypeIndex)
		{
			// -1 on failure lets AddRecord treat a count query error differently from an empty
			// type.
			int nRecords = -1;
			if (IsValidFeature())
			{
				RCResult nErrorUnused = m_cInterfaceFeature.GetRecordCount(nDBIndex, nSetIndex, nTypeIndex, ref nRecords);
				if (nErrorUnused != RCResult.Success)
				{
					nRecords = -1;
				}
			}
			return nRecords;
		}

		public bool AddRecord(int nDBIndex, int nSetIndex, int nTypeIndex, ref int nRecordIndex)   // a record is a collection of values for each field
		{
			nRecordIndex = -1;
			if (IsValidFeature())
			{
				RCResult nErrorUnused = m_cInterfaceFeature.AddRecord(nDBIndex, nSetIndex, nTypeIndex);
				if (nErrorUnused == RCResult.Success)
				{
					// With 5 records after the add, the new index is 4; a failed count gives -1 -
					// 1 = -2.
					nRecordIndex = GetRecordCount(nDBIndex, nSetIndex, nTypeIndex) - 1;   // the new record is the last one
				}
				else
				{
					nRecordIndex = -1;
				}
			}
			// Success is judged by the index, not by the RCResult, so the -2 case above still
			// returns true.
			return (nRecordIndex != -1);
		}

		public bool AddMultipleRecords(int nDBIndex, int nSetIndex, int nTypeIndex, int nRecords)
		{
			if (IsValidFeature())
			{
				// No indices come back; the new records sit at the end, and their positions can be
				// derived from GetRecordCount.
				RCResult nErrorUnused = m_cInterfaceFeature.AddMultipleRecords(nDBIndex, nSetIndex, nTypeIndex, nRecords);
				return (nErrorUnused == RCResult.Success);
			}
			return false;
		}

		public bool DeleteRecord(int nDBIndex, int nSetIndex, int nTypeIndex, int nRecordIndex)
		{
			if (IsValidFeature())
			{
				RCResult nErrorUnused = m_cInterfaceFeature.DeleteRecord(nDBIndex, nSetIndex, nTypeIndex, nRecordIndex);
				return (nErrorUnused == RCResult.Success);
			}
			return false;
		}

		// get/set values are according to given data type
		public bool SetValue(int nDBIndex, int nSetIndex, int nTypeIndex, int nFieldIndex, int nRecordIndex, ref Object vwData)
		{
			if (IsValidFeature())
			{
				// vwData goes by reference, so the COM call may replace the caller's object.
				RCResult nErrorUnused = m_cInterfaceFeature.SetValue(nDBIndex, nSetIndex, nTypeIndex, nFieldIndex, nRecordIndex, ref vwData);
				return (nErrorUnused == RCResult.Success);
			}
			return false;
		}

		public bool GetValue(int nDBIndex, int nSetIndex, int nTypeIndex, int nFieldIndex, int nRecordIndex, ref Object vwData)
		{
			if (IsValidFeature())
			{
				RCResult nErrorUnused = m_cInterfaceFeature.GetValue(nDBIndex, nSetIndex, nTypeIndex, nFieldIndex, nRecordIndex, ref vwData);
				return (nErrorUnused == RCResult.Success);
			}
			return false;
		}

		public bool SetShape(int nDBIndex, int nSetIndex, int nTypeIndex, int nFieldIndex, int nRecordIndex, int nPoints, bool bClosed, double[] vdX, double[] vdY, double[] vdZ)
		{
			if (IsValidFeature())
			{
				// Each coordinate array is wrapped as a variant; nPoints is sent separately and is
				// not checked against the array lengths here.
				Object vwX = PAVariantWrapper.DoubleArray(vdX);
				Object vwY = PAVariantWrapper.DoubleArray(vdY);
				Object vwZ = PAVariantWrapper.DoubleArray(vdZ);

				// bool2int converts the closed flag into the int form the COM method takes.
				RCResult nErrorUnused = m_cInterfaceFeature.SetShape(nDBIndex, nSetIndex, nTypeIndex, nFieldIndex, nRecordIndex, nPoints, PAVariantWrapper.bool2int(bClosed), ref vwX, ref vwY, ref vwZ);
				return (nErrorUnused == RCResult.Success);
			}
			return false;
		}

		public bool GetShape(int nDBIndex, int nSetIndex, int nTypeIndex, int nFieldIndex, int nRecordIndex,ref int nPoints, ref bool bClosed, ref double[] vdX, ref double[] vdY, ref double[] vdZ)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			if (IsValidFeature())
			{
				// Empty double-array holders are filled by the COM call through the ref arguments.
				Object vwX = PAVariantWrapper.DoubleArray();
				Object vwY = PAVariantWrapper.DoubleArray();
				Object vwZ = PAVariantWrapper.DoubleArray();
				int nClosed = 0;

				nErrorUnused = m_cInterfaceFeature.GetShape(nDBIndex, nSetIndex, nTypeIndex, nFieldIndex, nRecordIndex, ref nPoints, ref nClosed, ref vwX, ref vwY, ref vwZ);
			
				// On failure the caller's arrays and bClosed stay as they were, but nPoints was
				// passed directly and may already have been written.
				if (nErrorUnused == RCResult.Success)
				{
					bClosed = PAVariantWrapper.int2bool(nClosed);
					vdX = PAVariantWrapper.DoubleArrayOut(vwX);
					vdY = PAVariantWrapper.DoubleArrayOut(vwY);
					vdZ = PAVariantWrapper.DoubleArrayOut(vwZ);
				}
			}
			return (nErrorUnused == RCResult.Success);
		}

		public string GetName(int nDBIndex, int nSetIndex, int nTypeIndex, int nFieldIndex, int nRecordIndex)
		{
			if (IsValidFeature())
			{
				Object vwOutput = PAVariantWrapper.String();
				// Any field is read through GetStringValue, so this returns the string form of the
				// given field and record, whatever the field holds.
				RCResult nErrorUnused = m_cInterfaceFeature.GetStringValue(nDBIndex, nSetIndex, nTypeIndex, nFieldIndex, nRecordIndex, ref vwOutput);
				if (nErrorUnused == RCResult.Success)
				{
					return PAVariantWrapper.StringOut(vwOutput);
				}
			}
			return null;
		}

		public bool IsTypeModified(int nDBIndex, int nSetIndex, int nTypeIndex)
		{
			if (IsValidFeature())
			{
				// False is returned both for an unmodified type and for a failed query.
				bool bModified = false;
				RCResult nErrorUnused = m_cInterfaceFeature.IsFeatureModified(nDBIndex, nSetIndex, nTypeIndex, ref bModified);
				if (nErrorUnused == RCResult.Success)
				{
					return bModified;
				}
			}
			return false;
		}

		public bool SetTypeModified(int nDBIndex, int nSetIndex, int nTypeIndex, bool bStatus)
		{
			if (IsValidFeature())
			{
				// bStatus goes straight to ResetModified, so the flag can be set to either value.
				RCResult nErrorUnused = m_cInterfaceFeature.ResetModified(nDBIndex, nSetIndex, nTypeIndex, bStatus);
				return (nErrorUnused == RCResult.Success);
			}
			return false;
		}

		public bool CreateDatabase(ref int nDBIndex, string sFileAndPath)	// given a correct filename, create the database and return index    
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			nDBIndex = -1;
			if (IsValidFeature())
			{
				// Same pattern as OpenDatabase: the index starts at -1 and false means no
				// connection or a failed create.
				nErrorUnused = m_cInterfaceFeature.CreateFeatureDatabase(sFileAndPath, ref nDBIndex);
			}
			return (nErrorUnused == RCResult.Success);
		}

		public int GetDatabaseCount()
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			if (IsValidFeature())
			{
				int nCount = 0;
				nErrorUnused = m_cInterfaceFeature.GetNumberFeatureDatabases(ref nCount);
				if (nErrorUnused == RCResult.Success)
				{
					return nCount;
				}
			}
			// Failure gives -1 here, unlike GetSetCount and GetTypeCount, so an empty list of
			// databases shows as 0.
			return -1;
		}

		public string GetFeatureSetName(int nDBIndex, int nSetIndex)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			if (IsValidFeature())
			{
				Object vwOutput = PAVariantWrapper.String();
				// Same variant round trip as GetDatabaseNameAndPath; null means no connection or a
				// failed query.
				nErrorUnused = m_cInterfaceFeature.GetFeatureSetName(nDBIndex, nSetIndex, ref vwOutput);
				if (nErrorUnused == RCResult.Success)
				{
					return PAVariantWrapper.StringOut(vwOutput);
				}
			}
			return null;
		}

		public bool DisplayType(int nDBIndex, int nSetIndex, int nTypeIndex, int nDocID)
		{
			RCResult nErrorUnused = RCResult.UnSpecified;
			if (IsValidFeature())
			{
				// The document ID is the first COM argument, even though it is this method's last
				// parameter.
				nErrorUnused = m_cInterfaceFeature.DisplayFeatureType(nDocID, nDBIndex, nSetIndex, nTypeIndex);
			}
			return (nErrorUnused == RCResult.Success);
		}
	}
}
