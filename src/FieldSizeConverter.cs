/*
 * Formats the slider's double value as a square field size label for WPF binding: 8.7 truncates to
 * 8 and yields "8x8"; converting back always throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace BlackBoxWPF
{
    [ValueConversion(typeof(double), typeof(string))]
    public class FieldSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double dval = (double)value;
            int ival = (int)dval;
            return ival.ToString()+"x"+ival.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception("FieldSizeConverter cannot convert back");
        }
    }
}
