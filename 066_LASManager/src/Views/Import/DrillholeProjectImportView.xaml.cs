/*
 * Code-behind for a WPF user control that adds no logic of its own, so its layout and bindings
 * live in the paired XAML.
 */
using Galrono.Drillholes.Desurvey;
using System.Windows;
using System.Windows.Controls;

namespace LASManager.Views.Import
{
    /// <summary>
    /// Interaction logic for DrillholeProjectImportView.xaml
    /// </summary>
    public partial class DrillholeProjectImportView : UserControl
    {
        public DrillholeProjectImportView()
        {
            // Loads the XAML markup and builds the control's element tree.
            InitializeComponent();
        }
    }
}
