using Xamarin.Forms;

namespace ObroZa.CustomControls
{
    /// <summary>
    /// Modfied frame class for resolving template binding issue with frame.
    /// </summary>
    #region Custom Frame
    public class CustomFrame : Frame
    {
        public CustomFrame()
        {

        }

        /// <summary>
        /// The colours the WPF renderer applies while the frame is pressed (Hover*, ControlsClickBackgroundColor)
        /// and restores when the pointer leaves (Controls*); Click* and HoverBackgroundColor only switch a swap on.
        /// Color.Default leaves that colour as it is.
        /// </summary>
        public Color ClickFontColor { get; set; } = Color.Default;
        public Color HoverFontColor { get; set; } = Color.Default;
        public Color HoverBackgroundColor { get; set; } = Color.Default;
        public Color HoverOutlineColor { get; set; } = Color.Default;
        public Color ClickBackgroundColor { get; set; } = Color.Default;
        public Color ControlsFontColor { get; set; } = Color.Default;
        public Color ControlsBackgroundColor { get; set; } = Color.Default;
        public Color ControlsClickBackgroundColor { get; set; } = Color.Default;
    }
    #endregion
}
