/*
 * Holds the same members, values and attribute data as ESpeedRatio: speeds 0.5x to 2.0x as values
 * 0 to 7, with the multiplier only in Name.
 */
using ObroZa.Helpers;
using System;

namespace ObroZa.Enums
{
    public enum ESpeedType
    {
        [EnumValueData(Name = "0.5x", KeyValue = "0", Index = 0)]
        zeropointfive = 0,

        [EnumValueData(Name = "0.7x", KeyValue = "1", Index = 1)]
        zeropointseven = 1,

        [EnumValueData(Name = "0.9x", KeyValue = "2", Index = 2)]
        zeropointnine = 2,

        /// <summary>
        /// The 1.0x step is value 3; a default value 0 is the 0.5x step, not normal speed.
        /// </summary>
        [EnumValueData(Name = "1.0x", KeyValue = "3", Index = 3)]
        onepointzero = 3,

        [EnumValueData(Name = "1.2x", KeyValue = "4", Index = 4)]
        onepointtwo = 4,

        [EnumValueData(Name = "1.5x", KeyValue = "5", Index = 5)]
        onepointfive = 5,

        [EnumValueData(Name = "1.7x", KeyValue = "6", Index = 6)]
        onepointseven = 6,

        [EnumValueData(Name = "2.0x", KeyValue = "7", Index = 7)]
        twopointzero = 7,
    }
}
