/*
 * Defines a fixed ladder of multiplier choices, from 0x through 1000x plus Unlimited, stored as
 * short codes 0 to 72. Each member's EnumValueData attribute carries a display label (Name), the
 * multiplier as plain text (KeyValue) and an Index. The numeric value is only a sequential code,
 * not the multiplier, so the factor itself lives only in KeyValue: TwoPointFive, for example, is
 * 16 while its KeyValue is "2.5". Steps widen as values grow: tenths up to 3.9, halves up to 9.5,
 * whole numbers to 25, then coarser jumps.
 */
using ObroZa.Helpers;

namespace ObroZa.Enums
{
    /// <summary>
    /// The short backing type easily holds the largest code, 72, but casting any stored short back
    /// to this enum succeeds even when no member has that number.
    /// </summary>
    public enum EWatchTime : short
    {
        /// <summary>
        /// Zero is code 0, so it is also the value of an EWatchTime field that was never set.
        /// </summary>
        [EnumValueData(Name = "0x", KeyValue = "0", Index = 0)]
        Zero = 0,
        /// <summary>
        /// Besides Zero, One is the only member whose code equals its multiplier; from here on the
        /// two diverge.
        /// </summary>
        [EnumValueData(Name = "1x", KeyValue = "1", Index = 1)]
        One = 1,
        [EnumValueData(Name = "1.1x", KeyValue = "1.1", Index = 2)]
        OnePointOne = 2,
        [EnumValueData(Name = "1.2x", KeyValue = "1.2", Index = 3)]
        OnePointTwo = 3,
        [EnumValueData(Name = "1.3x", KeyValue = "1.3", Index = 4)]
        OnePointThree = 4,
        [EnumValueData(Name = "1.4x", KeyValue = "1.4", Index = 5)]
        OnePointFour = 5,
        [EnumValueData(Name = "1.5x", KeyValue = "1.5", Index = 6)]
        OnePointFive = 6,
        [EnumValueData(Name = "1.6x", KeyValue = "1.6", Index = 7)]
        OnePointSix = 7,
        [EnumValueData(Name = "1.7x", KeyValue = "1.7", Index = 8)]
        OnePointSeven = 8,
        [EnumValueData(Name = "1.8x", KeyValue = "1.8", Index = 9)]
        OnePointEight = 9,
        [EnumValueData(Name = "1.9x", KeyValue = "1.9", Index = 10)]
        OnePointNine = 10,
        /// <summary>
        /// Two is 11 because Zero, One and the nine steps 1.1x to 1.9x take codes 0 to 10, which
        /// shows why the code cannot be read as the multiplier.
        /// </summary>
        [EnumValueData(Name = "2x", KeyValue = "2", Index = 11)]
        Two = 11,
        [EnumValueData(Name = "2.1x", KeyValue = "2.1", Index = 12)]
        TwoPointOne = 12,
        [EnumValueData(Name = "2.2x", KeyValue = "2.2", Index = 13)]
        TwoPointTwo = 13,
        [EnumValueData(Name = "2.3x", KeyValue = "2.3", Index = 14)]
        TwoPointThree = 14,
        [EnumValueData(Name = "2.4x", KeyValue = "2.4", Index = 15)]
        TwoPointFour = 15,
        [EnumValueData(Name = "2.5x", KeyValue = "2.5", Index = 16)]
        TwoPointFive = 16,
        [EnumValueData(Name = "2.6x", KeyValue = "2.6", Index = 17)]
        TwoPointSix = 17,
        [EnumValueData(Name = "2.7x", KeyValue = "2.7", Index = 18)]
        TwoPointSeven = 18,
        [EnumValueData(Name = "2.8x", KeyValue = "2.8", Index = 19)]
        TwoPointEight = 19,
        [EnumValueData(Name = "2.9x", KeyValue = "2.9", Index = 20)]
        TwoPointNine = 20,
        /// <summary>
        /// Name and KeyValue are separate strings: here the label is "3.0x" while the key is "3",
        /// so matching on one cannot stand in for matching on the other.
        /// </summary>
        [EnumValueData(Name = "3.0x", KeyValue = "3", Index = 21)]
        Three = 21,
        [EnumValueData(Name = "3.1x", KeyValue = "3.1", Index = 22)]
        ThreePointOne = 22,
        [EnumValueData(Name = "3.2x", KeyValue = "3.2", Index = 23)]
        ThreePointTwo = 23,
        [EnumValueData(Name = "3.3x", KeyValue = "3.3", Index = 24)]
        ThreePointThree = 24,
        [EnumValueData(Name = "3.4x", KeyValue = "3.4", Index = 25)]
        ThreePointFour = 25,
        [EnumValueData(Name = "3.5x", KeyValue = "3.5", Index = 26)]
        ThreePointFive = 26,
        [EnumValueData(Name = "3.6x", KeyValue = "3.6", Index = 27)]
        ThreePointSix = 27,
        [EnumValueData(Name = "3.7x", KeyValue = "3.7", Index = 28)]
        ThreePointSeven = 28,
        [EnumValueData(Name = "3.8x", KeyValue = "3.8", Index = 29)]
        ThreePointEight = 29,
        [EnumValueData(Name = "3.9x", KeyValue = "3.9", Index = 30)]
        ThreePointNine = 30,
        /// <summary>
        /// Four closes the run of tenth steps; after it the ladder moves in halves, 4.5x, 5x, 5.5x
        /// and so on up to 9.5x.
        /// </summary>
        [EnumValueData(Name = "4x", KeyValue = "4", Index = 31)]
        Four = 31,
        [EnumValueData(Name = "4.5x", KeyValue = "4.5", Index = 32)]
        FourPointFive = 32,
        [EnumValueData(Name = "5x", KeyValue = "5", Index = 33)]
        Five = 33,
        [EnumValueData(Name = "5.5x", KeyValue = "5.5", Index = 34)]
        FivePointFive = 34,
        [EnumValueData(Name = "6x", KeyValue = "6", Index = 35)]
        Six = 35,
        [EnumValueData(Name = "6.5x", KeyValue = "6.5", Index = 36)]
        SixPointFive = 36,
        [EnumValueData(Name = "7x", KeyValue = "7", Index = 37)]
        Seven = 37,
        [EnumValueData(Name = "7.5x", KeyValue = "7.5", Index = 38)]
        SevenPointFive = 38,
        [EnumValueData(Name = "8x", KeyValue = "8", Index = 39)]
        Eight = 39,
        [EnumValueData(Name = "8.5x", KeyValue = "8.5", Index = 40)]
        EightPointFive = 40,
        [EnumValueData(Name = "9x", KeyValue = "9", Index = 41)]
        Nine = 41,
        [EnumValueData(Name = "9.5x", KeyValue = "9.5", Index = 42)]
        NinePointFive = 42,
        /// <summary>
        /// Ten begins whole-number steps, one member per integer, running through 25x.
        /// </summary>
        [EnumValueData(Name = "10x", KeyValue = "10", Index = 43)]
        Ten = 43,
        [EnumValueData(Name = "11x", KeyValue = "11", Index = 44)]
        Eleven = 44,
        [EnumValueData(Name = "12x", KeyValue = "12", Index = 45)]
        Twelve = 45,
        [EnumValueData(Name = "13x", KeyValue = "13", Index = 46)]
        Thirteen = 46,
        [EnumValueData(Name = "14x", KeyValue = "14", Index = 47)]
        Fourteen = 47,
        [EnumValueData(Name = "15x", KeyValue = "15", Index = 48)]
        Fifteen = 48,
        [EnumValueData(Name = "16x", KeyValue = "16", Index = 49)]
        Sixteen = 49,
        [EnumValueData(Name = "17x", KeyValue = "17", Index = 50)]
        Seventeen = 50,
        [EnumValueData(Name = "18x", KeyValue = "18", Index = 51)]
        Eighteen = 51,
        [EnumValueData(Name = "19x", KeyValue = "19", Index = 53)]
        Nineteen = 52,
        [EnumValueData(Name = "20x", KeyValue = "20", Index = 54)]
        Twenty = 53,
        [EnumValueData(Name = "21x", KeyValue = "21", Index = 55)]
        TwentyOne = 54,
        [EnumValueData(Name = "22x", KeyValue = "22", Index = 56)]
        TwentyTwo = 55,
        [EnumValueData(Name = "23x", KeyValue = "23", Index = 57)]
        TwentyThree = 56,
        [EnumValueData(Name = "24x", KeyValue = "24", Index = 58)]
        TwentyFour = 57,
        [EnumValueData(Name = "25x", KeyValue = "25", Index = 59)]
        TwentyFive = 58,
        /// <summary>
        /// After 25x the gaps grow to 5 (30x, 35x, 40x), then 10 (50x to 100x), then hundreds,
        /// ending at 1000x.
        /// </summary>
        [EnumValueData(Name = "30x", KeyValue = "30", Index = 60)]
        Thirty = 59,
        [EnumValueData(Name = "35x", KeyValue = "35", Index = 61)]
        ThirtyFive = 60,
        [EnumValueData(Name = "40x", KeyValue = "40", Index = 62)]
        Forty = 61,
        [EnumValueData(Name = "50x", KeyValue = "50", Index = 63)]
        Fifty = 62,
        [EnumValueData(Name = "60x", KeyValue = "60", Index = 64)]
        Sixty = 63,
        [EnumValueData(Name = "70x", KeyValue = "70", Index = 65)]
        Seventy = 64,
        [EnumValueData(Name = "80x", KeyValue = "80", Index = 66)]
        Eighty = 65,
        [EnumValueData(Name = "90x", KeyValue = "90", Index = 67)]
        Ninty = 66,
        [EnumValueData(Name = "100x", KeyValue = "100", Index = 68)]
        Hundred = 67,
        [EnumValueData(Name = "200x", KeyValue = "200", Index = 69)]
        TwoHundred = 68,
        [EnumValueData(Name = "300x", KeyValue = "300", Index = 70)]
        ThreeHundred = 69,
        [EnumValueData(Name = "500x", KeyValue = "500", Index = 71)]
        FiveHundred = 70,
        [EnumValueData(Name = "1000x", KeyValue = "1000", Index = 72)]
        Thousand = 71,
        /// <summary>
        /// Unlimited is the only member whose KeyValue is not numeric text, so any code that parses
        /// KeyValue as a number cannot parse it for this member and must handle it separately.
        /// </summary>
        [EnumValueData(Name = "Unlimited", KeyValue = "Unlimited", Index = 73)]
        Unlimited = 72,
    }
}
