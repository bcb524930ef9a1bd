/*
 * Exposes typed app settings as properties, each backed by one entry in
 * Application.Current.Properties. Getters read through the private generic GetValueOrDefault,
 * which casts the stored object or returns the given default when the key is absent. Setters write
 * through the private generic AddOrUpdateValue, which updates the dictionary and then awaits
 * SavePropertiesAsync; a null value is routed to Remove instead. Key strings are built by field
 * initializers when an instance is created. Application.Current must exist before any property is
 * read or written, because each step dereferences it.
 */
using ObroZa.Models;
using Serenity.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.Services.Settings
{
    /// <summary>
    /// Every setting lives in Application.Current.Properties under a key that ends in the build
    /// number, so values survive restarts but are not carried across builds.
    /// </summary>
    public class SettingsService : ISettingsService
    {    
        /// <summary>
        /// With CurrentBuild "57" this key is "AuthAccessToken_57". After an update to another
        /// build the old keys are no longer read, and every getter falls back to its default.
        /// </summary>
        readonly string _authAccessTokenKey = string.Format("{0}_{1}", nameof(SettingsService.AuthAccessToken), VersionTracking.CurrentBuild);
        readonly string _playerTypeKey = string.Format("{0}_{1}", nameof(SettingsService.PlayerType), VersionTracking.CurrentBuild);
        readonly string _authAccessTokenDefault = string.Empty;
        /// <summary>
        /// Only PlayerType's getter uses this, so an unset PlayerType reads as 0.
        /// </summary>
        readonly int _playerTypeDefault = 0;
        readonly string _userIdKey = string.Format("{0}_{1}", nameof(SettingsService.UserId), VersionTracking.CurrentBuild);
        readonly string _usernameKey = string.Format("{0}_{1}", nameof(SettingsService.Username), VersionTracking.CurrentBuild);
        readonly string _emailKey = string.Format("{0}_{1}", nameof(SettingsService.Email), VersionTracking.CurrentBuild);
        readonly string _displayNameKey = string.Format("{0}_{1}", nameof(SettingsService.DisplayName), VersionTracking.CurrentBuild);
        readonly string _mobilePhoneNumberKey = string.Format("{0}_{1}", nameof(SettingsService.MobilePhoneNumber), VersionTracking.CurrentBuild);
        readonly string _tenantIdKey = string.Format("{0}_{1}", nameof(SettingsService.TenantId), VersionTracking.CurrentBuild);
        readonly string _lastUpdateDateKey = string.Format("{0}_{1}", nameof(SettingsService.LastUpdateDate), VersionTracking.CurrentBuild);
        readonly string _deviceJsonKey = string.Format("{0}_{1}", nameof(SettingsService.DeviceJson), VersionTracking.CurrentBuild);
        readonly string _forceCloudRefreshKey = string.Format("{0}_{1}", nameof(SettingsService.ForceCloudRefresh), VersionTracking.CurrentBuild);
        readonly string _autoCloseKey = string.Format("{0}_{1}", nameof(SettingsService.AutoClose), VersionTracking.CurrentBuild);
        readonly string _loginDateKey = string.Format("{0}_{1}", nameof(SettingsService.LoginDate), VersionTracking.CurrentBuild);
        readonly string _guestKeyKey = string.Format("{0}_{1}", nameof(SettingsService.GuestKey), VersionTracking.CurrentBuild);
        readonly string _channelKey = string.Format("{0}_{1}", nameof(SettingsService.Channel), VersionTracking.CurrentBuild);
        readonly string _isActiveKey = string.Format("{0}_{1}", nameof(SettingsService.IsActive), VersionTracking.CurrentBuild);
        readonly string _isOnlineKey = string.Format("{0}_{1}", nameof(SettingsService.IsOnline), VersionTracking.CurrentBuild);
        /// <summary>
        /// Built from the literal "Locale" rather than nameof, because this class has no Locale
        /// property. Only GetValueOrDefaultLocale reads it, with an empty-string default.
        /// </summary>
        readonly string _localeKey = string.Format("{0}_{1}", "Locale", VersionTracking.CurrentBuild);
        readonly string _severDateKey = string.Format("{0}_{1}", nameof(SettingsService.ServerDate), VersionTracking.CurrentBuild);
        readonly string _allAppMachinesCoursesKey = string.Format("{0}_{1}", nameof(SettingsService.AllAppMachinesCourses), VersionTracking.CurrentBuild);
        /// <summary>
        /// These two keys use the same name_build shape as the ones above.
        /// </summary>
        readonly string _nopCustomerIdKey = string.Format($"{nameof(NopCustomerId)}_{VersionTracking.CurrentBuild}");
        readonly string _nopCustomerGuidKey = string.Format($"{nameof(NopCustomerGuid)}_{VersionTracking.CurrentBuild}");

        /// <summary>
        /// The body does nothing. Every key is fixed by the field initializers, which run before
        /// it, so CurrentBuild is read once per key when the service is created.
        /// </summary>
        public SettingsService()
        {
        }                      

        public int NopCustomerId
        {
            get
            {
                return GetValueOrDefault(_nopCustomerIdKey, 0);
            }
            set
            {
                // Every setter calls this without awaiting the task, so it returns before the save
                // to the device finishes.
                AddOrUpdateValue(_nopCustomerIdKey, value);
            }
        }

        /// <summary>
        /// The Guid is stored boxed and read back with an exact Guid cast. Guid.Empty stands for an
        /// unset value.
        /// </summary>
        public Guid NopCustomerGuid
        {
            get
            {
                return GetValueOrDefault(_nopCustomerGuidKey, Guid.Empty);
            }
            set
            {
                AddOrUpdateValue(_nopCustomerGuidKey, value);
            }
        }

        public bool AutoClose
        {
            get
            {
                return GetValueOrDefault(_autoCloseKey, false);
            }
            set
            {
                AddOrUpdateValue(_autoCloseKey, value);
            }
        }

        public bool ForceCloudRefresh
        {
            get
            {
                return GetValueOrDefault(_forceCloudRefreshKey, false);
            }
            set
            {
                AddOrUpdateValue(_forceCloudRefreshKey, value);
            }
        }

        public string GuestKey
        {
            get => GetValueOrDefault(_guestKeyKey, "");
            set => AddOrUpdateValue(_guestKeyKey, value);
        }

        public bool IsActive
        {
            get => GetValueOrDefault(_isActiveKey, false);
            set => AddOrUpdateValue(_isActiveKey, value);
        }

        public bool IsOnline
        {
            get => GetValueOrDefault(_isOnlineKey, false);
            set => AddOrUpdateValue(_isOnlineKey, value);
        }

        /// <summary>
        /// Only ChannelId is persisted. Each read builds a new Channel holding just that id, so
        /// other members are not restored. Because a null Channel stores 0, reading it back gives a
        /// Channel with ChannelId 0, never null.
        /// </summary>
        public Channel Channel
        {
            get => new Channel { ChannelId = GetValueOrDefault(_channelKey, 0) };
            set => AddOrUpdateValue(_channelKey, value?.ChannelId ?? 0);
        }

        public int PlayerType
        {
            get
            {
                return GetValueOrDefault(_playerTypeKey, _playerTypeDefault);
            }
            set
            {
                AddOrUpdateValue(_playerTypeKey, value);
            }
        }

        public string AuthAccessToken
        {
            get
            {
                return GetValueOrDefault(_authAccessTokenKey, _authAccessTokenDefault);
            }
            set
            {
                AddOrUpdateValue(_authAccessTokenKey, value);
            }
        }

        public DateTime LoginDate
        {
            get
            {
                // This default is never stored. Until a value is saved, each read returns the
                // current time.
                return GetValueOrDefault(_loginDateKey, DateTime.Now);
            }
            set
            {
                AddOrUpdateValue(_loginDateKey, value);
            }
        }

        public DateTime ServerDate
        {
            get
            {
                // Same rule as LoginDate: until a value is saved, each read returns the current
                // time, so two reads can differ.
                return GetValueOrDefault(_severDateKey, DateTime.Now);
            }
            set
            {
                AddOrUpdateValue(_severDateKey, value);
            }
        }

        public int UserId
        {
            get
            {
                return GetValueOrDefault(_userIdKey, 0);
            }
            set
            {
                AddOrUpdateValue(_userIdKey, value);
            }
        }

        public string Username
        {
            get
            {
                return GetValueOrDefault(_usernameKey, "");
            }
            set
            {
                AddOrUpdateValue(_usernameKey, value);
            }
        }

        public string Email
        {
            get
            {
                return GetValueOrDefault(_emailKey, "");
            }
            set
            {
                AddOrUpdateValue(_emailKey, value);
            }
        }

        public DateTime LastUpdateDate
        {
            get
            {
                // MinValue is returned until a value has been saved.
                return GetValueOrDefault(_lastUpdateDateKey, DateTime.MinValue);
            }
            set
            {
                AddOrUpdateValue(_lastUpdateDateKey, value);
            }
        }

        /// <summary>
        /// Kept as JSON; empty until set.
        /// </summary>
        public List<AppMachineCourse> AllAppMachinesCourses
        {
            // JsonConvert returns null for the empty-string default, and the ?? then supplies a
            // new list. Each read deserializes a fresh list, so edits to the returned list are
            // kept only if the whole list is assigned back.
            get => Newtonsoft.Json.JsonConvert.DeserializeObject<List<AppMachineCourse>>(GetValueOrDefault(_allAppMachinesCoursesKey, "")) ?? new List<AppMachineCourse>();
            // Assigning null serializes to the text "null", which is not a null string, so it is
            // stored rather than removed; the getter then deserializes it to null and returns an
            // empty list.
            set => AddOrUpdateValue(_allAppMachinesCoursesKey, Newtonsoft.Json.JsonConvert.SerializeObject(value));
        }

        public string DeviceJson
        {
            get
            {
                return GetValueOrDefault(_deviceJsonKey, "");
            }
            set
            {
                AddOrUpdateValue(_deviceJsonKey, value);
            }
        }

        public string DisplayName
        {
            get
            {
                return GetValueOrDefault(_displayNameKey, "");

            }
            set
            {
                AddOrUpdateValue(_displayNameKey, value);
            }
        }

        public string MobilePhoneNumber
        {
            get
            {
                return GetValueOrDefault(_mobilePhoneNumberKey, "");

            }
            set
            {
                AddOrUpdateValue(_mobilePhoneNumberKey, value);
            }
        }

        public int TenantId
        {
            get
            {
                return GetValueOrDefault(_tenantIdKey, 0);
            }
            set
            {
                AddOrUpdateValue(_tenantIdKey, value);
            }
        }       

        /// <summary>
        /// These public overloads fix T to bool or string. The int, Guid and DateTime calls from
        /// the properties above bind to the private generic method instead.
        /// </summary>
        public bool GetValueOrDefault(string key, bool defaultValue) => GetValueOrDefault<bool>(key, defaultValue);

        public string GetValueOrDefault(string key, string defaultValue) => GetValueOrDefault<string>(key, defaultValue);

        /// <summary>
        /// Unlike the property setters, callers of these overloads receive the Task and can await
        /// the save.
        /// </summary>
        public Task AddOrUpdateValue(string key, bool value) => AddOrUpdateValue<bool>(key, value);

        public Task AddOrUpdateValue(string key, string value) => AddOrUpdateValue<string>(key, value);

        /// <summary>
        /// The value is read synchronously and wrapped in an already-completed Task, so no waiting
        /// happens here.
        /// </summary>
        public Task<string> GetValueOrDefaultLocale() => Task.FromResult(GetValueOrDefault(_localeKey, ""));

        private async Task AddOrUpdateValue<T>(string key, T value)
        {
            // Null removes the key instead of storing it, so the getter then returns its default
            // (AuthAccessToken goes back to string.Empty). Value types never take this branch.
            if (value == null) {
                // Remove also saves, but only when it actually deletes an entry.
                await Remove(key);
                // Returning here keeps a null from ever being written into the dictionary.
                return;
            }
            // The dictionary is updated first, so reads see the new value at once even if the save
            // below fails. A failed save is only logged.
            Application.Current.Properties[key] = value;
            try
            {
                // This persists the Properties dictionary to device storage; until it completes,
                // the new value exists only in memory.
                await Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so the returned Task still completes normally and an
                // awaiting caller cannot tell the save failed.
                Console.WriteLine("Unable to save: " + key + " Message: " + ex.Message);
            }

        }

        private T1 GetValueOrDefault<T1>(string key, T1 defaultValue = default(T1))
        {
            object value = null;
            // The ContainsKey check keeps the indexer from throwing on an absent key, which is why
            // an unset setting falls through to defaultValue.
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey(key))
            {
                value = Xamarin.Forms.Application.Current.Properties[key];
            }
            // This cast unboxes, so the stored object must be exactly T1. An int read back as long
            // throws InvalidCastException.
            return (value != null) ? (T1)value : defaultValue;
        }

        private async Task Remove(string key)
        {
            try
            {
                // A missing key throws from the indexer and is caught below, so removing an absent
                // key only writes a log line.
                if (Application.Current.Properties[key] != null)
                {
                    Application.Current.Properties.Remove(key);
                    // Saving only after an actual removal skips a write when nothing was deleted.
                    await Application.Current.SavePropertiesAsync();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to remove: " + key + " Message: " + ex.Message);
            }
        }

    }
}
