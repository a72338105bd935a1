namespace TableValidator.UI
{
    using System.Collections.Generic;
    using Data;

    /// <summary>
    /// Structure to store each tables current state of componants
    /// </summary>
    internal struct TableStateInfo
    {
        /// <summary>
        /// The top visible row
        /// </summary>
        public int TopRow;

        /// <summary>
        /// The last forced selection
        /// </summary>
        public int lastForced;

        /// <summary>
        /// The select rows(including disabled)
        /// </summary>
        public Dictionary<int, List<int>> selectedRows;

        /// <summary>
        /// The current Row
        /// </summary>
        public int CurrentRow;

        /// <summary>
        /// The currentCell
        /// </summary>
        public int CurrentCell;

        /// <summary>
        /// Tab name
        /// </summary>
        public string TabName;

        /// <summary>
        /// Whether the filter is on
        /// </summary>
        public bool Filter;

        /// <summary>
        /// Widths of the columns
        /// </summary>
        public List<int> colWidth;

        /// <summary>
        /// Columns (orders/visibilty)
        /// </summary>
        public List<SelectedColumn> Columns;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableStateInfo"/> struct.
        /// </summary>
        /// <param name="topRow">The top row.</param>
        /// <param name="currentRow">The current row.</param>
        /// <param name="currentcell">The current cell.</param>
        /// <param name="tabName">The tab name.</param>
        /// <param name="filter">Is there a filter on this table.</param>
        /// <param name="lastForcedSelection">The last forced selection.</param>
        /// <param name="columns">The columns.</param>
        public TableStateInfo(int topRow, int currentRow, int currentcell, string tabName, bool filter, int lastForcedSelection, List<SelectedColumn> columns)
        {
            // This is a struct, so copying it copies the references to the dictionary and lists;
            // changes made through a copy show up in the original.
            this.TopRow = topRow;
            // Every new instance starts with an empty selection map and no column widths; only
            // Columns is taken from the caller, so it may be shared with whoever built the list.
            this.selectedRows = new Dictionary<int, List<int>>();
            this.colWidth = new List<int>();
            this.CurrentRow = currentRow;
            this.CurrentCell = currentcell;
            this.TabName = tabName;
            this.Filter = filter;
            this.lastForced = lastForcedSelection;
            this.Columns = columns;
        }
    }
}
