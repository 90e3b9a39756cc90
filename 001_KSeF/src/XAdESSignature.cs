/*
 * Builds an enveloped XAdES signature over a whole XmlDocument. SignXml configures XadesSignedXml
 * with two SHA-256 references: one to the document and one to the SignedProperties that
 * QualifyingProperties builds. It then computes and returns the ds:Signature element. A single id
 * ties Signature/@Id, QualifyingProperties/@Target and the SignedProperties reference URI
 * together.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace KSeF
{
    /// <summary>
    /// Enveloped XML-DSig signature (RSA-SHA256, SHA-256 digests, exclusive c14n) with the XAdES
    /// SignedProperties: signing time and the signing certificate's digest.
    /// </summary>
    public class XAdESSignature
    {
        const string XadesNs = "http://uri.etsi.org/01903/v1.3.2#";

        /// <summary>
        /// Returns the ds:Signature element for the document, made with the certificate's private
        /// key; the caller appends it to the document element.
        /// </summary>
        public XmlElement SignXml(X509Certificate2 certificate, XmlDocument doc)
        {
            // A fresh random id on each call, so two signatures in one document get distinct Ids.
            string id = "Signature-" + Guid.NewGuid().ToString("N");
            var signedXml = new XadesSignedXml(doc) { SigningKey = certificate.GetRSAPrivateKey() };
            signedXml.Signature.Id = id;
            signedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;

            // The empty URI selects the whole document. The enveloped transform removes the
            // ds:Signature before hashing, so appending the signature afterwards leaves this
            // digest valid.
            var document = new Reference("") { DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256" };
            document.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            document.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(document);

            var keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(certificate));
            signedXml.KeyInfo = keyInfo;

            XmlElement qualifying = QualifyingProperties(doc, certificate, id);
            // FirstChild is SignedProperties, which is not yet in the document during
            // ComputeSignature. GetIdElement hands it back when the second reference resolves its
            // Id.
            signedXml.Properties = (XmlElement)qualifying.FirstChild;
            var properties = new Reference("#" + id + "-SignedProperties")
            {
                DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256",
                Type = "http://uri.etsi.org/01903#SignedProperties",
            };
            properties.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(properties);
            // SelectNodes(".") wraps the QualifyingProperties element in a node list, so the
            // ds:Object carries it as content.
            signedXml.AddObject(new DataObject { Data = qualifying.SelectNodes(".") });

            signedXml.ComputeSignature();
            return signedXml.GetXml();
        }

        static XmlElement QualifyingProperties(XmlDocument doc, X509Certificate2 certificate, string id)
        {
            XmlElement qualifying = doc.CreateElement("xades", "QualifyingProperties", XadesNs);
            qualifying.SetAttribute("Target", "#" + id);
            XmlElement signed = Add(qualifying, "SignedProperties");
            signed.SetAttribute("Id", id + "-SignedProperties");
            XmlElement signature = Add(signed, "SignedSignatureProperties");
            // UTC clock time to whole seconds, with the Z suffix marking UTC.
            Add(signature, "SigningTime").InnerText = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            XmlElement cert = Add(Add(signature, "SigningCertificate"), "Cert");
            XmlElement digest = Add(cert, "CertDigest");
            XmlElement method = (XmlElement)digest.AppendChild(doc.CreateElement("ds", "DigestMethod", SignedXml.XmlDsigNamespaceUrl));
            method.SetAttribute("Algorithm", "http://www.w3.org/2001/04/xmlenc#sha256");
            // SHA-256 over the certificate's DER bytes, base64-encoded, matching the DigestMethod
            // written above.
            using (SHA256 sha = SHA256.Create())
                digest.AppendChild(doc.CreateElement("ds", "DigestValue", SignedXml.XmlDsigNamespaceUrl)).InnerText = Convert.ToBase64String(sha.ComputeHash(certificate.RawData));
            XmlElement serial = Add(cert, "IssuerSerial");
            serial.AppendChild(doc.CreateElement("ds", "X509IssuerName", SignedXml.XmlDsigNamespaceUrl)).InnerText = certificate.Issuer;
            // SerialNumber is hex. The leading "0" stops BigInteger from reading a set top bit as
            // a sign: "FF" gives 255, not -1. The result is written in decimal.
            serial.AppendChild(doc.CreateElement("ds", "X509SerialNumber", SignedXml.XmlDsigNamespaceUrl)).InnerText =
                System.Numerics.BigInteger.Parse("0" + certificate.SerialNumber, System.Globalization.NumberStyles.HexNumber).ToString();
            return qualifying;
        }

        /// <summary>
        /// Appends a new xades-prefixed child and returns it, so calls nest to build a path.
        /// </summary>
        static XmlElement Add(XmlElement parent, string name) =>
            (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement("xades", name, XadesNs));

        /// <summary>Finds the SignedProperties, which stand in the signature's own ds:Object, by their Id.</summary>
        class XadesSignedXml : SignedXml
        {
            public XmlElement Properties;

            public XadesSignedXml(XmlDocument doc) : base(doc)
            {
            }

            public override XmlElement GetIdElement(XmlDocument document, string idValue)
            {
                // Only the SignedProperties Id is answered from the field; any other Id goes to
                // the document lookup.
                if (Properties != null && Properties.GetAttribute("Id") == idValue)
                    return Properties;
                return base.GetIdElement(document, idValue);
            }
        }
    }
}
