/*
 * Lists key statuses valued 1 to 5, with KeyValue matching each value. There is no 0 member, so a
 * default EKeyStatus is unnamed.
 */
using ObroZa.Helpers;

namespace ObroZa.Enums
{
    public enum EKeyStatus
    {
        [EnumValueData(Name = "Created", KeyValue = "1")]
        Created = 1,

        [EnumValueData(Name = "Open", KeyValue = "2")]
        Open = 2,

        [EnumValueData(Name = "Activated", KeyValue = "3")]
        Activated = 3,

        [EnumValueData(Name = "Disabled", KeyValue = "4")]
        Disabled = 4,

        [EnumValueData(Name = "Expired", KeyValue = "5")]
        Expired = 5,
    }
}
