/*
 * Code-behind for a WPF user control that only loads its XAML, which holds all layout and
 * bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace LASManager.Views.Import
{
    /// <summary>
    /// Interaction logic for LASTemplateSelectView.xaml
    /// </summary>
    public partial class LASTemplateSelectView : UserControl
    {
        public LASTemplateSelectView()
        {
            // Creates the elements declared in XAML for this control.
            InitializeComponent();
        }
    }
}
