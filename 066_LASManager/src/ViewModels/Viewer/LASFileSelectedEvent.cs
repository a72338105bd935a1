/*
 * Message carrying the reader for the newly selected file, or null.
 */
using Galrono.IO.LasReader;

namespace LASManager.ViewModels.Viewer
{
    public class LASFileSelectedEvent
    {
        public ILasReader Reader { get; set; }
    }
}
