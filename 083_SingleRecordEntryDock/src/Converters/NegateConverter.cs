/*
 * WPF value converter that inverts a boolean for bindings; converting back always yields null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SingleRecordEntryDock.Converters
{
    public class NegateConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing cast: a null or non-bool value throws instead of converting.
            return !(bool)value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
