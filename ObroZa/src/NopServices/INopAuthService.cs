/*
 * Declares the asynchronous account calls of the Nop service: phone number confirmation, sending
 * and submitting SMS codes, sign-in, registration with phone verification after it, token
 * generation, sign-up and fetching customer data. Each call returns a typed response task.
 */
using ObroZa.NopModels;
using ObroZa.NopModels.Register;
using ObroZa.NopModels.QuareFen;
using System.Threading.Tasks;

namespace ObroZa.NopServices
{
    public interface INopAuthService
    {
        Task<PhoneNumberConfirmationResponse> PhoneNumberConfirmation(PhoneNumberConfirmationModel phoneNumberConfirmationModel);
        Task<SMSCodeVerificationResponse> NopApi_SendOTP(SMSCodeVerificationModel smsCodeVerificationModel);
        Task<SignInResponse> NopApi_SignIn(SignInModel signInModel);
        Task<NopApi_RegisterResponse> NopApi_Register(NopApi_RegisterRequest nopApi_RegisterRequest);
        Task<NopApi_PhoneNumberVerificationAfterRegistrationResponse> NopApi_PhoneNumberVerificationAfterRegistration(NopApi_PhoneNumberVerificationAfterRegistrationRequest nopApi_PhoneNumberVerificationAfterRegistrationRequest);
        Task<NopApi_SubmitSMSCodeVerificationResponse> NopApi_SubmitSMSCodeVerification(NopApi_SubmitSMSCodeVerificationRequest nopApi_SubmitSMSCodeVerificationRequest);
        Task<TokenResponse> GetToken(GenerateTokenRequest generateTokenRequest);
        Task<NopSignUpResponse> SignUp(NopSignUpRequest nopSignUpRequest);
        /// <summary>
        /// Takes the customer GUID as a string, unlike the other calls, which each take a request
        /// model.
        /// </summary>
        Task<NopCustomerInfo> GetCustomerInfo(string nopCustomerGuid);
    }
}
