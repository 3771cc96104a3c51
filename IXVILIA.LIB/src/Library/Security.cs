/*
 * Security helpers of IXVILIA.LIB (007's own copy of 008 IXVILIA.SocketServer.Library.Security:
 * TripleDES with the same key constant, base64, zlib+base64 through DotNetZip's Ionic.Zlib).
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Ionic.Zlib;

namespace IXVILIA.LIB.Library
{
    /// <summary>
    /// Class thực hiện embeded các method liên quan đến security
    /// </summary>
    public class Security
    {
        public const string SECURITYKEY = "1@G>DOS_Lleps.G#Ch0@<52l!c";

        private static byte[] _getKey(bool useHashing)
        {
            if (!useHashing) return UTF8Encoding.UTF8.GetBytes(SECURITYKEY.Substring(0, 24));
            using (MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider())
                return hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(SECURITYKEY));
        }

        private static byte[] _transform(byte[] input, bool useHashing, bool encrypt)
        {
            using (TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider())
            {
                tdes.Key = _getKey(useHashing);
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;
                ICryptoTransform cTransform = encrypt ? tdes.CreateEncryptor() : tdes.CreateDecryptor();
                return cTransform.TransformFinalBlock(input, 0, input.Length);
            }
        }

        /// <summary>
        /// Mã hóa chuỗi (TripleDES, kết quả base64)
        /// </summary>
        public static string _encrypt(string toEncrypt, bool useHashing)
        {
            return System.Convert.ToBase64String(_transform(UTF8Encoding.UTF8.GetBytes(toEncrypt), useHashing, true));
        }

        /// <summary>
        /// Giải mã chuỗi đã mã hóa bởi _encrypt
        /// </summary>
        public static string _decrypt(string cipherString, bool useHashing)
        {
            byte[] toDecrypt = System.Convert.FromBase64String(cipherString);
            if (toDecrypt.Length == 0) return "";
            return UTF8Encoding.UTF8.GetString(_transform(toDecrypt, useHashing, false));
        }

        public static string _decodeBase64Zlib(string input)
        {
            //Decode base64
            byte[] b = System.Convert.FromBase64String(input);
            //Decompress byte array
            return ZlibStream.UncompressString(b);
        }

        /// <summary>
        /// Hàm mã hóa Zip base64
        /// </summary>
        public static string _zipBase64Encode(string str)
        {
            return System.Convert.ToBase64String(ZlibStream.CompressString(str));
        }

        /// <summary>
        /// Hàm mã hóa base64
        /// </summary>
        public static string _base64Encode(string str)
        {
            var _byInput = System.Text.Encoding.UTF8.GetBytes(str);
            return System.Convert.ToBase64String(_byInput);
        }

        /// <summary>
        /// Hàm decode base64
        /// </summary>
        public static string _base64Decode(string str)
        {
            var _byInput = System.Convert.FromBase64String(str);
            return System.Text.Encoding.UTF8.GetString(_byInput);
        }
    }
}
