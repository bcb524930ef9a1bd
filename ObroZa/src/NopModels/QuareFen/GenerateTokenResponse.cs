/*
 * Token reply; JsonProperty binds the lowercase JSON key "token" to Token.
 */
namespace ObroZa.NopModels.QuareFen
{
    using Newtonsoft.Json;
    
    public class GenerateTokenResponse
    {
        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
