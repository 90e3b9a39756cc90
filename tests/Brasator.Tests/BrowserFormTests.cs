/*
 * Runs BrowserForm end to end and checks what it saves. RunForm builds the form on a new STA
 * thread with a fresh temp PDF path and runs its message loop. A timer on that loop closes the
 * form once the file has bytes or the deadline passes, and the thread join then returns the path.
 * PdfText pulls the PDF's text out with pdftotext for the assertions. The last test only
 * deserializes a hand-written XML sample.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using brasator;
using brasator.ServiceReference3;
using Xunit;

namespace Brasator.Tests
{
    /// <summary>
    /// BrowserForm as the host opens it, on the WebView2 stand-in, against the vehicle history
    /// stand-in that scripts/test.sh starts (WEBVIEW2_ADDITIONAL_BROWSER_ARGUMENTS points at it).
    /// </summary>
    public class BrowserFormTests
    {
        /// <summary>Runs the form on its own UI thread until the report file exists or the time is up.</summary>
        static string RunForm(string rej, string vin, string date, int seconds)
        {
            // A new GUID in the name gives each run its own path, so a file left by an earlier run
            // cannot satisfy the existence check.
            string file = Path.Combine(Path.GetTempPath(), "raport-" + Guid.NewGuid().ToString("N") + ".pdf");
            var thread = new Thread(() =>
            {
                var form = new BrowserForm(rej, vin, date, file);
                var watch = Stopwatch.StartNew();
                // A Windows Forms timer ticks on the thread running the form's message loop, so
                // form.Close is called from the thread that owns the form.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    // Requiring a length above zero waits for content, not just a created file;
                    // the deadline ends the loop when nothing is ever saved.
                    if ((File.Exists(file) && new FileInfo(file).Length > 0) || watch.Elapsed.TotalSeconds > seconds)
                        form.Close();
                };
                timer.Start();
                Application.Run(form);
                timer.Dispose();
            });
            // Windows Forms and WebView2 hosting expect a single-threaded apartment UI thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            Thread.Sleep(300);
            return file;
        }

        static string PdfText(string file)
        {
            // The "-" output argument sends the text to standard output; reading it to the end
            // before WaitForExit keeps a full pipe from stalling the child.
            var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", $"\"{file}\" -") { RedirectStandardOutput = true, UseShellExecute = false });
            string text = pdftotext.StandardOutput.ReadToEnd();
            pdftotext.WaitForExit();
            return text;
        }

        [Fact]
        public void Report_IsSavedToTheFile_WithTheValuesEntered_EvenQuotesAndBackslashes()
        {
            // The VIN holds an apostrophe and a backslash, and the assertion below requires both
            // to reach the PDF unchanged.
            string file = RunForm("WX 12345", "O'Neil\\1", "2010-05-01", 60);
            Assert.True(File.Exists(file), "no report saved");
            string text = PdfText(file);
            Assert.Contains("WX 12345", text);
            Assert.Contains("O'Neil\\1", text);
            Assert.Contains("2010-05-01", text);
        }

        [Fact]
        public void EmptyVin_SavesNoReport()
        {
            // With 12 seconds allowed, this only proves no file appeared within that time.
            string file = RunForm("WX 12345", "", "2010-05-01", 12);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void InformacjeSKPRozszerzone_IsReadWithItsThreeElements()
        {
            // The root is in the CEPiK namespace while its children reset to no namespace;
            // stanLicznika appears twice, so it must come back as a two-element array.
            const string xml = @"<InformacjeSKPRozszerzone xmlns=""http://skp.api.cepik.coi.gov.pl"">
  <wydawanyDokumentPotwierdzajacyRejestracje xmlns="""" />
  <nastepneBadanieTechniczne xmlns="""" />
  <stanLicznika xmlns="""" />
  <stanLicznika xmlns="""" />
</InformacjeSKPRozszerzone>";
            var info = (InformacjeSKPRozszerzone)new XmlSerializer(typeof(InformacjeSKPRozszerzone), new XmlRootAttribute("InformacjeSKPRozszerzone") { Namespace = "http://skp.api.cepik.coi.gov.pl" }).Deserialize(new StringReader(xml));
            Assert.NotNull(info.wydawanyDokumentPotwierdzajacyRejestracje);
            Assert.NotNull(info.nastepneBadanieTechniczne);
            Assert.Equal(2, info.stanLicznika.Length);
        }
    }
}
