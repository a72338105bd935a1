/*
 * Code-behind for a WPF user control with no logic in code; all content comes from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LASManager.Views.Template
{
    /// <summary>
    /// Interaction logic for TemplateNewGridView.xaml
    /// </summary>
    public partial class TemplateNewGridView : UserControl
    {
        public TemplateNewGridView()
        {
            // Creates the control's elements from its XAML markup.
            InitializeComponent();
        }


    }
}
