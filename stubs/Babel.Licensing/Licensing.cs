// Plain stand-in for the Babel licensing library (not served here): build only. It makes no licence and accepts
// none: Create and Validate always refuse.
using System;

namespace Babel.Licensing
{
    public interface ISignatureProvider
    {
    }

    public class RSASignature : ISignatureProvider
    {
        public bool GenerateKeyInfo { get; set; }

        public void CreateKeyPair() { }
    }

    public static class LicenseManager
    {
        public static string Create(ISignatureProvider signature) => throw new NotSupportedException("No licence is made here.");

        public static object Validate(string license, ISignatureProvider signature) => throw new InvalidOperationException("Licence refused.");
    }
}
