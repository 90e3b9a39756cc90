/*
 * Tests genFA3 through ParadoxTables. Each test inserts its own buyer, document and line rows
 * under fresh ids and unique numbers, calls GenFA3 by document number, and checks fields of the
 * returned Faktura. One test round-trips faktura.xml through XmlSerializer to check element order
 * against the schema. Another points OLEDB_MARIADB at a closed port and expects genFA3 to report
 * failure as -1.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Xunit;

namespace KSeF.Tests
{
    /// <summary>
    /// genFA3 as the host calls it, reading the Paradox tables through the Jet/Paradox stand-in;
    /// each test puts its own rows in.
    /// </summary>
    public class GenFA3Tests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for every test, so each test gets its own
        /// ParadoxTables object.
        /// </summary>
        readonly ParadoxTables tables = new ParadoxTables();

        /// <summary>A document row; returns its id.</summary>
        int Document(string number, int buyer, bool paidCash = false, bool transfer = true, bool correcting = false,
            int? corrected = null, string ksefNumber = null, string issued = "2026-12-01")
        {
            // Sale date 2026-11-30 and payment term 2026-12-15 are fixed, and issued defaults to
            // 2026-12-01. Zaplacono follows paidCash, which also sets Data_zaplaty, and a
            // correcting row gets the annotation "Zwrot towaru". The payment test's 14-day term
            // and the correction reason come from these values.
            int id = ParadoxTables.NewId();
            tables.Insert("dokument", ("ID", id), ("ID_odbiorca", buyer), ("Typ_dokumentu", 2), ("Data_wystawienia", DateTime.Parse(issued)),
                ("Data_sprzedazy", new DateTime(2026, 11, 30)), ("Nr_dokumentu", number), ("ID_korygowanego", corrected),
                ("Czy_korygujaca", correcting), ("Adnotacja", correcting ? "Zwrot towaru" : null), ("Termin_platnosci", new DateTime(2026, 12, 15)),
                ("Gotowka", paidCash), ("Przelew", transfer), ("Zaplacono", paidCash), ("Data_zaplaty", paidCash ? (object)new DateTime(2026, 12, 1) : null),
                ("D_NrKSeF", ksefNumber));
            return id;
        }

        /// <summary>
        /// NewId makes each number unique, so tests sharing the tables never look up each other's
        /// documents.
        /// </summary>
        static string Number() => "FV " + ParadoxTables.NewId() + "/2026";

        [Fact]
        public void VatInvoice_ForAPolishBuyer_HoldsItsLinesSumsAndTransfer()
        {
            string number = Number();
            // Each amount is a gross unit price. 123.00 at 23% gives net 100 and VAT 23. Two at
            // 54.00 and 8% gives 108 gross, net 100 and VAT 8. 200.00 exempt is net 200. 104.00 at
            // 4% gives net 100 and VAT 4.
            int document = Document(number, tables.Buyer("7740001454"));
            tables.Line(document, "Usługa serwisowa", 1, "23", 123.00m);
            tables.Line(document, "Książka", 2, "8", 54.00m);
            tables.Line(document, "Szkolenie", 1, "zw.", 200.00m);
            tables.Line(document, "Przejazd", 1, "4", 104.00m);

            Faktura fa = ParadoxTables.GenFA3(number);
            Assert.Equal(number, fa.Fa.P_2);
            Assert.Equal(new DateTime(2026, 12, 1), fa.Fa.P_1);
            Assert.True(fa.Fa.P_6Specified);
            Assert.Equal(new DateTime(2026, 11, 30), fa.Fa.P_6);
            Assert.Equal("7740001454", fa.Podmiot2.DaneIdentyfikacyjne.NIP);
            Assert.Equal("ul. Długa 2/5", fa.Podmiot2.Adres.AdresL1);
            Assert.Equal("31-001 Kraków", fa.Podmiot2.Adres.AdresL2);
            Assert.Equal(new[] { "Usługa serwisowa", "Książka", "Szkolenie", "Przejazd" }, fa.Fa.FaWiersz.Select(w => w.P_7.Trim()));
            Assert.Equal((100.00m, 23.00m), (fa.Fa.P_13_1, fa.Fa.P_14_1));
            Assert.Equal((100.00m, 8.00m), (fa.Fa.P_13_2, fa.Fa.P_14_2));
            Assert.Equal(200.00m, fa.Fa.P_13_7);
            // The 4% rate is checked in the P_13_4/P_14_4 pair, not P_13_3.
            Assert.Equal((100.00m, 4.00m), (fa.Fa.P_13_4, fa.Fa.P_14_4));
            // 535 = 123 + 2 × 54 + 200 + 104, the gross sum of all four lines.
            Assert.Equal(535.00m, fa.Fa.P_15);
            // The document was created with the default transfer = true, and form 6 is asserted
            // for it.
            Assert.Equal(6, fa.Fa.Platnosc.FormaPlatnosci);
            Assert.Equal("12 1020 1026 0000 1102 0000 1234", fa.Fa.Platnosc.RachunekBankowy.NrRB);
        }

        [Fact]
        public void CorrectingInvoice_NamesTheCorrectedOne_AndItsKsefNumberOrItsLack()
        {
            int buyer = tables.Buyer("7740001454");
            string original = Number(), sentOne = Number(), unsentOne = Number();
            // The first pair's corrected invoice carries a KSeF number and issue date 2026-11-20.
            // The second pair's corrected invoice has none, which sets up the NrKSeFN branch
            // asserted below.
            int originalId = Document(original, buyer, ksefNumber: "5260250274-20261120-0123456789AB-11", issued: "2026-11-20");
            tables.Line(originalId, "Towar", 2, "23", 10m);
            int correction = Document(sentOne, buyer, correcting: true, corrected: originalId);
            tables.Line(correction, "Towar", -1, "23", 10m);
            int unsentOriginal = Document(Number(), buyer, issued: "2026-11-21");
            int unsentCorrection = Document(unsentOne, buyer, correcting: true, corrected: unsentOriginal);
            tables.Line(unsentCorrection, "Towar", -1, "23", 10m);

            Faktura fa = ParadoxTables.GenFA3(sentOne);
            Assert.Equal("KOR", fa.Fa.RodzajFaktury);
            Assert.Equal("Zwrot towaru", fa.Fa.PrzyczynaKorekty);
            Assert.Equal(original, fa.Fa.DaneFaKorygowanej.NrFaKorygowanej);
            Assert.Equal(new DateTime(2026, 11, 20), fa.Fa.DaneFaKorygowanej.DataWystFaKorygowanej);
            Assert.Equal("5260250274-20261120-0123456789AB-11", fa.Fa.DaneFaKorygowanej.NrKSeFFaKorygowanej);

            fa = ParadoxTables.GenFA3(unsentOne);
            // "1" in NrKSeFN marks the corrected invoice as lacking a KSeF number, and
            // NrKSeFFaKorygowanej then stays empty.
            Assert.Equal("1", fa.Fa.DaneFaKorygowanej.NrKSeFN);
            Assert.Null(fa.Fa.DaneFaKorygowanej.NrKSeFFaKorygowanej);
        }

        [Fact]
        public void EuBuyer_JstClient_AndAnExtraSubject_AreNamed()
        {
            string eu = Number();
            // An EU VAT id such as "DE123456789" must come out split into country code "DE" and
            // number "123456789", with no Polish NIP.
            tables.Line(Document(eu, tables.Buyer("DE123456789")), "Usługa", 1, "23", 123m);
            Faktura fa = ParadoxTables.GenFA3(eu);
            Assert.Equal("DE", fa.Podmiot2.DaneIdentyfikacyjne.KodUE);
            Assert.Equal("123456789", fa.Podmiot2.DaneIdentyfikacyjne.NrVatUE);
            Assert.Null(fa.Podmiot2.DaneIdentyfikacyjne.NIP);

            int payer = ParadoxTables.NewId();
            // A payer row with role 8, linked to the buyer below, whose data must appear as the
            // second extra subject.
            tables.Insert("platnik", ("ID", payer), ("NIP", "5213000001"), ("Firma", "Gmina Testowa"), ("Ulica", "ul. Rynek"),
                ("Nr_posesji", "1"), ("Kod_pocztowy", "00-950"), ("Miasto", "Warszawa"), ("PL_Rola", 8));
            string jst = Number();
            tables.Line(Document(jst, tables.Buyer("7740001454", jst: true, payer: payer)), "Usługa", 1, "23", 123m);
            // The address passed as the second argument becomes the first Podmiot3 entry with role
            // 2. The payer follows it, so the order of both entries is asserted.
            fa = ParadoxTables.GenFA3(jst, ParadoxTables.Adres("9999999999"));
            Assert.Equal("1", fa.Podmiot2.JST);
            Assert.Equal(2, fa.Podmiot3.Length);
            Assert.Equal("9999999999", fa.Podmiot3[0].DaneIdentyfikacyjne.NIP);
            Assert.Equal(2, fa.Podmiot3[0].Rola);
            Assert.Equal("5213000001", fa.Podmiot3[1].DaneIdentyfikacyjne.NIP);
            Assert.Equal("Gmina Testowa", fa.Podmiot3[1].DaneIdentyfikacyjne.Nazwa);
            Assert.Equal(8, fa.Podmiot3[1].Rola);
        }

        [Fact]
        public void CashPaidInvoice_AndAnUnpaidOneWithATerm()
        {
            int buyer = tables.Buyer("7740001454");
            string cash = Number(), later = Number();
            // The cash document has Zaplacono 1, form 1 and payment date 2026-12-01. The second,
            // on defaults, has no Zaplacono and a term of 2026-12-15 − 2026-12-01 = 14 days.
            tables.Line(Document(cash, buyer, paidCash: true, transfer: false), "Chleb", 1, "5", 10.50m);
            tables.Line(Document(later, buyer), "Chleb", 1, "5", 10.50m);

            Faktura fa = ParadoxTables.GenFA3(cash);
            Assert.Equal(1, fa.Fa.Platnosc.Zaplacono);
            Assert.Equal(1, fa.Fa.Platnosc.FormaPlatnosci);
            Assert.Equal(new DateTime(2026, 12, 1), fa.Fa.Platnosc.DataZaplaty);

            fa = ParadoxTables.GenFA3(later);
            Assert.False(fa.Fa.Platnosc.ZaplaconoSpecified);
            Assert.Equal(new DateTime(2026, 12, 15), fa.Fa.Platnosc.TerminPlatnosci.Termin);
            Assert.Equal(14, fa.Fa.Platnosc.TerminPlatnosci.TerminOpis.Ilosc);
            Assert.Equal("Dni", fa.Fa.Platnosc.TerminPlatnosci.TerminOpis.Jednostka);
        }

        [Fact]
        public void InvoiceXml_KeepsThePeriodAndAPartialPayment_WhereTheSchemaPutsThem()
        {
            // faktura.xml is read from the working folder. Each Replace needs its exact text in
            // that file: P_6 gets swapped for an OkresFa period, and partial-payment elements go
            // in at the start of Platnosc.
            string xml = File.ReadAllText("faktura.xml")
                .Replace("<P_6>2026-12-01</P_6>", "<OkresFa><P_6_Od>2026-11-01</P_6_Od><P_6_Do>2026-11-30</P_6_Do></OkresFa>")
                .Replace("<Platnosc>", "<Platnosc><ZnacznikZaplatyCzesciowej>1</ZnacznikZaplatyCzesciowej><ZaplataCzesciowa><KwotaZaplatyCzesciowej>70000.50</KwotaZaplatyCzesciowej>" +
                         "<DataZaplatyCzesciowej>2026-12-02</DataZaplatyCzesciowej><FormaPlatnosci>1</FormaPlatnosci></ZaplataCzesciowa>");
            var serializer = new XmlSerializer(typeof(Faktura));
            var faktura = (Faktura)serializer.Deserialize(new StringReader(xml));
            Assert.Equal(70000.50m, faktura.Fa.Platnosc.ZaplataCzesciowa.KwotaZaplatyCzesciowej);

            var written = new StringWriter();
            serializer.Serialize(written, faktura);
            // Serializing back, then reading the Fa children by local name, checks that OkresFa
            // follows P_2 and that the partial-payment elements precede TerminPlatnosci and
            // FormaPlatnosci.
            XNamespace ns = "http://crd.gov.pl/wzor/2025/06/25/13775/";
            XElement fa = XDocument.Parse(written.ToString()).Root.Element(ns + "Fa");
            Assert.Equal(new[] { "KodWaluty", "P_1", "P_2", "OkresFa", "P_13_1" }, fa.Elements().Take(5).Select(e => e.Name.LocalName));
            Assert.Equal(new[] { "ZnacznikZaplatyCzesciowej", "ZaplataCzesciowa", "TerminPlatnosci", "FormaPlatnosci" },
                fa.Element(ns + "Platnosc").Elements().Select(e => e.Name.LocalName));
        }

        [Fact]
        public void UnreachableEngine_GivesMinusOne()
        {
            string setting = Environment.GetEnvironmentVariable("OLEDB_MARIADB");
            // Port 1 with a 3-second timeout makes the connection fail quickly. The stub
            // OleDbConnection reads this variable when it is constructed, so the new value takes
            // effect for this call.
            Environment.SetEnvironmentVariable("OLEDB_MARIADB", "Server=localhost;Port=1;User ID=paradox;Password=paradox;Connection Timeout=3");
            try
            {
                Assert.Equal(-1, KSeF.genFA3("", System.IO.Path.GetTempFileName(), "FV 1/2026", ParadoxTables.Adres()));
            }
            finally
            {
                // Restoring in finally leaves later tests on the original server; a null value
                // removes the variable if it was unset before.
                Environment.SetEnvironmentVariable("OLEDB_MARIADB", setting);
            }
        }
    }
}
