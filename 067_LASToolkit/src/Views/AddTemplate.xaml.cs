/*
 * Dialog for entering a template name that refuses a name already in ExistingTemplates. OK sets
 * DialogResult to true and Cancel sets it to false.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LASToolkit.Views
{
    /// <summary>
    /// Interaction logic for AddTemplate.xaml
    /// </summary>
    public partial class AddTemplate : Window
    {
        public AddTemplate()
        {
            InitializeComponent();

            OK.Click += new RoutedEventHandler(OK_Click);
            Cancel.Click += new RoutedEventHandler(Cancel_Click);
        }

        /// <summary>
        /// When null or empty, no duplicate check is made.
        /// </summary>
        public List<string> ExistingTemplates { get; set;}

        void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        void OK_Click(object sender, RoutedEventArgs e)
        {
            // Matching is exact and case-sensitive, so a name differing only in case is accepted;
            // an empty name also passes.
            if (!string.IsNullOrEmpty(TemplateName.Text) && ExistingTemplates != null && 
                            ExistingTemplates.Count > 0 && ExistingTemplates.Where(x => string.Compare(x, TemplateName.Text) == 0).Any())
             {
                 MessageBox.Show(Properties.Resources.TEMPLATE_NAME_ALREADY_EXISTS, Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                 return;
             }
                
             // Setting DialogResult closes a window shown with ShowDialog and returns this value
             // to the caller.
             DialogResult = true;
        }
    }
}
