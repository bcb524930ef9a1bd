using Xamarin.Forms;

namespace ObroZa.CustomControls
{
    /// <summary>
    /// Custom content view for media elements like video and audio type elements.
    /// </summary>
    #region Media Element
    public class WelsatroMediaElement : View
    {
        #region Constructor

        /// <summary>
        /// Public constructor of the media element class.
        /// </summary>
        public WelsatroMediaElement()
        {

        }
        #endregion
    }
    #endregion
}
