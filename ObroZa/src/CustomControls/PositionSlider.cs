using System;
using Xamarin.Forms;

namespace ObroZa.CustomControls
{
    /// <summary>
    /// A slider over a media's position.
    /// </summary>
    public class PositionSlider : Slider
    {
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(TimeSpan), typeof(PositionSlider), TimeSpan.Zero);

        public TimeSpan Position
        {
            get => (TimeSpan)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }
    }
}
