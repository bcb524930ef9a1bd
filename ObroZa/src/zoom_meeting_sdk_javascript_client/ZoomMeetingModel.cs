/*
 * Holds a meeting number, password, user name and e-mail address as a plain settable data object.
 */
namespace zoom_meeting_sdk_javascript_client
{
    public class ZoomMeetingModel
    {
        public string MeetingNumber { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }
        public string UserEmail { get; set; }
    }

}
