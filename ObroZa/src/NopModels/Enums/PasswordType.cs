/*
 * Names two password kinds, Password and OTP, valued 10 and 20.
 */
namespace ObroZa.NopModels.Enums
{
    public enum PasswordType
    {
        Password = 10,
        OTP = 20
    }
}
