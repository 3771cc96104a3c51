/*
 * Produces the two hex digests used for the hub handshake: a plain SHA-256 of normalised text and
 * an HMAC-SHA256 keyed by a string. Both return 64 upper-case hex characters, or an empty string
 * on any failure, including null input.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace wSigner.BCT
{
    public class BCTHasher
    {
        public string computeSha256Hash(string rawData)
        {
            try
            {
                // Create a SHA256
                using (SHA256 sha256Hash = SHA256.Create())
                {

                    // Outer whitespace is trimmed and line feeds are removed, so JSON with or
                    // without line breaks hashes alike. Carriage returns are kept.
                    string rawResult = rawData.Trim().TrimStart().TrimEnd().Replace("\n", "");

                    // ComputeHash - returns byte array
                    byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(rawResult));

                    return Extenstions.byteArraToHexString(bytes);
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        public string hashSha256HMACHex(string keyHex, string messageHex)
        {
            try
            {
                UTF8Encoding encoding = new UTF8Encoding();

                // Key and message are the UTF-8 bytes of the strings as given. Hex text is hashed
                // as characters, not decoded into bytes.
                byte[] keyByte = encoding.GetBytes(keyHex);
                byte[] messageBytes = encoding.GetBytes(messageHex);
                HMACSHA256 hmacsha256 = new HMACSHA256(keyByte);

                byte[] hashMessage = hmacsha256.ComputeHash(messageBytes);

                return Extenstions.byteArraToHexString(hashMessage);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
