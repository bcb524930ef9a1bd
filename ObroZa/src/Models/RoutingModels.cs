/*
 * Property-only data holders with no behavior, for device serial registration, account sign-up
 * input, stream quality settings, student unblock counts, S3-style storage settings and a list of
 * exam attempts. Nothing here validates, converts or links values; each object carries whatever
 * its setters were given.
 */
using System.Collections.Generic;
namespace ObroZa.Models
{
    public class SerialkeyRegister
    {
        public string SerialKey { get; set; }
        public int Channel { get; set; }
        public string SysInfo { get; set; }
        public string DeviceType { get; set; }
        public string DeviceKey { get; set; }
        /// <summary>
        /// Defaults to false when not set, so an unset object reads as not authorized.
        /// </summary>
        public bool IsAuthorized { get; set; }
        public string PublicIpAddress { get; set; }
        public string ExternalId { get; set; }
    }

    public class SignUp
    {
        public string DisplayName { get; set; }

        public string Email { get; set; }
        
        public string Password { get; set; }
        
        /// <summary>
        /// Nullable, so an absent country code stays null instead of becoming 0.
        /// </summary>
        public int? CountryCode { get; set; }

        public string MobileNumber { get; set; }
        
        public string Recaptcha { get; set; }

        public string PlainRecaptcha { get; set; }
        public string EncryptedRecaptcha { get; set; }
    }
    public class StreamQuality
    {
        /// <summary>
        /// Plain int properties with no range check: width and height of 0 are accepted as given.
        /// </summary>
        public int videoHeight { get; set; }
        public int videoWidth { get; set; }
        public int audioBitrate { get; set; }
        public string videoCodec { get; set; }
        public string Label { get; set; }
    }

    public class StudentUnblockData
    {
        public int ActivationId { get; set; }
    }

    public class StudentUnblockDataResponce
    {
        /// <summary>
        /// No rule here keeps the consumed count at or below the unblock count; both are
        /// independent integers.
        /// </summary>
        public int StudentUnblockCount { get; set; }
        public int StudentUnblockCountConsumed { get; set; }
    }

    /// <summary>
    /// Implements IS3Config, so callers can take either tenant or provider storage settings through
    /// the same interface; SoldatixS3Config declares the same seven members.
    /// </summary>
    public class TenantS3Config : IS3Config
    {
        public string S3Provider { get; set; }
        public string AccessKey { get; set; }
        public string AccessSecret { get; set; }
        public string Region { get; set; }
        public string BucketName { get; set; }
        public string Endpoint { get; set; }
        public string S3FilePath { get; set; }
    }
    public class SoldatixS3Config : IS3Config
    {
        public string S3Provider { get; set; }
        public string AccessKey { get; set; }
        public string AccessSecret { get; set; }
        public string Region { get; set; }
        public string BucketName { get; set; }
        public string Endpoint { get; set; }
        public string S3FilePath { get; set; }
    }


    public class TExams
    {
        /// <summary>
        /// Has no initializer, so the list is null until assigned and must be checked before
        /// iterating.
        /// </summary>
        public List<ExamAttempt> ExamAttempts { get; set; }
    }

}
