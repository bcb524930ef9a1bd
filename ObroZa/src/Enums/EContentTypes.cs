/*
 * Lists content kinds numbered from 1, with KeyValue holding each member's number as text, for
 * example "4" for Pdf. No member has value 0, so a default EContentTypes matches no named member
 * and carries no attribute data.
 */
using ObroZa.Helpers;

namespace ObroZa.Enums
{
    public enum EContentTypes
    {
        [EnumValueData(Name = "Video", KeyValue = "1")]
        Video = 1,

        [EnumValueData(Name = "Audio", KeyValue = "2")]
        Audio = 2,

        [EnumValueData(Name = "Image", KeyValue = "3")]
        Image = 3,

        [EnumValueData(Name = "Pdf", KeyValue = "4")]
        Pdf = 4,

        [EnumValueData(Name = "Html", KeyValue = "5")]
        Html = 5,

        [EnumValueData(Name = "Text", KeyValue = "6")]
        Text = 6,

        [EnumValueData(Name = "Word", KeyValue = "7")]
        Word = 7,

        [EnumValueData(Name = "Word", KeyValue = "8")]
        Excel = 8,

        [EnumValueData(Name = "PowerPoint", KeyValue = "9")]
        PowerPoint = 9,
    }
}
