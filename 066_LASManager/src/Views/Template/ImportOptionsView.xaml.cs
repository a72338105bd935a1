using System.Windows;
using System.Windows.Controls;

using Galrono.WPF.Windows;
using Galrono.Core.MIController;


namespace LASManager.Views.Template
{
    /// <summary>
    /// Interaction logic for ImportOptionsView.xaml
    /// </summary>
    public partial class ImportOptionsView : BaseWindow
    {
        #region Construction
        /// <summary>
        /// Default constructor for designer.
        /// </summary>
        public ImportOptionsView()
        {
            // Loads the markup; the alias boxes and option controls are null before this.
            InitializeComponent();
            // Assigned before ConnectMapInfo so the connection exists when it runs.
            _mapInfo = new GalronoConnection(true);    // Initialise the IPC MapInfo connection.
            ConnectMapInfo();                       // Connect to MapInfo (System use only; without this line derived view Stats will not work).
        }
        #endregion Construction
    }
}
