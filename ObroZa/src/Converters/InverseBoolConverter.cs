using System;
using System.Globalization;
using Xamarin.Forms;

namespace ObroZa.Converters
{
    /// <summary>
    /// Converter for inverting bool properties.
    /// </summary>
    #region Inverse Bool Converter
    public class InverseBoolConverter : IValueConverter
    {
        #region Public Methods

        /// <summary>
        /// Converts the assigned value to the property.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">The parameter to be used.</param>
        /// <param name="culture">The culture to be used.</param>
        /// <returns>Returns the bool.</returns>
        /// <exception cref="InvalidOperationException">Throws an exception if the value is not a boolean.</exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, or a string like "true", is not a bool and throws rather than being taken as
            // false.
            if (!(value is bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            // Returns a boxed bool, so the target can be any bool property.
            return !(bool)value;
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
            // A two-way binding gets null back rather than the inverted value.
            return null;
        }
        #endregion
    }
    #endregion
}
