/*
 * Holds a single record view and dock controller in static fields shared by every call, so
 * repeated show requests reuse them. The show path creates the view on first use, or tells an
 * existing one it was reloaded. It then creates the controller if absent and hands it the window
 * handle, the view and the reload flag. Closing shuts the dock, disposes the view and nulls both
 * fields, so the next show starts from scratch.
 */
using System.Windows.Controls;
using SingleRecordEntryDock.Models;
using SingleRecordEntryDock.Views;
using System.Windows;
using System.Windows.Interop;
using Galrono.WPF.Windows;
using Galrono.Core.Enum;

namespace SingleRecordEntryDock
{
    public class Program
    {
        #region Dock
        static public DockController _dockController = null;
        #endregion
        #region RecordView

        public static RecordView _recordView = null;

        #endregion

        /// <summary>
        /// Closes the dock before disposing the view it hosts; both fields are cleared
        /// afterwards.
        /// </summary>
        public static void CloseRecordViewer()
        {
            if (_dockController != null)
                _dockController.Close();

            if (_recordView != null)
                _recordView.Dispose();

            _dockController = null;
            _recordView = null;
        }
        public static void ShowRecordViewer() 
        {
            _recordView = new RecordView();
        }
        public static void ShowRecordViewer(int hMainWnd, bool isRibbonUI)
        {
            bool isReloaded = false;
            if (_recordView == null)
            {
                _recordView = new RecordView();
            }
            else 
            {
                // An existing view is reused rather than recreated, and the flag tells the dock
                // controller this window is being shown again.
                _recordView.WindowReloaded();
                isReloaded = true;
            }
            
            if (_dockController == null)
            {
                _dockController = new DockController();
            }
            _dockController.ShowDockWindow(hMainWnd, _recordView, isRibbonUI,isReloaded);
        }
  
    }
}
