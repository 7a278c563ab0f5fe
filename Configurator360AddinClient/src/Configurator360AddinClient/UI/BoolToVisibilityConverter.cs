/*
 * Maps a bound bool to WPF visibility: true shows the element and false collapses it, so that it
 * takes no layout space rather than leaving a blank gap. Only the forward conversion is used.
 */
namespace Configurator360AddinClient.UI
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    internal class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs a boxed bool. A null or any other type throws rather than
            // falling back to Collapsed.
            if ((bool)value)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
