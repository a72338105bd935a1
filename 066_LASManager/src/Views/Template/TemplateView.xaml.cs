using System;
using System.Windows;
using System.Windows.Controls;

using Galrono.WPF.Windows;
using Galrono.Core.MIController;


namespace LASManager.Views.Template
{
    /// <summary>
    /// Interaction logic for TemplateView.xaml
    /// </summary>
    public partial class TemplateView : BaseWindow
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TemplateView()
        {
            // Loads the markup; DataTemplates, ActiveItem and the other named controls are null
            // before this.
            InitializeComponent();
            // Assigned before ConnectMapInfo so the connection exists when it runs.
            _mapInfo = new GalronoConnection(true);    // Initialise the IPC MapInfo connection.
            ConnectMapInfo();                       // Connect to MapInfo (System use only; without this line derived view Stats will not work).
        }

        #endregion Construction

        #region Event Handlers
        /// <summary>  
        /// Called when the source of the window has been initialized, but the window is not yet shown.  
        /// </summary>  
        /// <param name="e">EventArgs object.</param>  
        protected override void OnSourceInitialized(EventArgs e)
        {
            // Runs once the window handle exists but before first display.
            IconHelper.RemoveIcon(this);                    // Important: removes the icon for tool windows to show.
        }
        #endregion Event Handlers   
        #region Public Methods
        /// <summary>Defines the stats class path for this view.</summary>
        /// <returns>The name of the class for stats markup.</returns>
        public override string GetStatsName()
        {
            // The window is labelled with this text in stats markup, so editing it renames the
            // window there.
            return "LAS Template Manager";
        }

        #endregion Public Methods
    }
}
