/*
 * Code-behind for a WPF user control with no behavior in code; its content and bindings come from
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LASManager.Views.Template
{
    /// <summary>
    /// Interaction logic for DrillholeProjectTableView.xaml
    /// </summary>
    public partial class DrillholeProjectTableView : UserControl
    {
        public DrillholeProjectTableView()
        {
            // Builds the XAML-declared element tree for this control.
            InitializeComponent();
        }


    }
}
