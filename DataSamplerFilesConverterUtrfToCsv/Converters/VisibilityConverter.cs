/*
 * Maps a bool to WPF Visibility for bindings: true gives Visible, and false, null or any non-bool
 * value gives Collapsed. Converting back is not supported and throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DataSamplerFilesConverterUtrfToCsv.Converters
{
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
