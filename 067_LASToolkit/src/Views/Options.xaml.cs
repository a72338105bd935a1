/*
 * A modal options dialog whose OK and Cancel buttons set DialogResult to true or false, which
 * closes the window and gives ShowDialog its result. When loaded, it either shows the field alias
 * section with a minimum height of 400, or collapses that section and shrinks the window by its
 * measured height. FieldAliasIsVisible is read only in the Loaded handler, so callers must set it
 * before showing the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LASToolkit.Views
{
    /// <summary>
    /// Interaction logic for Options.xaml
    /// </summary>
    public partial class Options : Window
    {
        public Options()
        {
            InitializeComponent();

            Loaded += Options_Loaded;
            OK.Click += OK_Click;
            Cancel.Click += Cancel_Click;

            // Defaults to showing the aliases, so a caller that changes nothing gets the full
            // dialog.
            FieldAliasIsVisible = true;
        }

        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        void Options_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Read before Visibility changes, so the amount cut from the window is the
                // section's laid-out height.
                double totalFieldAliasHeight = FieldAliases.ActualHeight;

                if (FieldAliasIsVisible == true)
                {
                    FieldAliases.Visibility = System.Windows.Visibility.Visible;
                    MinHeight = 400;
                }
                else
                {
                    // The guard keeps Height positive: a 500 window with a 180 section becomes
                    // 320, while a section as tall as the window leaves Height unchanged.
                    if ((ActualHeight - totalFieldAliasHeight) > 0)
                        Height = ActualHeight - totalFieldAliasHeight;
                    FieldAliases.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box rather than escaping the Loaded event.
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public bool FieldAliasIsVisible { get; set; }
    }
}
