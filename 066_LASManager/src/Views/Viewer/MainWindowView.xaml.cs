#region Imports

using System.Windows;
using Galrono.Core.MIController;
using Galrono.WPF.Windows;

#endregion

namespace LASManager.Views.Viewer
{
    
    /// <summary>
    /// Main window view.
    /// </summary>
    public partial class MainWindowView
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowView" /> class.
        /// </summary>
        public MainWindowView()
        {
            InitializeComponent();
            // The view opens its own connection to the mapping application, separate from the one
            // registered in the bootstrapper container.
            _mapInfo = new GalronoConnection(true);
            ConnectMapInfo();
        }
        #endregion

        #region Events
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            // Removes the window icon; it runs once the window handle exists, which is why it sits
            // here and not in the constructor.
            IconHelper.RemoveIcon(this);
        }
        #endregion
    }
}
