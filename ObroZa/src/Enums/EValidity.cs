/*
 * Lists validity periods, backed by short with values 0 to 56. Name holds display text, Index
 * equals the member's value, and KeyValue holds the period in days. Below a month the value is the
 * day count itself. From a month on, the value is a position only, so the day count has to be
 * taken from KeyValue: (short)EValidity.TwelveMonths is 43 while its KeyValue is "365". The last
 * member stands for no limit.
 */
using ObroZa.Helpers;

namespace ObroZa.Enums
{
    public enum EValidity : short
    {
        /// <summary>
        /// From Zero to TwentyNine the value, Index and day count agree: Seven is 7 and its
        /// KeyValue is "7".
        /// </summary>
        [EnumValueData(Name = "0 Day", KeyValue = "0", Index = 0)]
        Zero = 0,

        [EnumValueData(Name = "1 Day", KeyValue = "1", Index = 1)]
        One = 1,

        [EnumValueData(Name = "2 Days", KeyValue = "2", Index = 2)]
        Two = 2,

        [EnumValueData(Name = "3 Days", KeyValue = "3", Index = 3)]
        Three = 3,

        [EnumValueData(Name = "4 Days", KeyValue = "4", Index = 4)]
        Four = 4,

        [EnumValueData(Name = "5 Days", KeyValue = "5", Index = 5)]
        Five = 5,

        [EnumValueData(Name = "6 Days", KeyValue = "6", Index = 6)]
        Six = 6,

        [EnumValueData(Name = "7 Days", KeyValue = "7", Index = 7)]
        Seven = 7,

        [EnumValueData(Name = "8 Days", KeyValue = "8", Index = 8)]
        Eight = 8,

        [EnumValueData(Name = "9 Days", KeyValue = "9", Index = 9)]
        Nine = 9,

        [EnumValueData(Name = "10 Days", KeyValue = "10", Index = 10)]
        Ten = 10,

        [EnumValueData(Name = "11 Days", KeyValue = "11", Index = 11)]
        Eleven = 11,

        [EnumValueData(Name = "12 Days", KeyValue = "12", Index = 12)]
        Twelve = 12,

        [EnumValueData(Name = "13 Days", KeyValue = "13", Index = 13)]
        Thirteen = 13,

        [EnumValueData(Name = "14 Days", KeyValue = "14", Index = 14)]
        Fourteen = 14,

        [EnumValueData(Name = "15 Days", KeyValue = "15", Index = 15)]
        Fifteen = 15,

        [EnumValueData(Name = "16 Days", KeyValue = "16", Index = 16)]
        Sixteen = 16,

        [EnumValueData(Name = "17 Days", KeyValue = "17", Index = 17)]
        Seventeen = 17,

        [EnumValueData(Name = "18 Days", KeyValue = "18", Index = 18)]
        Eighteen = 18,

        [EnumValueData(Name = "19 Days", KeyValue = "19", Index = 19)]
        Nineteen = 19,

        [EnumValueData(Name = "20 Days", KeyValue = "20", Index = 20)]
        Twenty = 20,

        [EnumValueData(Name = "21 Days", KeyValue = "21", Index = 21)]
        TwentyOne = 21,

        [EnumValueData(Name = "22 Days", KeyValue = "22", Index = 22)]
        TwentyTwo = 22,

        [EnumValueData(Name = "23 Days", KeyValue = "23", Index = 23)]
        TwentyThree = 23,

        [EnumValueData(Name = "24 Days", KeyValue = "24", Index = 24)]
        TwentyFour = 24,

        [EnumValueData(Name = "25 Days", KeyValue = "25", Index = 25)]
        TwentyFive = 25,

        [EnumValueData(Name = "26 Days", KeyValue = "26", Index = 26)]
        TwentySix = 26,

        [EnumValueData(Name = "27 Days", KeyValue = "27", Index = 27)]
        TwentySeven = 27,

        [EnumValueData(Name = "28 Days", KeyValue = "28", Index = 28)]
        TwentyEight = 28,

        [EnumValueData(Name = "29 Days", KeyValue = "29", Index = 29)]
        TwentyNine = 29,

        /// <summary>
        /// From OneMonth on, the value and the day count part ways. OneMonth is still 30 with
        /// KeyValue "30", but OneAndHalfMonth has value 31 and KeyValue "45".
        /// </summary>
        [EnumValueData(Name = "1 Month", KeyValue = "30", Index = 30)]
        OneMonth = 30,

        [EnumValueData(Name = "1.5 Month", KeyValue = "45", Index = 31)]
        OneAndHalfMonth = 31,

        [EnumValueData(Name = "2 Months", KeyValue = "60", Index = 32)]
        TwoMonths = 32,

        [EnumValueData(Name = "2.5 Months", KeyValue = "65", Index = 33)]
        TwoAndHalfMonths = 33,

        [EnumValueData(Name = "3 Months", KeyValue = "90", Index = 34)]
        ThreeMonths = 34,

        /// <summary>
        /// Months below a year count as 30 days each: 4 Months is 120 days and 10 Months is 300.
        /// </summary>
        [EnumValueData(Name = "4 Months", KeyValue = "120", Index = 35)]
        FourMonths = 35,

        [EnumValueData(Name = "5 Months", KeyValue = "150", Index = 36)]
        FiveMonths = 36,

        [EnumValueData(Name = "6 Months", KeyValue = "180", Index = 37)]
        SixMonths = 37,

        [EnumValueData(Name = "7 Months", KeyValue = "210", Index = 38)]
        SevenMonths = 38,

        [EnumValueData(Name = "8 Months", KeyValue = "240", Index = 39)]
        EightMonths = 39,

        [EnumValueData(Name = "9 Months", KeyValue = "270", Index = 40)]
        NineMonths = 40,

        [EnumValueData(Name = "10 Months", KeyValue = "300", Index = 41)]
        TenMonths = 41,

        [EnumValueData(Name = "11 Months", KeyValue = "\u202D330\u202C", Index = 42)]
        ElevenMonths = 42,

        /// <summary>
        /// Twelve Months is 365 days, not 12 × 30 = 360. 15 and 18 Months go back to 30-day months,
        /// giving 450 and 540.
        /// </summary>
        [EnumValueData(Name = "12 Months", KeyValue = "365", Index = 43)]
        TwelveMonths = 43,

        [EnumValueData(Name = "15 Months", KeyValue = "450", Index = 44)]
        FifteenMonths = 44,

        [EnumValueData(Name = "18 Months", KeyValue = "540", Index = 45)]
        EighteenMonths = 45,

        /// <summary>
        /// Years count as 365 days: 2 Years is 730 and 3 Years is 1095.
        /// </summary>
        [EnumValueData(Name = "2 Years", KeyValue = "730", Index = 46)]
        TwoYears = 46,

        [EnumValueData(Name = "2.5 Years", KeyValue = "910", Index = 47)]
        TwoAndHalfYears = 47,

        [EnumValueData(Name = "3 Years", KeyValue = "1095", Index = 48)]
        ThreeYears = 48,

        [EnumValueData(Name = "5 Years", KeyValue = "1825\u202C", Index = 49)]
        FiveYears = 49,

        /// <summary>
        /// 7 Years is 7 × 365 = 2555. The same rule gives 3650, 5475, 7300 and 9125 for 10 to 25
        /// Years.
        /// </summary>
        [EnumValueData(Name = "7 Years", KeyValue = "2555", Index = 50)]
        SevenYears = 50,

        [EnumValueData(Name = "10 Years", KeyValue = "3650", Index = 51)]
        TenYears = 51,

        [EnumValueData(Name = "15 Years", KeyValue = "5475", Index = 52)]
        FifteenYears = 52,

        [EnumValueData(Name = "20 Years", KeyValue = "7300", Index = 53)]
        TwentyYears = 53,

        [EnumValueData(Name = "25 Years", KeyValue = "9125", Index = 54)]
        TwentyFiveYears = 54,

        /// <summary>
        /// Thirty Years, value 55, is the longest period at 10950 days, or 30 × 365.
        /// </summary>
        [EnumValueData(Name = "30 Years", KeyValue = "10950", Index = 55)]
        ThirtyYears = 55,

        /// <summary>
        /// Unlimited holds the word Unlimited in KeyValue instead of a day count.
        /// </summary>
        [EnumValueData(Name = "Unlimited", KeyValue = "Unlimited", Index = 56)]
        Unlimited = 56,
    }
}
