/*
 * Maps a bound status value to a toolbar-style image. The value is turned into a string and
 * matched against six table and mapper states, each naming a relative image path. That path is
 * then wrapped in a pack URI inside the running assembly and loaded as a BitmapImage. ConvertBack
 * never writes anything back to the source.
 */
using System;
using System.Reflection;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;
using System.Windows;

namespace SingleRecordEntryDock.Converters
{
    public class ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Default path, kept for null, empty or unrecognised statuses since the switch has no
            // default branch; a null value becomes an empty string and lands here.
            object resourceImg = "Images/Table.png";

            try
            {
                var status = System.Convert.ToString(value);

                switch (status)
                {
                    case ("TABLE_VALID"):
                        {
                            resourceImg = "Images/Table valid.png";
                        }
                        break;
                    case ("TABLE"):
                        {
                            resourceImg = "Images/Table.png";
                        }
                        break;
                    case ("TABLE_READONLY"):
                        {
                            resourceImg = "Images/Table Readonly.png";
                        }
                        break;
                    case ("MAPPER_VALID"):
                        {
                            resourceImg = "Images/Mapper valid.png";
                        }
                        break;
                    case ("MAPPER"):
                        {
                            resourceImg = "Images/Mapper.png";
                        }
                        break;
                    case ("MAPPER_READONLY"):
                        {
                            resourceImg = "Images/Mapper Readonly.png";
                        }
                        break;
                }

                Uri mUri = new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/" + resourceImg, UriKind.Absolute);
                resourceImg = new BitmapImage(mUri);

            }
            catch (Exception)
            {

            }

            // If building the URI or image throws, the exception is swallowed and the relative
            // path string is returned instead of a BitmapImage.
            return resourceImg;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing tells the binding engine to leave the source property unchanged.
            return Binding.DoNothing;
        }
    }
}
