using System;

namespace Galrono.IO.LASImport
{
    /// <summary>
    /// Raised by the field editors when their data changes.
    /// </summary>
    public class DataStateChangedEventArgs : EventArgs
    {
        public bool IsDirty { get; set; }
    }
}
