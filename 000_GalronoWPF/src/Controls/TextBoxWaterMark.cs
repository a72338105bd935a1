using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Galrono.WPF.Controls
{
    /// <summary>A text box that shows a grey hint (WaterMark) while it is empty and unfocused.</summary>
    public class TextBoxWaterMark : TextBox
    {
        /// <summary>
        /// The default hint is "Search". A change redraws the box so the new hint shows at once.
        /// </summary>
        public static readonly DependencyProperty WaterMarkProperty =
            DependencyProperty.Register("WaterMark", typeof(string), typeof(TextBoxWaterMark), new PropertyMetadata("Search", (d, e) => ((TextBoxWaterMark)d).InvalidateVisual()));

        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }
        }

        public TextBoxWaterMark()
        {
            // Text and focus decide whether the hint is drawn, so each change must force a fresh
            // OnRender.
            TextChanged += (s, e) => InvalidateVisual();
            GotFocus += (s, e) => InvalidateVisual();
            LostFocus += (s, e) => InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (string.IsNullOrEmpty(Text) && !IsFocused && !string.IsNullOrEmpty(WaterMark))
            {
                FormattedText text = new FormattedText(WaterMark, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection,
                    new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Brushes.Gray);
                // The hint is drawn inside the padding, 4 units right and 2 down.
                drawingContext.DrawText(text, new Point(Padding.Left + 4, Padding.Top + 2));
            }
        }
    }
}
