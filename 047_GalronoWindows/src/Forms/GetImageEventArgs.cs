using System;
using System.Drawing;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// Asks a handler for the picture drawn beside a list item.
    /// </summary>
    public class GetImageEventArgs : EventArgs
    {
        public GetImageEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; private set; }

        public Bitmap Image { get; set; }
    }
}
