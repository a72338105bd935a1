/*
 * Points the application's startup window at WindowSearch.xaml.
 */
using System;
using System.Windows;
using Galrono.Windows.Forms;

namespace CommandSearch
{
    public partial class App : Application
    {
        public void InitializeComponent()
        {
            #pragma warning disable 1591, 1634
            this.StartupUri = new System.Uri("WindowSearch.xaml", System.UriKind.Relative);
            #pragma warning restore 1591, 1634
        }
    }
}
