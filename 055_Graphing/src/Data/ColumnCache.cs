using System;
using System.Collections.Generic;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// Whole columns of a data cache held in memory, for the columns asked for (at most
    /// maxColumns; the one asked for longest ago goes first).
    /// </summary>
    public abstract class ColumnCacheBase<T>
    {
        private readonly IDataRetriever _retriever;
        private readonly int _maxColumns;
        private readonly List<int> _wanted = new List<int>();
        private readonly Dictionary<int, T[]> _columns = new Dictionary<int, T[]>();

        protected ColumnCacheBase(IDataRetriever retriever, int maxColumns, string cacheDirectory)
        {
            _retriever = retriever;
            _maxColumns = maxColumns;
        }

        protected IDataRetriever Retriever { get { return _retriever; } }

        protected abstract T[] Load(int column);

        public void SetColumnCacheWanted(int column)
        {
            // Removing and then re-adding moves the column to the end, so _wanted holds each
            // column once, oldest request first.
            _wanted.Remove(column);
            _wanted.Add(column);
            // Past the limit, the oldest requests are dropped along with their values. With
            // maxColumns 2, asking for 1, 2, 3 keeps 2 and 3. With 0 or less, nothing stays
            // wanted.
            while (_wanted.Count > _maxColumns)
            {
                _columns.Remove(_wanted[0]);
                _wanted.RemoveAt(0);
            }
        }

        public bool HasColumnCache(int column)
        {
            return _columns.ContainsKey(column);
        }

        public void InvalidateColumnCache(int column)
        {
            // Only the values go; the column stays wanted, so the next retrieve reads it again.
            _columns.Remove(column);
        }

        public bool IfPageCached_ThenSetElement(int rowIndex, int columnIndex, ref T element)
        {
            T[] values;
            // A row past the end counts as not cached, and element keeps the value it came in
            // with.
            if (!_columns.TryGetValue(columnIndex, out values) || rowIndex >= values.Length)
                return false;
            element = values[rowIndex];
            return true;
        }

        /// <summary>Loads a wanted column and returns the element; the empty value for a column not wanted.</summary>
        public T RetrieveData_CacheIt_ThenReturnElement(int rowIndex, int columnIndex)
        {
            T element = Empty;
            // Only columns asked for through SetColumnCacheWanted are ever loaded.
            if (!_wanted.Contains(columnIndex))
                return element;
            if (!_columns.ContainsKey(columnIndex))
                _columns[columnIndex] = Load(columnIndex);
            IfPageCached_ThenSetElement(rowIndex, columnIndex, ref element);
            return element;
        }

        protected abstract T Empty { get; }
    }

    public class ColumnCache : ColumnCacheBase<object>
    {
        public ColumnCache(IDataRetriever retriever, int maxColumns, string cacheDirectory) : base(retriever, maxColumns, cacheDirectory) { }

        protected override object[] Load(int column)
        {
            object[] buffer = null;
            return Retriever.SupplyColumnOfData(column, ref buffer);
        }

        protected override object Empty { get { return null; } }
    }

    public class FloatColumnCache : ColumnCacheBase<float>
    {
        public FloatColumnCache(IDataRetriever retriever, int maxColumns, string cacheDirectory) : base(retriever, maxColumns, cacheDirectory) { }

        protected override float[] Load(int column)
        {
            float[] buffer = null;
            // A non-numeric column loads as an empty array, so every row of it reads as NaN.
            return Retriever.IsNumeric(column) ? Retriever.SupplyNumericColumnOfData(column, ref buffer) : new float[0];
        }

        protected override float Empty { get { return float.NaN; } }
    }
}
