/*
 * Holds one product record for Xamarin.Forms views: catalogue data, serial-key and licence fields,
 * server settings for conference, chat and VOD streaming, and viewing progress. Most setters go
 * through SetProperty, which stores a value only when it differs and then raises PropertyChanged
 * for a list of names. Those lists include the computed read-only properties that read the field,
 * such as ProductTitleTruncated, IsHls, IsExpired and ModifiedDate, so bindings on them refresh
 * too. Status is derived from a few inputs: expiry from ValidTo, registration from DeviceKey
 * against the current device's key, HLS from two conference style numbers, and progress from
 * ConsumeTime over TotalTime. GroupId is recomputed from expiry and DeviceKey when it is assigned
 * a different value, and Background and ProductStatus map that group to a colour and a label, so
 * ValidTo and DeviceKey need to be set before GroupId is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ObroZa.Contracts;
using Xamarin.Forms;

namespace ObroZa.Models
{
    public partial class Product : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only through the OnPropertyChanged overloads at the end of the class, which do
        /// nothing while there are no subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private int _id;
        public int Id
        {
            get => _id;
            // SetProperty ignores an assignment equal to the stored value, so setting the same Id
            // again raises no event; the plain properties below all follow this pattern.
            set => SetProperty(ref _id, value, nameof(Id));
        }

        private int? _productId;
        /// <summary>
        /// Nullable, so null and 0 are distinct: changing from null to 0 counts as a change and
        /// raises ProductId.
        /// </summary>
        public int? ProductId
        {
            get => _productId;
            set => SetProperty(ref _productId, value, nameof(ProductId));
        }

        private int _productCode;
        public int ProductCode
        {
            get => _productCode;
            set => SetProperty(ref _productCode, value, nameof(ProductCode));
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value, nameof(Name));
        }

        private string _productTitle;
        public string ProductTitle
        {
            get => _productTitle;
            // The computed name is raised before ProductTitle itself, because SetProperty raises
            // names in the order given; a label bound to the short form refreshes whenever the
            // full title changes.
            set => SetProperty(ref _productTitle, value, nameof(ProductTitleTruncated), nameof(ProductTitle));
        }

        public string ProductTitleTruncated
        {
            get
            {
                // Titles of up to 15 characters pass through unchanged; longer ones keep their
                // first 12 characters plus three dots, so the result is at most 15 characters. A
                // 20-character title gives 12 + 3 = 15, and a 16-character one also gives 15.
                // ProductTitle must be set before this is read, because the length check
                // dereferences it and a null title throws.
                return ProductTitle.Length <= 15 ? 
                    ProductTitle : 
                    ProductTitle.Substring(0,12) + @"...";
            }
        }

        private string _shortDescription;
        public string ShortDescription
        {
            get => _shortDescription;
            set => SetProperty(ref _shortDescription, value, nameof(ShortDescription));
        }

        private string _longDescription;
        public string LongDescription
        {
            get => _longDescription;
            set => SetProperty(ref _longDescription, value, nameof(LongDescription));
        }

        private int _sortOrder;
        public int SortOrder
        {
            get => _sortOrder;
            set => SetProperty(ref _sortOrder, value, nameof(SortOrder));
        }

        private string _imageUrl;
        public string ImageUrl
        {
            get => _imageUrl;
            set => SetProperty(ref _imageUrl, value, nameof(ImageUrl));
        }

        private int _activationLogId;
        public int ActivationLogId
        {
            get => _activationLogId;
            set => SetProperty(ref _activationLogId, value, nameof(ActivationLogId));
        }

        private string _tenantName;
        public string TenantName
        {
            get => _tenantName;
            // Raises ModifiedTenantName first so the shortened tenant name shown in views follows
            // every change of TenantName.
            set => SetProperty(ref _tenantName, value, nameof(ModifiedTenantName), nameof(TenantName));
        }

        public string ModifiedTenantName
        {
            get
            {
                // Starts empty so a null TenantName yields an empty string rather than null.
                string subString = @"";
                if (!(TenantName is null))
                {
                    // Split on either parenthesis and keep the first piece, which is the text
                    // before the first '(' or ')'. For "Abc (Xyz)" this gives "Abc " with its
                    // trailing space kept, and a name without parentheses comes back whole.
                    subString = TenantName.Split('(',')')[0];
                }
                return subString;
            }

        }

        private string _productShortDescription;
        public string ProductShortDescription
        {
            get => _productShortDescription;
            set => SetProperty(ref _productShortDescription, value, nameof(ProductShortDescription));
        }

        private bool _hasTranscript;
        public bool HasTranscript
        {
            get => _hasTranscript;
            set => SetProperty(ref _hasTranscript, value, nameof(HasTranscript));
        }

        private int _userId;
        public int UserId
        {
            get => _userId;
            set => SetProperty(ref _userId, value, nameof(UserId));
        }

        private int _opens;
        public int Opens
        {
            get => _opens;
            set => SetProperty(ref _opens, value, nameof(Opens));
        }

        private float _watchTime;
        /// <summary>
        /// A float, so SetProperty compares it with the default float comparer, which treats two
        /// NaN values as equal; assigning NaN twice raises only one event.
        /// </summary>
        public float WatchTime
        {
            get => _watchTime;
            set => SetProperty(ref _watchTime, value, nameof(WatchTime));
        }

        private int _validityInDays;
        public int ValidityInDays
        {
            get => _validityInDays;
            set => SetProperty(ref _validityInDays, value, nameof(ValidityInDays));
        }

        private short _eOpens;
        public short EOpens
        {
            get => _eOpens;
            set => SetProperty(ref _eOpens, value, nameof(EOpens));
        }

        private short _eWatchTime;
        public short EWatchTime
        {
            get => _eWatchTime;
            set => SetProperty(ref _eWatchTime, value, nameof(EWatchTime));
        }

        private short _eValidity;
        public short EValidity
        {
            get => _eValidity;
            set => SetProperty(ref _eValidity, value, nameof(EValidity));
        }

        private int _updateFrequencyInDays;
        public int UpdateFrequencyInDays
        {
            get => _updateFrequencyInDays;
            set => SetProperty(ref _updateFrequencyInDays, value, nameof(UpdateFrequencyInDays));
        }

        private bool _allowSecondScreen;
        public bool AllowSecondScreen
        {
            get => _allowSecondScreen;
            set => SetProperty(ref _allowSecondScreen, value, nameof(AllowSecondScreen));
        }

        private bool _autoApprove;
        public bool AutoApprove
        {
            get => _autoApprove;
            set => SetProperty(ref _autoApprove, value, nameof(AutoApprove));
        }

        private string _contactName;
        public string ContactName
        {
            get => _contactName;
            set => SetProperty(ref _contactName, value, nameof(ContactName));
        }

        private string _contactDescription;
        public string ContactDescription
        {
            get => _contactDescription;
            set => SetProperty(ref _contactDescription, value, nameof(ContactDescription));
        }

        private string _contactEmail;
        public string ContactEmail
        {
            get => _contactEmail;
            set => SetProperty(ref _contactEmail, value, nameof(ContactEmail));
        }

        private string _contactMobile;
        public string ContactMobile
        {
            get => _contactMobile;
            set => SetProperty(ref _contactMobile, value, nameof(ContactMobile));
        }

        private string _productSupportInfo;
        public string ProductSupportInfo
        {
            get => _productSupportInfo;
            set => SetProperty(ref _productSupportInfo, value, nameof(ProductSupportInfo));
        }

        private int _totalAllowedDuration;
        public int TotalAllowedDuration
        {
            get => _totalAllowedDuration;
            set => SetProperty(ref _totalAllowedDuration, value, nameof(TotalAllowedDuration));
        }

        private string _serialKeyAllowedDevices;
        public string SerialKeyAllowedDevices
        {
            get => _serialKeyAllowedDevices;
            set => SetProperty(ref _serialKeyAllowedDevices, value, nameof(SerialKeyAllowedDevices));
        }

        private int _creditRequired;
        public int CreditRequired
        {
            get => _creditRequired;
            set => SetProperty(ref _creditRequired, value, nameof(CreditRequired));
        }

        private long _size;
        public long Size
        {
            get => _size;
            set => SetProperty(ref _size, value, nameof(Size));
        }

        private long _totalDuration;
        public long TotalDuration
        {
            get => _totalDuration;
            set => SetProperty(ref _totalDuration, value, nameof(TotalDuration));
        }

        private string _urlSlug;
        public string UrlSlug
        {
            get => _urlSlug;
            set => SetProperty(ref _urlSlug, value, nameof(UrlSlug));
        }

        private int? _tenantId;
        public int? TenantId
        {
            get => _tenantId;
            set => SetProperty(ref _tenantId, value, nameof(TenantId));
        }

        private DateTime _validFrom;
        public DateTime ValidFrom
        {
            get => _validFrom;
            // Also raises ModifiedDate1, the formatted text of this value, so a bound start-date
            // label refreshes.
            set => SetProperty(ref _validFrom, value, nameof(ModifiedDate1), nameof(ValidFrom));
        }

        private DateTime _validTo;
        public DateTime ValidTo
        {
            get => _validTo;
            // Raises the four computed properties that read ValidTo, then ValidTo itself. GroupId,
            // Background and ProductStatus are not in the list, so they keep the group chosen the
            // last time GroupId was assigned.
            set => SetProperty(ref _validTo, value, nameof(IsAbouttoExpired), nameof(ModifiedDate), nameof(IsExpired), nameof(ProductStatus1), nameof(ValidTo));
        }

        private int _serialKeyId;
        public int SerialKeyId
        {
            get => _serialKeyId;
            set => SetProperty(ref _serialKeyId, value, nameof(SerialKeyId));
        }

        private int _serialKeyConfStyle;
        public int SerialKeyConfStyle
        {
            get => _serialKeyConfStyle;
            // IsHls reads this value, so the setter raises IsHls ahead of its own name.
            set => SetProperty(ref _serialKeyConfStyle, value, nameof(IsHls), nameof(SerialKeyConfStyle));
        }

        private string _serialKeySerial;
        public string SerialKeySerial
        {
            get => _serialKeySerial;
            set => SetProperty(ref _serialKeySerial, value, nameof(SerialKeySerial));
        }

        private string _productS3FilePath;
        public string ProductS3FilePath
        {
            get => _productS3FilePath;
            set => SetProperty(ref _productS3FilePath, value, nameof(ProductS3FilePath));
        }

        private int _productS3Version;
        public int ProductS3Version
        {
            get => _productS3Version;
            set => SetProperty(ref _productS3Version, value, nameof(ProductS3Version));
        }

        private int _serialKeyTotalAllowedDuration;
        public int SerialKeyTotalAllowedDuration
        {
            get => _serialKeyTotalAllowedDuration;
            set => SetProperty(ref _serialKeyTotalAllowedDuration, value, nameof(SerialKeyTotalAllowedDuration));
        }

        private bool _serialKeyAnalyticsRequired;
        public bool SerialKeyAnalyticsRequired
        {
            get => _serialKeyAnalyticsRequired;
            set => SetProperty(ref _serialKeyAnalyticsRequired, value, nameof(SerialKeyAnalyticsRequired));
        }

        private bool _unblocked;
        public bool Unblocked
        {
            get => _unblocked;
            set => SetProperty(ref _unblocked, value, nameof(Unblocked));
        }

        private string _deviceKey;
        public string DeviceKey
        {
            get => _deviceKey;
            // Written out instead of using SetProperty, with the same effect: an equal value
            // returns early, otherwise the field is stored and the two registration flags that
            // compare against it are raised before DeviceKey itself.
            set
            {
                // Plain string equality: null and empty are different values here, so going from
                // null to empty still raises all three events.
                if (value == _deviceKey) return;
                _deviceKey = value;
                // GroupId is not recomputed here; its group stays as chosen when GroupId was last
                // assigned.
                OnPropertyChanged("Unregistered");
                OnPropertyChanged("Registered");
                OnPropertyChanged("DeviceKey");
            }
        }

        private int _channel;
        public int Channel
        {
            get => _channel;
            set => SetProperty(ref _channel, value, nameof(Channel));
        }

        private int _serialKeyOpens;
        public int SerialKeyOpens
        {
            get => _serialKeyOpens;
            set => SetProperty(ref _serialKeyOpens, value, nameof(SerialKeyOpens));
        }

        private float _serialKeyWatchTime;
        public float SerialKeyWatchTime
        {
            get => _serialKeyWatchTime;
            set => SetProperty(ref _serialKeyWatchTime, value, nameof(SerialKeyWatchTime));
        }

        private bool _serialKeyAllowSecondScreen;
        public bool SerialKeyAllowSecondScreen
        {
            get => _serialKeyAllowSecondScreen;
            set => SetProperty(ref _serialKeyAllowSecondScreen, value, nameof(SerialKeyAllowSecondScreen));
        }

        private bool _productIsLiveClassIncluded;
        public bool ProductIsLiveClassIncluded
        {
            get => _productIsLiveClassIncluded;
            set => SetProperty(ref _productIsLiveClassIncluded, value, nameof(ProductIsLiveClassIncluded));
        }

        private string _serialKeySysInfo;
        public string SerialKeySysInfo
        {
            get => _serialKeySysInfo;
            set => SetProperty(ref _serialKeySysInfo, value, nameof(SerialKeySysInfo));
        }

        private string _deviceType;
        public string DeviceType
        {
            get => _deviceType;
            set => SetProperty(ref _deviceType, value, nameof(DeviceType));
        }

        private string _publicIpAddress;
        public string PublicIpAddress
        {
            get => _publicIpAddress;
            set => SetProperty(ref _publicIpAddress, value, nameof(PublicIpAddress));
        }

        private int _serialKeyEStatus;
        public int SerialKeyEStatus
        {
            get => _serialKeyEStatus;
            set => SetProperty(ref _serialKeyEStatus, value, nameof(SerialKeyEStatus));
        }

        private int _serialKeyUpdateFrequencyInDays;
        public int SerialKeyUpdateFrequencyInDays
        {
            get => _serialKeyUpdateFrequencyInDays;
            set => SetProperty(ref _serialKeyUpdateFrequencyInDays, value, nameof(SerialKeyUpdateFrequencyInDays));
        }

        private int _serialKeyWaterMarkText;
        public int SerialKeyWaterMarkText
        {
            get => _serialKeyWaterMarkText;
            set => SetProperty(ref _serialKeyWaterMarkText, value, nameof(SerialKeyWaterMarkText));
        }

        private string _userMobilePhoneNumber;
        public string UserMobilePhoneNumber
        {
            get => _userMobilePhoneNumber;
            set => SetProperty(ref _userMobilePhoneNumber, value, nameof(UserMobilePhoneNumber));
        }

        private int _serialKeyEDeviceLockingType;
        public int SerialKeyEDeviceLockingType
        {
            get => _serialKeyEDeviceLockingType;
            set => SetProperty(ref _serialKeyEDeviceLockingType, value, nameof(SerialKeyEDeviceLockingType));
        }

        private int _serialKeySwitichingDevice;
        public int SerialKeySwitichingDevice
        {
            get => _serialKeySwitichingDevice;
            set => SetProperty(ref _serialKeySwitichingDevice, value, nameof(SerialKeySwitichingDevice));
        }

        private int _serialKeySwitchCount;
        public int SerialKeySwitchCount
        {
            get => _serialKeySwitchCount;
            set => SetProperty(ref _serialKeySwitchCount, value, nameof(SerialKeySwitchCount));
        }

        private bool _serialKeyIsLiveClassIncluded;
        public bool SerialKeyIsLiveClassIncluded
        {
            get => _serialKeyIsLiveClassIncluded;
            set => SetProperty(ref _serialKeyIsLiveClassIncluded, value, nameof(SerialKeyIsLiveClassIncluded));
        }

        private string _productAmsServerUrl;
        public string ProductAmsServerUrl
        {
            get => _productAmsServerUrl;
            set => SetProperty(ref _productAmsServerUrl, value, nameof(ProductAmsServerUrl));
        }

        private int _serialKeyEWatchTimeType;
        public int SerialKeyEWatchTimeType
        {
            get => _serialKeyEWatchTimeType;
            set => SetProperty(ref _serialKeyEWatchTimeType, value, nameof(SerialKeyEWatchTimeType));
        }

        private int _serialKeyAccessStatus;
        public int SerialKeyAccessStatus
        {
            get => _serialKeyAccessStatus;
            set => SetProperty(ref _serialKeyAccessStatus, value, nameof(SerialKeyAccessStatus));
        }

        private int _serialKeyWithinDeviceCount;
        public int SerialKeyWithinDeviceCount
        {
            get => _serialKeyWithinDeviceCount;
            set => SetProperty(ref _serialKeyWithinDeviceCount, value, nameof(SerialKeyWithinDeviceCount));
        }

        private int _productConfStyle;
        public int ProductConfStyle
        {
            get => _productConfStyle;
            // IsHls combines this value with SerialKeyConfStyle, so either setter must raise IsHls
            // for bindings to see a change.
            set => SetProperty(ref _productConfStyle, value, nameof(IsHls), nameof(ProductConfStyle));
        }

        private int _confStyle;
        public int ConfStyle
        {
            get => _confStyle;
            set => SetProperty(ref _confStyle, value, nameof(ConfStyle));
        }

        private string _secretKeyJWTFilterRestApi;
        public string SecretKeyJWTFilterRestApi
        {
            get => _secretKeyJWTFilterRestApi;
            set => SetProperty(ref _secretKeyJWTFilterRestApi, value, nameof(SecretKeyJWTFilterRestApi));
        }

        private string _vodSecretKeyJWTFilterRestApi;
        public string VodSecretKeyJWTFilterRestApi
        {
            get => _vodSecretKeyJWTFilterRestApi;
            set => SetProperty(ref _vodSecretKeyJWTFilterRestApi, value, nameof(VodSecretKeyJWTFilterRestApi));
        }

        private string _secureRestUrl;
        public string SecureRestUrl
        {
            get => _secureRestUrl;
            set => SetProperty(ref _secureRestUrl, value, nameof(SecureRestUrl));
        }

        private string _secureServerUrl;
        public string SecureServerUrl
        {
            get => _secureServerUrl;
            set => SetProperty(ref _secureServerUrl, value, nameof(SecureServerUrl));
        }

        private string _vodSecureServerUrl;
        public string VodSecureServerUrl
        {
            get => _vodSecureServerUrl;
            set => SetProperty(ref _vodSecureServerUrl, value, nameof(VodSecureServerUrl));
        }

        private string _vodSecureRestUrl;
        public string VodSecureRestUrl
        {
            get => _vodSecureRestUrl;
            set => SetProperty(ref _vodSecureRestUrl, value, nameof(VodSecureRestUrl));
        }

        private string _vodAppName;
        public string VodAppName
        {
            get => _vodAppName;
            set => SetProperty(ref _vodAppName, value, nameof(VodAppName));
        }

        private string _secureServerAddress;
        public string SecureServerAddress
        {
            get => _secureServerAddress;
            set => SetProperty(ref _secureServerAddress, value, nameof(SecureServerAddress));
        }

        private int _chatStyle;
        public int ChatStyle
        {
            get => _chatStyle;
            set => SetProperty(ref _chatStyle, value, nameof(ChatStyle));
        }

        private string _productModuleS3FilePath;
        public string ProductModuleS3FilePath
        {
            get => _productModuleS3FilePath;
            set => SetProperty(ref _productModuleS3FilePath, value, nameof(ProductModuleS3FilePath));
        }

        private string _appName;
        public string AppName
        {
            get => _appName;
            set => SetProperty(ref _appName, value, nameof(AppName));
        }

        private short _confSettingsServerType;
        /// <summary>
        /// The conference, chat and VOD settings each hold the same nine fields: server type,
        /// tenant id, server address, REST URL, publish and play token types, API and hash secret
        /// keys, and RTMP URL. They are stored through SetProperty, and no computed property in
        /// this class reads them.
        /// </summary>
        public short ConfSettingsServerType
        {
            get => _confSettingsServerType;
            set => SetProperty(ref _confSettingsServerType, value, nameof(ConfSettingsServerType));
        }

        private int _confSettingsTenantId;
        public int ConfSettingsTenantId
        {
            get => _confSettingsTenantId;
            set => SetProperty(ref _confSettingsTenantId, value, nameof(ConfSettingsTenantId));
        }

        private string _confSettingsServerAddress;
        public string ConfSettingsServerAddress
        {
            get => _confSettingsServerAddress;
            set => SetProperty(ref _confSettingsServerAddress, value, nameof(ConfSettingsServerAddress));
        }

        private string _confSettingsRestUrl;
        public string ConfSettingsRestUrl
        {
            get => _confSettingsRestUrl;
            set => SetProperty(ref _confSettingsRestUrl, value, nameof(ConfSettingsRestUrl));
        }

        private short _confSettingsPublishTokenType;
        public short ConfSettingsPublishTokenType
        {
            get => _confSettingsPublishTokenType;
            set => SetProperty(ref _confSettingsPublishTokenType, value, nameof(ConfSettingsPublishTokenType));
        }

        private short _confSettingsPlayTokenType;
        public short ConfSettingsPlayTokenType
        {
            get => _confSettingsPlayTokenType;
            set => SetProperty(ref _confSettingsPlayTokenType, value, nameof(ConfSettingsPlayTokenType));
        }

        private string _confSettingsApiSecretKey;
        public string ConfSettingsApiSecretKey
        {
            get => _confSettingsApiSecretKey;
            set => SetProperty(ref _confSettingsApiSecretKey, value, nameof(ConfSettingsApiSecretKey));
        }

        private string _confSettingsHashSecretKey;
        public string ConfSettingsHashSecretKey
        {
            get => _confSettingsHashSecretKey;
            set => SetProperty(ref _confSettingsHashSecretKey, value, nameof(ConfSettingsHashSecretKey));
        }

        private string _confSettingsRtmpUrl;
        public string ConfSettingsRtmpUrl
        {
            get => _confSettingsRtmpUrl;
            set => SetProperty(ref _confSettingsRtmpUrl, value, nameof(ConfSettingsRtmpUrl));
        }

        private short _chatSettingsServerType;
        public short ChatSettingsServerType
        {
            get => _chatSettingsServerType;
            set => SetProperty(ref _chatSettingsServerType, value, nameof(ChatSettingsServerType));
        }

        private int _chatSettingsTenantId;
        public int ChatSettingsTenantId
        {
            get => _chatSettingsTenantId;
            set => SetProperty(ref _chatSettingsTenantId, value, nameof(ChatSettingsTenantId));
        }

        private string _chatSettingsServerAddress;
        public string ChatSettingsServerAddress
        {
            get => _chatSettingsServerAddress;
            set => SetProperty(ref _chatSettingsServerAddress, value, nameof(ChatSettingsServerAddress));
        }

        private string _chatSettingsRestUrl;
        public string ChatSettingsRestUrl
        {
            get => _chatSettingsRestUrl;
            set => SetProperty(ref _chatSettingsRestUrl, value, nameof(ChatSettingsRestUrl));
        }

        private short _chatSettingsPublishTokenType;
        public short ChatSettingsPublishTokenType
        {
            get => _chatSettingsPublishTokenType;
            set => SetProperty(ref _chatSettingsPublishTokenType, value, nameof(ChatSettingsPublishTokenType));
        }

        private short _chatSettingsPlayTokenType;
        public short ChatSettingsPlayTokenType
        {
            get => _chatSettingsPlayTokenType;
            set => SetProperty(ref _chatSettingsPlayTokenType, value, nameof(ChatSettingsPlayTokenType));
        }

        private string _chatSettingsApiSecretKey;
        public string ChatSettingsApiSecretKey
        {
            get => _chatSettingsApiSecretKey;
            set => SetProperty(ref _chatSettingsApiSecretKey, value, nameof(ChatSettingsApiSecretKey));
        }

        private string _chatSettingsHashSecretKey;
        public string ChatSettingsHashSecretKey
        {
            get => _chatSettingsHashSecretKey;
            set => SetProperty(ref _chatSettingsHashSecretKey, value, nameof(ChatSettingsHashSecretKey));
        }

        private string _chatSettingsRtmpUrl;
        public string ChatSettingsRtmpUrl
        {
            get => _chatSettingsRtmpUrl;
            set => SetProperty(ref _chatSettingsRtmpUrl, value, nameof(ChatSettingsRtmpUrl));
        }

        private string _confSettingsEncServerAddress;
        /// <summary>
        /// The Enc fields for conference, alternate live server, chat and VOD each carry a server
        /// address, REST URL, API key and hash key. Like the plain settings, they are stored and
        /// raised as given, with no derived properties.
        /// </summary>
        public string ConfSettingsEncServerAddress
        {
            get => _confSettingsEncServerAddress;
            set => SetProperty(ref _confSettingsEncServerAddress, value, nameof(ConfSettingsEncServerAddress));
        }

        private string _confSettingsEncRestUrl;
        public string ConfSettingsEncRestUrl
        {
            get => _confSettingsEncRestUrl;
            set => SetProperty(ref _confSettingsEncRestUrl, value, nameof(ConfSettingsEncRestUrl));
        }

        private string _confSettingsEncApiSecretKey;
        public string ConfSettingsEncApiSecretKey
        {
            get => _confSettingsEncApiSecretKey;
            set => SetProperty(ref _confSettingsEncApiSecretKey, value, nameof(ConfSettingsEncApiSecretKey));
        }

        private string _confSettingsEncHashSecretKey;
        public string ConfSettingsEncHashSecretKey
        {
            get => _confSettingsEncHashSecretKey;
            set => SetProperty(ref _confSettingsEncHashSecretKey, value, nameof(ConfSettingsEncHashSecretKey));
        }

        private string _alternateLiveServerEncServerAddress;
        public string AlternateLiveServerEncServerAddress
        {
            get => _alternateLiveServerEncServerAddress;
            set => SetProperty(ref _alternateLiveServerEncServerAddress, value, nameof(AlternateLiveServerEncServerAddress));
        }

        private string _alternateLiveServerEncRestUrl;
        public string AlternateLiveServerEncRestUrl
        {
            get => _alternateLiveServerEncRestUrl;
            set => SetProperty(ref _alternateLiveServerEncRestUrl, value, nameof(AlternateLiveServerEncRestUrl));
        }

        private string _alternateLiveServerEncApiSecretKey;
        public string AlternateLiveServerEncApiSecretKey
        {
            get => _alternateLiveServerEncApiSecretKey;
            set => SetProperty(ref _alternateLiveServerEncApiSecretKey, value, nameof(AlternateLiveServerEncApiSecretKey));
        }

        private string _alternateLiveServerEncHashSecretKey;
        public string AlternateLiveServerEncHashSecretKey
        {
            get => _alternateLiveServerEncHashSecretKey;
            set => SetProperty(ref _alternateLiveServerEncHashSecretKey, value, nameof(AlternateLiveServerEncHashSecretKey));
        }

        private string _chatSettingsEncServerAddress;
        public string ChatSettingsEncServerAddress
        {
            get => _chatSettingsEncServerAddress;
            set => SetProperty(ref _chatSettingsEncServerAddress, value, nameof(ChatSettingsEncServerAddress));
        }

        private string _chatSettingsEncRestUrl;
        public string ChatSettingsEncRestUrl
        {
            get => _chatSettingsEncRestUrl;
            set => SetProperty(ref _chatSettingsEncRestUrl, value, nameof(ChatSettingsEncRestUrl));
        }

        private string _chatSettingsEncApiSecretKey;
        public string ChatSettingsEncApiSecretKey
        {
            get => _chatSettingsEncApiSecretKey;
            set => SetProperty(ref _chatSettingsEncApiSecretKey, value, nameof(ChatSettingsEncApiSecretKey));
        }

        private string _chatSettingsEncHashSecretKey;
        public string ChatSettingsEncHashSecretKey
        {
            get => _chatSettingsEncHashSecretKey;
            set => SetProperty(ref _chatSettingsEncHashSecretKey, value, nameof(ChatSettingsEncHashSecretKey));
        }

        private string _vodSettingsEncServerAddress;
        public string VodSettingsEncServerAddress
        {
            get => _vodSettingsEncServerAddress;
            set => SetProperty(ref _vodSettingsEncServerAddress, value, nameof(VodSettingsEncServerAddress));
        }

        private string _vodSettingsEncRestUrl;
        public string VodSettingsEncRestUrl
        {
            get => _vodSettingsEncRestUrl;
            set => SetProperty(ref _vodSettingsEncRestUrl, value, nameof(VodSettingsEncRestUrl));
        }

        private string _vodSettingsEncApiSecretKey;
        public string VodSettingsEncApiSecretKey
        {
            get => _vodSettingsEncApiSecretKey;
            set => SetProperty(ref _vodSettingsEncApiSecretKey, value, nameof(VodSettingsEncApiSecretKey));
        }

        private string _vodSettingsEncHashSecretKey;
        public string VodSettingsEncHashSecretKey
        {
            get => _vodSettingsEncHashSecretKey;
            set => SetProperty(ref _vodSettingsEncHashSecretKey, value, nameof(VodSettingsEncHashSecretKey));
        }

        private string _signedUrlVODEncBucketName;
        /// <summary>
        /// Bucket, access key, secret key and endpoint for signed VOD URLs; they are stored as
        /// strings with no parsing or checks here.
        /// </summary>
        public string SignedUrlVODEncBucketName
        {
            get => _signedUrlVODEncBucketName;
            set => SetProperty(ref _signedUrlVODEncBucketName, value, nameof(SignedUrlVODEncBucketName));
        }

        private string _signedUrlVODEncAccessKey;
        public string SignedUrlVODEncAccessKey
        {
            get => _signedUrlVODEncAccessKey;
            set => SetProperty(ref _signedUrlVODEncAccessKey, value, nameof(SignedUrlVODEncAccessKey));
        }

        private string _signedUrlVODEncSecretKey;
        public string SignedUrlVODEncSecretKey
        {
            get => _signedUrlVODEncSecretKey;
            set => SetProperty(ref _signedUrlVODEncSecretKey, value, nameof(SignedUrlVODEncSecretKey));
        }

        private string _signedUrlVODEncEndpointUrl;
        public string SignedUrlVODEncEndpointUrl
        {
            get => _signedUrlVODEncEndpointUrl;
            set => SetProperty(ref _signedUrlVODEncEndpointUrl, value, nameof(SignedUrlVODEncEndpointUrl));
        }

        private string _productImageUrl;
        public string ProductImageUrl
        {
            // The getter substitutes a fixed default image when the stored value is null, empty,
            // or one of the four listed strings.
            get
            {
                // The default is written into the backing field without raising an event, so later
                // reads return it directly. A later set to that same default is treated as no
                // change.
                if (_productImageUrl == @"https://localhost" 
                    || string.IsNullOrEmpty(_productImageUrl) 
                    || _productImageUrl == @"http://localhost"
                    || _productImageUrl == @"100Mbps/Android6.0.1/watermarkvideo")
                    _productImageUrl = @"https://cdn.example/product-images/create-account.png";
                return _productImageUrl;
            }
            set
            {
                // Compares against the raw backing field, so it may already hold the default
                // written by the getter. An assigned null or listed string is stored and raised
                // normally, and the getter swaps it for the default on the next read.
                if (_productImageUrl == value) return;
                _productImageUrl = value;
                OnPropertyChanged("ProductImageUrl");
            }
        }

        private string _productDownloadUrl;
        public string ProductDownloadUrl
        {
            get => _productDownloadUrl;
            set => SetProperty(ref _productDownloadUrl, value, nameof(ProductDownloadUrl));
        }

        private short _vodSettingsServerType;
        public short VodSettingsServerType
        {
            get => _vodSettingsServerType;
            set => SetProperty(ref _vodSettingsServerType, value, nameof(VodSettingsServerType));
        }

        private int _vodSettingsTenantId;
        public int VodSettingsTenantId
        {
            get => _vodSettingsTenantId;
            set => SetProperty(ref _vodSettingsTenantId, value, nameof(VodSettingsTenantId));
        }

        private string _vodSettingsServerAddress;
        public string VodSettingsServerAddress
        {
            get => _vodSettingsServerAddress;
            set => SetProperty(ref _vodSettingsServerAddress, value, nameof(VodSettingsServerAddress));
        }

        private string _vodSettingsRestUrl;
        public string VodSettingsRestUrl
        {
            get => _vodSettingsRestUrl;
            set => SetProperty(ref _vodSettingsRestUrl, value, nameof(VodSettingsRestUrl));
        }

        private short _vodSettingsPublishTokenType;
        public short VodSettingsPublishTokenType
        {
            get => _vodSettingsPublishTokenType;
            set => SetProperty(ref _vodSettingsPublishTokenType, value, nameof(VodSettingsPublishTokenType));
        }

        private short _vodSettingsPlayTokenType;
        public short VodSettingsPlayTokenType
        {
            get => _vodSettingsPlayTokenType;
            set => SetProperty(ref _vodSettingsPlayTokenType, value, nameof(VodSettingsPlayTokenType));
        }

        private string _vodSettingsApiSecretKey;
        public string VodSettingsApiSecretKey
        {
            get => _vodSettingsApiSecretKey;
            set => SetProperty(ref _vodSettingsApiSecretKey, value, nameof(VodSettingsApiSecretKey));
        }

        private string _vodSettingsHashSecretKey;
        public string VodSettingsHashSecretKey
        {
            get => _vodSettingsHashSecretKey;
            set => SetProperty(ref _vodSettingsHashSecretKey, value, nameof(VodSettingsHashSecretKey));
        }

        private string _vodSettingsRtmpUrl;
        public string VodSettingsRtmpUrl
        {
            get => _vodSettingsRtmpUrl;
            set => SetProperty(ref _vodSettingsRtmpUrl, value, nameof(VodSettingsRtmpUrl));
        }

        private bool _serialKeyIsPublisher;
        public bool SerialKeyIsPublisher
        {
            get => _serialKeyIsPublisher;
            set => SetProperty(ref _serialKeyIsPublisher, value, nameof(SerialKeyIsPublisher));
        }

        private string[] _serialKeyItems;
        /// <summary>
        /// Arrays compare by reference under EqualityComparer, so assigning a new array with the
        /// same items still counts as a change and raises SerialKeyItems. Changing items inside the
        /// current array raises nothing.
        /// </summary>
        public string[] SerialKeyItems
        {
            get => _serialKeyItems;
            set => SetProperty(ref _serialKeyItems, value, nameof(SerialKeyItems));
        }

        public bool IsAbouttoExpired
        {
            get
            {
                // Any ValidTo before the current moment counts as about to expire, so expired
                // products also show this flag.
                if (ValidTo < DateTime.Now) return true;
                // Otherwise it compares the remaining whole and fractional days with 15. ValidTo
                // 10 days ahead gives 10 ≤ 15, which is true; 20 days ahead gives false. The
                // result depends on the clock at read time, and nothing raises a change while time
                // simply passes.
                return (ValidTo - DateTime.Now).TotalDays <= 15;
            }
        }

        public bool IsWebRtc
        {
            get => false;
            set
            {
                if (IsWebRtc == value) return;
                OnPropertyChanged("IsWebRtc");
            }
        }

        public bool IsHls
        {
            get
            {
                // Both styles at 0 give false at once; for other pairs the check below decides.
                if (SerialKeyConfStyle == 0 && ProductConfStyle == 0) return false;
                // Either style being 2, 3 or 4 is enough. SerialKeyConfStyle 0 with
                // ProductConfStyle 3 gives true; 1 with 1, or 5 with 0, falls through to false.
                if (SerialKeyConfStyle == 2 || SerialKeyConfStyle == 3 || SerialKeyConfStyle == 4 ||
                    ProductConfStyle == 2 || ProductConfStyle == 3 || ProductConfStyle == 4) return true;
                return false;
            }
            set
            {
                if (IsHls == value) return;
                OnPropertyChanged("IsHls");
            }
        }

        public bool IsDash
        {
            get => false;
            set
            {
                if (IsDash == value) return;
                OnPropertyChanged("IsDash");
            }
        }

        /// <summary>
        /// Formats with the invariant culture, so the month is the full English name whatever the
        /// device language: month name, day without a leading zero, comma, four-digit year, then a
        /// trailing space.
        /// </summary>
        public string ModifiedDate => ValidTo.ToString(@"MMMM d, yyyy ", CultureInfo.InvariantCulture);
        
        /// <summary>
        /// Same format as ModifiedDate but for ValidFrom, and raised by the ValidFrom setter.
        /// </summary>
        public string ModifiedDate1 => ValidFrom.ToString(@"MMMM d, yyyy ", CultureInfo.InvariantCulture);
        
        public bool Unregistered 
        {
            get
            {
                // The double negation makes this true exactly when DeviceKey differs from the key
                // the provider returns for the device service resolved through Xamarin's
                // DependencyService. A null DeviceKey therefore counts as unregistered unless the
                // provider also returns null. The provider is called again on every read.
                if (!(DeviceKey != DeviceKeyProvider.GetDeviceKey(DependencyService.Get<IDeviceService>()))) return false;
                return true;
            }
        }
        
        /// <summary>
        /// The complement of Unregistered, calling the same provider with the same service, so for
        /// a given device key exactly one of the two is true.
        /// </summary>
        public bool Registered => DeviceKey == DeviceKeyProvider.GetDeviceKey(DependencyService.Get<IDeviceService>());

        /// <summary>
        /// Compares with the start of today, unlike IsAbouttoExpired, which uses the current
        /// moment. A ValidTo earlier today, already past, shows as about to expire but not yet
        /// expired until the date changes.
        /// </summary>
        public bool IsExpired => ValidTo < DateTime.Today;
                
        public Color Background
        {
            get
            {
                // Maps the group chosen in the GroupId setter to a colour. Groups 0 to 3 are the
                // only values that setter assigns; the default branch covers the starting value
                // 11.
                switch (GroupId)
                {
                    case 0:  return Color.Green ;
                    case 1: return Color.Gray;
                    case 2: return Color.Goldenrod;
                    case 3: return Color.Red;
                    default: return Color.Navy;
                        
                }
            }
        }
        
        public string ProductStatus
        {
            get
            {
                // Labels use the same group numbers as Background: 0 Progress, 1 Not Started, 2
                // Paused, 3 Completed. The starting value 11 falls to the default and also reads
                // Not Started.
                switch (GroupId)
                {
                    case 0: return @"Progress";
                    case 1: return @"Not Started";
                    case 2: return @"Paused";
                    case 3: return @"Completed";
                    default: return @"Not Started";
                }
            }
        }
        
        /// <summary>
        /// Starts outside the range 0 to 3, so a fresh object shows the default colour and label. A
        /// first assignment of anything other than 11 triggers the recomputation in the setter.
        /// </summary>
        private byte _groupId = 11;
        
        public byte GroupId
        {
            get => _groupId;
            set
            {
                // The incoming value only decides whether recomputation runs; the group actually
                // stored is derived from the object's current state.
                if (value == _groupId) return;
                
                // Checks run in order, and the first match wins. Expiry goes first, so an expired
                // product gets 3 even with a matching device key. After that, a null or empty
                // DeviceKey gives 1, a key equal (ordinal, case-sensitive) to
                // InitialData.device_key gives 0, and any other key gives 2. ValidTo and DeviceKey
                // must already hold their final values when this runs, because later changes to
                // them do not recompute the group.
                if(IsExpired) _groupId = 3;  
                
                else if (string.IsNullOrEmpty(DeviceKey)) _groupId = 1;

                else if (DeviceKey.Equals(InitialData.device_key)) _groupId = 0;
                
                else _groupId = 2;
                
                // Raised even when the recomputed group equals the old one, because the early
                // return above compares only the incoming value.
                OnPropertyChanged("Background");
                OnPropertyChanged("ProductStatus");
                OnPropertyChanged("GroupId");

            }
        }
        
        /// <summary>
        /// Reads IsExpired, so it switches to Expired from the start of the day after ValidTo's
        /// date. The ValidTo setter raises it.
        /// </summary>
        public string ProductStatus1 => IsExpired ? @"Expired" : @"Active";

        public double CoursePercentage
        {
            get
            {
                // No time consumed gives 0, whatever TotalTime holds.
                if (ConsumeTime == 0d) return 0d;
            
                // Clamped at 1, so overrun time never shows above 100%. 30 of 120 gives 0.25, and
                // 150 of 120 gives 1. With TotalTime 0 and any positive ConsumeTime, the
                // comparison picks 1 before the division is reached.
                return ConsumeTime > TotalTime ? 1d : ConsumeTime / TotalTime;
            }
            set
            {
                if (CoursePercentage == value) return;
                OnPropertyChanged("CoursePercentage");

            }
        }

        private double _consumeTime;
        public double ConsumeTime
        {
            get => _consumeTime;
            set
            {
                // Exact double equality, so only a bit-for-bit equal value is skipped.
                if (_consumeTime == value) return;
                _consumeTime = value;
                // CoursePercentage is computed from this value, so it is raised before ConsumeTime
                // itself.
                OnPropertyChanged("CoursePercentage");
                OnPropertyChanged("ConsumeTime");

            }
        }

        private double _totalTime;
        public double TotalTime
        {
            get => _totalTime;
            set
            {
                // Same pattern as ConsumeTime: an equal value is skipped, otherwise it is stored
                // and the percentage is raised because the ratio depends on both.
                if (_totalTime == value) return;
                _totalTime = value;
                OnPropertyChanged("CoursePercentage");
                OnPropertyChanged("TotalTime");
            }
        }

        private bool _serialKeyWaterMarkRequired;
        public bool SerialKeyWaterMarkRequired
        {
            get => _serialKeyWaterMarkRequired;
            set => SetProperty(ref _serialKeyWaterMarkRequired, value, nameof(SerialKeyWaterMarkRequired));
        }

        private bool _serialKeyDocumentWatermark;
        public bool SerialKeyDocumentWatermark
        {
            get => _serialKeyDocumentWatermark;
            set => SetProperty(ref _serialKeyDocumentWatermark, value, nameof(SerialKeyDocumentWatermark));
        }

        private short? _productMeetingType;
        /// <summary>
        /// Nullable, so a missing meeting type stays null instead of defaulting to 0.
        /// </summary>
        public short? ProductMeetingType
        {
            get => _productMeetingType;
            set => SetProperty(ref _productMeetingType, value, nameof(ProductMeetingType));
        }

        private string _productBatchStartDate;
        /// <summary>
        /// The batch dates and times are kept as text, with no parsing or format checks here;
        /// whatever string the source supplies is stored and raised as given.
        /// </summary>
        public string ProductBatchStartDate
        {
            get => _productBatchStartDate;
            set => SetProperty(ref _productBatchStartDate, value, nameof(ProductBatchStartDate));
        }

        private string _productBatchEndDate;
        public string ProductBatchEndDate
        {
            get => _productBatchEndDate;
            set => SetProperty(ref _productBatchEndDate, value, nameof(ProductBatchEndDate));
        }

        private string _productStartTime;
        public string ProductStartTime
        {
            get => _productStartTime;
            set => SetProperty(ref _productStartTime, value, nameof(ProductStartTime));
        }

        private string _productEndTime;
        public string ProductEndTime
        {
            get => _productEndTime;
            set => SetProperty(ref _productEndTime, value, nameof(ProductEndTime));
        }

        /// <summary>
        /// Every change notification in the class ends here, including those sent by SetProperty
        /// and by the hand-written setters.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The null-conditional call makes raising a no-op when nothing has subscribed, such as
            // before a view binds.
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Wraps the name in a new event argument on each call; callers pass both nameof values and
        /// literal strings, so a misspelled literal would raise a name that no binding listens to.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Shared setter helper: compares, stores, then raises each given name in order. Callers
        /// list dependent computed names before the property's own name.
        /// </summary>
        private void SetProperty<T>(ref T field, T value, params string[] propertyNames)
        {
            // The default comparer for T uses value equality for numbers, strings and nullable
            // types, and reference equality for arrays. An equal value returns before the field is
            // touched or any event is raised.
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            // An empty params array stores the value but raises nothing; every call in this class
            // passes at least the property's own name.
            foreach (var propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }
    }
}
