using Ionic.Zlib;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using zlib;

namespace IXVILIA.SocketServer.Library
{
    public class Security
    {
        #region Khai báo biến

        public const string SECURITYKEY = "N0ACp+gCBSPEgvZIMzd/dA==";
        
        #endregion

        #region SubFuntion Method

        /// <summary>
        /// Mã hóa chuỗi toEncrypt sử dụng phương thức băm MD5
        /// </summary>
        /// <param name="toEncrypt">Chuỗi cần mã hóa</param>
        /// <param name="useHashing">Sử dụng phương thức băm MD5</param>
        /// <returns>Trả về chuỗi sau khi mã hóa</returns>
       
        public static string _encrypt(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt); // Chuyển chuỗi nhận vào thành một list byte
            // với mã hóa mặc định là UTF-8
            if (useHashing) // Nếu sử dụng phương mã hóa băm MD5
            {
                //Thực hiện băm MD5 chuỗi khóa
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(SECURITYKEY));
                hashmd5.Clear();
            }
            else
                keyArray = UTF8Encoding.UTF8.GetBytes(SECURITYKEY);
            // TripleDES service provider làm việc với phương thức mã hóa TripleDES
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            //Phương thức mã hóa ECB
            tdes.Mode = CipherMode.ECB;
            // Đoạn mã Padding
            tdes.Padding = PaddingMode.PKCS7;
            // Thực hiện mã hóa
            ICryptoTransform cTransform = tdes.CreateEncryptor();

            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            // Xóa Provider nếu đã mã hóa xong
            tdes.Clear();
            // trả về một kết quả đã được mã hóa dựa trên kết quả đã mã hóa trên.
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string _decrypt(string cipherString, bool useHashing)
        {
            byte[] keyArray;
            //get the byte code of the string
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);


            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(SECURITYKEY));
                hashmd5.Clear();
            }
            else
                keyArray = UTF8Encoding.UTF8.GetBytes(SECURITYKEY);

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            //return the Clear decrypted TEXT
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        /*
         * @function _createMD5 tạo chuỗi mã hóa MD5 từ string truyền vào
         * @param data là chuỗi cần được mã hóa
         */

        public static string _createMD5(string input)
        {
            // Use input string to calculate MD5 hash
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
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
            byte[] result = System.Convert.FromBase64String(input);
            return ZlibStream.UncompressString(result);
        }

        /// <summary>
        /// Hàm mã hóa nén chuỗi
        /// </summary>      
        public static string _zipBase64Encode(string str)
        {
            byte[] data = Encoding.UTF8.GetBytes(str);
            MemoryStream ms = new MemoryStream();
            Stream stream = new ZOutputStream(ms, 6);
            stream.Write(data, 0, data.Length);
            stream.Close();
            // get the compressed data
            byte[] compressedData = ms.ToArray();
            // Build the string
            return Convert.ToBase64String(compressedData);
        }

        public static string _base64Encode(string str)
        {
            // Convert the string into an array of UTF-8 encoded bytes
            byte[] bytesToEncode = Encoding.UTF8.GetBytes(str);

            // Encode and return the array using the Convert.ToBase64String method
            return Convert.ToBase64String(bytesToEncode);
        }
        #endregion
    }
}
