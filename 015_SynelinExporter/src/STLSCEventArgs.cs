using System;

namespace SynelinExporter
{
    /// <summary>
    /// Raised when the selection in the selected-tables list changes: Index is the first selected
    /// position in SelectedTables, IsSingle whether exactly one table is selected.
    /// </summary>
    public class STLSCEventArgs : EventArgs
    {
        public STLSCEventArgs(int index, bool isSingle)
        {
            Index = index;
            IsSingle = isSingle;
        }

        public int Index { get; private set; }
        public bool IsSingle { get; private set; }
    }
}
