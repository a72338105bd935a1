using System;
using System.Globalization;
using Galrono.Core.Enum;
using Galrono.Core.Geometry;

namespace Galrono.Core.MIController
{
    using WindowType = Galrono.Core.Enum.WindowType;

    /// <summary>
    /// base class for MapInfo windows
    /// </summary>
    public class MIWindow
    {
        /// <summary>
        /// Only the connection and the id are kept. Every property asks MapInfo again on each call,
        /// so values are never cached and always describe the window as it is at that moment.
        /// </summary>
        private MIProConnection _connection;
        private int _WindowId;

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="connection">a connection to MapInfo Professional</param>
        /// <param name="id">the window Id</param>
        public MIWindow(MIProConnection connection, int id)
        {
            _connection = connection;
            _WindowId = id;
        }

        /// <summary>
        /// connection to MapInfo pro
        /// </summary>
        public MIProConnection Connection
        {
            get { return _connection; }
        }

        /// <summary>
        /// window id
        /// </summary>
        public int WindowId
        {
            get { return _WindowId; }
        }

        /// <summary>
        /// window name
        /// </summary>
        public string Name
        {
            get
            {
                return _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_NAME));
            }
        }

        /// <summary>
        /// window hwnd
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                // The window handle comes back as text and is parsed as a 32-bit integer before it
                // is wrapped in an IntPtr.
                return new IntPtr(Convert.ToInt32(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_HWND)), CultureInfo.InvariantCulture));                
            }
        }

        /// <summary>
        /// window state
        /// </summary>
        public WindowState WindowState
        {
            get
            {
                return (WindowState)Convert.ToInt32(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, 
                    "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_WINSTATE)), CultureInfo.InvariantCulture);
            }
            set
            {
                string strWindowState;
                // Only Max and Min are mapped explicitly; every other WindowState value is sent as
                // Restore.
                if (value == WindowState.Max)
                    strWindowState = "Max";
                else if (value == WindowState.Min)
                    strWindowState = "Min";
                else
                    strWindowState = "Restore";

                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                    "Set Window {0} {1}", _WindowId, strWindowState));
            }
        }

        /// <summary>
        /// command to create the window
        /// </summary>
        public string Definition
        {
            get
            {
                return _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_COMMAND));
            }
        }

        /// <summary>
        /// window type
        /// </summary>
        public WindowType WindowType
        {
            get
            {
                return (WindowType)System.Convert.ToInt32(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_TYPE)), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// table name the window is attached to
        /// </summary>
        public string WindowTableName
        {
            get
            {
                return _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_TABLE));
            }
        }

        /// <summary>
        /// true if window is valid
        /// </summary>
        public bool IsValid
        {
            get
            {
                // A window is valid while its id still appears in the connection's current window
                // list. After the window closes, this object still exists but this returns false.
                foreach (MIWindow window in _connection.Windows)
                {
                    if (window.WindowId == _WindowId)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Get/set the size of a layout window using paper units
        /// </summary>
        public ISize2D Size
        {
            get 
            { 
                // Passing inch means the session's current paper units are left alone, so the
                // numbers come back in whatever unit MapInfo is using at the moment, not
                // necessarily inches.
                return GetSizeInUnits(PaperUnit.PAPER_UNIT_INCH); 
            }
            set
            {
                SetSizeInUnits(value, PaperUnit.PAPER_UNIT_INCH);
            }
        }
	
        /// <summary>
        /// return the size of the window in the given units
        /// </summary>
        /// <param name="units">the paper units to get/set the size</param>
        /// <returns>size of the window in the given units</returns>
        /// <remarks>
        /// for normal windows, only the default paper unit ( inch ) is valid
        /// for layout windows, only cm, mm, picas and points are valid
        /// if default PaperUnit.PAPER_UNIT_INCH is passed as default argument value,
        /// the parameter is ignored and default is used
        /// </remarks>
        public ISize2D GetSizeInUnits(PaperUnit units)
        {
            // oldUnits is only read and restored when a unit other than inch is asked for. Inch
            // means the session setting is left untouched.
            PaperUnit oldUnits = PaperUnit.PAPER_UNIT_INCH;
            if( units != PaperUnit.PAPER_UNIT_INCH )
            {
                oldUnits = _connection.PaperUnits;
                // Paper units are a session-wide setting. They are switched only for the two reads
                // below and put back afterwards, so other callers keep their own setting.
                _connection.PaperUnits = units;
            }

            double x = Convert.ToDouble(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, 
                "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_WIDTH)), CultureInfo.InvariantCulture);
            double y = Convert.ToDouble(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, 
                "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_HEIGHT)), CultureInfo.InvariantCulture);

            if( units != PaperUnit.PAPER_UNIT_INCH )
            {
                // This restores the caller's paper units. If a read above throws, this line is not
                // reached.
                _connection.PaperUnits = oldUnits;
            }

            return new DSize(x, y);
        }
		
        /// <summary>
        /// sets the size of the window in the given units
        /// </summary>
        /// <param name="size">size to set</param>
        /// <param name="units">the paper units to get/set the size</param>
        /// <returns>true if successfull</returns>
        /// <remarks>
        /// for normal windows, only the default paper unit ( inch ) is valid
        /// for layout windows, only cm, mm, picas and points are valid
        /// if default PaperUnit.PAPER_UNIT_INCH is passed as default argument value,
        /// the parameter is ignored and the method will set the size using mapinfo's 
        /// current paper unit setting
        /// </remarks>
        public bool SetSizeInUnits(ISize2D size, PaperUnit units)
        {
            // Inch sends the size with no Units clause, so MapInfo reads the numbers in its
            // current paper units.
            if (units != PaperUnit.PAPER_UNIT_INCH)
            {
                // Placeholder {3} is used twice, so width and height always share one unit. For
                // example, a size of 10 by 5 produces "Width 10 Units ... Height 5 Units ..." with
                // the same unit name both times.
                return _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, 
                    "Set Window {0} Width {1} Units \"{3}\" Height {2} Units \"{3}\"",
                    _WindowId, size.Width, size.Height, GalronoUtilities.PaperUnitToString(units)));                
            }
            else
            {
                return _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, 
                    "Set Window {0} Width {1} Height {2}",
                    _WindowId, size.Width, size.Height));
            }
        }

        /// <summary>
        /// clones the window and returns a new MIWindow object
        /// </summary>
        /// <returns>new cloned MIWindow</returns>
        public MIWindow Clone()
        {
            // The window's own creation command is replayed. The window it opens becomes the front
            // window, and that is what gets returned. Returns null if the command fails.
            if (_connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                "Run Command WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_COMMAND)))
            {
                return _connection.FrontWindow;
            }

            return null;
        }

        /// <summary>
        /// closes the window
        /// </summary>
        public bool Close()
        {
            return _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, "Close Window {0}", _WindowId));
        }

        /// <summary>
        /// saves the content of the window to a bitmap
        /// </summary>
        /// <param name="dpiScaling">dpi factor when creating the image</param>
        /// <returns>a bitmap</returns>
        public System.Drawing.Bitmap CreateImage(double dpiScaling)
        {
            // GetTempFileName creates an empty file on disk. Save Window then writes the image
            // over it.
            string tempFilename = System.IO.Path.GetTempFileName();
            System.Drawing.Image img = null;
            System.Drawing.Bitmap image = null;

            // The current export border colour is read before the border is switched off, so it
            // can be written back unchanged afterwards.
            string bg = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_EXPORT_BORDER_COLOR)).ToUpperInvariant();
            _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                    "Set Window {0} Export Border Off", _WindowId));

            // The resolution is 96 dpi times the scaling factor, truncated to an integer. For
            // example, 1.5 gives 144 and 1.3 gives 124 (124.8 truncated).
            string cmd = String.Format(CultureInfo.InvariantCulture, 
                "Save Window {0} As \"{1}\" Type \"PNG\" Resolution {2}",
                _WindowId, tempFilename, (int)(dpiScaling * 96));

            bool ok = _connection.DoRaw(cmd);

            // The border is put back whether or not the save succeeded, and before the file is
            // read.
            _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                    "Set Window {0} Export Border {1}", _WindowId, bg));

            if (ok)
            {
                img = System.Drawing.Image.FromFile(tempFilename);
                // Image.FromFile keeps the file open until the image is disposed. Copying it into
                // a new Bitmap and disposing the original lets the temp file be deleted below.
                image = new System.Drawing.Bitmap(img);

                img.Dispose();
                img = null;
            }

            // The temp file is deleted on both success and failure. When the save failed, the
            // method returns null.
            System.IO.File.Delete(tempFilename);

            return image;
        }

        public System.Drawing.Image CreateImage(string format, double dpiScaling)
        {
            string tempFilename = System.IO.Path.GetTempFileName();
            System.Drawing.Image img = null;
            System.Drawing.Image image = null;

            // Get the current value of the border
            string bg = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_EXPORT_BORDER_COLOR)).ToUpperInvariant();
            _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                    "Set Window {0} Export Border Off", _WindowId));

            string cmd = String.Format(CultureInfo.InvariantCulture,
                "Save Window {0} As \"{1}\" Type \"{2}\" Resolution {3}",
                _WindowId, tempFilename, format, (int)(dpiScaling * 96));

            bool ok = _connection.DoRaw(cmd);
  
            // Set the border back
            _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                     "Set Window {0} Export Border {1}", _WindowId, bg));

            if (ok)
            {
                img = System.Drawing.Image.FromFile(tempFilename);
                // The image from FromFile is copied into a new Bitmap and disposed, so the temp
                // file can be deleted below.
                image = new System.Drawing.Bitmap(img);

                img.Dispose();
                img = null;
            }

            System.IO.File.Delete(tempFilename);

            return image;
        }

        public System.Drawing.Image CreateImage(string format)
        {
            string tempFilename = System.IO.Path.GetTempFileName();
            System.Drawing.Image img = null;
            System.Drawing.Image image = null;

            // Get the current value of the border
            string bg = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_EXPORT_BORDER_COLOR)).ToUpperInvariant();
            _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                    "Set Window {0} Export Border Off", _WindowId));

            // There is no Resolution clause here, so MapInfo uses its own default resolution.
            string cmd = String.Format(CultureInfo.InvariantCulture,
                "Save Window {0} As \"{1}\" Type \"{2}\"",
                _WindowId, tempFilename, format);

            bool ok = _connection.DoRaw(cmd);

            // Set the border back
            _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                     "Set Window {0} Export Border {1}", _WindowId, bg));

            if (ok)
            {
                img = System.Drawing.Image.FromFile(tempFilename);
                image = new System.Drawing.Bitmap(img);

                img.Dispose();
                img = null;
            }

            System.IO.File.Delete(tempFilename);

            return image;
        }

        /// <summary>
        /// saves the content of the window to a bitmap
        /// </summary>
        /// <returns>a bitmap</returns>
        public System.Drawing.Bitmap CreateImage()
        {
            // The parameterless overload always switches the export border off while saving.
            return CreateImage(true);
        }

        /// <summary>
        /// saves the content of the window to a bitmap
        /// </summary>
        /// <param name="changeBorderState">true to switch the export border off while saving</param>
        /// <returns>a bitmap</returns>
        public System.Drawing.Bitmap CreateImage(bool changeBorderState)
        {
            string tempFilename = System.IO.Path.GetTempFileName();
            System.Drawing.Image img = null;
            System.Drawing.Bitmap image = null;
            // bg is only filled when changeBorderState is true, and it is only written back in
            // that same case.
            string bg = String.Empty;

            if (changeBorderState)
            {
                // Get the current value of the border
                bg = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "WindowInfo({0}, {1})", _WindowId, (int)WINDOW_INFO.WIN_INFO_EXPORT_BORDER_COLOR)).ToUpperInvariant();
                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                    "Set Window {0} Export Border Off", _WindowId));
            }

            string cmd = String.Format(CultureInfo.InvariantCulture,
                "Save Window {0} As \"{1}\" Type \"PNG\"",
                _WindowId, tempFilename);

            bool ok = _connection.DoRaw(cmd);

            // This uses the same flag as above, so the border is restored only if it was changed.
            if (changeBorderState)
            {
                // Set the border back
                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                    "Set Window {0} Export Border {1}", _WindowId, bg));
            }

            if (ok)
            {
                img = System.Drawing.Image.FromFile(tempFilename);
                image = new System.Drawing.Bitmap(img);

                img.Dispose();
                img = null;
            }

            System.IO.File.Delete(tempFilename);

            return image;
        }
	}
}
