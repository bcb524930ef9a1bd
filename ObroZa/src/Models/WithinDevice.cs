/*
 * Holds one flat record that joins five device slots with the fields of a user, an activation and
 * a serial key, each group set apart by its name prefix. The class has no constructor, validation
 * or methods, so every value is whatever the code that fills it sets. Unset members keep their
 * type defaults: 0 for numbers, false for flags, DateTime.MinValue for dates, and null for strings
 * and object-typed members.
 */
using System;

namespace ObroZa.Models
{
    public class WithinDevice
    {
        /// <summary>
        /// The three ids that follow also appear under prefixed names, such as ActivationUserId,
        /// SerialKeyUserId and ActivationSerialKeyId. Nothing here keeps the copies equal, so code
        /// that compares them must not assume they agree.
        /// </summary>
        public int Id { get; set; }
        public int UserId { get; set; }
        public int ActivationId { get; set; }
        public int SerialKeyId { get; set; }
        /// <summary>
        /// Only slot 1 has concrete types (string, int, string). Slots 2 to 5 hold their key, type
        /// and info as object, so readers must test for null and convert the value before use, for
        /// example before comparing a slot's type with Device1Type.
        /// </summary>
        public string Device1Key { get; set; }
        public int Device1Type { get; set; }
        public string Device1Info { get; set; }
        /// <summary>
        /// Each in-use flag is stored apart from its slot's key. A new instance reports all five
        /// slots unused, and a slot can hold a key while its flag is still false.
        /// </summary>
        public bool IsDevice1InUse { get; set; }
        public object Device2Key { get; set; }
        public object Device2Type { get; set; }
        public object Device2Info { get; set; }
        public bool IsDevice2InUse { get; set; }
        public object Device3Key { get; set; }
        public object Device3Type { get; set; }
        public object Device3Info { get; set; }
        public bool IsDevice3InUse { get; set; }
        public object Device4Key { get; set; }
        public object Device4Type { get; set; }
        public object Device4Info { get; set; }
        public bool IsDevice4InUse { get; set; }
        public object Device5Key { get; set; }
        public object Device5Type { get; set; }
        public object Device5Info { get; set; }
        public bool IsDevice5InUse { get; set; }
        /// <summary>
        /// The members from here down to UserUToken describe the user behind the record, flattened
        /// into this class rather than held as a nested object.
        /// </summary>
        public string UserUsername { get; set; }
        public string UserDisplayName { get; set; }
        public string UserEmail { get; set; }
        public string UserSource { get; set; }
        public string UserPasswordHash { get; set; }
        public string UserPasswordSalt { get; set; }
        /// <summary>
        /// A DateTime left unset reads as DateTime.MinValue, while object-typed dates such as
        /// UserUpdateDate read as null. A check for a missing value must therefore differ by
        /// member.
        /// </summary>
        public DateTime UserLastDirectoryUpdate { get; set; }
        public object UserUserImage { get; set; }
        public DateTime UserInsertDate { get; set; }
        public int UserInsertUserId { get; set; }
        public object UserUpdateDate { get; set; }
        public object UserUpdateUserId { get; set; }
        /// <summary>
        /// This active marker is an int, not a bool, and this class does not interpret it. The same
        /// holds for ActivationIsActive and SerialKeyIsActive.
        /// </summary>
        public int UserIsActive { get; set; }
        public string UserMobilePhoneNumber { get; set; }
        public bool UserMobilePhoneVerified { get; set; }
        public object UserTwoFactorAuth { get; set; }
        public int UserTenantId { get; set; }
        public int UserCountryCode { get; set; }
        public object UserEmailVerified { get; set; }
        public string UserPublicIpAddress { get; set; }
        public string UserActivationsFilePath { get; set; }
        public int UserActivationsFileVersion { get; set; }
        public string UserDeviceDetailsFilePath { get; set; }
        public int UserDeviceDetailsFileVersion { get; set; }
        public string UserEmailVerificationCode { get; set; }
        public string UserSmsVerificationCode { get; set; }
        public object UserNopGuid { get; set; }
        public object UserUToken { get; set; }
        /// <summary>
        /// The members from here to ActivationValidTo carry the activation's own fields and sit
        /// beside the top-level ActivationId.
        /// </summary>
        public int ActivationSerialKeyId { get; set; }
        public int ActivationUserId { get; set; }
        public int ActivationProductId { get; set; }
        public int ActivationEKeyStatus { get; set; }
        public int ActivationPublisherId { get; set; }
        public int ActivationTenantId { get; set; }
        public DateTime ActivationInsertDate { get; set; }
        public int ActivationInsertUserId { get; set; }
        public object ActivationUpdateDate { get; set; }
        public object ActivationUpdateUserId { get; set; }
        public int ActivationIsActive { get; set; }
        public bool ActivationUnblocked { get; set; }
        public bool ActivationUnregistered { get; set; }
        public string ActivationDeviceKey { get; set; }
        public object ActivationPublicIpAddress { get; set; }
        public int ActivationActivationLogId { get; set; }
        public DateTime ActivationValidFrom { get; set; }
        /// <summary>
        /// Nothing here requires ActivationValidTo to fall after ActivationValidFrom, and both
        /// default to DateTime.MinValue.
        /// </summary>
        public DateTime ActivationValidTo { get; set; }
        public int SerialKeyProductId { get; set; }
        public string SerialKeySerial { get; set; }
        public int SerialKeyUserId { get; set; }
        public int SerialKeyOpens { get; set; }
        /// <summary>
        /// SerialKeyWatchTime is a double while SerialKeyEWatchTime is an int, so arithmetic that
        /// combines them converts the int to double.
        /// </summary>
        public double SerialKeyWatchTime { get; set; }
        public int SerialKeyValidityInDays { get; set; }
        public int SerialKeyEOpens { get; set; }
        public int SerialKeyEWatchTime { get; set; }
        public int SerialKeyEValidity { get; set; }
        public int SerialKeyUpdateFrequencyInDays { get; set; }
        public bool SerialKeyAllowSecondScreen { get; set; }
        public int SerialKeyEStatus { get; set; }
        public int SerialKeyGenType { get; set; }
        public int SerialKeyGenById { get; set; }
        public int SerialKeyAccessStatus { get; set; }
        public int SerialKeyTotalAllowedDuration { get; set; }
        public string SerialKeyAllowedDevices { get; set; }
        public int SerialKeyCreditConsumed { get; set; }
        public int SerialKeyGeneratedBy { get; set; }
        public object SerialKeyNote { get; set; }
        public bool SerialKeyIsFranchisee { get; set; }
        public object SerialKeyEPlayerEdition { get; set; }
        public int SerialKeyActivatedBy { get; set; }
        public string SerialKeyDeviceId { get; set; }
        public object SerialKeyLastLogin { get; set; }
        public string SerialKeyDeviceType { get; set; }
        public object SerialKeyMachineCode { get; set; }
        public string SerialKeySysInfo { get; set; }
        public int SerialKeyEOpCode { get; set; }
        public int SerialKeyEValidityType { get; set; }
        public bool SerialKeyAnalyticsRequired { get; set; }
        public int SerialKeyEDeviceLockingType { get; set; }
        public int SerialKeySwitichingDevice { get; set; }
        public object SerialKeyValidTill { get; set; }
        public int SerialKeyEWatchTimeType { get; set; }
        public int SerialKeyEScreenResolution { get; set; }
        public object SerialKeyIsTrial { get; set; }
        public object SerialKeyIsLocked { get; set; }
        public int SerialKeyWaterMarkText { get; set; }
        public int SerialKeySwitchCount { get; set; }
        public object SerialKeyUsbKey { get; set; }
        public DateTime SerialKeyInsertDate { get; set; }
        public int SerialKeyInsertUserId { get; set; }
        public object SerialKeyUpdateDate { get; set; }
        public object SerialKeyUpdateUserId { get; set; }
        public int SerialKeyIsActive { get; set; }
        public int SerialKeyTenantId { get; set; }
        public bool SerialKeyWaterMarkRequired { get; set; }
        public object SerialKeyPublicIpAddress { get; set; }
        public bool SerialKeyIsLiveClassIncluded { get; set; }
        public bool SerialKeyIsPublisher { get; set; }
        public string SerialKeyCreditConsumedLog { get; set; }
        public object SerialKeyConfStyle { get; set; }
        public object SerialKeyB32SecretKey { get; set; }
        /// <summary>
        /// This count is not tied to the five slots above. Nothing caps it at five or recomputes it
        /// from the in-use flags.
        /// </summary>
        public int SerialKeyWithinDeviceCount { get; set; }
        public object SerialKeyTemplateSerialKeyId { get; set; }
        public string SerialKeyProductDisplayName { get; set; }
        public int SerialKeyExamCredits { get; set; }
        public int SerialKeyLiveHoursCredits { get; set; }
        public int SerialKeyFileSizeCredits { get; set; }
        public object SerialKeyChatUserId { get; set; }
        public object SerialKeyChatUserLog { get; set; }
        /// <summary>
        /// Like the other object-typed serial key members, this one is null until set, and its
        /// runtime type depends on the code that assigns it.
        /// </summary>
        public object SerialKeyUnblockCount { get; set; }
    }
}
