/*
 * Binds the control to a DrillholeProject built from a stored GalronoConnection. MapInfo must be
 * called before UseDropDown, Refresh or the property.
 */
using System.Windows;
using System.Windows.Controls;

using Galrono.Core.MIController;
using Galrono.IO.LASImport;

namespace LASToolkit.Views {
    /// <summary>
    /// Interaction logic for DrillholeProjectSelect.xaml
    /// </summary>
    public partial class DrillholeProjectSelect: UserControl {
        private GalronoConnection _mapInfo;
        private DrillholeProject _drillholeProject;

        /// <summary>
        /// Assigning here does not change DataContext, so bindings keep the last object created by
        /// MapInfo.
        /// </summary>
        public DrillholeProject DrillholeProject {
            get { return _drillholeProject; }
            set { _drillholeProject = value; }
        }

        public DrillholeProjectSelect() {
            InitializeComponent();
        }

        public void Refresh() {
            // A fresh project is built from the same connection, discarding any state on the old
            // one, such as UseExistingTable.
            MapInfo(_mapInfo);
        }

        public void UseDropDown(bool enable) {
            // Throws if MapInfo has not yet created the project.
            _drillholeProject.UseExistingTable = enable;
        }

        public void MapInfo(GalronoConnection connection) {
            _mapInfo = connection;

            _drillholeProject = new DrillholeProject(connection);

            this.DataContext = _drillholeProject;
        }
    }
}
