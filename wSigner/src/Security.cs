/*
 * Encrypts a UTF-8 string with TripleDES in ECB mode with PKCS7 padding and returns Base64, and
 * reverses that. Both methods derive the key the same way and share no state, so _decrypt reads
 * text from _encrypt called with the same useHashing flag.
 */
using IXVILIA.Signer.Lib;
using System;
using System.Text;
using System.Security.Cryptography;
using wSigner.Library;





namespace wSigner
{
    public class Security
    {
	// KEY
        public const string SECURITYKEY = "<SECURITY_KEY>";

		public static String _encrypt(string toEncrypt, bool useHashing)
		{
		    byte[] keyArray;
		    byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

		    // With hashing, the key is a 16-byte MD5 digest, which TripleDES accepts as a two-part
		    // key.
		    if (useHashing)
		    {
			MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                        keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(""));
			hashmd5.Clear();
		    }
                else keyArray = UTF8Encoding.UTF8.GetBytes("");

		    TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
		    tdes.Key = keyArray;
		    // PKCS7 in ECB rounds the output up to the next multiple of 8 bytes before Base64, so
		    // 5 bytes give 8 and 8 bytes give 16.
		    tdes.Mode = CipherMode.ECB;
		    tdes.Padding = PaddingMode.PKCS7;

		    ICryptoTransform cTransform = tdes.CreateEncryptor();
		    byte[] resultArray =
		      cTransform.TransformFinalBlock(toEncryptArray, 0,
		      toEncryptArray.Length);
		    tdes.Clear();
		    return Convert.ToBase64String(resultArray, 0, resultArray.Length);
		}

		public static String _decrypt(string cipherString, bool useHashing)
		{
		    byte[] keyArray;
		    // Input must be Base64, otherwise FromBase64String throws FormatException.
		    byte[] toEncryptArray = Convert.FromBase64String(cipherString);

		    if (useHashing)
		    {
			MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                        keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(""));
			hashmd5.Clear();
		    }
                else keyArray = UTF8Encoding.UTF8.GetBytes("");
		    TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
		    tdes.Key = keyArray;
		    tdes.Mode = CipherMode.ECB;
		    tdes.Padding = PaddingMode.PKCS7;

		    ICryptoTransform cTransform = tdes.CreateDecryptor();
		    // TransformFinalBlock removes the PKCS7 padding, leaving the original UTF-8 bytes.
		    byte[] resultArray =
		      cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		    tdes.Clear();
		    return UTF8Encoding.UTF8.GetString(resultArray);
		}
    }
}
