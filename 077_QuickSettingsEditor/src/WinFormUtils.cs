/*
 * Helpers that let WPF visuals own WinForms dialogs, and that drive style pickers through
 * MIConnection.Instance. GetIWin32Window wraps a visual's HwndSource handle as an IWin32Window,
 * which SelectDirectory and the style popups use as the dialog owner. The four style popups share
 * one sequence. Each reads the current style, applies the given one if any, and runs two menu
 * commands with the parent handle set as application window in between. It then reads the
 * resulting style and restores the one read first. PopupCoordSysDialog returns a projection, or
 * the passed value when none is obtained.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Forms;
using System.Windows.Interop;
using Galrono;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace QuickSettingsEditor
{
    public class WinFormUtils
    {
        /// <summary>
        /// Wraps only a raw handle, so WinForms ShowDialog can accept a WPF window as its owner.
        /// </summary>
        private class OldWindow : IWin32Window
        {
            readonly IntPtr _handle;
            public OldWindow(IntPtr handle)
            {
                _handle = handle;
            }

            #region IWin32Window Members

            IntPtr IWin32Window.Handle { get { return _handle; } }

            #endregion
        }

        public static IWin32Window GetIWin32Window(Visual visual)
        {
            // The visual must already be shown in a window backed by an HwndSource; otherwise
            // source is null here.
            var source = PresentationSource.FromVisual(visual) as HwndSource;
            return new OldWindow(source.Handle);
        }

        public static String SelectDirectory (Visual parent, string title, String directory)
		{
			var dialog = new FolderBrowserDialog ();
			// A directory that does not exist opens the dialog with no preselection. An existing
			// one gets a trailing backslash, so C:\Data becomes C:\Data\.
			directory = Directory.Exists (directory) ? directory : "";
			if (!String.IsNullOrEmpty(directory) && directory[directory.Length-1] != '\\')
				directory = directory + "\\";

			dialog.Description = title;
			dialog.ShowNewFolderButton = true;
			dialog.SelectedPath = directory;
			dialog.RootFolder = Environment.SpecialFolder.MyComputer;

			if (dialog.ShowDialog (GetIWin32Window (parent)) == DialogResult.OK) {
				directory = dialog.SelectedPath;
				return directory;
			}
			// Null means the dialog was not closed with OK.
			return null;
		}

        public static String PopupFontDialog(Visual parent, String strFont)
        {
            MIConnection mi = MIConnection.Instance;
            string result;

            // Saved before any change so that the current font can be restored at the end.
            string before = mi.EvalRaw("CurrentFont()");

            // A null or empty string leaves the current font as the dialog's starting point.
            if (strFont != null && strFont.Length > 0)
            {
                result = String.Format("Set Style {0}", strFont);
                mi.DoRaw(result);
            }

            mi.RunMenuCommand(Galrono.MenuCommand.Options_TextStyle);

            mi.SetMapInfoFront();
			// The parent's handle is set for the dialog command only and reset to 0 right after
			// it.
			result = String.Format("Set Application Window {0}", GetIWin32Window(parent).Handle);
            mi.DoRaw(result);

			mi.RunMenuCommand(Galrono.MenuCommand.SClass_FontStyle);

            mi.DoRaw("Set Application Window 0");
            string current = mi.EvalRaw("CurrentFont()");

            // Restores the saved font, so the picked value is returned without staying current.
            result = String.Format("Set Style {0}", before);
            mi.DoRaw(result);

            return current;
        }

        /// <summary>
        /// Same sequence as PopupFontDialog, using the current pen and the line style command.
        /// </summary>
        public static String PopupPenDialog(Visual parent, String strPen)
        {
            MIConnection mi = MIConnection.Instance;
            string result;

            string before = mi.EvalRaw("CurrentPen()");

            if (strPen != null && strPen.Length > 0)
            {
                result = String.Format("Set Style {0}", strPen);
                mi.DoRaw(result);
            }

            mi.RunMenuCommand(Galrono.MenuCommand.Options_TextStyle);

            mi.SetMapInfoFront();
			result = String.Format("Set Application Window {0}", GetIWin32Window(parent).Handle);
            mi.DoRaw(result);

			mi.RunMenuCommand(Galrono.MenuCommand.SClass_LineStyle);

			mi.DoRaw("Set Application Window 0");
            string current = mi.EvalRaw("CurrentPen()");

            result = String.Format("Set Style {0}", before);
            mi.DoRaw(result);

            return current;
        }

        /// <summary>
        /// Same sequence as PopupFontDialog, using the current symbol and the point style command.
        /// </summary>
        public static String PopupSymbolDialog(Visual parent, String strSymbol)
        {
            MIConnection mi = MIConnection.Instance;
            string result;

            string before = mi.EvalRaw("CurrentSymbol()");

            if (strSymbol != null && strSymbol.Length > 0)
            {
                result = String.Format("Set Style {0}", strSymbol);
                mi.DoRaw(result);
            }

            mi.RunMenuCommand(Galrono.MenuCommand.Options_TextStyle);

            mi.SetMapInfoFront();
			result = String.Format("Set Application Window {0}", GetIWin32Window(parent).Handle);
            mi.DoRaw(result);
			
			mi.RunMenuCommand(Galrono.MenuCommand.SClass_PointStyle);

            mi.DoRaw("Set Application Window 0");
            string current = mi.EvalRaw("CurrentSymbol()");

            result = String.Format("Set Style {0}", before);
            mi.DoRaw(result);

            return current;
        }

        /// <summary>
        /// Same sequence as PopupFontDialog, using the current brush and the area style command.
        /// </summary>
        public static String PopupBrushDialog(Visual parent, String strBrush)
        {
            MIConnection mi = MIConnection.Instance;
            string result;

            string before = mi.EvalRaw("CurrentBrush()");

            if (strBrush != null && strBrush.Length > 0)
            {
                result = String.Format("Set Style {0}", strBrush);
                mi.DoRaw(result);
            }

            mi.RunMenuCommand(Galrono.MenuCommand.Options_TextStyle);

            mi.SetMapInfoFront();
			result = String.Format("Set Application Window {0}", GetIWin32Window(parent).Handle);
            mi.DoRaw(result);

			mi.RunMenuCommand(Galrono.MenuCommand.SClass_AreaStyle);

			mi.DoRaw("Set Application Window 0");
            string current = mi.EvalRaw("CurrentBrush()");

            result = String.Format("Set Style {0}", before);
            mi.DoRaw(result);

            return current;
        }

        public static String PopupCoordSysDialog(Visual parent, String strCoordSys)
        {
            MIConnection mi = MIConnection.Instance;
            string coordSys;
            string strParams;
			// strCoordSys is not passed on. When GetProjection returns false, it is returned
			// unchanged, and strParams is discarded in both cases.
			if (mi.GetProjection(out coordSys, out strParams))
				return coordSys;
			else
				return strCoordSys;

        }
    }

}
