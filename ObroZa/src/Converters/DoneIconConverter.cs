using System;
using System.Globalization;
using Xamarin.Forms;

namespace ObroZa.Converters
{
    /// <summary>
    /// Converter for finishing date.
    /// </summary>
    #region Done Icon Converter
    public class DoneIconConverter : IValueConverter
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
            // The value must be a bool; null throws on the cast.
            bool isDone = (bool)value;
            if (isDone)
            {
                return Constants.IconDone;
            }

            return Constants.IconProgress;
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
            // Only one-way bindings may use this converter, since converting back always throws.
            throw new NotImplementedException();
        }
        #endregion
    }
    #endregion
}
