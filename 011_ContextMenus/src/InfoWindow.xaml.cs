using System.Windows;
using System.Windows.Controls;
using Galrono;





namespace ContextMenus
{
    /// <summary>
    /// Interaction logic for InfoWindow.xaml
    /// </summary>
    public partial class InfoWindow : Window
    {
        //want to avoid different info windows for vector vs. raster
        public bool IsMap = false;
        /// <summary>
        /// The last view passed to infoviewLoaded. While it is null, selection changes leave
        /// visibility alone.
        /// </summary>
        UserControl uc = null;

        public InfoWindow()
        {
            InitializeComponent();

        }

        /// <summary>
        /// With IsMap set, tab 0 holds the window entry. The tracked control is hidden on that tab
        /// and shown on every other tab.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (uc != null)
            {
                if (IsMap && tabControl.SelectedIndex == 0)
                {
                    uc.Visibility = Visibility.Hidden;
                }
                else
                {
                    uc.Visibility = Visibility.Visible;
                }
            }
            //list scroll seems to fuck up when you first go into the window
            scrollviewer1.ScrollToBottom();
        }

        private void infoviewLoaded(object sender, RoutedEventArgs e)
        {
            uc = sender as UserControl;
            if (IsMap && tabControl.SelectedIndex == 0)
            {
                uc.Visibility = Visibility.Hidden;
            }
        }
    }
}
