namespace ObroZa.Models
{ public class SerialKeyDetailsRequest { public string SerialKey { get; set; } } }
