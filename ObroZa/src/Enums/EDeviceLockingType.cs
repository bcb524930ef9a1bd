/*
 * Lists device-locking choices valued 0 to 3, with KeyValue and Index matching the value. Names
 * hold spaced display text, such as "Single Device" for SingleDevice, and a default value is
 * NoDevice.
 */
using ObroZa.Helpers;
using System;

namespace ObroZa.Enums
{
    public enum EDeviceLockingType
    {
        [EnumValueData(Name = "NoDevice", KeyValue = "0", Index = 0)]
        NoDevice,

        [EnumValueData(Name = "Single Device", KeyValue = "1", Index = 1)]
        SingleDevice,

        [EnumValueData(Name = "Limited Devices", KeyValue = "2", Index = 2)]
        LimitedDevices,

        [EnumValueData(Name = "Unlimited Devices", KeyValue = "3", Index = 3)]
        UnlimitedDevices
    }
}
