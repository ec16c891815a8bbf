/*
 * Signs an XML stream with an X.509 certificate using an enveloped XML digital signature. The
 * document is loaded with external resolution turned off. A reference covering the whole document
 * is added, and the certificate's private key and certificate data are set on the signer. The
 * computed Signature element is appended to the root element. The result is returned as UTF-16
 * bytes.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    public interface IXmlSigner
    {
        byte[] Sign(Stream xmlStream, X509Certificate2 certificate);
    }

    public class XmlSigner : IXmlSigner
    {
        public byte[] Sign(Stream xmlStream, X509Certificate2 certificate)
        {
            XmlDocument document = XmlDocumentFromStream(xmlStream);
            
            //Compose a new <Signature> element
            var signedDoc = new SignedXml(document);

            AddReferences(signedDoc);

            SetCertificate(signedDoc, certificate);

            //Calculate signature
            signedDoc.ComputeSignature();

            // The Signature is appended only after ComputeSignature. The enveloped transform
            // excludes it when the signature is checked.
            document.DocumentElement.AppendChild(signedDoc.GetXml());

            return XmlDocumentToByteArray(document);
        }

        private void SetCertificate(SignedXml signedDoc, X509Certificate2 certificate)
        {
            //Add signing key
            signedDoc.SigningKey = certificate.PrivateKey;

            //Get the KeyInfo object
            var keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(certificate));

            //Apply the KeyInfo to SignedXml
            signedDoc.KeyInfo = keyInfo;
        }

        private void AddReferences(SignedXml signedDoc)
        {
            //Compose a <Reference> element, that signs entire document
            var reference = new Reference(string.Empty);
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigC14NTransform());
            signedDoc.AddReference(reference);
        }

        private byte[] XmlDocumentToByteArray(XmlDocument document)
        {
            using (var msOut = new MemoryStream())
            {
                //We need to write without carriage return
                using (var xtw = new XmlTextWriter(msOut, new UnicodeEncoding(false, true)) {Formatting = Formatting.None})
                {
                    document.WriteTo(xtw);
                }

                return msOut.ToArray();
            }
        }

        private XmlDocument XmlDocumentFromStream(Stream stream)
        {
            var document = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            document.XmlResolver = null;
            // Rewinding reads the whole stream even if it was already read, so the stream must be
            // seekable.
            stream.Seek(0, SeekOrigin.Begin);
            document.Load(stream);
            return document;
        }
    }
}
