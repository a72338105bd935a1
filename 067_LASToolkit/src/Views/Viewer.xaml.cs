/*
 * Lists the .las files of a chosen folder and reads the selected one into a grid, with a leading
 * row-number column. The constructor wires the window events. Picking a folder calls LoadFiles,
 * and its first-item selection raises Files_SelectionChanged, which reads the file and binds the
 * reader as the display's DataContext. SelectedDirPath, backed by the FolderPath text box, is the
 * shared state: the selection and Open handlers build file paths from it, and the closing handler
 * stores it in user settings.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using LASToolkit.Properties;
using LASToolkit.Utilities;
using Galrono.Core.MIController;
using FileInfo = LASToolkit.Utilities.FileInfo;
using System.ComponentModel;
using Galrono.IO.LasReader;
using System.Windows;
using Galrono.WPF.Windows;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using System.IO;

namespace LASToolkit.Views
{
    public partial class Viewer
    {
        /// <summary>
        /// Serves both as the "*.las" search pattern in LoadFiles and as the extension passed to
        /// PathBuilder.create when a full path is rebuilt.
        /// </summary>
        private const string LAS_EXT = ".las";
        private const string LAS_EXE = @"\LASToolkit.exe";
        public Viewer()
        {
            InitializeComponent();

            #region Start MapInfo (does not show MapInfo window.)

            _mapInfo = new GalronoConnection(true);
            ConnectMapInfo();

            #endregion

            Closing += BaseWindow_Closing;
            Files.SelectionChanged += Files_SelectionChanged;
            Open.Click += Open_Click;
            Ascii.AutoGeneratingColumn += Ascii_AutoGeneratingColumn;
        }

        // Remove the header (column name) of identity column.
        private void Ascii_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The match must equal the column name added by AddColumnRowId, so the row-number
            // column is shown with a blank header.
            if (e.Column.Header.ToString() == "Id")
            {
                e.Column.Header = string.Empty;
            }
        }

        private string SelectedDirPath
        {
            get { return FolderPath.Text; }
            set { FolderPath.Text = value; }
        }

        /// <summary>
        /// load all las files in selected directory.
        /// </summary>
        /// <param name="dirPath"></param>
        public void LoadFiles(string dirPath)
        {
            try
            {
                SelectedDirPath = dirPath;
                // Open_Click later casts each item to FileInfo, so this list's items are expected
                // to be that type.
                var lasFiles = FileUtility.GetFiles(dirPath, "*" + LAS_EXT);
                Files.ItemsSource = lasFiles;
                if (lasFiles.Count > 0)
                {
                    // Selecting the first item raises SelectionChanged, so the first file is read
                    // at once without a click.
                    Files.SelectedItem = lasFiles[0];
                }
                // The resource string receives the file count as its only format argument.
                FolderHeader.Header = string.Format(Properties.Resources.LAS_FILES_COUNT, lasFiles.Count);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        #region UI Elements Events

        /// <summary>
        /// choose directory of las files.
        /// </summary>
        private void FolderPicker_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var folderPicker = new FolderBrowserDialog { SelectedPath = SelectedDirPath };
            DialogResult dr = folderPicker.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                LoadFiles(folderPicker.SelectedPath);
            }
        }

        /// <summary>
        /// automatically load the data of current selected file.
        /// </summary>
        private void Files_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null & e.AddedItems.Count > 0)
            {
                // Here the file name comes from the item's ToString, while Open_Click reads
                // FileInfo.FileName for the same purpose.
                var lasFile = Galrono.PathBuilder.create(SelectedDirPath, e.AddedItems[0].ToString(), LAS_EXT);

                // A file removed after the list was built is skipped with no message.
                if (System.IO.File.Exists(lasFile))
                {
                    var lasReader = new LasReader();
                    try
                    {
                        lasReader.Read(lasFile);
                        AddColumnRowId(lasReader.LasDataset);
                        LasFileDisplay.DataContext = lasReader;
                    }
                    catch (Exception ex)
                    {
                        // Clearing the context keeps the grid from showing the previous file's
                        // data after a failed read.
                        LasFileDisplay.DataContext = null;
                        System.Windows.MessageBox.Show(ex.Message, Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    }
                }
            }
        }

        // Add column and data of identitfy contain the serial number of the row
        private static void AddColumnRowId(DataTable table)
        {
            if (table != null)
            {
                // The column is added after the rows exist, so those rows hold no value until the
                // loop below fills them.
                table.Columns.Add("Id", typeof(int));
                table.Columns["Id"].AutoIncrementSeed = 1;
                table.Columns["Id"].AutoIncrement = true;
                // Moving the column to position 0 is why the loop writes index 0; with three rows
                // they get 1, 2 and 3.
                table.Columns["Id"].SetOrdinal(0);
                for (var index = 0; index < table.Rows.Count; index++)
                {
                    table.Rows[index][0] = index + 1;
                }

                // Marks the filled numbers as unchanged rather than as pending edits.
                table.AcceptChanges();
            }
        }

        private void Open_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Files.SelectedItem != null)
            {
                // The cast relies on the list holding the FileInfo items set by LoadFiles.
                var fileInfo = (FileInfo)Files.SelectedItem;
                var lasFile = Galrono.PathBuilder.create(SelectedDirPath, fileInfo.FileName, LAS_EXT);
                try
                {
                    FileUtility.OpenFile(lasFile);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
        }

        #endregion

        private void CloseWindow_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        //Save user modified settings to user config file.
        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // The folder is copied into the settings before SaveGalronoSettings writes them,
                // so it is included in the save.
                Settings.Default.LASDirectoryPathViewer = SelectedDirPath;
                SaveGalronoSettings(Settings.Default, AppDomain.CurrentDomain.BaseDirectory + LAS_EXE);
            }
            catch (Exception ex)
            {
                // A failed save is only reported; e.Cancel is left alone, so the window still
                // closes.
                System.Windows.MessageBox.Show(ex.Message, Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }
    }
}
