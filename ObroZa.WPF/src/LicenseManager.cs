using Babel.Licensing;

class LicenseManager : ObroZa.WPF.ILicenseManager
{
    public ISignatureProvider SignatureProvider
    {
        get
        {
            return rSAsignature;
        }
    }
    RSASignature rSAsignature;
    public LicenseManager()
    {
        rSAsignature = new RSASignature()
        {
            GenerateKeyInfo = true
        };
        // Each instance makes a new key pair when it is constructed, so Create and Validate share
        // keys only within one instance.
        rSAsignature.CreateKeyPair();
    }

    public string Create()
    {
        return Babel.Licensing.LicenseManager.Create(rSAsignature);
    }

    public void Validate(string license)
    {
        var result = Babel.Licensing.LicenseManager.Validate(license, rSAsignature);
    }
}
