/*
 * Holds the three password strings of a password change as a plain data object.
 */
namespace ObroZa.Models
{
    public class ChangePassword
    {
        private string _OldPassword;
        private string _NewPassword;
        private string _ConfirmPassword;

        public string OldPassword
        {
            get
            {
                return _OldPassword;
            }
            set
            {
                _OldPassword = value;
            }
        }

        public string NewPassword
        {
            get
            {
                return _NewPassword;
            }
            set
            {
                _NewPassword=value;
            }
        }

        /// <summary>
        /// Each setter stores the string as given, null included, and nothing here compares
        /// NewPassword with ConfirmPassword or checks OldPassword.
        /// </summary>
        public string ConfirmPassword
        {
            get
            {
                return _ConfirmPassword;
            }
            set
            {
                _ConfirmPassword = value;
            }
        }
    }
}
