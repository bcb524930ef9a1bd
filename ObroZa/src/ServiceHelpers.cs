using System;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Services.Settings;

namespace ObroZa
{
    /// <summary>
    /// Small lookups that the services share: the server address, the token a call is made under,
    /// the device key and the analytics date shifts.
    /// </summary>
    public static class ApiBaseUrlProvider
    {
        public static string GetBaseUrl() => GlobalSetting.BaseUrl;
    }

    public static class ActivationKeys
    {
        /// <summary>
        /// The signed-in user's access token, under which the activations are read and synced.
        /// </summary>
        public static string GetActivationKey(ISettingsService settings) => settings.AuthAccessToken;
    }

    public static class GuidProvider
    {
        /// <summary>
        /// The signed-in shop customer's id.
        /// </summary>
        public static System.Guid Get(ISettingsService settings) => settings.NopCustomerGuid;
    }

    public static class DeviceKeyProvider
    {
        public static string GetDeviceKey(IDeviceService device) => device.Id();
    }

    public static class Obroza_ProductMapping_Activation
    {
        public const string ActivationId = nameof(ActivationId);
    }

    public static class DateTimeCalculator
    {
        public static DateTime Add(DateTime value, TimeSpan span) => value.Add(span);
    }

    public static class StartDateReader
    {
        public static DateTime Read(AnalyticsDetails21 detail) => detail.StartDateTimeDetails;
    }

    public static class EndDateReader
    {
        public static DateTime Read(AnalyticsDetails21 detail) => detail.EndDateTimeDetails;
    }
}
