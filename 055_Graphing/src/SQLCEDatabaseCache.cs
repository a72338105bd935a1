/*
 * Serves table cells from a SQL Server Compact data retriever through several layers of cache:
 * per-column object and float caches are tried first, then a small array of fixed-size row pages
 * that are filled in order at construction and swapped out on a miss. Writes go to the retriever
 * and mark the pages stale, so the next fetch reloads them, while column changes reload them at
 * once. A temp directory is recreated on construction for the column caches and deleted on
 * finalization. Select runs a WHERE query against the retriever's connection and streams the
 * matching rows.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.SqlServerCe;
using System.IO;

using Galrono.Graph.PointData;

namespace Graphing
{
    public class SQLCEDatabaseCache : IDatabaseCache
    {
        /// <summary>
        /// A block of RowsPerPage consecutive rows, with inclusive bounds fixed from any row inside
        /// it; for example, with 100 rows per page, row 250 gives bounds 200 to 299.
        /// </summary>
        public struct DataPage
        {
            public DataTable table;
            int _lowestIndexValue;
            int _highestIndexValue;

            public DataPage(DataTable table, int rowIndex)
            {
                this.table = table;
               
                _lowestIndexValue = MapToLowerBoundary(rowIndex);
                _highestIndexValue = MapToUpperBoundary(rowIndex);

            }


            public int LowestIndex { get { return _lowestIndexValue; } }
            public int HighestIndex { get { return _highestIndexValue; } }

            public static int MapToLowerBoundary(int rowIndex)
            {
                // Integer division drops the offset within the page: 250 / 100 * 100 = 200.
                return ((rowIndex / RowsPerPage) * RowsPerPage);
            }

            static int MapToUpperBoundary(int rowIndex)
            {
                return MapToLowerBoundary(rowIndex) + RowsPerPage - 1;
            }
        };

        DataPage[] _cachePages;


        /// <summary>
        /// Static, so the page size set by the newest constructor call is shared by every instance
        /// and by DataPage.
        /// </summary>
        static int RowsPerPage;

        SQLCEDataRetriever _dataSupply;

        ColumnCache _objectColumnCache;
        FloatColumnCache _floatColumnCache;

        bool _cacheInvalid = false;

        public IDataRetriever DataPageRetriever { get  { return _dataSupply; } }

        static string _cahceTempDir = null;
        /// <summary>
        /// Lazily defaults to a "_Graphing" folder under the system temp path; setting null makes
        /// the next read restore that default.
        /// </summary>
        public static string CacheTempDir
        {
            get
            { 
                if (_cahceTempDir==null) 
                {
                    _cahceTempDir = Path.Combine(Path.GetTempPath(), "_Graphing");
                }

                return _cahceTempDir;
            }

            set
            {
                _cahceTempDir = value;
            }            
        }

        public SQLCEDatabaseCache(SQLCEDataRetriever dataSupplier, int rowsPerPage, int numPages)
        {
            // The directory is emptied and recreated before the column caches are built on it, and
            // RowsPerPage must be set before LoadInitalCache because page bounds are computed from
            // it.
            DeleteCacheDirectory();
            CreateCacheDirectory();

            _objectColumnCache = new ColumnCache(dataSupplier, 3, CacheTempDir);
            _floatColumnCache = new FloatColumnCache(dataSupplier, 3, CacheTempDir);
           
            _dataSupply = dataSupplier;
            RowsPerPage = rowsPerPage;

            LoadInitalCache(numPages);
        }

        ~SQLCEDatabaseCache()
        {
            DeleteCacheDirectory();
        }

        public static bool CreateCacheDirectory()
        {
            try
            {
                System.IO.Directory.CreateDirectory(CacheTempDir); 

                return true;
            }
            catch 
            {
                return false; 
            }
        }

        /// <summary>
        /// Returns false both when the directory does not exist and when deletion throws.
        /// </summary>
        public static bool DeleteCacheDirectory()
        {
            try
            {
                if (!string.IsNullOrEmpty(CacheTempDir) && System.IO.Directory.Exists(CacheTempDir))
                {
                    System.IO.Directory.Delete(CacheTempDir, true); 

                    return true;
                }
                return false;
            }
            catch 
            {

                return false;    
            }
        }

        public void SetColumnCacheWanted(int column)
        { 
            // Negative column indexes are ignored.
            if (column >= 0) 
            {
                _objectColumnCache.SetColumnCacheWanted(column);
                _floatColumnCache.SetColumnCacheWanted(column);
            }
        }

        public bool HasColumnCache(int column)
        {
            return _objectColumnCache.HasColumnCache(column) || _floatColumnCache.HasColumnCache(column);
        }

        /// <summary>
        /// This is what retrieves the data, or not for that matter
        /// </summary>
        public object RetrieveElement(int rowIndex, int columnIndex)
        {
            object element = null;

            if (IfPageCached_ThenSetElement(rowIndex, columnIndex, ref element))
                return element;    

            return RetrieveData_CacheIt_ThenReturnElement(rowIndex, columnIndex);
        }

        /// <summary>
        /// Looks in the object column cache, then in the pages; stale pages count as a miss so that
        /// the fetch path reloads them. Because LowestIndex is a multiple of RowsPerPage, rowIndex
        /// % RowsPerPage is the row's offset in its page: row 250 is row 50 of the page 200 to 299.
        /// </summary>
        bool IfPageCached_ThenSetElement(int rowIndex, int columnIndex, ref object element)
        {
            if (_objectColumnCache.IfPageCached_ThenSetElement(rowIndex, columnIndex, ref element))
                return true;

            if (_cacheInvalid)
                return false;

            for (int i = 0; i < _cachePages.Length; i++)
            {
                if (IsRowCachedInPage(i, rowIndex))
                {
                    element = _cachePages[i].table.Rows[rowIndex % RowsPerPage][columnIndex];

                    return true;
                }
            }
          
            return false;
        }

        /// <summary>
        /// On a miss, reloads every page if a write made them stale, loads the page holding the row
        /// into a slot chosen by GetIndexToUnusedPage, and then recurses through RetrieveElement,
        /// which now finds the row in that page.
        /// </summary>
        object RetrieveData_CacheIt_ThenReturnElement(int rowIndex, int columnIndex)
        {
            object element = _objectColumnCache.RetrieveData_CacheIt_ThenReturnElement(rowIndex, columnIndex);
            if (element != null)
                return element;

            if (_cacheInvalid)
            {
                ResetCache();
            
                _cacheInvalid = false;
            }

            DataTable pagedata = _dataSupply.SupplyPageOfData(DataPage.MapToLowerBoundary(rowIndex), RowsPerPage);

            _cachePages[GetIndexToUnusedPage(rowIndex)] = new DataPage(pagedata, rowIndex);
            

            return RetrieveElement(rowIndex, columnIndex);
        }

        /// <summary>
        /// Stale pages are reloaded eagerly here, since the float path only falls back to them on a
        /// float cache miss.
        /// </summary>
        public float RetrieveElementAsFloat(int rowIndex, int columnIndex)
        {
            float element = float.NaN;

            if (_cacheInvalid)
            {
                ResetCache();
                _cacheInvalid = false;
            }

            if (IfPageCached_ThenSetElement_AsFloat(rowIndex, columnIndex, ref element))
                return element;

            return RetrieveData_CacheIt_ThenReturnElement_AsFloat(rowIndex, columnIndex);
        }

        bool IfPageCached_ThenSetElement_AsFloat(int rowIndex, int columnIndex, ref float element)
        {
            if (_floatColumnCache.IfPageCached_ThenSetElement(rowIndex, columnIndex, ref element))
                return true;
            return false;
        }

        float RetrieveData_CacheIt_ThenReturnElement_AsFloat(int rowIndex, int columnIndex)
        {
            // NaN from the float column cache marks a miss.
            float element = _floatColumnCache.RetrieveData_CacheIt_ThenReturnElement(rowIndex, columnIndex);
            if (!float.IsNaN(element))
                return element;

            try
            {
                // Falls back to the object path and converts the value; a value that cannot be
                // converted yields NaN instead of an exception.
                return (float)Convert.ToDouble(RetrieveElement(rowIndex, columnIndex));
            }
            catch
            {
                return float.NaN;
            } 
        }

        /// <summary>
        /// Fills page i with rows i * RowsPerPage onward, so two pages of 100 rows cover 0 to 99
        /// and 100 to 199.
        /// </summary>
        void LoadInitalCache(int numPages)
        {
            int rowIndex = 0;
            
            _cachePages = new DataPage[numPages];

            for (int i = 0; i < numPages; i++)
            {
                _cachePages[i] = new DataPage(_dataSupply.SupplyPageOfData(DataPage.MapToLowerBoundary(rowIndex), RowsPerPage), rowIndex);

                rowIndex += RowsPerPage;
            }
        }


        /// <summary>
        /// Rebuilds the same initial layout over the existing array, dropping any pages that were
        /// swapped in since.
        /// </summary>
        void ResetCache()
        {
           
            int rowIndex = 0;

            for (int i = 0; i < _cachePages.Length; i++)
            {
                _cachePages[i] = new DataPage(_dataSupply.SupplyPageOfData(DataPage.MapToLowerBoundary(rowIndex), RowsPerPage), rowIndex);

                rowIndex += RowsPerPage;
            }

        }

        /// <summary>
        /// Reads only slots 0 and 1, so at least two pages are needed, and returns the slot of the
        /// page farther from the row. Example: pages 0 to 99 and 100 to 199 with row 350 give
        /// distances 251 and 151, so slot 0 is replaced; row 50 with pages 100 to 199 and 200 to
        /// 299 gives low distances 50 and 150, so slot 1 is replaced.
        /// </summary>
        int GetIndexToUnusedPage(int rowIndex)
        {

            if (rowIndex > _cachePages[0].HighestIndex && rowIndex > _cachePages[1].HighestIndex)
            {
                int distanceToFirstPageHigh = rowIndex - _cachePages[0].HighestIndex;
                int distanceToSecondPageHigh = rowIndex - _cachePages[1].HighestIndex;

                if (distanceToFirstPageHigh < distanceToSecondPageHigh)            
                    return 1; 
                else        
                    return 0;
    
            }

            int distanceToFirstPageLow = _cachePages[0].LowestIndex - rowIndex;
            int distanceToSecondPageLow = _cachePages[1].LowestIndex - rowIndex;

            if (distanceToFirstPageLow < distanceToSecondPageLow)
                return 1;
            else
                return 0;
        }

        bool IsRowCachedInPage(int pageNumber, int rowIndex)
        {
            // Both bounds are inclusive.
            return (rowIndex <= _cachePages[pageNumber].HighestIndex && rowIndex >= _cachePages[pageNumber].LowestIndex);
        }
         
        public bool AddColumn(string columnName, Type type)
        {
            bool columnAdded = _dataSupply.AddColumn(columnName, type);

            // A change of columns alters the row shape, so the pages are reloaded at once rather
            // than marked stale.
            if(columnAdded)
                ResetCache();

            return columnAdded;
        }

        public bool RemoveColumn(string columnName)
        {
            bool columnRemoved = _dataSupply.RemoveColumn(columnName);

            if (columnRemoved)
                ResetCache();

            return columnRemoved;
        }

        public bool SetElement(int rowIndex, int columnIndex, object value)
        {
            bool elementSet = _dataSupply.SetElement(rowIndex, columnIndex, value);

            if(elementSet)
            {
                // Pages are only flagged here and reloaded on the next fetch, while the column
                // caches drop just the written column.
                _cacheInvalid = true;

                _objectColumnCache.InvalidateColumnCache(columnIndex);
                _floatColumnCache.InvalidateColumnCache(columnIndex);
            }

            return elementSet; 
        }

        public IEnumerable<IRowStore> Select(string whereClause)
        {    
            using (SqlCeCommand selectCommand = _dataSupply.Connection.CreateCommand())
            {
                string localWhereClause = whereClause;

                // Replaces TRUE and FALSE with 1 and 0 anywhere in the clause text, the form SQL
                // Server Compact uses for bit values.
                localWhereClause = localWhereClause.Replace("FALSE", "0");
                localWhereClause = localWhereClause.Replace("TRUE", "1");

                // Doubling ']' keeps the name valid inside the square brackets of the query.
                string tableName = _dataSupply.Name == null ? null : _dataSupply.Name.Replace("]", "]]");

                selectCommand.CommandText = String.Format("SELECT * FROM [{0}] WHERE ({1})", tableName, localWhereClause);

                SqlCeResultSet rs = selectCommand.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);

                if (rs.HasRows)
                {
                    int rowIndex = 0;
                    // A single row object is reused and only its Row number changes, so a yielded
                    // row reflects the current result set position and should not be kept past the
                    // next step.
                    SQLCEQueryResultRow row = new SQLCEQueryResultRow(null, rs, rowIndex);
                    do
                    {
                        row.Row = rowIndex;

                        yield return row;

                        rowIndex++;

                    } while (rs.Read());
                }

                rs.Close();
            }
        } 
    }
}
