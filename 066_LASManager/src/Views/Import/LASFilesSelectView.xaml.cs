/*
 * Code-behind for a WPF user control with no logic of its own; everything it shows is declared in
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LASManager.Views.Import
{
    /// <summary>
    /// Interaction logic for LASFilesSelectView.xaml
    /// </summary>
    public partial class LASFilesSelectView : UserControl
    {
        public LASFilesSelectView()
        {
            // Builds the element tree from the paired XAML markup.
            InitializeComponent();
        }
    }
}
