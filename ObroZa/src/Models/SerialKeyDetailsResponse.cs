/*
 * Pairs a numeric tenant id with a publisher name string.
 */
namespace ObroZa.Models
{ public class SerialKeyDetailsResponse { public int TenantId { get; set; }
      public string Publisher { get; set; } } }
