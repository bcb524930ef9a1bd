/*
 * Names two credential kinds with explicit values 10 and 20.
 */
namespace ObroZa.NopModels.Enums
{
    public enum CredentialType
    {
        Email = 10,
        PhoneNumber = 20
    }
}
