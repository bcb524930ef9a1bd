using FreshMvvm;

namespace ObroZa.PageModels
{
    /// <summary>
    /// Page model of the e-mail and SMS verification stack (ENavigationStacks.VerifyOTP); the login
    /// page listens for its LoginComplete message. The files hold nothing more of it.
    /// </summary>
    public class EmailSmsVerificationPageModel : FreshBasePageModel
    {
    }
}
