/*
 * Code-behind for the table projection control; it only loads its XAML and adds no handlers.
 */
using System.Windows;
using System.Windows.Controls;
using Galrono;

namespace ContextMenus
{
    /// <summary>
    /// Interaction logic for TableProjectionView.xaml
    /// </summary>
    /// 

    public partial class TableProjectionView : UserControl
    {
        public TableProjectionView()
        {
            InitializeComponent();
        }
    }
}
