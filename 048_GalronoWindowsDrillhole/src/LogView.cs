/*
 * Holds one drillhole log view: a name, a hole ID and a depth window. It loads that hole's rows on
 * demand from the default drillhole project's database. Setting HoleID empties a single Hashtable
 * cache and recomputes the hole's depth range from the assay tables. The indexer loads whole
 * tables for the hole and caches them, and QueryNumeric and QueryText filter those cached tables
 * by depth and cache the resulting column arrays. Depth bounds fall back to the hole range while
 * unset, and bound changes raise GeoLocationChanged and then PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections;
using System.Data;
using System.Data.Common;

using Galrono.GraphicsStream;
using Galrono.IO;
using Galrono.IO.Drillholes;

namespace Galrono.Windows.Drillhole
{
    [Serializable]
    public class LogView : INotifyPropertyChanged, IZLocated
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler GeoLocationChanged;

        #endregion
        #region Constructors

        public LogView()
        {
            // NaN marks a bound as unset, so BoundsMinZ and BoundsMaxZ report the hole's start and
            // end until a value is assigned.
            _boundsMinZ = double.NaN;
            _boundsMaxZ = double.NaN;
        }

        #endregion
        #region Properties

        private string _name = "ExtraView";
        public string Name
        {
            get{ return _name; }
            set
            {
                // Assigning the same name raises no PropertyChanged.
                if (_name == value) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        private string _holeID;
        public string HoleID
        {
            get { return _holeID; }
            set
            {
                // Listeners are notified after the cache is cleared and the range reloaded, so they
                // see the new hole's tables and depth range.
                if (_holeID == value) return;
                _holeID = value;
                // Tables are cached by table name only, so the cache must be emptied here or the
                // indexer would keep returning the previous hole's rows.
                CacheClear();
                SetHoleStartEnd();
                OnPropertyChanged("HoleID");
            }
        }
        
        /// <summary>
        /// Set only by SetHoleStartEnd; it stays double.MaxValue if no assay table has rows for the
        /// hole, and keeps its old value if a query throws.
        /// </summary>
        private double _holeStart;
        public double HoleStart
        {
            get { return _holeStart; }
        }

        /// <summary>
        /// Set only by SetHoleStartEnd; it stays double.MinValue if no assay table has rows for the
        /// hole.
        /// </summary>
        private double _holeEnd;
        public double HoleEnd
        {
            get { return _holeEnd; }
        }

        protected double _boundsMinZ;
        [XmlIgnore()]
        public double BoundsMinZ
        {
            get
            { 
                if( double.IsNaN( _boundsMinZ ) )
                    return _holeStart;
                return _boundsMinZ;
            }
            set
            {
                // The check is against the effective value, so assigning the hole start while the
                // bound is unset changes nothing and the field stays NaN, still following later
                // hole changes.
                if (BoundsMinZ == value ) return;
                _boundsMinZ = value;
                OnGeoLocationChanged();
                OnPropertyChanged("BoundsMinZ");
            }
        }

        protected double _boundsMaxZ;
        [XmlIgnore()]
        public double BoundsMaxZ
        {
            get
            {
                if( double.IsNaN( _boundsMaxZ ) )
                    return _holeEnd;
                return _boundsMaxZ;
            }
            set
            {
                // Same rule as BoundsMinZ, with the hole end as the fallback.
                if (BoundsMaxZ == value) return;
                _boundsMaxZ = value;
                OnGeoLocationChanged();
                OnPropertyChanged("BoundsMaxZ");
            }
        }

        /// <summary>
        /// Reads and writes the stored field with no fallback and no equality check: assigning NaN
        /// makes BoundsMinZ follow HoleStart again, and every assignment raises both events,
        /// reported under the name BoundsMinZ.
        /// </summary>
        public double RawBoundsMinZ
        {
            get { return _boundsMinZ; }
            set
            {
                _boundsMinZ = value;
                OnGeoLocationChanged();
                OnPropertyChanged("BoundsMinZ");
            }
        }

        /// <summary>
        /// Counterpart of RawBoundsMinZ for the upper bound, reported under the name BoundsMaxZ.
        /// </summary>
        public double RawBoundsMaxZ
        {
            get { return _boundsMaxZ; }
            set
            {
                _boundsMaxZ = value;
                OnGeoLocationChanged();
                OnPropertyChanged("BoundsMaxZ");
            }
        }

        /// <summary>
        /// Table data associated with specified Table Name.
        /// </summary>
        /// <returns>Data in the table with matching HoleID</returns>
        /// <remarks>
        /// DrillholeProject table names can be substituted for generic identifiers:
        ///     "COLLAR" -> DrillholeProject.DefaultProject.DrillholeCollarTable.Name
        ///     "SURVEY" -> DrillholeProject.DefaultProject.DrillholeSurveyTable.Name
        /// </remarks>
        [XmlIgnore()]
        public DataTable this[string table]
        {
            get
            {
                // The aliases are swapped for the project's real table names before lookup, so
                // "COLLAR" and the collar table's own name share one cache entry; the result is
                // null if loading fails.
                if (table == "COLLAR")
                {
                    table = DrillholeProject.DefaultProject.DrillholeCollarTable.Name;
                }
                else if (table == "SURVEY")
                {
                    table = DrillholeProject.DefaultProject.DrillholeSurveyTable.Name;
                }

                return CacheTable (table, _holeID );
            }
        }
        #endregion
        #region Event Handlers
        protected virtual void OnGeoLocationChanged()
        {
            if( GeoLocationChanged != null )
                GeoLocationChanged( this, new EventArgs() );
        }

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion
        #region Protected Variables
        /// <summary>
        /// Holds whole tables keyed by table name, and query results keyed by the coded strings
        /// built in the Cache*FieldQuery methods; every entry is dropped when HoleID changes.
        /// </summary>
        private Hashtable _cache = new Hashtable();
        #endregion
        #region Memory Cache

        private void CacheClear()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Scans every assay table for the current hole, filtering on TopField, and keeps the
        /// smallest Min of BottomField and the largest Max of pkField across all tables; tables
        /// spanning 2 to 40 and 5 to 55 give a range of 2 to 55.
        /// </summary>
        private void SetHoleStartEnd()
        {
        	MapInfoDrillholeProject project = (MapInfoDrillholeProject)DrillholeProject.DefaultProject;
        	
            string TopField, BottomField, pkField;
			DbConnection sqlCon = project.ProjectDatabase.Connection;
			DbCommand sqlCmd = sqlCon.CreateCommand();
			double start = double.MaxValue;
			double end = double.MinValue;
			// Double quotes are doubled so a quote inside the hole ID stays part of the quoted
			// literal it is placed in.
			string safeHoleID = _holeID == null ? null : _holeID.Replace("\"", "\"\"");

            try
            {
                double val;
                foreach (DrillholeTable ASet in project.AssayTables)
                {
					// The fields come back as the column matched against the hole ID, then the
					// column whose minimum is taken, then the column whose maximum is taken.
					project.GetAssayFieldAssignments (ASet.Name, out TopField, out BottomField, out pkField);
					sqlCmd.CommandText = Queries.Format("SELECT Min({F1}) FROM {T0} WHERE ({F2} = \"{3}\")", ASet.Name, BottomField, TopField, safeHoleID);
                	
					// A table with no intervals for the hole gives no result and is skipped.
					object min = sqlCmd.ExecuteScalar();
					if (min == null || min == DBNull.Value)
						continue;
					val = Convert.ToDouble(min);
                	
					if (val < start) 
						start = val;
							
					sqlCmd.CommandText = Queries.Format("SELECT Max({F1}) FROM {T0} WHERE ({F2} = \"{3}\")", ASet.Name, pkField, TopField, safeHoleID);

                	val = Convert.ToDouble(sqlCmd.ExecuteScalar());
                		
                	if (val > end) 
                		end = val;		
                }
                    
                // Reached only when every query succeeded; after an exception the user is alerted
                // and the previous range is kept.
                _holeStart = start;
                _holeEnd = end;
            }
            catch (Exception ex)
            {
                Util.AlertUser(ex.Message);
            }
        }

        /// <summary>
        /// Returns the cached table when present; otherwise it loads every row of the table whose
        /// hole-ID column equals holeID, ordered by a key column, and caches the result. On any
        /// failure it returns null and caches nothing, so the next call tries the load again.
        /// </summary>
        private DataTable CacheTable(string table, string holeID)
        {
            if( _cache.Contains( table ) )
                return (DataTable)_cache[table];

            DataTable result = null;

            try
            {
				string TopField, BottomField, pkField;
                string query;
				
				MapInfoDrillholeProject project = (MapInfoDrillholeProject)DrillholeProject.DefaultProject;
				result = new DataTable( table );
				
				// Collar tables are filtered and ordered on the hole-ID column and survey tables
				// are ordered by depth; any other table is treated as an assay table whose fields
				// come from the project.
				if (project.DrillholeCollarTable.Name == table)
				{
					BottomField = project[DrillholeCollarFields.HoleID];
					pkField = BottomField;
				}
				else if (project.DrillholeSurveyTable.Name == table)
				{
					BottomField = project[DrillholeSurveyFields.HoleID];
					pkField = project[DrillholeSurveyFields.Depth];
				}
				else
					project.GetAssayFieldAssignments (table, out BottomField, out pkField, out pkField);

                string safeHoleID = holeID == null ? null : holeID.Replace("\"", "\"\"");
                query = Queries.Format( "SELECT * FROM {T0} WHERE ({F1} = \"{2}\") ORDER BY {F3}", table, BottomField, safeHoleID, pkField );
                DbConnection db = project.ProjectDatabase.Connection;
                DbCommand sqlCmd = db.CreateCommand();

                sqlCmd.CommandText = query;
                using (DbDataReader reader = sqlCmd.ExecuteReader())
                    result.Load(reader);

                _cache.Add(table, result );
            }
            catch
            {
            	result = null;
            }

            return result;
        }

        /// <summary>
        /// Returns one value of field for each row of the hole's table whose interval overlaps minZ
        /// to maxZ, or for every row if either bound is NaN, and caches the array under a key built
        /// from all four arguments.
        /// </summary>
        private double[] CacheNumericFieldQuery(string tableName, string field, double minZ, double maxZ)
        {
            // Table ASSAY, field GRADE and bounds 10 and 20 give the key
            // ASSAY.NUMERIC.GRADE.10.20; the NUMERIC tag keeps it apart from a text query on the
            // same field.
            string codedField = string.Format("{0}.NUMERIC.{1}.{2}.{3}", tableName, field, minZ, maxZ);

            if (_cache.Contains(codedField))
                return (double[])_cache[codedField];
            
            DataTable table = this[tableName];
            MapInfoDrillholeProject project = (MapInfoDrillholeProject)DrillholeProject.DefaultProject;
            double result = double.NaN;
			int index = table.Columns.IndexOf(field);
            string TopField, BottomField, ignore;
			string where;
			DataRow[] rows;
			double[] vals;
			
			// Only the second and third assigned fields are used here, as the interval's top and
			// bottom.
			project.GetAssayFieldAssignments (tableName, out ignore, out TopField, out BottomField);

            // An empty filter makes Select return every row. Otherwise a row matches if its
            // interval holds minZ, holds maxZ, or lies strictly between them: with bounds 10 and
            // 20, intervals 8–12, 18–25 and 12–15 match while 5–9 does not.
            if (double.IsNaN(minZ) || double.IsNaN(maxZ))
				where = string.Empty;
			else
				where = Galrono.IO.Queries.Format( "(({F0} <= {2}) AND ({F1} >= {2})) OR (({F0} <= {3}) AND ({F1} >= {3})) OR (({F0} > {2}) AND ({F1} < {3}))", TopField, BottomField, minZ, maxZ );
				
			rows = table.Select( where );
				
			vals= new double[ rows.Length ];
			
            // A value that cannot be converted, such as DBNull, becomes NaN, so the array keeps
            // one entry per matched row, in row order.
            for( int i = 0; i < rows.Length; i++ )
            {
                try
                {
                    vals[i] = Convert.ToDouble( rows[i][index] );
                }
                catch
                {
                    vals[i] = result;
                }
            }
                

            _cache.Add(codedField, vals );
            return vals;
        }

        /// <summary>
        /// Filters and caches the same way as CacheNumericFieldQuery but under a TEXT key,
        /// returning strings; a value that fails conversion becomes an empty string.
        /// </summary>
        private string[] CacheTextFieldQuery(string tableName, string field, double minZ, double maxZ)
        {
            string codedField = string.Format("{0}.TEXT.{1}.{2}.{3}", tableName, field, minZ, maxZ);

            if (_cache.Contains(codedField))
                return (string[])_cache[codedField];

			DataTable table = this[tableName];
            MapInfoDrillholeProject project = (MapInfoDrillholeProject)DrillholeProject.DefaultProject;
            int index = table.Columns.IndexOf(field);
            string TopField, BottomField, ignore;
			string where;
			DataRow[] rows;
			string[] vals;
			
			project.GetAssayFieldAssignments (tableName, out ignore, out TopField, out BottomField);

            if (double.IsNaN(minZ) || double.IsNaN(maxZ))
				where = string.Empty;
			else
				where = Galrono.IO.Queries.Format( "(({F0} <= {2}) AND ({F1} >= {2})) OR (({F0} <= {3}) AND ({F1} >= {3})) OR (({F0} > {2}) AND ({F1} < {3}))", TopField, BottomField, minZ, maxZ );
				
			rows = table.Select( where );
				
			vals= new string[ rows.Length ];
			
			for( int i = 0; i < rows.Length; i++ )
			{
				try
				{
					vals[i] = Convert.ToString( rows[i][index] );
				}
				catch
				{
					vals[i] = string.Empty;
				}
			}

            _cache.Add(codedField, vals );
            return vals;
        }
        #endregion
        #region Queries
        /// <summary>
        /// Results are cached for the exact bounds given, so asking again with the same values
        /// returns the same array instance until HoleID changes.
        /// </summary>
        public double[] QueryNumeric (string tableName, string field, double minZ, double maxZ)
        {
            return CacheNumericFieldQuery(tableName, field, minZ, maxZ);
        }

        /// <summary>
        /// The two-argument overloads pass NaN bounds and so return the field for every row of the
        /// hole's table.
        /// </summary>
        public double[] QueryNumeric (string tableName, string field)
        {
            return CacheNumericFieldQuery(tableName, field, double.NaN, double.NaN);
        }

        public string[] QueryText(string tableName, string field, double minZ, double maxZ)
        {
            return CacheTextFieldQuery(tableName, field, minZ, maxZ);
        }

        public string[] QueryText (string tableName, string field)
        {
            return CacheTextFieldQuery(tableName, field, double.NaN, double.NaN);
        }
        #endregion
        #region Method Overrides
        /// <summary>
        /// Returns Name, so a LogView shown as text displays its name.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
        #endregion
    }
}
