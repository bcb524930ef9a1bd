/*
 * Calls a remote API for serial key activation, OTP checks and resends, theory exam and device
 * lists, device creation and update, student unblocking and coupon activation. Each method joins
 * AppConstants.BaseApiUrl with an endpoint constant, passes the caller's token, awaits the
 * injected request provider and returns the response or just part of it (an entity, an id or a
 * list). Two call styles are used: PostAsync with a typed request object and an empty last
 * argument, and PostAsyncV2 with a body already turned into a JSON string by Serenity.JSON.ToJson.
 * The only state is the request provider, so the methods do not depend on each other or on call
 * order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObroZa.Models;
using ObroZa.Services.RequestProvider;
using Serenity.Services;

namespace ObroZa.Services.NewActivation
{
    public class ProductActivationService : IProductActivationService
    {
        /// <summary>
        /// The single dependency, set once in the constructor and shared by every call; all HTTP
        /// work and response parsing happen inside it.
        /// </summary>
        readonly IRequestProvider _requestProvider;
        public ProductActivationService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        /// <summary>
        /// Wraps the activation in a SaveRequest, posts it to the activation log create endpoint
        /// and returns only the new record's EntityId. Convert.ToInt32 turns a null id into 0,
        /// throws FormatException for non-numeric text and throws OverflowException past the int
        /// range.
        /// </summary>
        public async Task<int> ActivateSerialKey(SerialKeyActivation serialKeyActivation, string token)
        {
            int serialkeyactivationid = System.Convert.ToInt32((await _requestProvider.PostAsync<SaveResponse, SaveRequest<SerialKeyActivation>>(AppConstants.BaseApiUrl + AppConstants.Activationlog_Create_Url, new SaveRequest<SerialKeyActivation> { Entity = serialKeyActivation },
                token, "")).EntityId);
            return serialkeyactivationid;
        }

        public async Task<SerialKeyActivationResponse> ActivationResponse(ActivationRetrive activationRetrive, string token)
        {
            // Sends the retrieve model as a JSON string through PostAsyncV2 and keeps only the
            // Entity of the wrapper, so any other fields of the response are dropped here.
            var _SerialKeyActivationResponse = (await _requestProvider.PostAsyncV2<EntityObject<SerialKeyActivationResponse>>(AppConstants.BaseApiUrl + AppConstants.Activationlog_Retrieve_Url,
                Serenity.JSON.ToJson(activationRetrive, false),
                   token)).Entity;
            return _SerialKeyActivationResponse;
        }


        /// <summary>
        /// Posts the OTP to the mobile validation endpoint and returns the whole RetrieveResponse,
        /// leaving the caller to read the result.
        /// </summary>
        public async Task<RetrieveResponse<ResendOtp>> MobileOtp(Otp otp, string token)
        {
            var _otp = await _requestProvider.PostAsync<Serenity.Services.RetrieveResponse<ResendOtp>, Otp>(AppConstants.BaseApiUrl + AppConstants.Account_ValidateMobile_Url,
                                            otp, token, "");

            return _otp;
        }

        /// <summary>
        /// Same shape as MobileOtp; only the endpoint differs, here the email validation URL.
        /// </summary>
        public async Task<RetrieveResponse<ResendOtp>> EmailOtp(Otp otp, string token)
        {
            var _otp = await _requestProvider.PostAsync<Serenity.Services.RetrieveResponse<ResendOtp>, Otp>(AppConstants.BaseApiUrl + AppConstants.Account_ValidateEmail_Url,
                                            otp, token, "");

            return _otp;
        }


        //this calling to resend a user Otp 
        public async Task<RetrieveResponse<ResendOtp>> ResendOtp(string token)
        {
            // Uses the single-type-argument PostAsync with a null body, so the token alone tells
            // the server which user gets a new code; the cast gives the null a static type
            // matching the generic argument.
            var _otp = await _requestProvider.PostAsync<Serenity.Services.RetrieveResponse<ResendOtp>>(AppConstants.BaseApiUrl + AppConstants.Account_VerificationCode_Url,
                                              (Serenity.Services.RetrieveResponse<ResendOtp>)null, token, "");
            return _otp;
        }


        /// get theory exams location from api
        public async Task<List<TheoryExam>> GetTheoryExam(string token, int tenantid)
        {
            // Builds a list request instead of a save request; the server filters rows by the
            // equality criteria rather than by a body entity.
            var _theoryexams = new Serenity.Services.ListRequest();

            var criteria = new Dictionary<string, object>();
            // Restricts results to rows whose Tenant_ID equals tenantid, so exams of other tenants
            // are excluded.
            criteria.Add("Tenant_ID", tenantid);

            // Skip 0 starts at the first row; with no Take set here, paging is left to the
            // server's default.
            _theoryexams.Skip = 0;
            _theoryexams.EqualityFilter = criteria;
            // Details selection asks for the detail columns, a wider set than the List selection
            // used in GetWithinDevices.
            _theoryexams.ColumnSelection = Serenity.Services.ColumnSelection.Details;

            // Only the Entities list of the ListResponse is returned; totals and other response
            // fields are discarded.
            var data = (await _requestProvider.PostAsync<Serenity.Services.ListResponse<TheoryExam>, Serenity.Services.ListRequest>(AppConstants.BaseApiUrl + AppConstants.S3_List_Url,
                                         _theoryexams,
                                         token
                                        , "")).Entities;


            return data;
        }


        public async Task<SerialKeyDetailsResponse> GetSerialKeyDetails(SerialKeyDetailsRequest request, string token)
        {
            // This new instance is replaced by the awaited result below, so the method returns
            // whatever the provider gives back.
            SerialKeyDetailsResponse _SerialKeyResponse = new SerialKeyDetailsResponse();

            _SerialKeyResponse = (await _requestProvider.PostAsync<SerialKeyDetailsResponse, SerialKeyDetailsRequest>(AppConstants.BaseApiUrl +
                           AppConstants.GetSerialKeyDetailsV2, request, token, ""));

            return _SerialKeyResponse;
        }



        public async Task<List<WithinDevice>> GetWithinDevices(int userId, string token)
        {
            // Despite its name this is a list request; it selects devices whose UserId equals
            // userId, with List columns and no Skip set.
            var _SerialKeyResponse = new Serenity.Services.ListRequest();

            var criteria = new Dictionary<string, object>();
            criteria.Add("UserId", userId);

            _SerialKeyResponse.EqualityFilter = criteria;
            _SerialKeyResponse.ColumnSelection = Serenity.Services.ColumnSelection.List;


            var data = (await _requestProvider.PostAsync<Serenity.Services.ListResponse<WithinDevice>, Serenity.Services.ListRequest>(AppConstants.BaseApiUrl + AppConstants.WithinDevicesList,
                                         _SerialKeyResponse,
                                         token
                                        , "")).Entities;


            return data;
        }


        //create the device for within related callings
        public async Task<EntityObject<WithinDevice>> WithinDeviceCreateCall1(Device1 device, string token)
        {
            // Wraps the Device1 entity in a SaveRequest and returns the whole EntityObject, so the
            // caller reads the created device from it.
            SaveRequest<Device1> _request1 = new Serenity.Services.SaveRequest<Device1>();
            _request1.Entity = device;



            var data1 = await _requestProvider.PostAsync<EntityObject<WithinDevice>, Serenity.Services.SaveRequest<Device1>>(AppConstants.BaseApiUrl + AppConstants.WithinDeviceCreateCall1,
                                            _request1,
                                            token
                                           , "");


            return data1;


        }



        //update exists device
        public async Task<int> WithinDeviceUpdateCall1(string token, Object device)
        {
            // Accepts any object and picks the request type by the exact runtime type: GetType()
            // equality means a subclass of an UpdateDevice type matches no branch. A null device
            // throws on the first GetType() call.
            int deviceid;

            //update the device if exists
            Object deviceobject = null;
            if (device.GetType() == typeof(UpdateDevice1))
            {
                Serenity.Services.SaveRequest<UpdateDevice1> _updaterequest1 = new Serenity.Services.SaveRequest<UpdateDevice1>();
                _updaterequest1.Entity = (UpdateDevice1)device;
                // EntityId is copied from the device's Id so the save is applied to that existing
                // record.
                _updaterequest1.EntityId = ((UpdateDevice1)device).Id;

                // The response is read as ActivationRetrive, whose Entity is converted into the
                // returned id at the end.
                var updateddevicedata1 = await _requestProvider.PostAsync<ActivationRetrive, Serenity.Services.SaveRequest<UpdateDevice1>>(AppConstants.BaseApiUrl + AppConstants.WithinDeviceUpdateCall1,
                                                _updaterequest1,
                                                token
                                               , "");
                deviceobject = updateddevicedata1;

            }


            // The next four branches repeat the UpdateDevice1 steps for UpdateDevice2 to
            // UpdateDevice5 and post to the same update URL; since the types are distinct, at most
            // one branch runs per call.
            if (device.GetType() == typeof(UpdateDevice2))
            {
                Serenity.Services.SaveRequest<UpdateDevice2> _updaterequest1 = new Serenity.Services.SaveRequest<UpdateDevice2>();
                _updaterequest1.Entity = (UpdateDevice2)device;
                _updaterequest1.EntityId = ((UpdateDevice2)device).Id;

                var updateddevicedata1 = await _requestProvider.PostAsync<ActivationRetrive, Serenity.Services.SaveRequest<UpdateDevice2>>(AppConstants.BaseApiUrl + AppConstants.WithinDeviceUpdateCall1,
                                                _updaterequest1,
                                                token
                                               , "");
                deviceobject = updateddevicedata1;



            }


            if (device.GetType() == typeof(UpdateDevice3))
            {
                Serenity.Services.SaveRequest<UpdateDevice3> _updaterequest1 = new Serenity.Services.SaveRequest<UpdateDevice3>();
                _updaterequest1.Entity = (UpdateDevice3)device;
                _updaterequest1.EntityId = ((UpdateDevice3)device).Id;

                var updateddevicedata1 = await _requestProvider.PostAsync<ActivationRetrive, Serenity.Services.SaveRequest<UpdateDevice3>>(AppConstants.BaseApiUrl + AppConstants.WithinDeviceUpdateCall1,
                                                _updaterequest1,
                                                token
                                               , "");
                deviceobject = updateddevicedata1;


            }


            if (device.GetType() == typeof(UpdateDevice4))
            {
                Serenity.Services.SaveRequest<UpdateDevice4> _updaterequest1 = new Serenity.Services.SaveRequest<UpdateDevice4>();
                _updaterequest1.Entity = (UpdateDevice4)device;
                _updaterequest1.EntityId = ((UpdateDevice4)device).Id;

                var updateddevicedata1 = await _requestProvider.PostAsync<ActivationRetrive, Serenity.Services.SaveRequest<UpdateDevice4>>(AppConstants.BaseApiUrl + AppConstants.WithinDeviceUpdateCall1,
                                                _updaterequest1,
                                                token
                                               , "");
                deviceobject = updateddevicedata1;

            }


            if (device.GetType() == typeof(UpdateDevice5))
            {
                Serenity.Services.SaveRequest<UpdateDevice5> _updaterequest1 = new Serenity.Services.SaveRequest<UpdateDevice5>();
                _updaterequest1.Entity = (UpdateDevice5)device;
                _updaterequest1.EntityId = ((UpdateDevice5)device).Id;

                var updateddevicedata1 = await _requestProvider.PostAsync<ActivationRetrive, Serenity.Services.SaveRequest<UpdateDevice5>>(AppConstants.BaseApiUrl + AppConstants.WithinDeviceUpdateCall1,
                                                _updaterequest1,
                                                token
                                               , "");
                deviceobject = updateddevicedata1;


            }



            // Converts the Entity of the matched branch's response to int; for example, an
            // UpdateDevice3 argument runs only the third branch and its response supplies this id.
            // If no branch matched, deviceobject is null and this member access throws
            // NullReferenceException.
            deviceid = System.Convert.ToInt32(((ActivationRetrive)deviceobject).Entity);

            return deviceid;

        }


        public async Task<StudentUnblockDataResponce> GetStudentUnblockData(string token, StudentUnblockData data)
        {
            // Unlike the other PostAsyncV2 calls, the whole response is returned without
            // unwrapping an Entity.
            var result = await _requestProvider.PostAsyncV2<StudentUnblockDataResponce>(AppConstants.BaseApiUrl + ObroZa.AppConstants.GetStudentUnblockData, Serenity.JSON.ToJson(data, false), token);
            return result;
        }

        public async Task<UnablockAndRegisterSerialKeyResponce> UnablockAndRegisterSerialKey(UnablockAndRegisterSerialKey unablockAndRegisterSerialKey, string token)
        {
            // Sends the unblock and register model as JSON and returns only the Entity of the
            // EntityObject wrapper.
            var result = await _requestProvider.PostAsyncV2<EntityObject<UnablockAndRegisterSerialKeyResponce>>(AppConstants.BaseApiUrl + AppConstants.UnablockAndRegisterSerialKey,
                                                                                                    Serenity.JSON.ToJson(unablockAndRegisterSerialKey, false), 
                                                                                                    token);
            return result.Entity;
        }

        public async Task<int> ActivateCouponCode(ActivateCouponCode activateCouponCode,string token)
        {
            // The wrapper is typed with the request model, but only its EntityId is returned, as
            // the id of the activated coupon record.
            var result = await _requestProvider.PostAsyncV2<EntityObject<ActivateCouponCode>>(AppConstants.BaseApiUrl + AppConstants.ActivateCouponCode,
                                                                                                    Serenity.JSON.ToJson(activateCouponCode, false),
                                                                                                    token);
            return result.EntityId;
        }

        public async Task<ActivateCouponCodeRetriveResponce> ActivateCouponCodeRetrive(ActivationRetrive activationRetrive, string token)
        {
            // Takes the same ActivationRetrive model as ActivationResponse but posts to the coupon
            // retrieve endpoint and returns that wrapper's Entity.
            var result = await _requestProvider.PostAsyncV2<EntityObject<ActivateCouponCodeRetriveResponce>>(AppConstants.BaseApiUrl + AppConstants.ActivateCouponCodeRetrieve,
                                                                                                    Serenity.JSON.ToJson(activationRetrive, false),
                                                                                                    token);
            return result.Entity;
        }
    }
}
