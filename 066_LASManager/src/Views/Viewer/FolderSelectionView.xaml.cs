/*
 * Code-behind for a WPF user control that only loads its XAML, where all layout and bindings live.
 */
using System.Windows;
using System.Windows.Controls;

namespace LASManager.Views.Viewer
{
    /// <summary>
    /// Interaction logic for FolderSelectionView.xaml
    /// </summary>
    public partial class FolderSelectionView : UserControl
    {
        public FolderSelectionView()
        {
            // Builds the element tree from the paired XAML markup.
            InitializeComponent();
        }


    }
}
