/*
 * Pairs a success flag with the token reply it wraps.
 */
namespace ObroZa.NopModels.QuareFen
{
    public class TokenResponse
    {
        public bool Success { get; set; }

        public GenerateTokenResponse Token { get; set; }
    }
}
