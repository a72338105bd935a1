/*
 * Styles, filters, orders and groups the plotted points of a table, and pulls column values out of
 * table stores for charts. Most styling methods follow one path: cache the column, narrow the
 * points with FilteredPoints, then group them by field value or order them through
 * OrderedFilteredPoints. Each point then gets its Color, Size or TextureIndex plus a bin
 * description, and ColorPanel.SetBinBar is called at the end. An optional IProgressCallback is
 * driven as Begin, SetText, throttled StepTo calls and End. Shared state comes from singletons
 * such as DataManager.Instance, BinManager.Instance and GraphingForm.Instance, whose ColorPanel
 * supplies color tables and index shifts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using Galrono;
using Galrono.Windows;
using Galrono.Graph.PointData;
using System.Linq;
using System.Data;

namespace Graphing 
{
    /// <summary>
    /// No fields are declared here; every method works on its arguments and on the application
    /// singletons it reads.
    /// </summary>
    public static class DataOperations
    {
        #region Transparency
        /// <summary>
        /// Shows points whose group value or key is listed in visibleItems and hides the rest by
        /// setting the color's alpha to 255 or 0, keeping the red, green and blue channels. The
        /// first visible item picks one of three matching modes, described at each loop. An empty
        /// visibleItems returns before progress starts and leaves every point as it was.
        /// </summary>
        public static void SetGroupVisibility(DataManagerItem tableInfo, string strGroupField, IProgressCallback progress, params object[] visibleItems)
        {
            DataManager dataManager = DataManager.Instance; 
            Points points = tableInfo.Points;
            int columnIndex = tableInfo.Table.Columns.IndexOf(strGroupField);
            Type columnType = tableInfo.Table.Columns[columnIndex].DataType;
            // StepTo fires only when a point key is a multiple of this counter. It stays 1 without
            // progress; with progress it is the count divided by SMALL_UPDATE_COUNT, floored at 1
            // so the modulo never divides by zero.
            int cutoffCounter = 1; 

            if(visibleItems.Length < 1)
                return; 

            // Only the first item is tested. When it is an int array the call is treated as a key
            // list, and IsKeyInArrays then skips any later items that are not int arrays.
            bool includeKeys = visibleItems[0] is Int32[]; 

            if(progress != null)
            {
                progress.Begin(0, points.Count);
                progress.SetText(Resource.ProgressTransparency); 
                cutoffCounter = points.Count / Util.SMALL_UPDATE_COUNT;
                if(cutoffCounter < 1) 
                    cutoffCounter = 1; 
            }

            if(includeKeys)
            {
                foreach(IPointData point in points)
                {
                    // Key mode: a point is visible when its Key occurs in any of the int arrays
                    // passed, so several key lists can be combined in one call.
                    if(IsKeyInArrays(point.Key, visibleItems))
                       point.Color = Color.FromArgb(255, point.Color);
                    else
                        point.Color = Color.FromArgb(0, point.Color);

                    // update the progress bar
                    if(progress != null && point.Key % cutoffCounter == 0)
                    {
                        // Progress is reported by point key rather than by loop position. Aborting
                        // breaks out of the loop and leaves later points with their previous
                        // alpha.
                        progress.StepTo(point.Key); 
                        if(progress.IsAborting)
                            break;                        
                    }
                }
            }
            else if(visibleItems[0].GetType() != tableInfo.Table.Columns[columnIndex].DataType) 
            {
                // Label mode, used when the first item's type differs from the column type. Each
                // cell is turned into text by NullChanger, so null and DBNull cells match
                // Resource.NullLabel and other cells match by their ToString text; for example, a
                // visible item "5" matches an integer cell 5.
                foreach(IPointData point in points)
                {

                    // check for matching fields
                    if(visibleItems.Contains(NullChanger(point.DataSource[columnIndex])))
                       point.Color = Color.FromArgb(255, point.Color);
                    else
                        point.Color = Color.FromArgb(0, point.Color);

                    // update the progress bar
                    if(progress != null && point.Key %cutoffCounter == 0)
                    {
                        progress.StepTo(point.Key); 
                        if(progress.IsAborting)
                            break;                        
                    }
                }
            }
            else
            {
                // Raw mode, used when the first item has the column's own type: cells are compared
                // with the listed values through Equals, so a null or DBNull cell matches only if
                // that value is itself in the list.
                foreach(IPointData point in points)
                {
                    // check for matching fields
                    if(visibleItems.Contains(point.DataSource[columnIndex]))
                       point.Color = Color.FromArgb(255, point.Color);
                    else
                        point.Color = Color.FromArgb(0, point.Color);

                    // update the progress bar
                    if(progress != null && point.Key % cutoffCounter == 0)
                    {
                        progress.StepTo(point.Key); 
                        if(progress.IsAborting)
                            break;                        
                    }
                }
            }
            // End runs even after an abort, so the progress display is closed on every path that
            // opened it.
            if(progress != null)
                progress.End(); 
        }



        /// <summary>
        /// Returns true when key appears in any int array among visibleItems. Entries of other
        /// types are skipped, and an empty list gives false.
        /// </summary>
        private static bool IsKeyInArrays(int key, params object[] visibleItems)
        {        
            foreach(object list in visibleItems)
                if(list is int[] && ((int[])list).Contains(key))
                    return true; 
            return false; 
        }

        /// <summary>
        /// Sets every point's alpha to 255 when visible is true and to 0 otherwise, keeping the RGB
        /// channels. The loop has no abort check, and the progress bar is opened and closed without
        /// intermediate steps.
        /// </summary>
        public static void SetAllVisiblity(DataManagerItem tableInfo, bool visible, IProgressCallback progress)
        {
            DataManager dataManager = DataManager.Instance; 
            Points points = tableInfo.Points;
            int cutoffCounter = 1;
            var binManager = BinManager.Instance;  

            int alphaValue; 
            if(visible)
                alphaValue = 255; 
            else
                alphaValue = 0; 

            if(progress != null)
            {
                progress.Begin(0, points.Count);
                progress.SetText(Resource.ProgressTransparency);  
                cutoffCounter = points.Count / 50;
                if(cutoffCounter < 1) cutoffCounter = 1;
            }
                        

            for(int p = 0; p < points.Count; p++)
            {
                points[p].Color = Color.FromArgb(alphaValue, points[p].Color); 
            }
            if(progress != null)
                progress.End();  
          
        }
        #endregion

        #region Range/Profile
        public static double[] GetValues(ITableStore store, string field, bool order, double nullValue)
        {
            int fieldIndex = store.Columns.IndexOf(field);
            int length = store.RowCount;
            double[] values = new double[length];

            for(int i = 0; i < length; i++)
            {
                try
                {
                    values[i] = Convert.ToDouble(store[i, fieldIndex]);
                }
                catch
                {
                    values[i] = nullValue; 
                }
            }
            // Sorting runs after substitution, so nullValue sorts among the real values; with
            // nullValue -1 and cells 3, DBNull and 1, the result is -1, 1, 3.
            if(order)      
                Array.Sort(values);

            return values; 
        }

        /// <summary>
        /// Reads a column through each point's numeric indexer and finds the column index from the
        /// first point's row, so all points must come from the same table. The sequence is
        /// enumerated three times (Count, First and foreach), and a lazy filtered source reruns its
        /// filter each time. An empty sequence returns an empty array without touching any row.
        /// </summary>
        public static double[] GetValues(IEnumerable<IPointData> points, string field, bool order) 
        {
            int count = points.Count();
            double[] values = new double[count];
            
            if(count > 0)     
            {
                int i = 0;
                IRowStore row = points.First().DataSource;
                short columnIndex = (short)row.Columns.IndexOf(field);
                // Database-backed tables get the column marked with SetColumnCacheWanted before
                // the per-point reads below.
                if(row.Table is IDatabaseCacheProvider)
                    ((IDatabaseCacheProvider)row.Table).Cache.SetColumnCacheWanted(columnIndex);
                foreach(IPointData point in points)
                    values[i++] = point[columnIndex];
                    

                if(order)      
                    Array.Sort(values);
                  
            }
            return values; 
        }

        /// <summary>
        /// Works like the point overload of GetValues but drops NaN values, so the array can be
        /// shorter than the input. The list is pre-sized to the full count, and each float is
        /// widened to double when added.
        /// </summary>
        public static double[] GetNonNullValues(IEnumerable<IPointData> points, string field, bool order)
        {
            int count = points.Count();
            List<double> values = new List<double>(count);

            if(count > 0)     
            {
                float value; 
                IRowStore row = points.First().DataSource;
                short columnIndex = (short)row.Columns.IndexOf(field);
                if(row.Table is IDatabaseCacheProvider)
                    ((IDatabaseCacheProvider)row.Table).Cache.SetColumnCacheWanted(columnIndex);
                foreach(IPointData point in points)
                {
                    value = point[columnIndex];
                    // Only NaN is dropped here; every other value, infinities included, is kept.
                    if(!Single.IsNaN(value))
                        values.Add(value);
                }
                    

                if(order)      
                {
                    values.Sort();
                  
                }
            }
            return values.ToArray(); 
        }

        

        /// <summary>
        /// Builds one KeyedValue per row, with the row index as Key and the cell as a double in
        /// Value, then sorts by Value. After sorting, callers can walk the values in order and
        /// still find each row through its Key. Database-backed stores read through the cache as
        /// floats; other stores convert each cell and fall back to nullValue.
        /// </summary>
        public static KeyedValue[] GetOrderedValues(ITableStore store, string field, double nullValue)
        {
            int fieldIndex = store.Columns.IndexOf(field);
            int length = store.RowCount;
            KeyedValue[] values = new KeyedValue[length];

            // The cache path has no try block, so every value comes straight from
            // RetrieveElementAsFloat.
            if(store is IDatabaseCacheProvider)
            {
                IDatabaseCache cache = ((IDatabaseCacheProvider)store).Cache; 
                cache.SetColumnCacheWanted(fieldIndex);
                
                for(int i = 0; i < length; i++)
                {
                    values[i].Key = i;
                    values[i].Value = cache.RetrieveElementAsFloat(i, fieldIndex);
                }
            }
            else
            {
                for(int i = 0; i < length; i++)
                {
                    // if can't parse then assume null
                    try
                    {
                        // Key is assigned before the conversion, so a row whose cell fails to
                        // convert still keeps its own index and only its Value becomes nullValue.
                        values[i].Key = i; 
                        values[i].Value = Convert.ToDouble(store[i, fieldIndex]);
                    }
                    catch
                    {
                        values[i].Value = nullValue; 
                    }
                }
            }
            // Array.Sort is not stable, so rows with equal values may come back in any key order.
            Array.Sort(values, KeyValueComparer);      
            return values; 
        }

        /// <summary>
        /// Orders KeyedValues by Value ascending; for example, 2, NaN, -1 sorts to -1, 2, NaN.
        /// </summary>
        static int KeyValueComparer(KeyedValue v1, KeyedValue v2)
        {
            // NaN is ordered after every other value and compares equal to itself.
            if(Double.IsNaN(v1.Value) || Double.IsNaN(v2.Value))
                return Double.IsNaN(v1.Value).CompareTo(Double.IsNaN(v2.Value));
            // Equal finite values and equal infinities compare as 0, and Key is never used to
            // break ties.
            if(v1.Value == v2.Value)
                return 0;
            if(v1.Value < v2.Value)
                return -1; 
            else 
                return 1;
        }
        #endregion

        #region Distinct
        /// <summary>
        /// Shorthand for an unordered list of distinct values without counts.
        /// </summary>
        public static object[] GetDistinct(ITableStore table, string groupField)
        {
            return GetDistinct(table, groupField, false);
        }

        /// <summary>
        /// Passes a null counts array, which tells the full overload not to tally group sizes.
        /// </summary>
        public static object[] GetDistinct(ITableStore table, string groupField, bool ordered)
        {
            int[] counts = null;
            return GetDistinct(table, groupField, ordered, ref counts);
        }

        /// <summary>
        /// Returns each distinct value of groupField in first-seen order, or sorted by value when
        /// ordered is true. A caller that wants per-value row counts passes a non-null counts
        /// array, which is replaced by a new array aligned with the returned values. For example,
        /// cells A, B, A give values A, B and counts 2, 1.
        /// </summary>
        public static object[] GetDistinct(ITableStore table, string groupField, bool ordered, ref int[] counts)
        {
            int fieldIndex = table.Columns.IndexOf(groupField);
            IColumnInfo column = table.Columns[fieldIndex];

            if(table is IDatabaseCacheProvider)
                ((IDatabaseCacheProvider)table).Cache.SetColumnCacheWanted(fieldIndex);

            IEnumerable<IGrouping<object, IRowStore>> items;
            int counter;
            try
            {
                if(ordered)                                             
                    items = table.Rows.Cast<IRowStore>().GroupBy(row => row[fieldIndex]).OrderBy(rowGrouping => rowGrouping.Key);
                else
                    items = table.Rows.Cast<IRowStore>().GroupBy(row => row[fieldIndex]).Select(rowGrouping => rowGrouping);                    
                // Counting runs the query inside the try. The loop below enumerates items again,
                // so the groups are built twice.
                counter = items.Count(); 
            }
            catch
            {
                // CTP2 can't compare null... 
                if(ordered)
                    items = table.Rows.Cast<IRowStore>().GroupBy(row => (object)NullChanger(row[fieldIndex])).OrderBy(rowGrouping => NullChanger(rowGrouping.Key));                                                             
                else
                    items = table.Rows.Cast<IRowStore>().GroupBy(row => (object)NullChanger(row[fieldIndex])).Select(rowGrouping => rowGrouping);                    
                // In this fallback every key is a string from NullChanger. Null and DBNull rows
                // therefore share one Resource.NullLabel group, and the returned values are text
                // rather than the column's own type.
                counter = items.Count(); 
            }

            // counter sizes both the results list and the counts array exactly.
            List<object> results = new List<object>(counter);
            // Only a caller-supplied array turns counting on; its old contents and length are
            // discarded.
            if(counts != null)
                counts = new int[counter];

            int index = 0; 
            foreach(IGrouping<object, IRowStore> grouping in items)
            {
                results.Add(grouping.Key);
                if(counts != null)
                    counts[index] = grouping.Count();
                index++; 
            }

            return results.ToArray(); 
        }

        /// <summary>
        /// Maps null and DBNull to Resource.NullLabel and any other value to its ToString text,
        /// which gives every cell a string key that can be compared.
        /// </summary>
        private static string NullChanger(object value)
        {
            if((value is DBNull) || (value == null))
                return Resource.NullLabel;

            return value.ToString(); 
        }

        /// <summary>
        /// Groups points by the raw value of strGroupField and finds the column from the first
        /// point's row; an empty sequence makes First throw InvalidOperationException.
        /// </summary>
        public static IEnumerable<IGrouping<object, IPointData>> GetDistinctGroups(IEnumerable<IPointData> points, string strGroupField)
        {
            int column = points.First().DataSource.Columns.IndexOf(strGroupField);  

            return points.GroupBy(point => point.DataSource[column]).Select(grouping => grouping);
        }

        /// <summary>
        /// Keys are raw cell values, so null and DBNull cells form separate groups.
        /// </summary>
        public static IEnumerable<IGrouping<object, IEnumerable<IRowStore>>> Distinct(IEnumerable<IRowStore> rows, int fieldIndex)
        {
            // The element selector wraps each row in a one-row sequence, so each group holds its
            // own members.
            return rows.GroupBy(row => row[fieldIndex], row => (IEnumerable<IRowStore>)new IRowStore[] { row }).Select(grouping => grouping);
        }
        #endregion 

        #region Size
        /// <summary>
        /// Gives every point of the table the same size. An abort stops partway and leaves later
        /// points at their old size.
        /// </summary>
        public static void SetSize(DataManagerItem tableInfo, float size, IProgressCallback progress)
        {
            DataManager dataManager = DataManager.Instance; 
            Points points = tableInfo.Points;
            int cutoffCounter = 1;             

            if(progress != null)
            {
                progress.Begin(0, points.Count); 
                progress.SetText(Resource.ProgressSizeClear); 
                cutoffCounter = points.Count / Util.DEFAULT_UPDATE_COUNT;
                if(cutoffCounter < 1) cutoffCounter = 1;
            }

            // Progress here is stepped by loop position p, not by point key as in
            // SetGroupVisibility.
            for(int p = 0; p < points.Count; p++)
            {
                points[p].Size = size;
                
                // update the progress bar
                if(progress != null && p % cutoffCounter == 0)
                {
                    progress.StepTo(p);  
                    if(progress.IsAborting)
                        break;                        
                }                
            }

            if(progress != null)
                progress.End();  
        }
        #endregion

        #region Symbol 
        
        /// <summary>
        /// Resets every point's TextureIndex to -1 in table order and steps progress by position;
        /// an abort leaves the remaining points untouched.
        /// </summary>
        public static void SetSymbol(DataManagerItem tableInfo, int textureIndex, IProgressCallback progress)
        {
            DataManager dataManager = DataManager.Instance; 
            Points points = tableInfo.Points;
            int defaultTexture = GraphingForm.Instance.UserSettings.DefaultPointTexture;
            int cutoffCounter = 1;

            if(progress != null)
            {
                progress.Begin(0, points.Count);
                progress.SetText(Resource.ProgressSymbolClear); 
                cutoffCounter = points.Count / Util.DEFAULT_UPDATE_COUNT;
                if(cutoffCounter < 1) cutoffCounter = 1;
            }

            for(int p = 0; p < points.Count; p++)
            {
                points[p].TextureIndex = -1;
                
                // update the progress bar
                if(progress != null && p % cutoffCounter == 0)
                {
                    progress.StepTo(p);   
                    if(progress.IsAborting)
                        break;                      
                }                
            }

            if(progress != null)
                progress.End();      
        }
        #endregion Symbol

        /// <summary>
        /// Acts only when the table's bin collection holds exactly one bin. For each of that bin's
        /// color, size and texture that equals the user's default, the matching description is set
        /// to Resource.DefaultBinLabel.
        /// </summary>
        public static void SetDefautBin(int tableID)
        {
            if(BinManager.Instance.GetCollection(tableID).Count == 1)
            {
                foreach(BinData bin in BinManager.Instance.GetCollection(tableID).Items)
                {
                    if(bin.Color == GraphingForm.Instance.UserSettings.DefaultPointColor)
                        bin.DescriptionColor = Resource.DefaultBinLabel;
                    if(bin.Size == GraphingForm.Instance.UserSettings.DefaultPointSize)
                        bin.DescriptionSize = Resource.DefaultBinLabel;
                    if(bin.TextureIndex == GraphingForm.Instance.UserSettings.DefaultPointTexture)
                        bin.DescriptionTexture = Resource.DefaultBinLabel;
                }
            }
        }

        #region Filtering methods
        /// <summary>
        /// Picks the points a styling command applies to. A null or empty filter name gives all
        /// points, the active-selection item gives the current selection, and any other name gives
        /// the points whose filterField cell is true. The result is lazy, so the filter runs only
        /// when enumerated; a cell that is not a boxed bool makes the unboxing cast throw at that
        /// point.
        /// </summary>
        public static IEnumerable<IPointData> FilteredPoints(DataManagerItem tableInfo, string filterField)
        {
            Points points = tableInfo.Points;
            IEnumerable<IPointData> selection;

            if(filterField == null || filterField.Length <= 0)
            {
                selection = points.Select(point => point);
            }
            else if (filterField == Resource.ItemActiveSelection)
            {
                selection = points.Selected.Select(point => point);
            }
            else
            {
                int column = tableInfo.Table.Columns.IndexOf(filterField);
                // The filter column is cached before the lazy query captures its index.
                tableInfo.CacheColumn(filterField); 
                selection = points.Where(point => (bool)point.DataSource[column]);
            }
            return selection; 
        }

        /// <summary>
        /// Keeps rows whose boolean column field is true; a negative index means no filter, and
        /// rows come back as given.
        /// </summary>
        public static IEnumerable<IRowStore> Filtered(IEnumerable<IRowStore> rows, int field)
        {
            IEnumerable<IRowStore> selection;
            if(field >= 0)
            {
                selection = rows.Where(row => (bool)row[field]);
            }
            else
            {
                return rows; 
            }
            return selection; 
        }

        /// <summary>
        /// Yields each kept point's row. Unlike FilteredPoints there is no all-points case: any
        /// name other than the active-selection item is looked up as a boolean column.
        /// </summary>
        public static IEnumerable<IRowStore> FilteredDataRows(DataManagerItem tableInfo, string filterField)
        {
            IEnumerable<IRowStore> selection;
            Points points = tableInfo.Points;  

            if(filterField == Resource.ItemActiveSelection)
            {
                // Each point is tested for membership in Selected, so rows come out in the order
                // of Points, not in selection order.
                selection = points.Where(point => points.Selected.Contains(point)).Select(point => point.DataSource);    
            }
            else
            {
                int column = tableInfo.Table.Columns.IndexOf(filterField);

                selection = points.Where(point => (bool)point.DataSource[column]).
                                   Select(point => point.DataSource);
            }

            return selection; 
        }
        #endregion

        #region Coloring methods
        /// <summary>
        /// Gives each distinct value of strGroupField among the filtered points its own color,
        /// stepping the color index by a fixed shift per group in first-seen order, and writes the
        /// value's text into each point's bin description. When GetColorIndexShift reports less
        /// than 1 for this many groups, the user is asked whether to enlarge the color table. No
        /// keeps the shift; Yes rebuilds a table sized to the group count and recomputes the shift;
        /// Cancel returns before any point changes.
        /// </summary>
        public static void ColorByGroup(DataManagerItem tableInfo, string strGroupField, string filterField, IProgressCallback progress) 
        {
            int column = tableInfo.Table.Columns.IndexOf(strGroupField);
            IEnumerable<IPointData> selection;
            ColorPanel colorManager = GraphingForm.Instance.ColorPanel;
            int cutoffCounter = 1;
            tableInfo.CacheColumn(strGroupField);

            selection = FilteredPoints(tableInfo, filterField); 
            // The grouping is lazy and is enumerated by Count and again by the loop, so the groups
            // are built twice.
            var items = selection.GroupBy(point => point.DataSource[column]).Select(grouping => grouping);            

            int itemCount = items.Count();
            // colorIndex is a float, so GetColorAtIndex receives 0, shift, 2 × shift and so on;
            // for example, a shift of 2.5 gives the third group index 5.
            float colorIndex = 0; 
            float shift;
            int index = 0; 
            
            shift = colorManager.GetColorIndexShift(itemCount);
            if(shift < 1)
            {
                switch(Util.AlertUser(String.Format(Resource.AskForExtraColorsForGroup_0, itemCount), MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.No:
                        break;
                    case DialogResult.Yes:
                        colorManager.ColorTableMaxSize = itemCount; 
                        colorManager.BuildDefaultColorTable(itemCount, true);
                        shift = colorManager.GetColorIndexShift(itemCount);
                        break;
                    case DialogResult.Cancel:
                        return; 
                }
            }
            
            if(progress != null)
            {
                // Progress counts groups, not points, so StepTo receives the number of groups
                // already colored.
                progress.Begin(0, itemCount);
                progress.SetText(Resource.ProgressColorGroup); 
                cutoffCounter = itemCount / Util.DEFAULT_UPDATE_COUNT;
                if(cutoffCounter < 1) cutoffCounter = 1;
            }

            string propertyValue; 
            foreach(IGrouping<object, IPointData> grouping in items)
            {
                // The description text comes from the group's first row; a DBNull key gives an
                // empty string.
                propertyValue = grouping.First().DataSource[column].ToString(); 
                foreach(IPointData point in grouping)
                {   
                    point.Color = colorManager.GetColorAtIndex(colorIndex);                   
                    point.Bin.DescriptionColor = propertyValue;
                }
                
                colorIndex += shift;
                index++; 
                
                // update the progress bar
                if(progress != null && index % cutoffCounter == 0)
                { 
                    progress.StepTo(index);   
                    if(progress.IsAborting)
                        break;                      
                } 
            }
            // SetBinBar is called even after an abort, when only some groups have been recolored.
            colorManager.SetBinBar(ColorPanel.ColoringType.Group, ColorPanel.BinElementType.Color, strGroupField); 

            if(progress != null)
                progress.End();               
        }

        /// <summary>
        /// Returns the filtered points ordered by orderField. Numeric column types sort by the
        /// point's float indexer, where NaN comes first, and other types sort by the raw cell with
        /// the default comparer. The ordering is lazy and sorts again each time it is enumerated.
        /// </summary>
        public static IEnumerable<IPointData> OrderedFilteredPoints(
            DataManagerItem tableInfo, string orderField, string filterField)
        {  
            int column = tableInfo.Table.Columns.IndexOf(orderField);  
            tableInfo.CacheColumn(orderField);
            IEnumerable<IPointData> selection = FilteredPoints(tableInfo, filterField);

            IEnumerable<IPointData> orderedSelection; 
            if(IsNumericType(tableInfo.Table.Columns[column].DataType))
            {
                short sColumn = (short)column;
                orderedSelection = selection.OrderBy(point => point[sColumn]);
            }
            else
                orderedSelection = selection.OrderBy(point => point.DataSource[column]);

            return orderedSelection; 
        }

        /// <summary>
        /// Orders points ascending by the float value in orderColumnIndex. With filterNulls, NaN
        /// values are dropped first; otherwise they sort ahead of every number.
        /// </summary>
        public static IEnumerable<IPointData> OrderedNumericPoints(IEnumerable<IPointData> points, int orderColumnIndex, bool filterNulls)
        {            
            short sOrderColumnIndex = (short)orderColumnIndex;   
            IEnumerable<IPointData> orderedPoints;

            if(filterNulls)
                orderedPoints = points.Where(point => !Single.IsNaN(point[sOrderColumnIndex])).OrderBy(point => point[sOrderColumnIndex]);
            else
                orderedPoints = points.OrderBy(point => point[sOrderColumnIndex]);

            return orderedPoints; 
        }

        public static IEnumerable<IPointData> OrderedPoints(IEnumerable<IPointData> points, int orderColumnIndex)           
        {
            return points.OrderBy(point => point.DataSource[orderColumnIndex], new GroupComparer()); 
        }

        /// <summary>
        /// OrderBy is stable, so reversing the ascending order also reverses equal keys, and ties
        /// come back in last-seen order.
        /// </summary>
        public static IEnumerable<IPointData> OrderedPointsDescending(IEnumerable<IPointData> points, int orderColumnIndex)           
        {
            return OrderedPoints(points,  orderColumnIndex).Reverse();
        }

        /// <summary>
        /// Exposes the table's rows as a lazy sequence; the Select only re-wraps them.
        /// </summary>
        public static IEnumerable<IRowStore> Rows(ITableStore table)
        {
            return table.Rows.Select(row => row);
        }

        /// <summary>
        /// Sorts rows ascending by column field with the default comparer; a negative index skips
        /// sorting and returns rows unchanged.
        /// </summary>
        public static IEnumerable<IRowStore> Ordered(IEnumerable<IRowStore> rows, int field)
        {
            IEnumerable<IRowStore> orderedRows;
            if(field >= 0)
            {
                orderedRows = rows.OrderBy(row => row[field]);
            }
            else
            {
                return rows; 
            }
            return orderedRows;
        }

        /// <summary>
        /// Filtering runs before ordering, so only kept rows are sorted, and either index may be
        /// negative to skip its step.
        /// </summary>
        public static IEnumerable<IRowStore> OrderedFiltered(IEnumerable<IRowStore> rows, int orderField, int filterField)
        {
            return Ordered(Filtered(rows, filterField), orderField); 
        }

        /// <summary>
        /// Filters, orders by orderField, then projects valueField, so the values come out in the
        /// order of another column.
        /// </summary>
        public static IEnumerable<object> OrderedFilteredValues(IEnumerable<IRowStore> rows, int valueField, int orderField, int filterField)
        {
            return Values(Ordered(Filtered(rows, filterField), orderField), valueField); 
        }

        public static double[] OrderedFilteredValues(IEnumerable<IRowStore> rows, int valueField, int filterField)
        {
            var values = Values(Ordered(Filtered(rows, filterField), valueField), valueField);
            List<double> results = new List<double>();

            foreach(object value in values)
                results.Add(Convert.ToDouble(value));

            return results.ToArray(); 
        }

        /// <summary>
        /// Lazy projection of one column from each row.
        /// </summary>
        public static IEnumerable<Object> Values(IEnumerable<IRowStore> rows, int field)
        {
            return rows.Select(row => row[field]);
        }

        /// <summary>
        /// Sets Selected on every point and returns how many points were visited. With progress,
        /// the count is computed first, which enumerates the sequence an extra time. There is no
        /// abort check, so the loop always finishes.
        /// </summary>
        public static int SetSelected(IEnumerable<IPointData> points, bool selectedState, IProgressCallback progress)
        {
            int cutoffCounter = 1;
            int index = 0; 

            if(progress != null)
            {
                int count = points.Count();
                progress.Begin(0, count);
                progress.SetText(Resource.ProgressSelect);
                cutoffCounter = count / Util.SMALL_UPDATE_COUNT;
                if(cutoffCounter < 1) 
                    cutoffCounter = 1; 
            }

            foreach(IPointData point in points)
            {                            
                point.Selected = selectedState;
                if(progress != null && index % cutoffCounter == 0)
                {
                    progress.StepTo(index); 
                }                
                index++; 
            }

            if(progress != null)
                progress.End();    

            return index; 
        }
        #endregion Recolor

        #region Rank
        /// <summary>
        /// Finds the smallest and largest finite values of column in points already sorted
        /// ascending by it, taking the first and last elements that are neither NaN nor infinite.
        /// For example, the ordering NaN, -inf, 1, 3, 7, +inf yields min 1, max 7 and range 6. With
        /// no finite value, First throws, and the catch sets all outputs to NaN and returns false;
        /// callers use that false to fall back to grouping.
        /// </summary>
        public static bool GetOrderedPointsMinMax(IEnumerable<IPointData> points, int column, out double min, out double max, out double range)
        {
            try
            {
                min = (points.First(point => {float value = point[(short)column]; return!(float.IsInfinity(value) || float.IsNaN(value));}))[(short)column];
                max = (points.Last(point => {float value = point[(short)column]; return!(float.IsInfinity(value) || float.IsNaN(value));}))[(short)column]; 
                range = max - min;
                return true; 
            }
            catch
            {
                min = Double.NaN; 
                max = Double.NaN;   
                range = Double.NaN; 
                return false; 
            }            
        }

        /// <summary>
        /// Colors points by where their value lies in the numeric range of field. The filtered
        /// points are ordered, the finite min and max found, and each value is mapped linearly onto
        /// the color table through a multiplier from GetColorIndexShift(range). If no finite value
        /// exists, as with text columns, the call goes to ColorByGroup with the same arguments and
        /// returns.
        /// </summary>
        public static void ColorByRank(DataManagerItem tableInfo, string field, string filterField, IProgressCallback progress) 
        {         
            int column = tableInfo.Table.Columns.IndexOf(field);       
            IEnumerable<IPointData> selection;
            ColorPanel colorManager = GraphingForm.Instance.ColorPanel;
            int cutoffCounter = 1;

            tableInfo.CacheColumn(field);
            // GetOrderedPointsMinMax finds the true extremes only because this selection is sorted
            // ascending.
            selection = OrderedFilteredPoints(tableInfo, field, filterField);            

            double min, max, range; 
            if(!GetOrderedPointsMinMax(selection, column, out min, out max, out range))
            {
                // for string types...
                ColorByGroup(tableInfo, field, filterField, progress); 
                return; 
            }

            if(progress != null)
            {
                int count = selection.Count();
                progress.Begin(0, count);
                progress.SetText(Resource.ProgressColorByRank);                
                cutoffCounter = count / Util.SMALL_UPDATE_COUNT;
                if(cutoffCounter < 1) 
                    cutoffCounter = 1; 
            }

            float colorIndex = 0;
            float value; 
            string propertyValue; 
            int index = 0;

            // The multiplier turns a distance from min into a color index, so the value min gets
            // index 0.
            float multiplier = colorManager.GetColorIndexShift((float)range); 

            foreach(IPointData point in selection)
            {                            
                value = point[(short)column];
                if(float.IsNaN(value))
                {
                    // A NaN value gets the first color, the same as min, and the null label as its
                    // description.
                    colorIndex = 0; 
                    propertyValue = Resource.NullLabel; 
                }

                else
                {
                    // Infinities are pinned to the ends: negative infinity to index 0 and positive
                    // infinity to the last entry of the color table.
                    if(float.IsNegativeInfinity(value))
                        colorIndex = 0; 
                    else if(float.IsPositiveInfinity(value))
                        colorIndex = colorManager.ColorTable.Length - 1; 
                    else
                        colorIndex = (float)(value - min) * multiplier;
                    // The description uses two decimals; for example, 3.14159 shows as 3.14.
                    propertyValue = value.ToString("0.00");
                }
                point.Color = colorManager.GetColorAtIndex(colorIndex);
                point.Bin.DescriptionColor = propertyValue;

                // This loop has no abort check, so once started every point is recolored.
                if(progress != null && index % cutoffCounter == 0)
                { 
                    progress.StepTo(index); 
                }   
                index++; 
            }

            if(progress != null)
                progress.End();   

            colorManager.SetBinBar(ColorPanel.ColoringType.Linear, tableInfo, min.ToString(), max.ToString(), 
                String.Format(Resource.LabelLinearColouring_0, field), ColorPanel.BinElementType.Color, field);
        }
        #endregion Rank

        #region Size
        /// <summary>
        /// Gives each distinct value of field among the filtered points a size, starting at minSize
        /// and growing by sizeIncrement per group in first-seen order. At most (maxSize - minSize +
        /// 1) / sizeIncrement groups fit; when there are more, the user chooses how many to size,
        /// as noted at the switch. Cancel returns before any point changes.
        /// </summary>
        public static void SizeByGroup(DataManagerItem tableInfo, string field, string filterField, int minSize, int sizeIncrement, int maxSize, IProgressCallback progress)
        {
            int column = tableInfo.Table.Columns.IndexOf(field);
            IEnumerable<IPointData> selection;
            ColorPanel colorManager = GraphingForm.Instance.ColorPanel;
            int cutoffCounter = 1;
            tableInfo.CacheColumn(field);

            selection = FilteredPoints(tableInfo, filterField);                        
            var items = selection.GroupBy(point => point.DataSource[column]).Select(grouping => grouping);

            int itemCount = items.Count();
            int size = 0; 
            int index = 0;           
            int stepCount = 0;
            string propertyValue; 
            // For example, minSize 2, maxSize 10 and increment 2 give 9 / 2 = 4 groups, sized 2,
            // 4, 6 and 8. Integer division truncates, and a zero increment throws
            // DivideByZeroException.
            int maxGroups = (maxSize - minSize + 1) / sizeIncrement;
            if(itemCount > maxGroups)
            {
                switch(Util.AlertUser(String.Format(Resource.ErrorTooManyGroupsForMaxSize_1, itemCount, maxGroups), MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.No:
                        // "No" still sizes every group, so sizes continue past maxSize. "Yes" stops
                        // the loop below after maxGroups groups.
                        stepCount = itemCount;
                        break;
                    case DialogResult.Yes:
                        stepCount = maxGroups;
                        break;
                    case DialogResult.Cancel:
                        return; 
                }
            }
            else
                stepCount = itemCount; 
            
            if(progress != null)
            {
                progress.Begin(0, stepCount);
                progress.SetText(Resource.ProgressSizeGroup); 
                cutoffCounter = stepCount / Util.DEFAULT_UPDATE_COUNT;
                if(cutoffCounter < 1) cutoffCounter = 1;
            }

            foreach(IGrouping<object, IPointData> grouping in items)
            {
                propertyValue = grouping.First().DataSource[column].ToString(); 
                // Once the limit is reached, the remaining groups keep their existing sizes and
                // descriptions.
                if(index >= stepCount)
                    break;
                // Size depends on the group's position in first-seen order, not on its value.
                size = minSize + (index * sizeIncrement); 
                foreach(IPointData point in grouping)
                {   
                    point.Size = (float)size;
                    point.Bin.DescriptionSize = propertyValue;
                }
                
                
                index++; 
                
                // update the progress bar
                if(progress != null && index % cutoffCounter == 0)
                { 
                    progress.StepTo(index);   
                    if(progress.IsAborting)
                        break;                      
                } 
            }
            colorManager.SetBinBar(ColorPanel.ColoringType.Group, ColorPanel.BinElementType.Size, field); 

            if(progress != null)
                progress.End();  
        }

        /// <summary>
        /// Sizes points linearly by value between minSize and maxSize, using the ordered filtered
        /// points and their finite min and max. When no finite value exists, the call becomes
        /// SizeByGroup with an increment of 1.
        /// </summary>
        public static void SizeByRank(DataManagerItem tableInfo, string field, string filterField, int minSize, int maxSize, IProgressCallback progress)
        {
            int column = tableInfo.Table.Columns.IndexOf(field);            
            IEnumerable<IPointData> selection;
            ColorPanel colorManager = GraphingForm.Instance.ColorPanel;
            int cutoffCounter = 1;
            tableInfo.CacheColumn(field);

            // The selection is lazy and is sorted again each time it is enumerated: by the min/max
            // search, by Count and by the loop.
            selection = OrderedFilteredPoints(tableInfo, field, filterField);
            // get the size range
            double min, max, range; 
            if(!GetOrderedPointsMinMax(selection, column, out min, out max, out range))
            {
                // With an increment of 1, the group limit is maxSize - minSize + 1 distinct sizes.
                SizeByGroup(tableInfo, field, filterField, minSize, 1, maxSize, progress); 
                return; 
            }
            if(progress != null)
            {
                int count = selection.Count();
                progress.Begin(0, count);
                progress.SetText(Resource.ProgressSizeRank);                
                cutoffCounter = count / Util.DEFAULT_UPDATE_COUNT;
                if(cutoffCounter < 1) cutoffCounter = 1;
            }

            double size;
            float value; 
            string propertyValue; 
            int index = 0;

            // The multiplier is computed before the zero check, so a zero range yields infinity
            // here and is then reset to 0. All points then get minSize.
            double multiplier = (maxSize - minSize + 1) / range; 
            if(range == 0)
                multiplier = 0;

            foreach(IPointData point in selection)
            {                            
                value = point[(short)column];
                if(float.IsNaN(value))
                {
                    // Null and negative-infinity values end up at minSize below.
                    size = 0; 
                    propertyValue = Resource.NullLabel; 
                }

                else
                {
                    if(float.IsNegativeInfinity(value))
                        size = 0;  
                    else if(float.IsPositiveInfinity(value))
                        size = (float)(max-min) * multiplier;
                    else 
                        size = (float)(value - min) * multiplier;

                    propertyValue = value.ToString("0.00");
                }
                // Sizes are truncated, offset by minSize and capped at maxSize, so the smallest
                // value gets minSize. For example, with minSize 2, maxSize 10 and range 4, the
                // multiplier is 9/4 = 2.25, so a value of min+2 gives (int)4.5 + 2 = 6.
                point.Size = (float)Math.Min((int)size + minSize, maxSize);
                point.Bin.DescriptionSize = propertyValue;
                // There is no abort check here, so once started every point is resized.
                if(progress != null && index % cutoffCounter == 0)
                { 
                    progress.StepTo(index); 
                }   
                index++; 
            }     
            
            colorManager.SetBinBar(ColorPanel.ColoringType.Linear, tableInfo, min.ToString(), max.ToString(), 
                String.Format(Resource.LabelLinearSizing_0, field), ColorPanel.BinElementType.Size, field);

            if(progress != null)
                progress.End();  
        }
        #endregion Size

        #region Symbol
        /// <summary>
        /// Gives each distinct value of field its own texture index 0, 1, 2 and so on, in
        /// first-seen order. TextureCount limits the number of styled groups. With more groups, the
        /// user may style only that many and leave the rest unchanged, or cancel before any point
        /// changes.
        /// </summary>
        public static void SymbolByGroup(DataManagerItem tableInfo, string field, string filterField, IProgressCallback progress)
        {
            int column = tableInfo.Table.Columns.IndexOf(field);
            IEnumerable<IPointData> selection;
            ColorPanel colorManager = GraphingForm.Instance.ColorPanel;
            int cutoffCounter = 1;

            int maxTexture = ResourceManager.Instance.TextureCount;
            tableInfo.CacheColumn(field);

            selection = FilteredPoints(tableInfo, filterField);                        
            var items = selection.GroupBy(point => point.DataSource[column]).Select(grouping => grouping);

            int itemCount = items.Count();
            int index = 0;
            int stepCount = 0;
            // For example, 12 groups and 8 textures make the message report 4 extra groups and 8
            // textures, and OK styles the first 8 groups.
            if(itemCount > maxTexture)
            {
                switch(Util.AlertUser(String.Format(Resource.ErrorNotEnoughTexturesForGroups_0_1, itemCount - maxTexture, maxTexture), MessageBoxButtons.OKCancel))
                {
                    case DialogResult.OK:
                        stepCount = maxTexture;
                        break;
                    case DialogResult.Cancel:
                        return; 
                }
            }
            else
                stepCount = itemCount; 
            
            if(progress != null)
            {
                progress.Begin(0, stepCount);
                progress.SetText(Resource.ProgressSizeGroup); 
                cutoffCounter = stepCount / Util.DEFAULT_UPDATE_COUNT;
                if(cutoffCounter < 1) cutoffCounter = 1;
            }

            int texture;            
            string propertyValue; 
            foreach(IGrouping<object, IPointData> grouping in items)
            {
                propertyValue = grouping.First().DataSource[column].ToString(); 
                texture = index; 
                foreach(IPointData point in grouping)
                {   
                    point.TextureIndex = texture;
                    point.Bin.DescriptionTexture = propertyValue;
                }
                
                index++; 
                
                // update the progress bar
                if(progress != null && index % cutoffCounter == 0)
                { 
                    progress.StepTo(index);   
                    if(progress.IsAborting)
                        break;                      
                }                                
                // The limit is tested after a group is styled, so exactly stepCount groups are
                // processed unless the user aborts; with zero groups the loop never runs.
                if(index >= stepCount)
                    break;
            }

            colorManager.SetBinBar(ColorPanel.ColoringType.Group, ColorPanel.BinElementType.Symbol, field); 

            if(progress != null)
                progress.End();  
        }
        #endregion Symbol

        #region Time

        /// <summary>
        /// Groups points by the bin that BinningMethods.BinDateTime returns for their strGroupField
        /// cell and groupType. The column is found through the first point's table, so the sequence
        /// must not be empty.
        /// </summary>
        public static IEnumerable<IGrouping<object, IPointData>> GetDateTimeGroups(
            IEnumerable<IPointData> points, string strGroupField, DateTimeGrouping groupType)
        {
            int column = points.First().DataSource.Table.Columns.IndexOf(strGroupField);

            return points.GroupBy(
                        point => BinningMethods.BinDateTime(point.DataSource[column], groupType))
                        .Select(grouping => grouping);
        }

        /// <summary>
        /// Groups points into date-time bins where one point can belong to several bins. The
        /// grouping column is not read directly: its extended properties name a from column and a
        /// to column, and BinDateTimeAoristic turns each point's pair into a BinResult listing
        /// every bin key it covers. Points are merged per key, so a point spanning two bins appears
        /// in both groups, and each key is finally replaced by its description text.
        /// </summary>
        public static IEnumerable<IGrouping<object, IPointData>> GetDateTimeAoristicGroups(IEnumerable<IPointData> points,
           string strGroupField, DateTimeGrouping groupType, bool includeEmptyGroups)
        {
            IEnumerable<IGrouping<object, IPointData>> items;
            ITableStore pointTable = points.First().DataSource.Table;
            int columnGroup = pointTable.Columns.IndexOf(strGroupField);
            // The group column carries the from and to column names in its extended properties.
            string fromField = (string)pointTable.Columns[columnGroup].ExtendedProperties[Key.AoristicGroupFromKey];
            string toField = (string)pointTable.Columns[columnGroup].ExtendedProperties[Key.AoristicGroupToKey];
            if(pointTable is IDatabaseCacheProvider)
            {
                // Only non-empty field names are marked for caching.
                if(fromField.Length > 0)
                    ((IDatabaseCacheProvider)pointTable).Cache.SetColumnCacheWanted(pointTable.Columns.IndexOf(fromField));
                if(toField.Length > 0)
                    ((IDatabaseCacheProvider)pointTable).Cache.SetColumnCacheWanted(pointTable.Columns.IndexOf(toField));
            }

            int columnFrom = pointTable.Columns.IndexOf(fromField);
            int columnTo = pointTable.Columns.IndexOf(toField);

            // The first grouping key is the whole BinResult, so points whose BinResult keys are
            // equal share one group before the merge below splits it by key.
            items = points.GroupBy(
                    point => BinningMethods.BinDateTimeAoristic(point.DataSource[columnFrom],
                                point.DataSource[columnTo], groupType));

            List<IGrouping<object, IPointData>> finalItems = new List<IGrouping<object, IPointData>>();
             
            // merge keys now that they are parsed correctly
            MutliGrouping<object, IPointData> grouping; 
            foreach(IGrouping<object, IPointData> group in items)
            {
                BinResult result = (BinResult)group.Key; 
                foreach(object key in result.Items)
                {
                    // Keys are found by a linear search with Equals, so the merge cost grows with
                    // the number of bins times the keys per point.
                    grouping = (MutliGrouping<object, IPointData>)finalItems.Where(aGroup => aGroup.Key.Equals(key)).FirstOrDefault();
                    if(grouping == null)
                    {
                        grouping = new MutliGrouping<object, IPointData>();
                        grouping.Key = key;
                        finalItems.Add(grouping); 
                    }
                    // Points are added once for each key they cover, so the group sizes can sum to
                    // more than the number of points.
                    grouping.AddRange(group);
                }
            }

            foreach(MutliGrouping<object, IPointData> group in finalItems)
            {
                // Descriptions replace the keys only after all merging, because the merge matches
                // on the original key values.
                group.Key = AoristicGroupedPlot.GetDescripton(group.Key, groupType);
            }


            return finalItems.AsEnumerable();
        }
        #endregion Time
        #region Fields

        /// <summary>
        /// Adds newField of newType to the table and fills it from baseField row by row, counting
        /// failed rows in errorCount. Returns true only when the column was added and every row
        /// converted. An exception outside the per-row handlers, such as from adding the column, is
        /// shown to the user and also returns false. Rows that fail are left unset by this method.
        /// </summary>
        public static bool ConvertField(DataManagerItem dataManagerItem, string baseField, string newField, Type newType, string dateTimeFomat, out int errorCount)
        {
            bool success = true; 
            errorCount = 0; 
            try
            {
                ITableStore dataTable = dataManagerItem.Table;

                int oldColumnIndex = dataTable.Columns.IndexOf(baseField);                
                dataTable.Columns.Add(newField, newType);
                int newColumnIndex = dataTable.Columns.IndexOf(newField);

                if(newType == typeof(DateTime))
                {
                    // some special case for converting dates
                    DateTime dateTime;
                    string strValue;                    
                    foreach(IRowStore row in dataTable.Rows)
                    {
                        try
                        {
                            strValue = row[oldColumnIndex].ToString(); 

                            // Each retry puts one to three zeros before the value after trimming
                            // its leading spaces, so values that lost leading zeros still parse;
                            // for example, with format HHmm the text 930 fails but 0930 parses as
                            // 09:30.
                            if(DateTime.TryParseExact(strValue, dateTimeFomat, 
                                CultureInfo.InvariantCulture, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite
                                | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal , out dateTime) 
                                || DateTime.TryParseExact("0" + strValue.TrimStart(' '), dateTimeFomat, CultureInfo.InvariantCulture, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite
                                | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal , out dateTime)
                                || DateTime.TryParseExact("00" + strValue.TrimStart(' '), dateTimeFomat, CultureInfo.InvariantCulture, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite
                                | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal , out dateTime)                                
                                || DateTime.TryParseExact("000" + strValue.TrimStart(' '), dateTimeFomat, CultureInfo.InvariantCulture, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite
                                | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal , out dateTime)
                                )
                            {
                                // A format with none of the characters M, y, / or d carries no
                                // date, so the date part is fixed to 1 January 1901 and only the
                                // time of day is kept.
                                if(dateTimeFomat.IndexOfAny(new char[]{'M','y','/','d'}) == -1)
                                {
                                    const int textOnlyMonth = 1901;
                                    dateTime = new DateTime(textOnlyMonth, 1, 1, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond); 
                                }
                                row[newColumnIndex] = dateTime;
                            }
                            else 
                                errorCount++;
                        }
                        catch
                        {
                            errorCount++;
                        }
                    }
                }
                else
                {
                    object oldValue; 
                    object newValue; 
                    // The foreach casts each row to DataRow; a row of another type throws
                    // InvalidCastException outside the per-row try and ends the conversion through
                    // the outer catch.
                    foreach(DataRow row in dataTable.Rows)
                    {
                        try
                        {
                            oldValue = row[oldColumnIndex];
                            // Convert.ChangeType throws for DBNull and for text it cannot convert,
                            // and each such row only adds to errorCount.
                            newValue = Convert.ChangeType(oldValue,newType);
                            row[newColumnIndex] = newValue;
                        }
                        catch
                        {
                            errorCount++;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Util.AlertUser(ex.Message);
                success = false; 
            }
            // Partial success still reports false, and errorCount says how many rows failed.
            if(success && errorCount > 0)
                success = false; 
            return success; 

        }
        #endregion Fields

        #region Group Bins
        /// <summary>
        /// Colors group points by how many members their groups hold, mapping the smallest count to
        /// the first color and the largest to the last. A first pass finds the min and max counts,
        /// looking one level down when a point's first member is itself a group point; a second
        /// pass assigns the colors the same way. Every point must be a GroupPointData, or the cast
        /// throws.
        /// </summary>
        public static void ColorGroupPoints(Points points, Color[] colorTable)
        {
            GroupPointData point;
            int maxPoints = 0; 
            int minPoints = Int32.MaxValue; 
            for(int i = 0; i < points.Count; i ++)
            {                
                point = (GroupPointData)points[i]; 
                if((point.GroupPoints.Count > 0) && (point.GroupPoints[0] is GroupPointData))
                {
                    GroupPointData point2;                    
                    for(int j = 0; j < point.GroupPoints.Count; j++)
                    {
                        point2 = (GroupPointData)point.GroupPoints[j];
                        if(point2.GroupPoints.Count > maxPoints)
                            maxPoints = point2.GroupPoints.Count; 
                        if(point2.GroupPoints.Count < minPoints)
                            minPoints = point2.GroupPoints.Count; 
                    }
                }
                else
                {
                    if(point.GroupPoints.Count > maxPoints)
                        maxPoints = point.GroupPoints.Count; 
                    if(point.GroupPoints.Count < minPoints)
                        minPoints = point.GroupPoints.Count; 
                }
            }       
            
            // For example, a 10-color table with counts from 2 to 20 gives a shift of 9 / 18 =
            // 0.5, so a group of 11 gets floor(4.5) = 4. When all counts are equal, the division
            // yields infinity or NaN, and the shift is reset to 0, so every group gets the first
            // color.
            double colorIndexShift = (colorTable.Length - 1) / (double)(maxPoints - minPoints);
            if(maxPoints == minPoints)
                colorIndexShift = 0;
            int colorIndex = 0; 
            for(int i = 0; i < points.Count; i ++)
            {                
                point = (GroupPointData)points[i]; 
                if((point.GroupPoints.Count > 0) && ((point.GroupPoints[0]) is GroupPointData))
                {
                    GroupPointData point2;                    
                    for(int j = 0; j < point.GroupPoints.Count; j++)
                    {
                        point2 = (GroupPointData)point.GroupPoints[j];
                        colorIndex = (int)(Math.Floor((point2.GroupPoints.Count - minPoints) * colorIndexShift));
                        point2.Color = colorTable[colorIndex];
                    }    
                    // The parent point takes the color of its last nested group.
                    point.Color = colorTable[colorIndex];
                }
                else 
                {
                    colorIndex = (int)(Math.Floor((point.GroupPoints.Count - minPoints) * colorIndexShift));
                    point.Color = colorTable[colorIndex];
                }
            }               
        }
        #endregion Group Bins

        #region Rug Plot
        public static double[] GetFieldValueArray(ITableStore table, string columnName, double nullValue)
        {
            double[] bins = new double[table.RowCount];
            int columnIndex = table.Columns.IndexOf(columnName);
            int rowCount = table.RowCount; 

            DataManagerItem.CacheColumn(table, columnName); 

            for(int j = 0; j < rowCount; j++)
            {
                try
                {
                    bins[j] = Convert.ToDouble(table[j, columnIndex]);
                }
                catch
                {
                    bins[j] = nullValue; 
                }
            }

            return bins;
        }

        /// <summary>
        /// Collects every non-NaN float value of the column across the item's points, infinities
        /// included, and sorts them ascending when sort is true. The list is pre-sized to the point
        /// count.
        /// </summary>
        public static double[] GetNonNullFieldValueArray(DataManagerItem dataManagerItem, string columnName, bool sort)
        {
            List<double> values = new List<double>(dataManagerItem.Points.Count);
            int columnIndex = dataManagerItem.Table.Columns.IndexOf(columnName);            
            dataManagerItem.CacheColumn(columnName);

            float value; 
            foreach(IPointData point in dataManagerItem.Points)
            {
                value = point[columnIndex];
                if(!Single.IsNaN(value))
                    values.Add(value);
            }
            
            if(sort)
                values.Sort();

            return values.ToArray();
        }
        #endregion Rug Plot
        #region Relationships
        /// <summary>
        /// Finds rows on the other side of the relationship whose linking column equals value. When
        /// table is the parent, child rows are selected by the first child column; when it is the
        /// child, parent rows are selected by the first parent column. Tables are matched by name,
        /// and the method returns null when neither side matches. value must not be null, since its
        /// type picks the filter format.
        /// </summary>
        public static IEnumerable<IRowStore> GetRelatedRows(ITableStore table, ITableRelation relationship, object value)
        {
            IEnumerable<IRowStore> result;
            String filter;
            string format;

            // Numeric values are written bare; others go in single quotes with embedded quotes
            // doubled, so the text it's becomes 'it''s'.
            if(IsNumericType(value.GetType()))
                format = "{0} = {1}";
            else
                format = "{0} = '{1}'";

            if(table.Name == relationship.ParentTable.Name)
            {
                filter = String.Format(format, relationship.ChildColumns[0].Name, value.ToString().Replace("'", "''"));

                result = relationship.ChildTable.Select(filter); 
                return result; 
            }                 
            else if(table.Name == relationship.ChildTable.Name)
            {
                filter = String.Format(format, relationship.ParentColumns[0].Name, value.ToString().Replace("'", "''"));

                result = relationship.ParentTable.Select(filter); 
                return result; 
            }                
            return null;             
        }
        #endregion Relationships

        #region Numeric types
        //http://msdn.microsoft.com/en-us/library/system.convert_members.aspx
        internal static bool IsNumericType(Type type) 
        {
            // A type counts as numeric when GetNumericTypeKind returns a nonzero kind, which
            // includes Char along with the floating-point and integer types.
            return GetNumericTypeKind(type) != 0;
        }
        /// <summary>
        /// Classifies a type by its TypeCode: 1 for Char, Single, Double and Decimal, 2 for signed
        /// integers, 3 for unsigned integers including Byte, and 0 for everything else, such as
        /// String, Boolean, DateTime or a nullable wrapper. An enum reports the TypeCode of its
        /// underlying integer type.
        /// </summary>
        private static int GetNumericTypeKind(Type type) 
        {
            switch(System.Type.GetTypeCode(type)) 
            {
                case System.TypeCode.Char:
                case System.TypeCode.Single:
                case System.TypeCode.Double:
                case System.TypeCode.Decimal:
                    return 1;
                case System.TypeCode.SByte:
                case System.TypeCode.Int16:
                case System.TypeCode.Int32:
                case System.TypeCode.Int64:
                    return 2;
                case System.TypeCode.Byte:
                case System.TypeCode.UInt16:
                case System.TypeCode.UInt32:
                case System.TypeCode.UInt64:
                    return 3;
                default:
                    return 0;
            }
        }
        #endregion
    }
}
