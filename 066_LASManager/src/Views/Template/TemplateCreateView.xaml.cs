using System;
using System.Windows;
using System.Windows.Controls;

using Galrono.WPF.Windows;
using Galrono.Core.MIController;


namespace LASManager.Views.Template
{
    /// <summary>
    /// Interaction logic for TemplateCreateView.xaml
    /// </summary>
    public partial class TemplateCreateView : BaseWindow
    {
        #region Construction
        /// <summary>
        /// Default constructor for designer.
        /// </summary>
        public TemplateCreateView()
        {
            // Loads the markup; TemplateName, New and Append are null before this.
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
            // Runs once the window handle exists but before first display, so the icon is removed
            // before the window appears.
            IconHelper.RemoveIcon(this);                    // Important: removes the icon for tool windows to show.
        }
        #endregion Event Handlers

    }
}
