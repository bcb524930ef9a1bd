using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ObroZa.Converters
{
    /// <summary>
    /// Converter for yielding exception for null values.
    /// </summary>
    #region Is Null Converter
    [Preserve(AllMembers = true)]
    public class IsNullConverter : IValueConverter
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
            // An empty string is turned into null, so a target that treats null specially does the
            // same for "".
            if (value == null || value.ToString() == string.Empty)
            {
                return null;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Converts the assigned value back from the property.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">The parameter to be used.</param>
        /// <param name="culture">The culture to be used.</param>
        /// <returns>Returns the object.</returns>
        /// <exception cref="InvalidOperationException">Throws an excepton by default.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings may use this converter, since converting back always throws.
            throw new InvalidOperationException("This is rarely required and NotImplementedException isn't very userfriendly!");
        }
        #endregion
    }
    #endregion
}
