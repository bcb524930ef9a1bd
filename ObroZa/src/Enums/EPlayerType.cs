/*
 * Lists player choices: 0 for the native player and 1 for the alternate. A default EPlayerType is
 * NativePlayer.
 */
using ObroZa.Helpers;

namespace ObroZa.Enums
{
    public enum EPlayerType
    {
        [EnumValueData(Name = "Native Player", KeyValue = "0", Index = 0)]
        NativePlayer = 0,

        [EnumValueData(Name = "Alternate Player", KeyValue = "1", Index = 1)]
        AlternatePlayer1 = 1
    }
}
