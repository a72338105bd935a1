/*
 * Settings dialog whose DataContext is a Settings object, with title and minimum size read from
 * static Settings values. OK saves and closes only when Save returns more than zero; Close shuts
 * the window without saving. Browse buttons find the PART_Directory or PART_FilePath TextBox in
 * their nearest parent DockPanel and write the chosen path into it, while Pick buttons pass the
 * string in their own Tag through a WinFormUtils dialog and store the result back.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuickSettingsEditor.Model;
using Microsoft.Win32;

namespace QuickSettingsEditor
{
    /// <summary>
    /// WindowSettings
    /// </summary>
    public partial class WindowSettings : Window
    {
        public WindowSettings()
        {
            InitializeComponent();

            Title = Settings.WindowTitle;
            this.MinWidth = (double)Settings.WindowMinWidth;
            this.MinHeight = (double)Settings.WindowMinHeight;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Throws InvalidCastException if the DataContext is not a Settings instance.
            Settings sets = (Settings)DataContext;
            // When Save returns zero or less the window stays open.
            if ((sets.Save() > 0))
            {
                if (!String.IsNullOrEmpty(Settings.OnOKMessage))
                {
                    MessageBox.Show(Settings.OnOKMessage);
                }
                Close();
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BrowseForFolderButton_Click(object sender, RoutedEventArgs e)
        {
            DependencyObject control = (DependencyObject)sender;
            object dataContext;
            TextBox textBox = GetBrowseFolderTextBox(control, out dataContext);
            string directory = textBox.Text;
            string description = "Select a folder :";
            // The folder dialog's prompt becomes the setting's name when the panel is bound to an
            // ISetting, and otherwise keeps the generic text.
            if (dataContext is ISetting)
            {
                description = ((ISetting)dataContext).SettingName.Name;
            }
            // A null result leaves the text box as it was.
            directory = WinFormUtils.SelectDirectory(this, description, directory);
            if (directory != null)
            {
                textBox.Text = directory;
            }

        }

        private TextBox GetBrowseFolderTextBox(DependencyObject control, out object dataContext)
        {
            DockPanel panel = UIHelper.FindParent<DockPanel>(control);
            TextBox textBox = UIHelper.FindChild<TextBox>(panel, "PART_Directory");
            // The setting is taken from the DockPanel's DataContext, which the caller type-checks
            // before use.
            dataContext = panel.DataContext;
            return textBox;
        }

        private void BrowseForFilePathButton_Click(object sender, RoutedEventArgs e)
        {
            object dataContext;
            TextBox textBox = GetBrowseFilePathTextBox((DependencyObject)sender, out dataContext);
            string filter = "All Files (*.*)|*.*";
            // Only an IniFilePathSetting supplies its own filter; every other setting browses all
            // files.
            if (dataContext is IniFilePathSetting)
            {
                filter = ((IniFilePathSetting)dataContext).Filter;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            // Any of these assignments can throw, for example on a malformed filter or an invalid
            // path; the fallback then puts the whole text in FileName.
            try {
                dialog.Filter = filter;
                dialog.InitialDirectory = Path.GetDirectoryName(textBox.Text);
                dialog.FileName = Path.GetFileName(textBox.Text);
            } catch
            {
                dialog.FileName = textBox.Text;
            }
            // ShowDialog returns a nullable bool, so only an explicit true counts as a chosen
            // file.
            if (dialog.ShowDialog(this) == true)
            {
                textBox.Text = dialog.FileName;
            }
        }

        private TextBox GetBrowseFilePathTextBox(DependencyObject control, out object dataContext)
        {
            DockPanel panel = UIHelper.FindParent<DockPanel>(control);
            TextBox textBox = UIHelper.FindChild<TextBox>(panel, "PART_FilePath");
            dataContext = panel.DataContext;
            return textBox;
        }
        
        private void PickBrushButton_Click(object sender, RoutedEventArgs e)
        {
           // The button's Tag holds the current value; a Tag that is not a string passes null to
           // the picker, and whatever the picker returns replaces the Tag.
           string value = ((Button)sender).Tag as string;
            value = WinFormUtils.PopupBrushDialog(this, value);
            ((Button)sender).Tag = value;
        }
        private void PickSymbolButton_Click(object sender, RoutedEventArgs e)
        {
            string value = ((Button)sender).Tag as string;
            // Same round trip through Tag as the brush picker, using the symbol dialog.
            value = WinFormUtils.PopupSymbolDialog(this, value);
            ((Button)sender).Tag = value;
        }
        private void PickFontButton_Click(object sender, RoutedEventArgs e)
        {
            string value = ((Button)sender).Tag as string;
            // Same round trip through Tag, using the font dialog.
            value = WinFormUtils.PopupFontDialog(this, value);
            ((Button)sender).Tag = value;
        }
        private void PickPenButton_Click(object sender, RoutedEventArgs e)
        {
            string value = ((Button)sender).Tag as string;
            // Same round trip through Tag, using the pen dialog.
            value = WinFormUtils.PopupPenDialog(this, value);
            ((Button)sender).Tag = value;
        }
        private void PickCoordSysButton_Click(object sender, RoutedEventArgs e)
        {
            string value = ((Button)sender).Tag as string;
            // Same round trip through Tag, using the coordinate-system dialog.
            value = WinFormUtils.PopupCoordSysDialog(this, value);
            ((Button)sender).Tag = value;
        }
    }
}
