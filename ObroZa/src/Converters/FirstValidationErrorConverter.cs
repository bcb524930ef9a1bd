using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ObroZa.Converters
{
    /// <summary>
    /// Converter for the first error message.
    /// </summary>
    #region First Validation Error Converter
    public class FirstValidationErrorConverter : IValueConverter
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
            // Only an ICollection of strings is read; any other type counts as having no errors.
            var errors = value as ICollection<string>;

            // A null result lets the bound label show nothing when there are no errors.
            if (errors == null || errors.Count <= 0)
            {
                return null;
            }

            // The first error in the collection's own order is shown; the rest are not.
            return errors.ElementAt(0);
        }

        /// <summary>
        /// Converts the assigned value back from the property.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">The parameter to be used.</param>
        /// <param name="culture">The culture to be used.</param>
        /// <returns>Returns the object.</returns>
        /// <exception cref="NotImplementedException">Throws an exception in the return method.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
    #endregion
}
