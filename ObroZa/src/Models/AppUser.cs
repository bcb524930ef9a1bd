using System;
namespace ObroZa.Models
{
    /// <summary>
    /// Carries product, serial key, device and tenant data in one flat object; every property is
    /// freely settable with no checks, so keeping paired values such as Opens and SerialKeyOpens
    /// consistent is up to the code that fills them.
    /// </summary>
    public class ProductJson
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, unlike Id, so a missing product reference stays null instead of defaulting to
        /// 0.
        /// </summary>
        public int? ProductId { get; set; }
        public int ProductCode { get; set; }
        public string Name { get; set; }
        public string ProductTitle { get; set; }
        public string ShortDescription { get; set; }
        public string LongDescription { get; set; }
        public int SortOrder { get; set; }
        public string ImageUrl { get; set; }
        public bool HasTranscript { get; set; }
        public int UserId { get; set; }
        public int Opens { get; set; }
        public float WatchTime { get; set; }
        public int ValidityInDays { get; set; }
        /// <summary>
        /// Int16 limits these values to -32768 through 32767, a narrower range than their int
        /// counterparts Opens and ValidityInDays.
        /// </summary>
        public Int16 EOpens { get; set; }
        public Int16 EWatchTime { get; set; }
        public Int16 EValidity { get; set; }
        public int UpdateFrequencyInDays { get; set; }
        public bool AllowSecondScreen { get; set; }
        public bool AutoApprove { get; set; }
        public string ContactName { get; set; }
        public string ContactDescription { get; set; }
        public string ContactEmail { get; set; }
        public string ContactMobile { get; set; }
        public string SupportInfo { get; set; }
        public int TotalAllowedDuration { get; set; }
        public string AllowedDevices { get; set; }
        public int CreditRequired { get; set; }
        /// <summary>
        /// Int64 and long are the same type, so Size and TotalDuration hold the same range.
        /// </summary>
        public Int64 Size { get; set; }
        public long TotalDuration { get; set; }
        public string UrlSlug { get; set; }
        /// <summary>
        /// Nullable, so a product with no tenant keeps null rather than 0.
        /// </summary>
        public int? TenantId { get; set; }
        public DateTime ValidFrom { get; set; }
        /// <summary>
        /// An unset DateTime is DateTime.MinValue, so IsExpired reports true when ValidTo has never
        /// been assigned.
        /// </summary>
        public DateTime ValidTo { get; set; }
        public int SerialKeyId { get; set; }
        public string SerialKeySerial { get; set; }
        public string ProductS3FilePath { get; set; }
        public int ProductS3Version { get; set; }
        public bool SerialKeyAnalyticsRequired { get; set; }
        public bool Unregistered { get; set; }        
        public bool Unblocked { get; set; }
        public string DeviceKey { get; set; }
        public int Channel { get; set; }
        public int SerialKeyOpens { get; set; }
        public float SerialKeyWatchTime { get; set; }
        public bool SerialKeyAllowSecondScreen { get; set; }
        public bool ProductIsLiveClassIncluded { get; set; }
        public string SysInfo { get; set; }
        public string DeviceType { get; set; }
        public string PublicIpAddress { get; set; }
        public string SerialKeyAllowedDevices { get; set; }
        public int SerialKeyEStatus { get; set; }
        public int SerialKeyUpdateFrequencyInDays { get; set; }
        public String SerialKeyEDeviceLockingType { get; set; }
        public string SerialKeySwitchCount { get; set; }
        public bool SerialKeyIsLiveClassIncluded { get; set; }
        public string ProductAmsServerUrl { get; set; }
        /// <summary>
        /// Null until assigned, so callers must check before indexing or enumerating.
        /// </summary>
        public string[] SerialKeyItems { get; set; }
        public int SerialKeyAccessStatus { get; set; }
        /// <summary>
        /// Recomputed on each read by comparing against DateTime.Today, which is midnight of the
        /// current day; a ValidTo of yesterday 23:59 gives true, while one of today 00:00 or later
        /// gives false.
        /// </summary>
        public bool IsExpired => ValidTo < DateTime.Today;
    }

    /// <summary>
    /// Holds server addresses, REST URLs and key strings as plain string properties, storing them
    /// exactly as assigned with no transformation of its own.
    /// </summary>
    public class ProductRetrive
    {
        public string EntityId { get; set; }
        public string VodAppName { get; set; }
        public string SecureServerAddress { get; set; }
        public string AppName { get; set; }
        public string ConfSettingsEncServerAddress { get; set; }
        public string ConfSettingsEncRestUrl { get; set; }
        public string ConfSettingsEncApiSecretKey { get; set; }
        public string ChatSettingsEncServerAddress { get; set; }
        public string ChatSettingsEncRestUrl { get; set; }
        public string ChatSettingsEncApiSecretKey { get; set; }
        public string VodSettingsEncServerAddress { get; set; }
        public string VodSettingsEncRestUrl { get; set; }
        public string VodSettingsEncApiSecretKey { get; set; }
        public string SignedUrlVODEncAccessKey { get; set; }
        public string SignedUrlVODEncBucketName { get; set; }
        public string SignedUrlVODEncEndpointUrl { get; set; }
        public string SignedUrlVODEncSecretKey { get; set; }
        /// <summary>
        /// Nullable Int16, so an unset server type stays null instead of 0.
        /// </summary>
        public Int16? LiveServerType { get; set; }
        public string ConfSettingsEncHashSecretKey { get; set; }
        /// <summary>
        /// Stored as given in a plain string, like the other fields in this class.
        /// </summary>
        public string EncZoomMeetingID { get; set; }
        public string EncZoomMeetingPassword { get; set; }


    }
}
