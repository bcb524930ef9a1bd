/*
 * Pairs a user id with an integer OTP value.
 */
namespace ObroZa.Models
{
    public class Otp
    {       
        public int UserId { get; set; }
        public int OTP { get; set; }
    }
}
