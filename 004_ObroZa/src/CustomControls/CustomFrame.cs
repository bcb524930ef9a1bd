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
    }
    #endregion
}
