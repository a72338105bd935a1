/*
 * Code-behind for the table info control. Its two buttons open the bound table's folder in
 * Explorer or its file in Notepad. Each acts only when the DataContext is an MITableInfo and the
 * target exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Galrono;
using System.IO;

namespace ContextMenus
{
    /// <summary>
    /// Interaction logic for MITableInfoView.xaml
    /// </summary>
    public partial class MITableInfoView : UserControl
    {
        public MITableInfoView()
        {
            InitializeComponent();
        }

        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            MITableInfo ti = this.DataContext as MITableInfo;
            if (ti != null)
            {
                // Reading Path and FileInformation here runs their lazy lookups; Explorer starts
                // only when the folder exists.
                if (!String.IsNullOrEmpty(ti.Path) && ti.FileInformation != null && !String.IsNullOrEmpty(ti.FileInformation.DirectoryName) && Directory.Exists(ti.FileInformation.DirectoryName))
                {
                    // Quotes the folder so a path with spaces reaches Explorer as one argument.
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + ti.FileInformation.DirectoryName + "\"");
                }
            }
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            MITableInfo ti = this.DataContext as MITableInfo;
            if (ti != null)
            {
                if (!String.IsNullOrEmpty(ti.Path) && File.Exists(ti.Path))
                {
                    System.Diagnostics.Process.Start("notepad.exe", "\"" + ti.Path + "\"");
                }
            }
        }
    }
}
