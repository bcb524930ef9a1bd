using System;

namespace ObroZa.Helpers
{
    /// <summary>
    /// Display name, server key and list position of an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumValueDataAttribute : Attribute
    {
        public string Name { get; set; }
        public string KeyValue { get; set; }
        public int Index { get; set; }

        /// <summary>The enum member the attribute stands on; set when the list of members is made.</summary>
        public object DataValue { get; set; }
    }
}
