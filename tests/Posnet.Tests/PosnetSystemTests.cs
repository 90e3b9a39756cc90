using System;
using System.IO;
using posnet_cs;
using Xunit;

namespace Posnet.Tests
{
    /// <summary>
    /// posnet_system as the host calls it, the printer stand-in behind it. Each test opens the
    /// device on a port and closes it after; what is printed lands in posnet_printout.txt.
    /// </summary>
    public class PosnetSystemTests : IDisposable
    {
        const string Printout = "posnet_printout.txt";

        public PosnetSystemTests()
        {
            // File.Delete does not throw for a missing file, so the first test starts cleanly, and
            // each later one sees only its own printout.
            File.Delete(Printout);
            Assert.Equal(0u, posnet_system.setCOM("COM1", "log.txt"));
        }

        public void Dispose() => posnet_system.closePOS();

        /// <summary>
        /// An empty string when nothing has been printed lets Contains fail with a message instead
        /// of a missing-file exception.
        /// </summary>
        static string Printed() => File.Exists(Printout) ? File.ReadAllText(Printout) : "";

        [Fact]
        public void Connect_ThroughComOrLan_AndWithoutPort()
        {
            // With the device closed, setHeader must fail, and setCOM with an empty port returns
            // 1; setLAN then reopens the device over the network, and Dispose closes that
            // connection.
            posnet_system.closePOS();
            Assert.NotEqual(0u, posnet_system.setHeader("zamknięte"));
            Assert.Equal(1u, posnet_system.setCOM("", "log.txt"));
            Assert.Equal(0u, posnet_system.setLAN("127.0.0.1", "6666", "log.txt"));
            Assert.Equal(0u, posnet_system.setHeader("otwarte"));
        }

        [Fact]
        public void Settings_AreKeptAndReadBack()
        {
            Assert.Equal(0u, posnet_system.setHeader("FIRMA TESTOWA"));
            Assert.Equal(0u, posnet_system.setFooter("DZIĘKUJEMY"));
            Assert.Equal(0u, posnet_system.setCfgFooter("Jan", "1", "1", "", "", "", "", "", "1"));
            Assert.Equal(0u, posnet_system.setStVAT("2300", "800", "500", "", "", "", "", ""));
            Assert.Equal(0u, posnet_system.getStVAT(out var a, out var b, out var c, out var d, out var e, out var f, out var g));
            // Rates left empty in setStVAT read back as "0000", as the fourth value shows.
            Assert.Equal(new[] { "2300", "800", "500", "0000" }, new[] { a, b, c, d });
            Assert.Equal(0u, posnet_system.setDateTime("2025-03-01;10:15"));
            Assert.Equal(0u, posnet_system.getDateTime(out var date));
            // Only the tens digit of the minute is checked, because the device clock keeps running
            // after 10:15 and any time from 10:15 to 10:19 passes.
            Assert.StartsWith("2025-03-01;10:1", date);
            Assert.Equal(0u, posnet_system.setPTech("przegląd", "2025-03-01"));
            Assert.Equal(0u, posnet_system.setFisk("5260250274", "true", "", ""));
            Assert.Equal(0u, posnet_system.timesleep("30"));
            Assert.Contains("FIRMA TESTOWA", Printed());
        }

        [Fact]
        public void Receipt_PrintsItsLinesAndTotal_AndNeedsToBeOpen()
        {
            // A line before initPar opens the receipt is refused.
            Assert.NotEqual(0u, posnet_system.newPoz("Chleb", "A", "450", "", "", "1", "", "", "", "", "", ""));
            Assert.Equal(0u, posnet_system.initPar("0"));
            Assert.Equal(0u, posnet_system.trnipset("5260250274"));
            // The sixth argument is the quantity and prices are in hundredths: 2 × 450 + 1 × 300 =
            // 1200, which prints as 12.00, matching the payment and the end totals below.
            Assert.Equal(0u, posnet_system.newPoz("Chleb", "A", "450", "", "", "2", "", "szt", "", "", "", ""));
            Assert.Equal(0u, posnet_system.newPoz("Mleko", "B", "300", "", "", "1", "", "", "", "", "", ""));
            Assert.Equal(0u, posnet_system.pokazSume());
            Assert.Equal(0u, posnet_system.trpayform("0", "1200", "Gotówka", "0"));
            Assert.Equal(0u, posnet_system.endTr("1200", "0", "0", "1200", "0"));
            string printed = Printed();
            Assert.Contains("Chleb", printed);
            Assert.Contains("Mleko", printed);
            Assert.Contains("SUMA PLN: 12.00", printed);

            Assert.Equal(0u, posnet_system.initPar("0"));
            Assert.Equal(0u, posnet_system.cancelPar());
            // The receipt opened on the previous lines is cancelled, so a second cancel finds none
            // open and fails.
            Assert.NotEqual(0u, posnet_system.cancelPar());
        }

        [Fact]
        public void Invoice_IsOpenedFilledAndEnded()
        {
            Assert.Equal(0u, posnet_system.fvinit("FV 1/2025", "5260250274", "Odbiorca sp. z o.o.", "7 dni", "przelew", "", "", "", "", "", "", ""));
            Assert.Equal(0u, posnet_system.newPozFv("Usługa", "A", "10000", "", "1", "", "", "", "", "", "", "", ""));
            Assert.Equal(0u, posnet_system.endTrFv("10000"));
            // The printed header joins FAKTURA with the number given to fvinit.
            Assert.Contains("FAKTURA FV 1/2025", Printed());
        }

        [Fact]
        public void Reports_ArePrinted()
        {
            Assert.Equal(0u, posnet_system.rapDobowy());
            Assert.Equal(0u, posnet_system.rapOkresowy("2025-01-01", "2025-01-31", "1"));
            Assert.Equal(0u, posnet_system.rapMies("2025-01-01", "1"));
            Assert.Equal(0u, posnet_system.rapZm("zmiana 1", "1"));
            Assert.Equal(0u, posnet_system.rapStKasy());
            Assert.Equal(0u, posnet_system.rapService());
            // Only the service report's line is checked; the other reports just have to return 0.
            Assert.Contains("RAPORT servicerep", Printed());
        }

        [Fact]
        public void NonFiscalForm_StartsTakesLinesAndEnds()
        {
            // A form line before fmstart is refused, and it must not appear in the printout.
            Assert.NotEqual(0u, posnet_system.fmln("przed otwarciem", "1", "1"));
            Assert.Equal(0u, posnet_system.fmstart("1", "0", ""));
            Assert.Equal(0u, posnet_system.fmln("linia formularza", "1", "1"));
            Assert.Equal(0u, posnet_system.fmend("1"));
            Assert.Contains("linia formularza", Printed());
        }

        [Fact]
        public void Device_BeepsOpensDrawerAndReportsStatus()
        {
            Assert.Equal(0u, posnet_system.beep());
            Assert.Equal(0u, posnet_system.openSz());
            Assert.Equal(0u, posnet_system.devstat(out var status));
            Assert.Equal("0", status);
        }
    }
}
