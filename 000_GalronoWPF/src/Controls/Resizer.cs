using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Galrono.WPF.Controls
{
    /// <summary>
    /// A grip in the bottom right corner the user drags to resize: its content when it has one
    /// (as in a popup), else the element it sits in.
    /// </summary>
    public class Resizer : ContentControl
    {
        public Resizer()
        {
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            FrameworkElementFactory grip = new FrameworkElementFactory(typeof(Thumb));
            grip.SetValue(WidthProperty, 10.0);
            grip.SetValue(HeightProperty, 10.0);
            grip.SetValue(CursorProperty, Cursors.SizeNWSE);
            grip.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            grip.SetValue(VerticalAlignmentProperty, VerticalAlignment.Bottom);
            grip.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(OnDragDelta));
            grid.AppendChild(grip);
            Template = new ControlTemplate(typeof(Resizer)) { VisualTree = grid };
        }

        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            FrameworkElement target = Content as FrameworkElement ?? Parent as FrameworkElement;
            if (target == null)
                return;
            target.Width = System.Math.Max(target.ActualWidth + e.HorizontalChange, 20);
            target.Height = System.Math.Max(target.ActualHeight + e.VerticalChange, 20);
        }
    }
}
