/*
 * Code-behind for the map window info control; it only loads its XAML and adds no handlers.
 */
using System.Windows;
using System.Windows.Controls;
using Galrono;



namespace ContextMenus
{
    /// <summary>
    /// Interaction logic for MIWindowInfoView.xaml
    /// </summary>
    public partial class MIWindowInfoView : UserControl
    {
        public MIWindowInfoView()
        {
            InitializeComponent();
        }
    }
}
