/*
 * Lists product-list filters valued 1 to 3, with Names giving the display text. With no 0 member,
 * a default EProductFilter matches none of them.
 */
using ObroZa.Helpers;

namespace ObroZa.Enums
{
    public enum EProductFilter
    {
        [EnumValueData(Name = "Registered and unregistered subscriptions", KeyValue = "1", Index = 1)]
        RegisteredAndUnregisteredSubscriptions = 1,

        [EnumValueData(Name = "Registered on other devices", KeyValue = "2", Index = 2)]
        RegisteredOnOtherDevices = 2,

        [EnumValueData(Name = "Expired subscriptions", KeyValue = "3", Index = 3)]
        ExpiredSubscriptions = 3
    }
}
