/*
 * Holds the values collected for creating an account. The `PropertyChanged` weaver attribute adds
 * change notification to each property, so bound views see edits.
 */
using PropertyChanged;
namespace ObroZa.Models
{ [AddINotifyPropertyChangedInterface] public class Register
  { public string DisplayName { get; set; } public string Email { get; set; }
    /// <summary>
    /// The confirm fields are separate strings, and nothing here checks that they match `Email` and
    /// `Password`.
    /// </summary>
    public string ConfirmEmail { get; set; } public string Password { get; set; }
    public string ConfirmPassword { get; set; } public string MobileNumber { get; set; }
      /// <summary>
      /// `CountryCode` is nullable, so an unset code stays null rather than 0.
      /// </summary>
      public int? CountryCode { get; set; } public string CaptchaText { get; set; } } }
