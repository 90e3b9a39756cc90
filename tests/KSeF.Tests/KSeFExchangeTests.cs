/*
 * Drives each KSeF API exchange in the order the host uses it. GetCert writes the two public
 * certificates, Initcom or InitcomXaDES authenticates, GetAccesToken and RefreshToken handle
 * tokens, and InitOnlineFA, StatusSesiiFA, GetUPO, PobierzFA and PobierzFAOdDo send and fetch
 * invoices. KSeF's methods are static and GetAccesToken takes no reference, so its result depends
 * on state left by the last authentication. Each test therefore authenticates on its own in its
 * own temp folder. KSeFStandIn.Invoice gives every invoice a fresh number, so only the deliberate
 * resend counts as a duplicate.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Serialization;
using Xunit;

namespace KSeF.Tests
{
    /// <summary>
    /// The exchanges with KSeF through the KSeF class as the host calls it, the KSeF API stand-in
    /// behind it.
    /// </summary>
    public class KSeFExchangeTests
    {
        [Fact]
        public void GetCert_WritesBothCertificates()
        {
            string folder = KSeFStandIn.NewFolder();
            Assert.StartsWith("Ważne do:", KSeF.GetCert(folder + "token.pem", folder + "sym.pem", KSeFStandIn.Url));
            // Convert.FromBase64String reads the whole file, so the file holds bare Base64 DER
            // with no PEM header lines, which would make it throw.
            var token = new X509Certificate2(Convert.FromBase64String(File.ReadAllText(folder + "token.pem")));
            var sym = new X509Certificate2(Convert.FromBase64String(File.ReadAllText(folder + "sym.pem")));
            Assert.Contains("KsefTokenEncryption", token.Subject);
            Assert.Contains("SymmetricKeyEncryption", sym.Subject);
        }

        [Fact]
        public void Initcom_WithItsToken_Succeeds_AndWithAWrongOne_Fails()
        {
            string folder = KSeFStandIn.NewFolder();
            KSeF.GetCert(folder + "token.pem", folder + "sym.pem", KSeFStandIn.Url);

            string reference = KSeF.Initcom(folder + "token.pem", KSeFStandIn.Url, KSeFStandIn.Token, KSeFStandIn.Nip);
            Assert.Equal("Uwierzytelnianie zakończone sukcesem", KSeF.GetStatusSesji(reference));

            // The second, failing Initcom replaces the state of the first; the null refresh token
            // that follows shows that GetAccesToken reads the latest authentication.
            reference = KSeF.Initcom(folder + "token.pem", KSeFStandIn.Url, "ZLY-TOKEN", KSeFStandIn.Nip);
            Assert.Contains("niepowodzeniem z powodu błędnego tokenu", KSeF.GetStatusSesji(reference));
            KSeF.GetAccesToken(out string refresh);
            Assert.Null(refresh);
        }

        [Fact]
        public void InitcomXaDES_WithAPkcs12Certificate_Authenticates()
        {
            string folder = KSeFStandIn.NewFolder();
            // The self-signed certificate's subject carries the same NIP in serialNumber, with the
            // TINPL- prefix, that is passed to InitcomXaDES.
            KSeFStandIn.Run("openssl", $"req -x509 -newkey rsa:2048 -nodes -keyout {folder}key.pem -out {folder}cert.pem -days 30 -subj /CN=Test/serialNumber=TINPL-{KSeFStandIn.Nip}");
            // The PBE-SHA1-3DES and SHA-1 MAC options ask for the older PKCS#12 protection, since
            // OpenSSL 3 would otherwise use AES-256 and a SHA-256 MAC.
            KSeFStandIn.Run("openssl", $"pkcs12 -export -inkey {folder}key.pem -in {folder}cert.pem -out {folder}cert.p12 -passout \"pass:<CERTIFICATE_PASSWORD>\" -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");

            string reference = KSeF.InitcomXaDES(folder + "cert.p12", KSeFStandIn.Url, KSeFStandIn.Nip);
            Assert.Equal("Uwierzytelnianie zakończone sukcesem", KSeF.GetStatusSesji(reference));

            // GetCertKey, given the same file, loads the private key that the certificate verifies.
            new GetCertKey(folder + "cert.p12");
            byte[] data = Encoding.UTF8.GetBytes("KSeF");
            byte[] signature = GetCertKey.keyrsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var certificate = new X509Certificate2(folder + "cert.pem");
            // The signature verifies only if the key loaded from cert.p12 is the private half of
            // cert.pem's public key.
            Assert.True(certificate.GetRSAPublicKey().VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }

        [Fact]
        public void GetAccesToken_ThenRefreshToken_GiveAccessTokens()
        {
            string folder = KSeFStandIn.NewFolder();
            KSeF.GetCert(folder + "token.pem", folder + "sym.pem", KSeFStandIn.Url);
            KSeF.Initcom(folder + "token.pem", KSeFStandIn.Url, KSeFStandIn.Token, KSeFStandIn.Nip);
            Assert.True(DateTimeOffset.TryParse(KSeF.GetAccesToken(out string refresh), out _));
            // The refresh token is 64 upper-case hex digits, the form of 32 bytes.
            Assert.Matches("^[0-9A-F]{64}$", refresh);
            Assert.Matches("^[0-9A-F]{64}$", KSeF.RefreshToken(refresh));
            // A refresh token KSeF does not know gives back text with HTTP 401 (Unauthorized)
            // instead of a token.
            Assert.Contains("401", KSeF.RefreshToken("ZLY-TOKEN"));
        }

        [Fact]
        public void InitOnlineFA_SendsTheInvoice_AndItsStatusUpoAndXmlComeBack()
        {
            string folder = KSeFStandIn.Authenticate();
            string invoice = KSeFStandIn.Invoice(folder, out string number);

            KSeF.InitOnlineFA(folder + "sym.pem", invoice, out string session, out string reference);
            Assert.Equal(200, KSeF.StatusSesiiFA(session, reference, out string ksefNumber, out string hash));
            // The KSeF number is the NIP, an 8-digit date, 12 hex digits and 2 hex digits, as in
            // 5260250274-20261201-0123456789AB-00.
            Assert.Matches("^" + KSeFStandIn.Nip + @"-\d{8}-[0-9A-F]{12}-[0-9A-F]{2}$", ksefNumber);
            using (var sha = SHA256.Create())
                Assert.Equal(Convert.ToBase64String(sha.ComputeHash(File.ReadAllBytes(invoice))), hash);

            Assert.Equal("OK", KSeF.GetUPO(session, ksefNumber, folder));
            var upo = (Potwierdzenie)new XmlSerializer(typeof(Potwierdzenie)).Deserialize(File.OpenRead(folder + "UPO-" + ksefNumber + ".xml"));
            Assert.Equal(session, upo.NumerReferencyjnySesji);
            Assert.Equal(ksefNumber, upo.Dokument.NumerKSeFDokumentu);
            Assert.Equal(number, upo.Dokument.NumerFaktury);
            // A UPO that KSeF does not give is an error, even with an earlier one's file in place.
            Assert.Equal("Błąd", KSeF.GetUPO("20260101-SO-0000000000-0000000000-00", ksefNumber, folder));

            // PobierzFA saves the invoice as FA-<KSeF number>.xml, and its text must match the
            // file that was sent.
            Assert.Equal("OK", KSeF.PobierzFA(ksefNumber, folder));
            Assert.Equal(File.ReadAllText(invoice), File.ReadAllText(folder + "FA-" + ksefNumber + ".xml"));

            // The same invoice number again is a duplicate.
            KSeF.InitOnlineFA(folder + "sym.pem", invoice, out session, out reference);
            // Resending the same file reuses its invoice number, so the status code is 440 instead
            // of 200.
            Assert.Equal(440, KSeF.StatusSesiiFA(session, reference, out ksefNumber, out hash));
        }

        [Fact]
        public void SendFA_WhenTheSessionIsRefused_GivesTheErrorAnswer()
        {
            string folder = KSeFStandIn.Authenticate();
            // SendFA reports a refused session as the error answer rather than throwing.
            Assert.Equal("Błąd", KSeF.SendFA(KSeFStandIn.Invoice(folder, out _)));
        }

        [Fact]
        public void PobierzFAOdDo_DownloadsEveryInvoiceOfTheRange_AndNoneOutsideIt()
        {
            string folder = KSeFStandIn.Authenticate();
            // Twelve invoices are sent today, each with its own session, and their KSeF numbers
            // are kept to check the download against.
            var sent = Enumerable.Range(0, 12).Select(i =>
            {
                KSeF.InitOnlineFA(folder + "sym.pem", KSeFStandIn.Invoice(folder, out _), out string session, out string reference);
                KSeF.StatusSesiiFA(session, reference, out string ksefNumber, out _);
                return ksefNumber;
            }).ToList();

            // The range uses today's UTC date, the same for both ends, so it covers only invoices
            // sent in this run's UTC day.
            string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            // The last argument is a path prefix, so files land as folder + "dzis-FA-" + KSeF
            // number + ".xml".
            Assert.Equal("OK", KSeF.PobierzFAOdDo(today, today, "Subject1", folder + "dzis-"));
            // The test waits before checking, because the files may still be written after OK is
            // returned.
            System.Threading.Thread.Sleep(1500);
            foreach (string ksefNumber in sent)
                Assert.True(File.Exists(folder + "dzis-FA-" + ksefNumber + ".xml"), ksefNumber);

            // A range with no invoices still answers OK; only the absence of "dawno-" files shows
            // that nothing was fetched.
            Assert.Equal("OK", KSeF.PobierzFAOdDo("2020-01-01", "2020-12-31", "Subject1", folder + "dawno-"));
            System.Threading.Thread.Sleep(500);
            Assert.Empty(Directory.GetFiles(folder, "dawno-*"));
        }
    }
}
