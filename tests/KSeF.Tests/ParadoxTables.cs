using System;
using System.IO;
using System.Xml.Serialization;
using MySqlConnector;

namespace KSeF.Tests
{
    /// <summary>
    /// Puts a test's own rows into the host's Paradox tables, which under the Jet/Paradox stand-in
    /// are the MariaDB database Bazy that scripts/test.sh makes; runs genFA3 and reads its XML back.
    /// </summary>
    class ParadoxTables
    {
        static int next = new Random().Next(1000, 1000000) * 10;

        readonly MySqlConnection connection;

        public ParadoxTables()
        {
            var server = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("OLEDB_MARIADB")
                ?? "Server=localhost;User ID=paradox;Password=paradox") { Database = "Bazy" };
            connection = new MySqlConnection(server.ConnectionString);
            connection.Open();
        }

        public static int NewId() => ++next;

        /// <summary>Inserts one row; the values go in as parameters.</summary>
        public void Insert(string table, params (string Column, object Value)[] row)
        {
            using (var command = connection.CreateCommand())
            {
                string columns = "", values = "";
                foreach (var (column, value) in row)
                {
                    columns += (columns == "" ? "" : ", ") + column;
                    values += (values == "" ? "" : ", ") + "@" + column;
                    command.Parameters.AddWithValue("@" + column, value ?? DBNull.Value);
                }
                command.CommandText = $"INSERT INTO {table} ({columns}) VALUES ({values})";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A buyer (odbiorca) with its client row; returns the buyer's id.</summary>
        public int Buyer(string nip, bool jst = false, bool gv = false, int? payer = null)
        {
            int id = NewId();
            Insert("odbiorca", ("ID", id), ("Firma", "Nabywca " + id), ("NIP", nip), ("Ulica", "ul. Długa"), ("Nr_posesji", "2"),
                ("Nr_lokalu", "5"), ("Kod_pocztowy", "31-001"), ("Miasto", "Kraków"));
            Insert("klient", ("ID", id), ("ID_ODBIORCA", id), ("ID_PLATNIK", payer), ("KL_JST", jst), ("KL_GV", gv));
            return id;
        }

        /// <summary>A sale line of the document: a new goods row and its sprzedaz row.</summary>
        public void Line(int document, string name, decimal quantity, string vat, decimal price)
        {
            int goods = NewId();
            Insert("magazyn", ("M_ID", goods), ("M_Nazwa_towaru", name), ("M_Jm", "szt."));
            Insert("sprzedaz", ("ID", NewId()), ("ID_dokument", document), ("ID_towar", goods), ("Info", ""), ("Ilosc", quantity),
                ("Stawka_VAT", vat), ("Cena_jednostkowa", price));
        }

        /// <summary>The seller's 22 items of Adres, as the host passes them (null where empty).</summary>
        public static string[] Adres(string extraNip = null)
        {
            var adres = new string[22];
            adres[0] = "5260250274";
            adres[1] = "Sprzedawca Testowy sp. z o.o.";
            adres[2] = "PL";
            adres[3] = "ul. Prosta 1";
            adres[4] = "00-001 Warszawa";
            adres[7] = "12 1020 1026 0000 1102 0000 1234";
            if (extraNip != null)
            {
                adres[8] = extraNip;
                adres[9] = "Odbiorca Dodatkowy";
                adres[10] = "PL";
                adres[11] = "ul. Boczna 3";
                adres[12] = "02-002 Warszawa";
                adres[13] = "2";
            }
            adres[14] = "PLN";
            return adres;
        }

        /// <summary>genFA3 for the invoice number, read back into Faktura.</summary>
        public static Faktura GenFA3(string number, string[] adres = null)
        {
            string file = Path.Combine(Path.GetTempPath(), "fa3-" + Guid.NewGuid().ToString("N") + ".xml");
            Xunit.Assert.Equal(0, KSeF.genFA3("", file, number, adres ?? Adres()));
            using (var stream = File.OpenRead(file))
                return (Faktura)new XmlSerializer(typeof(Faktura)).Deserialize(stream);
        }
    }
}
