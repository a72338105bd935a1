/*
 * Turns an ObservableCollection of strings into a single string for WPF binding, one item per
 * line. A null value gives an empty string, and converting back always gives null.
 */
using System;
using System.Text;
using System.Globalization;
using System.Windows.Data;
using System.Collections.ObjectModel;

namespace LASManager.Converters
{
    public class CollectionConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // This cast throws InvalidCastException for any non-null value that is not an
                // ObservableCollection<string>.
                var listValue = (ObservableCollection<string>)value;
                var sb = new StringBuilder();
                foreach (var item in listValue)
                {
                    sb.AppendLine(item);
                }
                return sb.ToString();
            }
            return String.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
