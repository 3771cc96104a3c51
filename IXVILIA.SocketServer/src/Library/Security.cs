using System;
using System.Security.Cryptography;
using System.Text;
using Ionic.Zlib;

namespace IXVILIA.SocketServer.Library
{
    /// <summary>
    /// Class thực hiện embeded các method liên quan đến security
    /// </summary>
    public class Security
    {
        public const string SECURITYKEY = "1@G>DOS_Lleps.G#Ch0@<52l!c";

        /// <summary>
        /// Lấy nội dung kể cả tiếng việt trong tố cáo
        /// </summary>
        /// <param name="toEncrypt"></param>
        /// <param name="useHashing"></param>
        /// <returns></returns>
        public static string _encrypt(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(SECURITYKEY));
                hashmd5.Clear();
            }
            else
                keyArray = UTF8Encoding.UTF8.GetBytes(SECURITYKEY.Substring(0, 24));

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray =
              cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        /// <summary>
        /// Hàm decrypt gải mã khi nhập vào thông chứng thư số
        /// </summary>
        /// <param name="cipherString"></param>
        /// <param name="useHashing"></param>
        /// <returns></returns>
        public static string _decrypt(string cipherString, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);

            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(SECURITYKEY));
                hashmd5.Clear();
            }
            else
                keyArray = UTF8Encoding.UTF8.GetBytes(SECURITYKEY.Substring(0, 24));

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray =
              cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>
        /// hàm tính mã băm MD5
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string _createMD5(string input)
        {
            // Use input string to calculate MD5 hash
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hashBytes = md5.ComputeHash(inputBytes);

            // Convert the byte array to hexadecimal string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                sb.Append(hashBytes[i].ToString("X2"));
            }
            return sb.ToString();
        }

        public static string _decodeBase64Zlib(string input)
        {

            //Decode base64
            byte[] b = Convert.FromBase64String(input);
            //Decompress byte array
            return ZlibStream.UncompressString(b);
        }

        /// <summary>
        /// Hàm mã hóa Zip base64
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string _zipBase64Encode(string str)
        {
            byte[] _by = System.Text.Encoding.UTF8.GetBytes(str);
            System.IO.MemoryStream _mem = new System.IO.MemoryStream();
            System.IO.Stream _s;
            _s = new ZlibStream(_mem, CompressionMode.Compress, CompressionLevel.Level6); // zlib.net's ZOutputStream is not served: Ionic.Zlib does the same
            _s.Write(_by, 0, _by.Length);
            _s.Close();
            Byte[] compressedBytes = _mem.ToArray();
            return Convert.ToBase64String(compressedBytes);

        }
        /// <summary>
        /// Hàm mã hóa base64
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string _base64Encode(string str)
        {

            var _byInput = System.Text.Encoding.UTF8.GetBytes(str);
            return System.Convert.ToBase64String(_byInput);
        }
        /// <summary>
        /// Hàm decode base64
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string _base64Decode(string str)
        {

            var _byInput = System.Convert.FromBase64String(str);
            return System.Text.Encoding.ASCII.GetString(_byInput);
        }
        /// <summary>
        /// Hàm decode base64
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string _base64Decodeutf8(string str)
        {

            var _byInput = System.Convert.FromBase64String(str);
            return System.Text.Encoding.UTF8.GetString(_byInput);
        }
    }
}
