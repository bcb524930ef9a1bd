using FreshMvvm;

namespace ObroZa.PageModels
{
    /// <summary>
    /// The code check after sign-in that the VerifyOTP stack shows and that announces
    /// Constants.LoginComplete; nothing in these files describes its screen yet.
    /// </summary>
    public class EmailSmsVerificationPageModel : FreshBasePageModel
    {
    }
}
