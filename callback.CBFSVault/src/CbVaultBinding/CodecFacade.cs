/*
 * Passes both strings to EncodingHelper.x and returns its byte array unchanged.
 */
using System.Security.Cryptography;
namespace CbVaultBinding
{
	internal sealed class CodecFacade
	{
		#region Methods

        public static byte[] Transform(string a, string b) {
            return EncodingHelper.x(a, b);
        }
        #endregion
	}
}
