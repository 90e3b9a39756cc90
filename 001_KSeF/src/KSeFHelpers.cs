using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.X509;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace KSeF
{
    /// <summary>
    /// Log, encryption and signing helpers of the KSeF exchanges.
    /// </summary>
    static class KSeFHelpers
    {
        /// <summary>
        /// Appends a dated line to KSeF_log.txt in the current folder, opening and closing it on
        /// every call.
        /// </summary>
        public static void Log2(string text)
        {
            using (StreamWriter file = new StreamWriter("KSeF_log.txt", true))
            {
                file.WriteLine(DateTime.Now.ToString() + ": " + text);
            }
        }

        /// <summary>
        /// RSA-OAEP with SHA-256 (and MGF1-SHA-256) under the public key of the certificate in the
        /// file, which holds it as GetCert writes it: the Base64 of the DER certificate. Mono's RSA
        /// has no OAEP with SHA-256, so BouncyCastle does it.
        /// </summary>
        public static byte[] EncryptRSA(byte[] data, string certificateFile)
        {
            byte[] der = Convert.FromBase64String(File.ReadAllText(certificateFile).Trim());
            X509Certificate certificate = new X509CertificateParser().ReadCertificate(der);
            var oaep = new OaepEncoding(new RsaEngine(), new Sha256Digest(), new Sha256Digest(), null);
            oaep.Init(true, certificate.GetPublicKey());
            return oaep.ProcessBlock(data, 0, data.Length);
        }

        /// <summary>
        /// The encryptedToken of the KSeF token authentication: Base64 of the token and the
        /// challenge's timestamp in Unix milliseconds, joined by '|', encrypted by EncryptRSA.
        /// </summary>
        public static string Create_EncryptedToken(string token, string certificateFile, DateTimeOffset? challengeTimestamp)
        {
            string plain = token + "|" + challengeTimestamp.Value.ToUnixTimeMilliseconds();
            return Convert.ToBase64String(EncryptRSA(Encoding.UTF8.GetBytes(plain), certificateFile));
        }

        /// <summary>
        /// The AuthTokenRequest document to be signed with XAdES, for the challenge and the
        /// context NIP. The encrypted token has no place in it.
        /// </summary>
        public static Stream Create_InitSessionTokenRequest(string challenge, string nip, string encryptedToken)
        {
            const string ns = "http://ksef.mf.gov.pl/auth/token/2.0";
            var stream = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), CloseOutput = false }))
            {
                writer.WriteStartElement("AuthTokenRequest", ns);
                writer.WriteElementString("Challenge", ns, challenge);
                writer.WriteStartElement("ContextIdentifier", ns);
                writer.WriteElementString("Nip", ns, nip);
                writer.WriteEndElement();
                writer.WriteElementString("SubjectIdentifierType", ns, "certificateSubject");
                writer.WriteEndElement();
            }
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Writes xmlFile with its enveloped XAdES signature, made with the PKCS#12 certificate and
        /// password, to xadesFile. Returns false when it could not.
        /// </summary>
        public static bool sign(string xmlFile, string xadesFile, string certificateFile, string password)
        {
            try
            {
                var certificate = new X509Certificate2(certificateFile, password, X509KeyStorageFlags.Exportable);
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.Load(xmlFile);
                doc.DocumentElement.AppendChild(doc.ImportNode(new XAdESSignature().SignXml(certificate, doc), true));
                File.WriteAllText(xadesFile, doc.OuterXml);
                return true;
            }
            catch (Exception ex)
            {
                Log2("XAdES: " + ex.Message);
                return false;
            }
        }
    }
}
