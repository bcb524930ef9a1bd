/*
 * Declares a player controller exposing a settable VideoStatus and a TimeSpan duration.
 */
using System;

namespace ObroZa.FormsVideoLibrary
{
    public interface IVideoPlayerController
    {
        VideoStatus Status { get; set; }
        TimeSpan Duration { get; set; }
    }
}
