namespace ObroZa.Models.Token
{
    /// <summary>
    /// Reply of the client-token route.
    /// </summary>
    public class Token
    {
        public string AccessToken { get; set; }
    }
}
