/*
 * Code-behind for a window that initializes its XAML-defined components, opens web hyperlinks
 * outside the application through Process.Start, and closes itself when its close button is
 * clicked.
 */
using CheckForUpdates.FeedSettings;
using CheckForUpdates.ViewModel;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CheckForUpdates
{
    /// <summary>
    /// Interaction logic for DisplayUpdates.xaml
    /// </summary>
    public partial class DisplayUpdates : Window
    {
        public DisplayUpdates()
        {
            this.InitializeComponent();
        }

        private void DisplayUpdates_Activated(object sender, EventArgs e)
        {
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Uri uri = e.Uri;
            // Only absolute http or https links go to Process.Start; null, relative or
            // other-scheme URIs such as file links are silently ignored.
            if (uri != null && uri.IsAbsoluteUri &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(uri.ToString());
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
