/*
 * Checks the KSeF class's document outputs from end to end. A QR code image is decoded back with
 * ZXing, and each generated PDF is turned into text with pdftotext so the test can look for the
 * invoice's or UPO's values in it. Invoice tests feed faktura.xml, or an edited copy written into
 * a fresh temp folder from KSeFStandIn.NewFolder. The UPO test first sends an invoice and fetches
 * its UPO, so it needs the authenticated state that KSeFStandIn.Authenticate leaves. Failure cases
 * expect the error answer, no PDF, and a return within a minute.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Xunit;
using ZXing;

namespace KSeF.Tests
{
    /// <summary>
    /// GenQRCode, GenFAPDF and GenUPOPDF as the host calls them; the PDFs go through WebView2Pdf
    /// and the WebView2 stand-in's chromium, and are read back with pdftotext.
    /// </summary>
    public class KSeFDocumentTests
    {
        const string Verification = "https://ksef-test.mf.gov.pl/client-app/invoice/";

        /// <summary>
        /// The -layout switch keeps the page's columns, and the trailing "-" makes pdftotext print
        /// to standard output, which Run returns; a non-zero exit throws, so an unreadable PDF
        /// fails the test.
        /// </summary>
        static string PdfText(string pdf) => KSeFStandIn.Run("pdftotext", "-layout \"" + pdf + "\" -");

        [Fact]
        public void GenQRCode_WritesAReadableQrCode_AsPngOrBmp()
        {
            string folder = KSeFStandIn.NewFolder();
            Assert.Equal("Ok", KSeF.GenQRCode(folder + "qr.png", Verification, "5260250274", "01-12-2026", "ab/c+d="));
            Assert.Equal("Ok", KSeF.GenQRCode(folder + "qr.bmp", Verification, "5260250274", "01-12-2026", "ab/c+d="));
            using (var png = new Bitmap(folder + "qr.png"))
                Assert.Equal(Verification + "5260250274/01-12-2026/ab_c-d=", new BarcodeReader().Decode(png).Text);
            using (var bmp = Image.FromFile(folder + "qr.bmp"))
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Bmp.Guid, bmp.RawFormat.Guid);
        }

        [Fact]
        public void GenFAPDF_RendersAVatInvoice()
        {
            string folder = KSeFStandIn.NewFolder();
            Assert.Equal("OK", KSeF.GenFAPDF(folder + "fa.pdf", "faktura.xml", Verification, "5260250274-20261201-0123456789AB-00"));
            string text = PdfText(folder + "fa.pdf");
            Assert.Contains("FV 1/12/2026", text);
            Assert.Contains("Sprzedawca Testowy sp. z o.o.", text);
            Assert.Contains("Nabywca Przykładowy S.A.", text);
            Assert.Contains("Usługa serwisowa", text);
            Assert.Contains("123.00 PLN", text);
            Assert.Contains("5260250274-20261201-0123456789AB-00", text);
        }

        [Fact]
        public void GenFAPDF_ShowsInvoiceTextWithMarkup_AsText()
        {
            string folder = KSeFStandIn.NewFolder();
            // The XML holds the escaped form, so once it is parsed the line name contains literal
            // angle brackets; the test expects them printed as text and not swallowed as markup.
            File.WriteAllText(folder + "fa.xml", File.ReadAllText("faktura.xml").Replace("Usługa serwisowa", "Kabel &lt;HDMI&gt; 2m"));
            Assert.Equal("OK", KSeF.GenFAPDF(folder + "fa.pdf", folder + "fa.xml", Verification, ""));
            Assert.Contains("Kabel <HDMI> 2m", PdfText(folder + "fa.pdf"));
        }

        [Fact]
        public void GenFAPDF_RendersACorrection_AndAForeignBuyersCountry()
        {
            string folder = KSeFStandIn.NewFolder();
            // Turns the sample into a correction for an EU buyer. The NIP gives way to an EU
            // country code and VAT number, the address country becomes DE, and the invoice kind
            // becomes KOR, with its reason, type and the corrected invoice's data. The second
            // Replace matches a newline and six spaces, so it takes effect only where faktura.xml
            // has exactly that layout.
            string xml = File.ReadAllText("faktura.xml")
                .Replace("<NIP>7740001454</NIP>", "<KodUE>DE</KodUE><NrVatUE>123456789</NrVatUE>")
                .Replace("<KodKraju>PL</KodKraju>\n      <AdresL1>ul. Długa 2</AdresL1>", "<KodKraju>DE</KodKraju>\n      <AdresL1>Hauptstraße 2</AdresL1>")
                .Replace("<RodzajFaktury>VAT</RodzajFaktury>", "<RodzajFaktury>KOR</RodzajFaktury><PrzyczynaKorekty>Błędna cena</PrzyczynaKorekty><TypKorekty>2</TypKorekty>" +
                         "<DaneFaKorygowanej><DataWystFaKorygowanej>2026-11-20</DataWystFaKorygowanej><NrFaKorygowanej>FV 7/11/2026</NrFaKorygowanej>" +
                         "<NrKSeF>1</NrKSeF><NrKSeFFaKorygowanej>5260250274-20261120-0123456789AB-11</NrKSeFFaKorygowanej></DaneFaKorygowanej>");
            File.WriteAllText(folder + "kor.xml", xml);
            Assert.Equal("OK", KSeF.GenFAPDF(folder + "kor.pdf", folder + "kor.xml", Verification, ""));
            string text = PdfText(folder + "kor.pdf");
            Assert.Contains("Faktura korygująca", text);
            Assert.Contains("Błędna cena", text);
            Assert.Contains("FV 7/11/2026", text);
            Assert.Contains("5260250274-20261120-0123456789AB-11", text);
            // The DE country code must appear as the country's Polish name, not as the bare code.
            Assert.Contains("Niemcy", text);
        }

        [Fact]
        public void GenUPOPDF_RendersTheUpoOfASentInvoice()
        {
            string folder = KSeFStandIn.Authenticate();
            KSeF.InitOnlineFA(folder + "sym.pem", KSeFStandIn.Invoice(folder, out _), out string session, out string reference);
            KSeF.StatusSesiiFA(session, reference, out string ksefNumber, out _);
            Assert.Equal("OK", KSeF.GetUPO(session, ksefNumber, folder));

            // GetUPO saved the UPO as UPO-<KSeF number>.xml in the folder, so that is the path
            // read back here.
            Assert.Equal("OK", KSeF.GenUPOPDF(folder + "UPO-" + ksefNumber + ".xml", folder + "upo.pdf"));
            string text = PdfText(folder + "upo.pdf");
            Assert.Contains(ksefNumber, text);
            Assert.Contains(session, text);
        }

        [Fact]
        public void MissingInput_GivesTheErrorAnswer()
        {
            string folder = KSeFStandIn.NewFolder();
            Assert.Equal("Bląd", KSeF.GenFAPDF(folder + "fa.pdf", folder + "brak.xml", Verification, ""));
            Assert.Equal("Błąd", KSeF.GenUPOPDF(folder + "brak.xml", folder + "upo.pdf"));
            // A missing input leaves no empty or partial PDF behind.
            Assert.False(File.Exists(folder + "fa.pdf"));

            // A PDF that cannot be written is an error, not a wait without end.
            var intoMissingFolder = Task.Run(() => KSeF.GenFAPDF(folder + "brak/fa.pdf", "faktura.xml", Verification, ""));
            // Wait returns false on timeout, which fails the test while the task is left running;
            // only after a true return is reading Result free of blocking.
            Assert.True(intoMissingFolder.Wait(TimeSpan.FromSeconds(60)), "GenFAPDF did not return");
            Assert.Equal("Bląd", intoMissingFolder.Result);
        }
    }
}
