using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ObroZa.Converters
{
    /// <summary>
    /// Converter for getting dynamic reources as color.
    /// </summary>
    #region Dynamic Resource To Color Converter
    [Preserve(AllMembers = true)]
    public class DynamicResourceToColorConverter : IValueConverter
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
            var dynamicResource = value as DynamicResource;

            // Any value that is not a DynamicResource, null included, is passed through unchanged.
            if (dynamicResource == null)
            {
                return value;
            }

            // A key missing from the app resources leaves color null, and the cast to Color then
            // throws.
            Application.Current.Resources.TryGetValue(dynamicResource.Key, out var color);
            return (Color)color;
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
