/*
 * Lists live server kinds valued 1 to 3, labelled with DescriptionAttribute text instead of
 * EnumValueData.
 */
using System.ComponentModel;

namespace ObroZa.Enums
{
    public enum ELiveServerTypes
    {
        [Description("AMS")]
        AMS = 1,

        [Description("OME")]
        OME = 2,

        [Description("ZOOM")]
        ZOOM = 3
    }
}
