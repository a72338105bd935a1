using System.Data;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// Provides specific pages and column based data only when requested
    /// </summary>
    public interface IDataRetriever
    {
        string Name { get; }

        /// <summary>
        /// lowerPageBoundary is the first row of the page; rowsPerPage limits the count.
        /// </summary>
        DataTable SupplyPageOfData(int lowerPageBoundary, int rowsPerPage);

        bool IsNumeric(int columnIndex);

        /// <summary>
        /// The buffer is passed by ref, so a new array can be returned when a larger one is needed.
        /// </summary>
        float[] SupplyNumericColumnOfData(int columnIndex, ref float[] buffer);

        T[] SupplyColumnOfData<T>(int columnIndex, ref T[] buffer);

        object[] SupplyColumnOfData(int columnIndex, ref object[] buffer);

        int RowCount { get; }

        void Close();
    }
}
