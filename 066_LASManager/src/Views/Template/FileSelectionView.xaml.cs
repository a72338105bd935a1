/*
 * Code-behind for a WPF user control that adds no code logic; its XAML defines what it shows.
 */
using System.Windows;
using System.Windows.Controls;

namespace LASManager.Views.Template
{
    /// <summary>
    /// Interaction logic for FileSelectionView.xaml
    /// </summary>
    public partial class FileSelectionView : UserControl
    {
        public FileSelectionView()
        {
            // Loads the paired XAML and creates its elements.
            InitializeComponent();
        }


    }
}
