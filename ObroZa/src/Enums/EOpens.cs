/*
 * Lists the choices for an opens count, backed by short with values 0 to 50. Name and KeyValue
 * hold the count as text, and Index equals the member's value. Up to 25 the value is the count
 * itself. After that the steps widen and the value becomes a position only, so the count has to be
 * read from the attribute text, not from a cast. The last member stands for no limit.
 */
using ObroZa.Helpers;

namespace ObroZa.Enums
{
    public enum EOpens : short
    {
        /// <summary>
        /// From Zero to TwentyFive the value, Index and count agree: (short)EOpens.Twelve is 12,
        /// and its KeyValue is "12".
        /// </summary>
        [EnumValueData(Name = "0", KeyValue = "0", Index = 0)]
        Zero = 0,

        [EnumValueData(Name = "1", KeyValue = "1", Index = 1)]
        One = 1,

        [EnumValueData(Name = "2", KeyValue = "2", Index = 2)]
        Two = 2,

        [EnumValueData(Name = "3", KeyValue = "3", Index = 3)]
        Three = 3,

        [EnumValueData(Name = "4", KeyValue = "4", Index = 4)]
        Four = 4,

        [EnumValueData(Name = "5", KeyValue = "5", Index = 5)]
        Five = 5,

        [EnumValueData(Name = "6", KeyValue = "6", Index = 6)]
        Six = 6,

        [EnumValueData(Name = "7", KeyValue = "7", Index = 7)]
        Seven = 7,

        [EnumValueData(Name = "8", KeyValue = "8", Index = 8)]
        Eight = 8,

        [EnumValueData(Name = "9", KeyValue = "9", Index = 9)]
        Nine = 9,

        [EnumValueData(Name = "10", KeyValue = "10", Index = 10)]
        Ten = 10,

        [EnumValueData(Name = "11", KeyValue = "11", Index = 11)]
        Eleven = 11,

        [EnumValueData(Name = "12", KeyValue = "12", Index = 12)]
        Twelve = 12,

        [EnumValueData(Name = "13", KeyValue = "13", Index = 13)]
        Thirteen = 13,

        [EnumValueData(Name = "14", KeyValue = "14", Index = 14)]
        Fourteen = 14,

        [EnumValueData(Name = "15", KeyValue = "15", Index = 15)]
        Fifteen = 15,

        [EnumValueData(Name = "16", KeyValue = "16", Index = 16)]
        Sixteen = 16,

        [EnumValueData(Name = "17", KeyValue = "17", Index = 17)]
        Seventeen = 17,

        [EnumValueData(Name = "18", KeyValue = "18", Index = 18)]
        Eighteen = 18,

        [EnumValueData(Name = "19", KeyValue = "19", Index = 19)]
        Nineteen = 19,

        [EnumValueData(Name = "20", KeyValue = "20", Index = 20)]
        Twenty = 20,

        [EnumValueData(Name = "21", KeyValue = "21", Index = 21)]
        TwentyOne = 21,

        [EnumValueData(Name = "22", KeyValue = "22", Index = 22)]
        TwentyTwo = 22,

        [EnumValueData(Name = "23", KeyValue = "23", Index = 23)]
        TwentyThree = 23,

        [EnumValueData(Name = "24", KeyValue = "24", Index = 24)]
        TwentyFour = 24,

        [EnumValueData(Name = "25", KeyValue = "25", Index = 25)]
        TwentyFive = 25,

        /// <summary>
        /// From here the value stops matching the count: Thirty has value 26 and Index 26, but
        /// KeyValue "30", so a cast yields 26, not 30. Steps go by 5 up to Hundred.
        /// </summary>
        [EnumValueData(Name = "30", KeyValue = "30", Index = 26)]
        Thirty = 26,

        [EnumValueData(Name = "35", KeyValue = "35", Index = 27)]
        ThirtyFive = 27,

        [EnumValueData(Name = "40", KeyValue = "40", Index = 28)]
        Forty = 28,

        [EnumValueData(Name = "45", KeyValue = "45", Index = 29)]
        FortyFive = 29,

        [EnumValueData(Name = "50", KeyValue = "50", Index = 30)]
        Fifty = 30,

        [EnumValueData(Name = "55", KeyValue = "55", Index = 31)]
        FiftyFive = 31,

        [EnumValueData(Name = "60", KeyValue = "60", Index = 32)]
        Sixty = 32,

        [EnumValueData(Name = "65", KeyValue = "65", Index = 33)]
        SixtyFive = 33,

        [EnumValueData(Name = "70", KeyValue = "70", Index = 34)]
        Seventy = 34,

        [EnumValueData(Name = "75", KeyValue = "75", Index = 35)]
        SeventyFive = 35,

        [EnumValueData(Name = "80", KeyValue = "80", Index = 36)]
        Eighty = 36,

        [EnumValueData(Name = "85", KeyValue = "85", Index = 37)]
        EightyFive = 37,

        /// <summary>
        /// The spelling Ninty and NintyFive is part of the member names, so code that refers to
        /// these members or parses these names must use it as written.
        /// </summary>
        [EnumValueData(Name = "90", KeyValue = "90", Index = 38)]
        Ninty = 38,

        [EnumValueData(Name = "95", KeyValue = "95", Index = 39)]
        NintyFive = 39,

        /// <summary>
        /// After Hundred the steps grow: 150, 200, 250 and 300, then 500, 1000, 2000, 5000 and
        /// 10000.
        /// </summary>
        [EnumValueData(Name = "100", KeyValue = "100", Index = 40)]
        Hundred = 40,

        [EnumValueData(Name = "150", KeyValue = "150", Index = 41)]
        OneFifty = 41,

        [EnumValueData(Name = "200", KeyValue = "200", Index = 42)]
        TwoHundred = 42,

        [EnumValueData(Name = "250", KeyValue = "250", Index = 43)]
        TwoFifty = 43,

        [EnumValueData(Name = "300", KeyValue = "300", Index = 44)]
        ThreeHundred = 44,

        [EnumValueData(Name = "500", KeyValue = "500", Index = 45)]
        FiveHundred = 45,

        [EnumValueData(Name = "1000", KeyValue = "1000", Index = 46)]
        Thousand = 46,

        [EnumValueData(Name = "2000", KeyValue = "2000", Index = 47)]
        TwoThousand = 47,

        [EnumValueData(Name = "5000", KeyValue = "5000", Index = 48)]
        FiveThousand = 48,

        /// <summary>
        /// TenThousand is the largest numeric count; its value is 49, but its KeyValue is "10000".
        /// </summary>
        [EnumValueData(Name = "10000", KeyValue = "10000", Index = 49)]
        TenThousand = 49,

        /// <summary>
        /// Unlimited is the only member whose KeyValue is not digits, so reading KeyValue as a
        /// number fails for it alone.
        /// </summary>
        [EnumValueData(Name = "Unlimited", KeyValue = "Unlimited", Index = 50)]
        Unlimited = 50
    }
}
