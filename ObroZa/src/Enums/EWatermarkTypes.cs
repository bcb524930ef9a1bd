/*
 * Lists watermark content choices as int codes 1 to 6, with KeyValue repeating each code as text.
 * Combinations are codes of their own rather than bit flags, so SerialKeyAndPhoneNumber is 4, not
 * 1 | 3. No member has code 0, the value of an unset field.
 */
using System.ComponentModel;
using ObroZa.Helpers;

namespace ObroZa.Enums
{
    public enum EWatermarkTypes : int
    {
        [EnumValueData(Name = "SerialKey", KeyValue = "1")]
        SerialKey = 1,
        [EnumValueData(Name = "DisplayName", KeyValue = "2")]
        DisplayName = 2,
        [EnumValueData(Name = "PhoneNumber", KeyValue = "3")]
        PhoneNumber = 3,
        [EnumValueData(Name = "SerialKeyAndPhoneNumber", KeyValue = "4")]
        SerialKeyAndPhoneNumber = 4,
        [EnumValueData(Name = "SerialKeyAndDisplayName", KeyValue = "5")]
        SerialKeyAndDisplayName = 5,
        [EnumValueData(Name = "SerialKeyDisplayNameAndPhoneNumber", KeyValue = "6")]
        SerialKeyDisplayNameAndPhoneNumber = 6,
    }
}
