/*
 * Generic wrappers pair a payload of type T with an identifier and an error string. Newtonsoft
 * JSON skips Error, and the analytics wrapper also skips its identifier.
 */
namespace ObroZa.Models
{
    public class EntityObject<T>
    {
        public T Entity { get; set; }
        public int  EntityId { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string Error { get; set; }
    }


    /// <summary>
    /// Here the identifier is a string rather than an int as in EntityObject, and the payload is
    /// named Entities.
    /// </summary>
    public class EntityListObject<T>
    {
        public T Entities { get; set; }
        public string EntityId { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string Error { get; set; }
    }

    public class EntityObjectAnalytics<T>
    {
        public T Entity { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string EntityId { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string Error { get; set; }
    }



    public class ForgotPassword
    {
        public string Email { get; set; }
    }


}
