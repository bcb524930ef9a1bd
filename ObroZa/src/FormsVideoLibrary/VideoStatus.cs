/*
 * Lists video readiness and playback states; NotReady, being first, is the default value.
 */
namespace ObroZa.FormsVideoLibrary
{
    public enum VideoStatus
    {
        NotReady,
        Playing,
        Paused
    }
}
