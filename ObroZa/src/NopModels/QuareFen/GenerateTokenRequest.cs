/*
 * Request body carrying a customer's Guid for token generation.
 */
using System;

namespace ObroZa.NopModels.QuareFen
{
    public class GenerateTokenRequest
    {
        public Guid NopGuid { get; set; }
    }
}
