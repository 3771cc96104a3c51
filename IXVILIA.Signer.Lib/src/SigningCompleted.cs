/*
 * Declares a callback that receives a result code and the signed XML document.
 */
namespace IXVILIA.Signer.Lib
{
    public delegate void SigningCompleted(string resultCode, System.Xml.XmlDocument signedXmlDocument);
}
