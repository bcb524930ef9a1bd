namespace ObroZa.Models
{
    /// <summary>
    /// Request body of the play-token route for a video on demand; no caller fills it yet.
    /// </summary>
    public class Vod
    {
    }
}
