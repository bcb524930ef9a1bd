/*
 * Runs a block cipher over strings. Encrypt encodes the text to bytes and returns Base64, and
 * Decrypt reverses both steps. Both go through Apply, which builds a padded cipher from the stored
 * engine and padding, then keys it with the encoded key string.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using System;
using System.Text;

namespace ObroZa.Utilities
{
    public class BCEngine
    {
        private readonly IBlockCipher engine;
        private readonly Encoding encoding;
        private PaddedBufferedBlockCipher bc;
        private IBlockCipherPadding padding;

        public BCEngine(IBlockCipher blockCipher, Encoding encoding)
        {
            engine = blockCipher;
            this.encoding = encoding;
        }

        public void SetPadding(IBlockCipherPadding padding)
        {
            if (padding != null)
            {
                this.padding = padding;
            }
        }

        public string Encrypt(string plain, string key)
        {
            byte[] b = Apply(true, encoding.GetBytes(plain), key);
            return Convert.ToBase64String(b);
        }

        public string Decrypt(string cipher, string key)
        {
            byte[] b = Apply(false, Convert.FromBase64String(cipher), key);
            return encoding.GetString(b, 0, b.Length);
        }

        private byte[] Apply(bool forEncryption, byte[] input, string key)
        {
            byte[] k;
            byte[] result;
            try
            {
                bc = padding == null ? new PaddedBufferedBlockCipher(engine) : new PaddedBufferedBlockCipher(engine, padding);
                // The key's encoded bytes are used directly as the key, so for AES their length
                // must be 16, 24 or 32. No IV or chaining mode is set, so the same input and key
                // always give the same output.
                k = encoding.GetBytes(key);
                bc.Init(forEncryption, new KeyParameter(k));
                result = bc.DoFinal(input);
            }
            catch (CryptoException ex)
            {
                throw new CryptoException(ex.Message);
            }
            return result;
        }
    }
}
