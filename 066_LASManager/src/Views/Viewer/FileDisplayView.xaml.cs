/*
 * Makes every column of the Ascii data grid share the grid's width equally once the grid loads,
 * while still letting users resize them.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace LASManager.Views.Viewer
{
    /// <summary>
    /// Interaction logic for FileDisplayView.xaml
    /// </summary>
    public partial class FileDisplayView : UserControl
    {
        public FileDisplayView()
        {
            InitializeComponent();
            Ascii.Loaded += new RoutedEventHandler(SetMinWidths);
        }

        public void SetMinWidths(object source, EventArgs e)
        {
            foreach (DataGridColumn column in this.Ascii.Columns)
            {
                // Equal 1.0 star weights split the width evenly, so three columns get a third
                // each.
                column.Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);
                column.CanUserResize = true;
            }
            this.Ascii.UpdateLayout();
        }
    }
}
