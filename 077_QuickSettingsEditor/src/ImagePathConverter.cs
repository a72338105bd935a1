/*
 * WPF binding converter that turns a file path into a frozen BitmapImage, and gives null instead
 * of an image when the file is missing or cannot be loaded; converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.IO;
using System.Windows.Media.Imaging;
using System.Net.Cache;

namespace QuickSettingsEditor
{
    public class ImagePathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value throws here, outside the try; a null string fails File.Exists and
            // gives null, and a relative path makes the Uri constructor throw, which the catch
            // turns into null.
            string fileName = (string)value;
             try
            {
                if (File.Exists(fileName))
                {
                    var image = new BitmapImage(new Uri(fileName, UriKind.Absolute), new RequestCachePolicy(RequestCacheLevel.CacheIfAvailable));
                    image.Freeze(); // we can do this since we know that BitmapImage allows using across threads
                    return image;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }
    }
}
