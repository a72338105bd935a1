using System;

namespace Graphing
{
    /// <summary>Names the table an event of the data manager is about.</summary>
    public class TableEventArgs : EventArgs
    {
        public TableEventArgs(DataManagerItem item)
        {
            DataManagerItem = item;
        }

        public DataManagerItem DataManagerItem { get; private set; }
    }
}
