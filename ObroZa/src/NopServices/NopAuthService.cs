/*
 * Wraps a remote user and customer web API behind INopAuthService. Every method except
 * GetCustomerInfo forwards its typed request to the injected request provider as a POST to a
 * relative path and returns the provider's typed result unchanged. GetCustomerInfo instead builds
 * its own HTTP POST to an absolute address and deserializes the JSON reply with Newtonsoft. The
 * methods share no state other than the provider and need no call order.
 */
using Newtonsoft.Json;
using ObroZa.NopModels;
using ObroZa.NopModels.Register;
using ObroZa.NopModels.QuareFen;
using ObroZa.Services.RequestProvider;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ObroZa.NopServices
{
    public class NopAuthService : INopAuthService
    {
        /// <summary>
        /// The only state in the class; every method uses it except GetCustomerInfo.
        /// </summary>
        readonly IRequestProvider _requestProvider;

        public NopAuthService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }
        /// <summary>
        /// Returns null when the reply body deserializes to nothing, for example the literal JSON
        /// null; a failing status code throws instead.
        /// </summary>
        public async Task<NopCustomerInfo> GetCustomerInfo(string nopCustomerGuid)
        {
            NopCustomerInfo customerInfo = null;

            // With UseCookies off, the handler neither stores nor automatically sends cookies for
            // this request.
            var httpClientHandler = new HttpClientHandler { UseCookies = false };
            // The body is built by concatenation, so a guid "abc" gives {"CustomerGuid": "abc"};
            // the Content-Type header is set to application/json.
            var httpContent = new StringContent("{\"CustomerGuid\": \"" + nopCustomerGuid + "\"}")
            {
                Headers = { ContentType = new MediaTypeHeaderValue("application/json") }
            };

            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                RequestUri = new Uri("https://demo.ralvolix.online/api/CustomerApi/GetCustomerInfoJSON"),
                Content = httpContent
            };
            var httpClient = new HttpClient(httpClientHandler);
            using (HttpResponseMessage response = await httpClient.SendAsync(httpRequestMessage))
            {
                // Throws HttpRequestException for any status outside 200–299, so the
                // deserialization below runs only on success.
                response.EnsureSuccessStatusCode();
                var jsonString = await response.Content.ReadAsStringAsync();
                // The guard leaves customerInfo null rather than handing a null string to the
                // deserializer.
                if (jsonString != null)
                {
                    customerInfo = JsonConvert.DeserializeObject<NopCustomerInfo>(
                        jsonString);
                }
            }

            return customerInfo;
        }


        public async Task<TokenResponse> GetToken(GenerateTokenRequest generateTokenRequest)
        {
            // Posts to "connect/token" relative to the provider's base address; the two trailing
            // empty strings match every other provider call in this class.
            TokenResponse response = await this._requestProvider.PostAsync<TokenResponse, GenerateTokenRequest>("connect/token", generateTokenRequest, "", "");

            return response;
        }

        public async Task<NopApi_RegisterResponse> NopApi_Register(NopApi_RegisterRequest nopApi_RegisterRequest)
        {
            // Like the methods below, this passes the request object as the body and returns
            // whatever the provider deserializes, with no checks of its own.
            NopApi_RegisterResponse response = await this._requestProvider.PostAsync<NopApi_RegisterResponse, NopApi_RegisterRequest>("api/UserApi/Register", nopApi_RegisterRequest, "", "");

            return response;
        }

        public async Task<SMSCodeVerificationResponse> NopApi_SendOTP(SMSCodeVerificationModel smsCodeVerificationModel)
        {
            // The path "SendSMSOTP" differs from the method name, so search by path when matching
            // server routes.
            SMSCodeVerificationResponse response = await this._requestProvider.PostAsync<SMSCodeVerificationResponse, SMSCodeVerificationModel>("api/UserApi/SendSMSOTP", smsCodeVerificationModel, "", "");

            return response;
        }

        public async Task<SignInResponse> NopApi_SignIn(SignInModel signInModel)
        {
            SignInResponse response = await this._requestProvider.PostAsync<SignInResponse, SignInModel>("api/UserApi/SignIn", signInModel, "", "");

            return response;
        }

        public async Task<NopApi_SubmitSMSCodeVerificationResponse> NopApi_SubmitSMSCodeVerification(NopApi_SubmitSMSCodeVerificationRequest nopApi_SubmitSMSCodeVerificationRequest)
        {
            NopApi_SubmitSMSCodeVerificationResponse response = await this._requestProvider.PostAsync<NopApi_SubmitSMSCodeVerificationResponse, NopApi_SubmitSMSCodeVerificationRequest>("api/UserApi/SubmitSMSCodeVerification", nopApi_SubmitSMSCodeVerificationRequest, "", "");

            return response;
        }

        /// <summary>
        /// Posts to "PhoneNumberVerification", not to a path named after the method.
        /// </summary>
        public async Task<PhoneNumberConfirmationResponse> PhoneNumberConfirmation(PhoneNumberConfirmationModel phoneNumberConfirmationModel)
        {
            PhoneNumberConfirmationResponse response = await this._requestProvider.PostAsync<PhoneNumberConfirmationResponse, PhoneNumberConfirmationModel>("api/UserApi/PhoneNumberVerification", phoneNumberConfirmationModel, "", "");

            return response;
        }

        public async Task<NopSignUpResponse> SignUp(NopSignUpRequest nopSignUpRequest)
        {
            NopSignUpResponse response = await this._requestProvider.PostAsync<NopSignUpResponse, NopSignUpRequest>("api/UserApi/SignUp", nopSignUpRequest, "", "");

            return response;
        }

        /// <summary>
        /// The server path is "AfterRegPhoneNumberVerification", a shorter name than this method's.
        /// </summary>
        public async Task<NopApi_PhoneNumberVerificationAfterRegistrationResponse> NopApi_PhoneNumberVerificationAfterRegistration(NopApi_PhoneNumberVerificationAfterRegistrationRequest nopApi_PhoneNumberVerificationAfterRegistrationRequest)
        {
            NopApi_PhoneNumberVerificationAfterRegistrationResponse response = await this._requestProvider.PostAsync<NopApi_PhoneNumberVerificationAfterRegistrationResponse, NopApi_PhoneNumberVerificationAfterRegistrationRequest>("api/UserApi/AfterRegPhoneNumberVerification", nopApi_PhoneNumberVerificationAfterRegistrationRequest, "", "");

            return response;
        }

    }
}
