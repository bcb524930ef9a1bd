/*
 * Describes device-registration payloads built around five numbered device slots per activation
 * and serial key. The Devices base carries the activation, user and serial-key ids. Each DeviceN
 * subclass adds the key, type and info for slot N plus in-use flags for all five slots, and each
 * UpdateDeviceN adds the record Id. CreateDevice and UpdateDevice form a separate slot-one pair
 * that repeats the base ids instead of inheriting them. Products3FileDetails holds two file paths
 * with versions and derives rewritten paths from them.
 */
using System;

namespace ObroZa.Models
{
    public class Devices
    {
        public long ActivationId { get; set; }
        public int UserId { get; set; }
        public long SerialKeyId { get; set; }

    }


    public class CreateDevice
    {
        public long ActivationId { get; set; }
        public int UserId { get; set; }
        public long SerialKeyId { get; set; }



        public string Device1Key { get; set; }
        public int Device1Type { get; set; }
        public string Device1Info { get; set; }
        /// <summary>
        /// The in-use flags are typed object, so they accept any value without a type check;
        /// readers must test or cast what they get.
        /// </summary>
        public object IsDevice1InUse { get; set; }


    }

    /// <summary>
    /// Adds Id and the flags for slots two to five; the slot-one flag comes from CreateDevice, so
    /// all five flags are present.
    /// </summary>
    public class UpdateDevice : CreateDevice
    {
        public int Id { get; set; }

        public object IsDevice2InUse { get; set; }
        public object IsDevice3InUse { get; set; }
        public object IsDevice4InUse { get; set; }
        public object IsDevice5InUse { get; set; }
    }







    /// <summary>
    /// Slot-specific names such as Device1Key keep each variant's field names distinct, while the
    /// five in-use flags repeat unchanged in every variant.
    /// </summary>
    public class Device1 : Devices
    {
        public string Device1Key { get; set; }
        public int Device1Type { get; set; }
        public string Device1Info { get; set; }
        public object IsDevice1InUse { get; set; }
        public object IsDevice2InUse { get; set; }
        public object IsDevice3InUse { get; set; }
        public object IsDevice4InUse { get; set; }
        public object IsDevice5InUse { get; set; }
    }

    public class Device2 : Devices
    {
        public string Device2Key { get; set; }
        public int Device2Type { get; set; }
        public string Device2Info { get; set; }
        public object IsDevice1InUse { get; set; }
        public object IsDevice2InUse { get; set; }
        public object IsDevice3InUse { get; set; }
        public object IsDevice4InUse { get; set; }
        public object IsDevice5InUse { get; set; }
    }

    public class Device3 : Devices
    {
        public string Device3Key { get; set; }
        public int Device3Type { get; set; }
        public string Device3Info { get; set; }
        public object IsDevice1InUse { get; set; }
        public object IsDevice2InUse { get; set; }
        public object IsDevice3InUse { get; set; }
        public object IsDevice4InUse { get; set; }
        public object IsDevice5InUse { get; set; }
    }

    public class Device4 : Devices
    {
        public string Device4Key { get; set; }
        public int Device4Type { get; set; }
        public string Device4Info { get; set; }
        public object IsDevice1InUse { get; set; }
        public object IsDevice2InUse { get; set; }
        public object IsDevice3InUse { get; set; }
        public object IsDevice4InUse { get; set; }
        public object IsDevice5InUse { get; set; }
    }

    public class Device5 : Devices
    {
        public string Device5Key { get; set; }
        public int Device5Type { get; set; }
        public string Device5Info { get; set; }
        public object IsDevice1InUse { get; set; }
        public object IsDevice2InUse { get; set; }
        public object IsDevice3InUse { get; set; }
        public object IsDevice4InUse { get; set; }
        public object IsDevice5InUse { get; set; }
    }

    /// <summary>
    /// Same as Device1 with the Id of the existing record added; UpdateDevice2 to UpdateDevice5
    /// follow this pattern for their slots.
    /// </summary>
    public class UpdateDevice1 : Device1
    {
        public int Id { get; set; }

    }

    public class UpdateDevice2 : Device2
    {
        public int Id { get; set; }

    }

    public class UpdateDevice3 : Device3
    {
        public int Id { get; set; }

    }


    public class UpdateDevice4 : Device4
    {
        public int Id { get; set; }

    }

    public class UpdateDevice5 : Device5
    {
        public int Id { get; set; }

    }


    public class Products3FileDetails
    {
        public string ActivationsFilePath { get; set; }
        public int ActivationsFileVersion { get; set; }

        public string DeviceDetailsFilePath { get; set; }
        public int DeviceDetailsFileVersion { get; set; }

        /// <summary>
        /// Computed on each read and left out of JSON. For a non-null path containing media/assets,
        /// every occurrence of a fixed storage-host prefix is swapped for another host prefix; any
        /// other path, including null, is returned as is.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string SecureActivationFilePath
        {
            get
            {
                if (ActivationsFilePath != null)
                {
                    // Contains is case-sensitive, so a path with Media/Assets is returned without
                    // the rewrite.
                    if (ActivationsFilePath.Contains("media/assets"))
                    {
                        return ActivationsFilePath.Replace("https://s3.amazonaws.com/licenseebucket", "https://licenseebucket.com");
                    }
                }
                return ActivationsFilePath;
            }
        }

        /// <summary>
        /// Applies the same rewrite as SecureActivationFilePath, here to the device-details path.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string SecureDeviceDetailsFilePath
        {
            get
            {
                if (DeviceDetailsFilePath != null)
                {
                    if (DeviceDetailsFilePath.Contains("media/assets"))
                    {
                        return DeviceDetailsFilePath.Replace("https://s3.amazonaws.com/licenseebucket", "https://licenseebucket.com");
                    }
                }
                return DeviceDetailsFilePath;
            }
        }



    }


}
