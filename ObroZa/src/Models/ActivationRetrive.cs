/*
 * Carries three string values with no logic, and any unset one is null.
 */
namespace ObroZa.Models
{
    public class ActivationRetrive
    {
        public string EntityId { get; set; }
        public string Log { get; set; }
        public string Entity { get; set; }
    }
}
