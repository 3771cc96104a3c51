/*
 * Converts between text, Base64 and hex for the timestamp code.
 */
using System;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Asn1.Pkcs;


namespace wSigner.BCT
{
    public class Extenstions
    {
        public static string Base64Decode(string base64EncodedData)
        {
            // Throws FormatException on invalid Base64. The decoded bytes are read as UTF-8.
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        public static String byteArraToHexString(byte[] data)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < data.Length; i++)
                {
                    builder.Append(data[i].ToString("x2"));
                }

                // Each byte becomes two digits and the whole string is then upper-cased, so {0x0A,
                // 0xFF} gives 0AFF. A null array gives an empty string.
                return builder.ToString().ToUpper();
            }
            catch
            {
                return string.Empty;
            }
        }

        public static byte[] hexDecode(string hex)
        {
            // Two characters make one byte and a trailing odd character is dropped, so ABC yields
            // the single byte 0xAB. Null or non-hex input throws.
            byte[] raw = new byte[hex.Length/2];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = byte.Parse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }
            return raw;
        }
    }
}
