using System.Windows;
using System.Windows.Controls;

namespace ContextMenus
{
    /// <summary>
    /// Interaction logic for FilePathWindow.xaml
    /// </summary>
    /// 

    public partial class FilePathWindow : Window
    {


        /// <summary>
        /// The list shows whatever DataContext holds through the ListBox's ItemsSource binding.
        /// </summary>
        public FilePathWindow()
        {
            InitializeComponent();
        }
    }
}
