/*
 * Sends account requests to a remote service: getting an auth token, fetching user data,
 * registering, and resetting or changing a password. Each method joins the shared base URL with
 * its own endpoint path, posts through the injected request provider and returns the provider's
 * typed result unchanged. The provider is the only state, set once in the constructor.
 */
using ObroZa.Models;
using ObroZa.Models.Token;
using ObroZa.Services.RequestProvider;
using Serenity.Services;
using System;
using System.Threading.Tasks;

namespace ObroZa.Services.Identity
{
    public class IdentityService : IIdentityService
    {
        private readonly IRequestProvider _requestProvider;
        public IdentityService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<Token> GetAuthTokenAsync(Login data)
        {
            // Nothing here catches failures, so any exception from the provider surfaces through
            // the returned task.
            Token response = await _requestProvider.PostAsync<Token, Login>(AppConstants.Constant.baseUrl + AppConstants.Account_GenerateToken_Url, data);
            return response;
        }
        public async Task<RetrieveResponse<UserDefinition>> GetUserData(string token)
        {
            // No request body is sent here; the token travels only as a URL complement, unlike
            // changePassword, which passes it as a separate argument alongside the body.
            RetrieveResponse<UserDefinition> response = await _requestProvider.PostAsync<RetrieveResponse<UserDefinition>>(AppConstants.Constant.baseUrl + AppConstants.Account_GetUserData_Url, urlComplements: token);
            return response;
        }

        public async Task<ServiceResponse> Register(SignUp signUp)
        {
            ServiceResponse response = await _requestProvider.PostAsync<ServiceResponse, SignUp>(AppConstants.Constant.baseUrl + AppConstants.Account_Register_Url, signUp);
            return response;
        }

        public async Task<ServiceResponse> forgetPassword(ForgotPassword forgotpassword)
        {
            ServiceResponse response = await _requestProvider.PostAsync<ServiceResponse, ForgotPassword>(AppConstants.Constant.baseUrl + AppConstants.Account_ForgotPassword_Url, forgotpassword);
            return response;
        }
        public async Task<ServiceResponse> changePassword(ChangePassword changepassword, string token)
        {
            ServiceResponse response = await _requestProvider.PostAsync<ServiceResponse, ChangePassword>(AppConstants.Constant.baseUrl + AppConstants.Acount_ChangePassword_Url, changepassword, token);
            return response;
        }
        
    }
}
