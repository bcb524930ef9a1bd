using System;
using System.Globalization;
using Xamarin.Forms;

namespace ObroZa.Converters
{
    /// <summary>
    /// Converter for storing field of height's validity.
    /// </summary>
    #region Is Height Converter
    public class IsHeightConverter : IValueConverter
    {
        #region Public Methods

        /// <summary>
        /// Converts the assigned value to the property.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">The parameter to be used.</param>
        /// <param name="culture">The culture to be used.</param>
        /// <returns>Returns the object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isHeight = false;

            // The loop always runs at most once; each path ends in a break.
            while (!isHeight)
            {
                // A null or empty value counts as not a height.
                if (value == null || value.ToString() == string.Empty)
                {
                    isHeight = false;
                    break;
                }

                // Text that is not a whole number, e.g. "5.5" or "abc", gives false;
                // "0" and negative values give false.
                if (int.TryParse(value.ToString(), out int height) && height >= 1)
                {
                    isHeight = true;
                    break;
                }

                break;
            }

            return isHeight;
        }

        /// <summary>
        /// Converts the assigned value back from the property.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">The parameter to be used.</param>
        /// <param name="culture">The culture to be used.</param>
        /// <returns>Returns the object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
    #endregion
}
