using Babel.Licensing;

namespace ObroZa.WPF
{
    /// <summary>
    /// Makes and checks licences with one signature; LicenseManager implements it.
    /// </summary>
    public interface ILicenseManager
    {
        ISignatureProvider SignatureProvider { get; }

        string Create();

        void Validate(string license);
    }
}
