/*
 * Declares the activation calls, each taking an auth token: activating serial keys and coupon
 * codes and retrieving their results, mobile, email and resent OTPs, theory exams by tenant,
 * serial key details, creating, listing and updating devices, and student unblocking with serial
 * key registration.
 */
using ObroZa.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Serenity.Services;

namespace ObroZa.Services.NewActivation
{
    public interface IProductActivationService
    {

        Task<int> ActivateSerialKey(SerialKeyActivation serialKeyActivation, string Token);

        Task<SerialKeyActivationResponse> ActivationResponse(ActivationRetrive activationRetrive, string token);

        Task<RetrieveResponse<ResendOtp>> MobileOtp(Otp otp, string token);

        Task<RetrieveResponse<ResendOtp>> EmailOtp(Otp otp, string token);

        Task<RetrieveResponse<ResendOtp>> ResendOtp(string token);

        //Gte Theory Exam
        Task<List<TheoryExam>> GetTheoryExam(string token, int tenantid);

        Task<SerialKeyDetailsResponse> GetSerialKeyDetails(SerialKeyDetailsRequest request, string token);

        Task<EntityObject<WithinDevice>> WithinDeviceCreateCall1(Device1 device, string token);

        Task<List<WithinDevice>> GetWithinDevices(int userId, string token);

        /// <summary>
        /// Takes the device as a plain object, unlike the typed Device1 of the create call.
        /// </summary>
        Task<int> WithinDeviceUpdateCall1(string token, object device);

        Task<StudentUnblockDataResponce> GetStudentUnblockData(string token, StudentUnblockData data);

        Task<UnablockAndRegisterSerialKeyResponce> UnablockAndRegisterSerialKey(UnablockAndRegisterSerialKey unablockAndRegisterSerialKey, string token);

        /// <summary>
        /// Coupon activation pairs with ActivateCouponCodeRetrive, which reuses the
        /// ActivationRetrive model that ActivationResponse takes for serial keys.
        /// </summary>
        Task<int> ActivateCouponCode(ActivateCouponCode activateCouponCode, string token);

        Task<ActivateCouponCodeRetriveResponce> ActivateCouponCodeRetrive(ActivationRetrive activationRetrive, string token);

    }
}
