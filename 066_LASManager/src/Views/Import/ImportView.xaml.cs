using System;
using System.Windows;
using System.Windows.Controls;

using Galrono.WPF.Windows;
using Galrono.Core.MIController;

namespace LASManager.Views.Import
{
    /// <summary>
    /// Interaction logic for ImportView.xaml
    /// </summary>
    public partial class ImportView : BaseWindow
    {
        #region Construction
        /// <summary>
        /// Default constructor for designer.
        /// </summary>
        public ImportView()
        {
            // Must run first, because named elements such as Progress and OK are null until the
            // markup is loaded.
            InitializeComponent();
            // Assigned before ConnectMapInfo so the connection exists when that call runs.
            _mapInfo = new GalronoConnection(true);    // Initialise the IPC MapInfo connection.
            ConnectMapInfo();                       // Connect to MapInfo (System use only; without this line derived view Stats will not work).
        }

        #endregion Construction

        #region Public Methods
        /// <summary>  
        /// Called when the source of the window has been initialized, but the window is not yet shown.  
        /// </summary>  
        /// <param name="e">EventArgs object.</param>  
        protected override void OnSourceInitialized(EventArgs e)
        {
            IconHelper.RemoveIcon(this);                    // Important: removes the icon for tool windows to show.
        }

        /// <summary>Defines the stats class path for this view.</summary>
        /// <returns>The name of the class for stats markup.</returns>
        public override string GetStatsName()
        {
            // The window is labelled with this text in stats markup, so editing it renames the
            // window there.
            return "Import LAS Files";
        }
        #endregion Public Methods
    }
}
