using System.ComponentModel;
using System.Text;

namespace CbVaultBinding
{
  /// <summary>
  /// The licence that CbvaultExtraValues hands out: the saved key's bytes, NUL-terminated, or none.
  /// </summary>
  internal sealed class LicenseBlob : License {
    private byte[] key;

    public LicenseBlob(byte[] key) {
      this.key = key;
    }

    public override string LicenseKey {
      get { return key == null ? null : Encoding.Default.GetString(key).TrimEnd('\0'); }
    }

    public override void Dispose() {
      key = null;
    }
  }
}
