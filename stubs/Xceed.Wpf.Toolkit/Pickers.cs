// Stands in for Xceed.Wpf.Toolkit.DateTimePicker/TimePicker: a text box whose nullable DateTime Value
// is shown with FormatString and read back from the typed text.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public enum DateTimeFormat { FullDateTime, LongDate, LongTime, ShortDate, ShortTime, Custom }

    public enum TimeFormat { FullDateTime, LongDate, LongTime, ShortDate, ShortTime, Custom }

    public class DateTimeTextBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(DateTime?), typeof(DateTimeTextBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string FormatString { get; set; }

        private bool _updating;

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (DateTimeTextBox)d;
            if (!box._updating)
            {
                box._updating = true;
                box.Text = box.Value.HasValue ? box.Value.Value.ToString(string.IsNullOrEmpty(box.FormatString) ? "G" : box.FormatString, CultureInfo.CurrentCulture) : string.Empty;
                box._updating = false;
            }
            if (box.ValueChanged != null)
                box.ValueChanged(box, new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue));
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_updating)
                return;
            DateTime parsed;
            _updating = true;
            if (string.IsNullOrEmpty(Text))
                Value = null;
            else if (DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
                Value = parsed;
            _updating = false;
        }
    }

    public class DateTimePicker : DateTimeTextBox
    {
        /// <summary>
        /// Format, TimeFormat, TimeFormatString and AutoCloseCalendar are only stored; the text
        /// always uses FormatString or "G", whereas the toolkit formats by Format unless it is
        /// Custom.
        /// </summary>
        public DateTimeFormat Format { get; set; }
        public TimeFormat TimeFormat { get; set; }
        public string TimeFormatString { get; set; }
        public bool AutoCloseCalendar { get; set; }
    }

    public class TimePicker : DateTimeTextBox
    {
        public TimeFormat Format { get; set; }
    }
}
