/*
 * Builds an OCSP request asking about one certificate, named by its issuer's certificate and its
 * serial number. The request holds a single entry plus one non-critical extension filed under the
 * PkixOcsp identifier.
 */
using System;
using System.Collections;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Security.Certificates;

namespace IXVILIA.Signer.Lib
{
    public static class checkOCSP
    {
        public static OcspReq GenerateOcspRequest(Org.BouncyCastle.X509.X509Certificate issuerCert,
                                                    BigInteger serialNumber)
        {
            try
            {
                // The certificate ID is made of SHA-1 hashes of the issuer's name and public key,
                // paired with the serial number; a responder uses these to find the certificate.
                CertificateID id = new CertificateID(CertificateID.HashSha1, issuerCert, serialNumber);
                OcspReqGenerator gen = new OcspReqGenerator();


                gen.AddRequest(id);

                var oids = new System.Collections.Generic.List<DerObjectIdentifier>();
                var values = new System.Collections.Generic.Dictionary<DerObjectIdentifier, X509Extension>();

                oids.Add(OcspObjectIdentifiers.PkixOcsp);
                // The fixed bytes are wrapped in two octet strings, one inside the other, before
                // going into the extension.
                Asn1OctetString extValue = new DerOctetString(new DerOctetString(new byte[] { 1, 3, 6, 1, 5, 5, 7, 48, 1, 1 }));
                // The false argument marks the extension as non-critical.
                values.Add(OcspObjectIdentifiers.PkixOcsp, new X509Extension(false, extValue));

                gen.SetRequestExtensions(new X509Extensions(oids, values));

                return gen.Generate();
            }
            catch (Exception)
            {
                // Any failure is rethrown as a plain Exception with a fixed message, and the
                // original exception is not attached as its inner exception.
                throw new Exception("Error Create data to OCSP server");
            }
        }
    }
}
