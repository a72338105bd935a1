using System;
using System.Windows.Forms;

namespace Graphing
{
    /// <summary>Shows the wait cursor from construction until disposed (or the next message loop pass).</summary>
    public class WaitCursor : IDisposable
    {
        private readonly Cursor _previous;

        public WaitCursor()
        {
            _previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _previous;
        }
    }
}
