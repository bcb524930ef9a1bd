/*
 * Lists two library versions whose value, KeyValue and Index are all the year, 2017 or 2020.
 */
using ObroZa.Helpers;
using System;

namespace ObroZa.Enums
{
    public enum ELibVersion
    {
        [EnumValueData(Name = "v2017", KeyValue = "2017", Index = 2017)]
        v2017 = 2017,

        [EnumValueData(Name = "v2020", KeyValue = "2020", Index = 2020)]
        v2020 = 2020
    }
}
