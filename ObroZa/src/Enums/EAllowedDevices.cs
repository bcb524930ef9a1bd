/*
 * Lists the device kinds a product may allow. Each member's KeyValue and Index repeat its implicit
 * value, from 0 for NoDevice to 7 for Browser.
 */
using ObroZa.Helpers;

namespace ObroZa.Enums
{
    public enum EAllowedDevices
    {
        /// <summary>
        /// NoDevice is value 0, so an unset field of this type reads as NoDevice.
        /// </summary>
        [EnumValueData(Name = "NoDevice", KeyValue = "0", Index = 0)]
        NoDevice,

        [EnumValueData(Name = "All", KeyValue = "1", Index = 1)]
        All,

        [EnumValueData(Name = "Windows", KeyValue = "2", Index = 2)]
        Windows,

        [EnumValueData(Name = "Android", KeyValue = "3", Index = 3)]
        Android,

        [EnumValueData(Name = "WindowsLaptop", KeyValue = "4", Index = 4)]
        WindowsLaptop,

        [EnumValueData(Name = "iOS", KeyValue = "5", Index = 5)]
        iOS,

        [EnumValueData(Name = "Mac", KeyValue = "6", Index = 6)]
        Mac,

        [EnumValueData(Name = "Browser", KeyValue = "7", Index = 7)]
        Browser
    }
}
