/*
 * Sign-up reply holding only the created entity's integer id.
 */
namespace ObroZa.NopModels.QuareFen
{
    public class NopSignUpResponse
    {
        public int EntityId { get; set; }
    }
}
