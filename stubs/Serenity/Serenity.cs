// Stand-in for the Serenity packages (not served here): the request and response types the app's services send and read.
using System.Collections.Generic;

namespace Serenity.Services
{
    public class ServiceRequest { }

    public class ServiceResponse
    {
        public bool Succeeded { get; set; }
        public Dictionary<string, string[]> ModelState { get; set; }
        public ServiceError Error { get; set; }
    }

    public class ServiceError
    {
        public string Details { get; set; }
    }

    public class SaveRequest<TEntity> : ServiceRequest
    {
        public object EntityId { get; set; }
        public TEntity Entity { get; set; }
    }

    public class SaveResponse : ServiceResponse
    {
        public object EntityId { get; set; }
    }

    public class RetrieveResponse<TEntity> : ServiceResponse
    {
        public TEntity Entity { get; set; }
    }

    public class ListResponse<TEntity> : ServiceResponse
    {
        public List<TEntity> Entities { get; set; }
    }

    public enum ColumnSelection { List = 0, KeyOnly = 1, Details = 2 }

    public class ListRequest : ServiceRequest
    {
        public int Skip { get; set; }
        public ColumnSelection ColumnSelection { get; set; }
        public Dictionary<string, object> EqualityFilter { get; set; }
    }
}

namespace Serenity.Data.Mapping
{
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class NotMappedAttribute : System.Attribute { }
}

namespace Serenity
{
    /// <summary>
    /// JSON text of a request, through Newtonsoft.Json; writeNulls keeps null members.
    /// </summary>
    public static class JSON
    {
        public static string ToJson(object value, bool writeNulls = false)
            => Newtonsoft.Json.JsonConvert.SerializeObject(value, new Newtonsoft.Json.JsonSerializerSettings
            {
                NullValueHandling = writeNulls ? Newtonsoft.Json.NullValueHandling.Include : Newtonsoft.Json.NullValueHandling.Ignore
            });
    }
}
