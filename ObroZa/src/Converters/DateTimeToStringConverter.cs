using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ObroZa.Converters
{
    /// <summary>
    /// Converts a datetime to string property.
    /// </summary>
    #region Datetime To String Converter
    [Preserve(AllMembers = true)]
    public class DateTimeToStringConverter : IValueConverter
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
            // The value must be a DateTime; null or any other type throws on the cast.
            DateTime birthday = (DateTime)value;
            // Local time is used, so "Today" and "Yesterday" follow the device's own calendar day.
            DateTime today = DateTime.Now;

            if (birthday.Date == today.Date)
            {
                return "Today";
            }

            if (birthday.Date == today.AddDays(-1).Date)
            {
                return "Yesterday";
            }

            // Any other date shows as short weekday, day and short month, e.g. "Mon, 3 Jun", named
            // in the current culture.
            return birthday.ToString("ddd, d MMM", CultureInfo.CurrentCulture);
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
