/*
 * Declares identity calls: getting a token from login data, registration and forgotten password
 * without a token, and reading user data or changing the password with one.
 */
using Serenity.Services;
using ObroZa.Models;
using ObroZa.Models.Token;
using System.Threading.Tasks;

namespace ObroZa.Services.Identity
{
    public interface IIdentityService
    {

        Task<Token> GetAuthTokenAsync(Login loginRequest);
        Task<RetrieveResponse<UserDefinition>> GetUserData(string token);
        Task<ServiceResponse> Register(SignUp signUp);
        Task<ServiceResponse> forgetPassword(ForgotPassword forgotpassword);
        Task<ServiceResponse> changePassword(ChangePassword changepassword, string token);
    }
}
