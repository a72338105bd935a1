using System.Windows;
using System.Windows.Controls;

namespace ContextMenus
{
    /// <summary>
    /// Interaction logic for ProjectionWindow.xaml
    /// </summary>
    public partial class ProjectionWindow : Window
    {
        /// <summary>
        /// The combo box lists the DataContext items, and the projection grid below binds to the
        /// selected one.
        /// </summary>
        public ProjectionWindow()
        {
            InitializeComponent();
        }
    }
}
