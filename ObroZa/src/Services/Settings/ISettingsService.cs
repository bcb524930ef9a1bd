using System;
using System.Threading.Tasks;
using ObroZa.Models;

namespace ObroZa.Services.Settings
{
    /// <summary>
    /// App settings, including the stored login session.
    /// </summary>
    public interface ISettingsService
    {
       

        /// <summary>
        /// The Nop customer is held both as an int id and as a Guid.
        /// </summary>
        int NopCustomerId { get; set; }
        Guid NopCustomerGuid { get; set; }

        /// <summary>
        /// Access token used by the services that take a token parameter.
        /// </summary>
        public string AuthAccessToken { get; set; }

        public int UserId { get; set; }

        public string Username { get; set; }

        public string Email { get; set; }

        public string DisplayName { get; set; }

        public string MobilePhoneNumber { get; set; }

        public int TenantId { get; set; }

        /// <summary>
        /// LastUpdateDate, LoginDate and ServerDate are stored separately.
        /// </summary>
        public DateTime LastUpdateDate { get; set; }
        public DateTime LoginDate { get; set; }
        public DateTime ServerDate { get; set; }
        /// <summary>
        /// Device information stored as a JSON string.
        /// </summary>
        public string DeviceJson { get; set; }

        /// <summary>
        /// The courses of this user with the code of the machine each was activated for.
        /// </summary>
        System.Collections.Generic.List<Models.AppMachineCourse> AllAppMachinesCourses { get; set; }

        public int PlayerType { get; set; }

        public bool ForceCloudRefresh { get; set; }

        public bool AutoClose { get; set; }

        /// <summary>
        /// The shop customer id of a guest whose sign-in is restored before an activation.
        /// </summary>
        public string GuestKey { get; set; }

        /// <summary>
        /// Whether the account was active when the subscription was last checked.
        /// </summary>
        public bool IsActive { get; set; }

        public bool IsOnline { get; set; }

        /// <summary>
        /// The shop channel whose pages the shop view opens.
        /// </summary>
        public Models.Channel Channel { get; set; }

        /// <summary>
        /// The default is returned when the key is absent.
        /// </summary>
        bool GetValueOrDefault(string key, bool defaultValue);

        string GetValueOrDefault(string key, string defaultValue);

        /// <summary>
        /// Writes are asynchronous, while reads are synchronous.
        /// </summary>
        Task AddOrUpdateValue(string key, bool value);

        Task AddOrUpdateValue(string key, string value);

        /// <summary>
        /// The locale the user chose, or empty.
        /// </summary>
        Task<string> GetValueOrDefaultLocale();
    }
}
