/*
 * Turns a two-letter country code into its Polish name through one static lookup table, and falls
 * back to the code as given.
 */
using System.Collections.Generic;

namespace KSeF
{
    /// <summary>
    /// Polish names of countries by their ISO 3166 two-letter code.
    /// </summary>
    static class CountryUtils
    {
        /// <summary>
        /// Greece is listed under both GR and EL, so either code finds Grecja. The table also holds
        /// a few countries outside the EU.
        /// </summary>
        static readonly Dictionary<string, string> Nazwy = new Dictionary<string, string>
        {
            { "AT", "Austria" }, { "BE", "Belgia" }, { "BG", "Bułgaria" }, { "CY", "Cypr" }, { "CZ", "Czechy" },
            { "DE", "Niemcy" }, { "DK", "Dania" }, { "EE", "Estonia" }, { "ES", "Hiszpania" }, { "FI", "Finlandia" },
            { "FR", "Francja" }, { "GR", "Grecja" }, { "EL", "Grecja" }, { "HR", "Chorwacja" }, { "HU", "Węgry" },
            { "IE", "Irlandia" }, { "IT", "Włochy" }, { "LT", "Litwa" }, { "LU", "Luksemburg" }, { "LV", "Łotwa" },
            { "MT", "Malta" }, { "NL", "Holandia" }, { "PL", "Polska" }, { "PT", "Portugalia" }, { "RO", "Rumunia" },
            { "SE", "Szwecja" }, { "SI", "Słowenia" }, { "SK", "Słowacja" },
            { "GB", "Wielka Brytania" }, { "NO", "Norwegia" }, { "CH", "Szwajcaria" }, { "UA", "Ukraina" },
            { "US", "Stany Zjednoczone" }, { "CN", "Chiny" },
        };

        /// <summary>The Polish name of the country, or the code itself for one not known here.</summary>
        public static string PobierzNazweKraju(string kod)
        {
            string nazwa;
            // The code is trimmed and upper-cased only for the lookup, so " de " finds Niemcy. A
            // miss returns kod unchanged, with any spaces, and null returns null.
            return kod != null && Nazwy.TryGetValue(kod.Trim().ToUpperInvariant(), out nazwa) ? nazwa : kod;
        }
    }
}
