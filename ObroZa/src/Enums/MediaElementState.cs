/*
 * Lists media element playback states; Closed, code 0, is the default value.
 */
namespace ObroZa.Enums
{
    public enum MediaElementState : int
    {
        Closed = 0,
        Opening = 1,
        Buffering = 2,
        Playing = 3,
        Paused = 4,
        Stopped = 5
    }
}
