/*
 * Maps a bool binding value to a Color, choosing the pair of colours by a one-character parameter
 * from '0' to '8'. Cases '0' to '3' return fixed RGBA or hex colours, and cases '4' to '8' look up
 * named entries in the application's resource dictionary. A null parameter gives Color.Default. A
 * parameter of any other length, an unmatched character, or a case that handles only false and
 * receives true all end at Color.Transparent. ConvertBack returns null, so nothing is written back
 * to the source.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ObroZa.Converters
{
    /// <summary>
    /// Converts a boolean to color property.
    /// </summary>
    #region Boolean To Color Converter
    [Preserve(AllMembers = true)]
    public class BooleanToColorConverter : IValueConverter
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
            // This check runs before value is cast, so with no parameter the bound value is never
            // read, even if it is null or not a bool.
            if(parameter == null)
            {
                return Color.Default;
            }

            // The parameter is taken through ToString, so an int 4 in XAML works the same as the
            // string "4".
            var options = parameter.ToString();
            // Only one-character parameters are matched. For example, "12" has length 2, matches
            // no case and falls through to Color.Transparent.
            switch (options?.Length)
            {
                case 1:
                    // Each case unboxes value with (bool), so the bound value must be a non-null
                    // bool. Otherwise the cast throws instead of returning a colour.
                    switch (options[0])
                    {
                        // Cases '0', '1' and '7' only supply a colour for false. For true they
                        // break out of both switches and return Color.Transparent.
                        case '0':
                            if (!(bool)(value))
                            {
                                // The alpha argument here is a fraction from 0 to 1, so 0.6 gives
                                // this colour partial opacity.
                                return Color.FromRgba(255, 255, 255, 0.6);
                            }

                            break;
                        case '1':
                            if (!(bool)(value))
                            {
                                return Color.FromHex("#9b9b9b");
                            }

                            break;
                        // Cases '2' and '3' share the same colour for true and differ only in the
                        // colour for false.
                        case '2':
                            if (!(bool)(value))
                            {
                                return Color.FromHex("#9b9b9b");
                            }
                            else
                            {
                                return Color.FromHex("#286aac");
                            }
                        case '3':
                            if (!(bool)(value))
                            {
                                return Color.FromHex("#c4c4c4");
                            }
                            else
                            {
                                return Color.FromHex("#286aac");
                            }
                        case '4':
                            if (!(bool)(value))
                            {
                                // The TryGetValue result is ignored and the cast is unchecked, so
                                // the key must exist in Application.Current.Resources and hold a
                                // Color. The result follows whatever the resource holds at the
                                // moment the binding converts.
                                Application.Current.Resources.TryGetValue("PrimaryTextColor", out var color);
                                return (Color)color;
                            }
                            else
                            {
                                Application.Current.Resources.TryGetValue("PrimaryBlueColor", out var color);
                                return (Color)color;
                            }
                        case '5':
                            if (!(bool)(value))
                            {
                                Application.Current.Resources.TryGetValue("SecondaryDarkColor", out var color);
                                return (Color)color;
                            }
                            else
                            {
                                Application.Current.Resources.TryGetValue("PrimaryBlueColor", out var color);
                                return (Color)color;
                            }
                        // For '6', the else-if test is the opposite of the first test, so one of
                        // the two branches always returns.
                        case '6':
                            if (!(bool)(value))
                            {
                                Application.Current.Resources.TryGetValue("SecondaryGreyColor", out var color);
                                return (Color)color;
                            }
                            else if ((bool)(value))
                            {
                                Application.Current.Resources.TryGetValue("PrimaryYellowColor", out var color);
                                return (Color)color;
                            }
                            break;
                        case '7':
                            if (!(bool)(value))
                            {
                                Application.Current.Resources.TryGetValue("SecondaryBlackColor", out var color);
                                return (Color)color;
                            }
                            break;
                        // Case '8' uses the same false colour as case '4' but a different resource
                        // for true.
                        case '8':
                            if (!(bool)(value))
                            {
                                Application.Current.Resources.TryGetValue("PrimaryTextColor", out var color);
                                return (Color)color;
                            }
                            else
                            {
                                Application.Current.Resources.TryGetValue("SecondarySelectTextColor", out var color);
                                return (Color)color;
                            }
                    }
                    // This leaves the outer switch after an inner case breaks or no inner case
                    // matches, and control then reaches the Transparent fallback.
                    break;
            }
            // This fallback covers unmatched parameters and the true input in cases '0', '1' and
            // '7'.
            return Color.Transparent;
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
            // Returning null means a TwoWay binding through this converter writes null back to the
            // source.
            return null;
        }
        #endregion
    }
    #endregion
}
