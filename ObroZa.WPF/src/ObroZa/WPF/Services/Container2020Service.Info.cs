using System;
using Newtonsoft.Json.Linq;
using ObroZa.Models;

namespace ObroZa.WPF.Services
{
    public partial class Container2020Service
    {
        /// <summary>
        /// A detail of the open container: its value in the JSON of storage comments slot 1, the slot that also
        /// holds "__internal_info"; defaultValue when the container is not open or does not hold it.
        /// </summary>
        private string GetInfo(string name, string defaultValue = null)
        {
            try
            {
                return (string)JObject.Parse(_vault.GetStorageComments(1))[name] ?? defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }

    /// <summary>
    /// A container file's comments: the content it holds and the user it was made for.
    /// </summary>
    public class Mapping
    {
        public int ContentId { get; set; }
        public string Extension { get; set; }
        public UserComments UserComments { get; set; }
    }

    public static class InfoConversions
    {
        /// <summary>False for null.</summary>
        public static bool ToBoolean(this string value) => Convert.ToBoolean(value);

        /// <summary>0 for null.</summary>
        public static long ToInt64(this string value) => Convert.ToInt64(value);
    }
}
