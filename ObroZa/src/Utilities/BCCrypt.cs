/*
 * Wraps BCEngine to run AES over UTF-8 text with PKCS7 padding, building a fresh engine on every
 * call, and also generates random Base64 strings that can serve as keys.
 */
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Security;
using System.Text;

namespace ObroZa.Utilities
{
    public class BCCrypt
    {
        Encoding encoding;
        IBlockCipherPadding padding;
        public BCCrypt()
        {
            encoding = Encoding.UTF8;
            padding = new Pkcs7Padding();
        }

        public string AESEncryption(string plain, string key, bool fips)
        {
            BCEngine bce = new BCEngine(new AesEngine(), encoding);
            bce.SetPadding(padding);
            return bce.Encrypt(plain, key);
        }

        public string AESDecryption(string cipher, string key, bool fips)
        {
            BCEngine bce = new BCEngine(new AesEngine(), encoding);
            bce.SetPadding(padding);
            return bce.Decrypt(cipher, key);
        }

        public string NewPassword()
        {
            byte[] value;
            string result;
            var randomProvider = new SecureRandom();
            value = new byte[16];
            randomProvider.NextBytes(value);
            // The 16 random bytes become 24 Base64 characters, which are 24 bytes in UTF-8, a
            // length AesEngine accepts as a 192-bit key.
            result = System.Convert.ToBase64String(value, 0, value.Length);
            return result;
        }
    }
}
