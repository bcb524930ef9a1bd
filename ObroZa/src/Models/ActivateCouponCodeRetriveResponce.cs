/*
 * Holds one activation record as a flat set of public get/set properties with no logic of its own.
 * The SerialKey, User, Product and Publisher prefixes group values from those related records into
 * a single object. Nothing is validated or computed here, so each value is whatever the filling
 * code assigns, and an unset property keeps its type's default.
 */
using System;

namespace ObroZa.Models
{
    public class ActivateCouponCodeRetriveResponce
    {

    /// <summary>
    /// The id properties here and below are plain ints, so an unset id reads as 0 rather than null
    /// and cannot be told apart from a real 0.
    /// </summary>
    public int Id { get; set; }
    public int SerialKeyId { get; set; }
    public int UserId { get; set; }
    public int ProductId { get; set; }
    public int EKeyStatus { get; set; }
    public int PublisherId { get; set; }
    public int TenantId { get; set; }
    /// <summary>
    /// Properties typed object, such as DeviceKey, carry no fixed type, so a reader must check the
    /// runtime type before casting, and an unset one is null.
    /// </summary>
    public object DeviceKey { get; set; }
    public bool Unblocked { get; set; }
    public bool Unregistered { get; set; }
    /// <summary>
    /// ValidFrom and ValidTo are non-nullable DateTime, so an unset value is DateTime.MinValue, not
    /// null. A check of the current time against an unset ValidTo would therefore see it as already
    /// past.
    /// </summary>
    public DateTime ValidFrom { get; set; }
    public DateTime ValidTo { get; set; }
    /// <summary>
    /// IsActive is an int rather than a bool, so callers compare it to numbers, and nothing here
    /// gives particular values a meaning.
    /// </summary>
    public int IsActive { get; set; }
    public object CourseCompletionPercentage { get; set; }
    public object ActivationLogId { get; set; }
    public string TenantName { get; set; }
    public int SerialKeyProductId { get; set; }
    public string SerialKeySerial { get; set; }
    public string SerialKeyProductDisplayName { get; set; }
    public int SerialKeyOpens { get; set; }
    /// <summary>
    /// The watch-time values are float, which keeps only about seven significant digits, so large
    /// or fractional totals can round.
    /// </summary>
    public float SerialKeyWatchTime { get; set; }
    public int SerialKeyValidityInDays { get; set; }
    public int SerialKeyEOpens { get; set; }
    public float SerialKeyEWatchTime { get; set; }
    /// <summary>
    /// SerialKeyEValidity is a short, so it holds only -32768 to 32767, unlike the int fields
    /// beside it.
    /// </summary>
    public short SerialKeyEValidity { get; set; }
    public object SerialKeyConfStyle { get; set; }
    public int SerialKeyUpdateFrequencyInDays { get; set; }
    public bool SerialKeyAllowSecondScreen { get; set; }
    public object SerialKeyIsPublisher { get; set; }
    public int SerialKeyEStatus { get; set; }
    public int SerialKeyAccessStatus { get; set; }
    public object SerialKeyTotalAllowedDuration { get; set; }
    public string SerialKeyAllowedDevices { get; set; }
    public string SerialKeyNote { get; set; }
    public bool SerialKeyDocumentWatermark { get; set; }
    public object SerialKeyEPlayerEdition { get; set; }
    public object SerialKeyDeviceType { get; set; }
    public object SerialKeySysInfo { get; set; }
    public int SerialKeyEValidityType { get; set; }
    public bool SerialKeyAnalyticsRequired { get; set; }
    public int SerialKeyEDeviceLockingType { get; set; }
    public int SerialKeySwitichingDevice { get; set; }
    public object SerialKeyValidTill { get; set; }
    public int SerialKeyEWatchTimeType { get; set; }
    public bool SerialKeyIsTrial { get; set; }
    public object SerialKeyIsLocked { get; set; }
    public bool SerialKeyWaterMarkRequired { get; set; }
    public bool SerialKeyIsLiveClassIncluded { get; set; }
    /// <summary>
    /// SerialKeyWaterMarkText is typed int as it stands, so it carries a number and not a string.
    /// </summary>
    public int SerialKeyWaterMarkText { get; set; }
    public int SerialKeySwitchCount { get; set; }
    public object SerialKeyWithinDeviceCount { get; set; }
    public int SerialKeyStudentUnblockCountConsumed { get; set; }
    public object SerialKeyStudentUnblockCount { get; set; }
    public string UserUsername { get; set; }
    public string UserDisplayName { get; set; }
    public string UserEmail { get; set; }
    public object UserMobilePhoneNumber { get; set; }
    public int ProductCode { get; set; }
    public string ProductName { get; set; }
    public object ProductPurchaseUrl { get; set; }
    public object ProductIsRestreamingAllowed { get; set; }
    public object ProductRestreamProductId { get; set; }
    public object ProductDownloadUrl { get; set; }
    public object ProductInfoUrl { get; set; }
    public string ProductTitle { get; set; }
    public string ProductShortDescription { get; set; }
    public object ProductLongDescription { get; set; }
    public int ProductSortOrder { get; set; }
    public object ProductImageUrl { get; set; }
    public bool ProductIsLiveClassIncluded { get; set; }
    public object ProductMeetingType { get; set; }
    public object ProductBatchStartDate { get; set; }
    public object ProductBatchEndDate { get; set; }
    public object ProductStartTime { get; set; }
    public object ProductEndTime { get; set; }
    public object ProductAmsServerUrl { get; set; }
    public string ProductS3FilePath { get; set; }
    public int ProductS3Version { get; set; }
    public string ProductModuleS3FilePath { get; set; }
    public int ProductModuleS3Version { get; set; }
    public object ProductConfStyle { get; set; }
    public string ProductContactEmail { get; set; }
    public string ProductContactMobile { get; set; }
    public object ProductRtmpPublishUrl { get; set; }
    public object ProductSupportInfo { get; set; }
    public int ProductTotalDuration { get; set; }
    public string PublisherUsername { get; set; }
    public string PublisherEmail { get; set; }
    public int InsertUserId { get; set; }
    /// <summary>
    /// InsertDate is a DateTime, while UpdateUserId and UpdateDate are object. The update pair is
    /// therefore null when never set, but InsertDate cannot be null.
    /// </summary>
    public DateTime InsertDate { get; set; }
    public object UpdateUserId { get; set; }
    public object UpdateDate { get; set; }

        
    }
}
