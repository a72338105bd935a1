/*
 * Code-behind for a WPF user control whose only step is loading the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LASManager.Views.Template
{
    /// <summary>
    /// Interaction logic for TemplateAppendGridView.xaml
    /// </summary>
    public partial class TemplateAppendGridView : UserControl
    {
        public TemplateAppendGridView()
        {
            // Builds the element tree declared in the paired XAML.
            InitializeComponent();
        }


    }
}
