using System.Windows;
using System.Windows.Controls;

namespace Galrono.WPF.Windows
{
    /// <summary>The band at the top of a tool window, showing the window's title.</summary>
    public class BrandedTitleBar : Label
    {
        public BrandedTitleBar()
        {
            FontWeight = FontWeights.Bold;
            Loaded += (s, e) =>
            {
                Window window = Window.GetWindow(this);
                if (window != null)
                    Content = window.Title;
            };
        }
    }
}
