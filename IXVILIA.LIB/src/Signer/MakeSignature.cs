/*
 * IXVILIA.LIB.Signer.MakeSignature: PKCS#1 signature (SHA1withRSA, base64) of a text with the key
 * of a P12 file, used for the remote-signing credential (Publib.getPKCS1Signature).
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace IXVILIA.LIB.Signer
{
    public class MakeSignature
    {
        private readonly string _data;
        private readonly string _p12Path;
        private readonly string _p12Pass;

        public MakeSignature(string data, string p12Path, string p12Pass)
        {
            _data = data;
            _p12Path = p12Path;
            _p12Pass = p12Pass;
        }

        public string getSignature()
        {
            X509Certificate2 _cert = new X509Certificate2(_p12Path, _p12Pass, X509KeyStorageFlags.Exportable);
            using (RSA _rsa = _cert.GetRSAPrivateKey())
            {
                byte[] _sig = _rsa.SignData(Encoding.UTF8.GetBytes(_data), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
                return Convert.ToBase64String(_sig);
            }
        }
    }
}
