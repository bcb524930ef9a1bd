/*
 * Lists Zoom meeting scheduling kinds; codes start at 1, so 0 names none.
 */
namespace ObroZa.Enums
{
    public enum ZoomMeetingType : int
    {
        AnyTime = 1,
        FixTime = 2,
        DateRange = 3
    }
}
