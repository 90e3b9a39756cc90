using System.Linq;

namespace KSeF
{
    /// <summary>
    /// Tells an EU VAT number by its member state prefix.
    /// </summary>
    static class VatUtils
    {
        /// <summary>VAT number prefixes of the EU member states (Greece: EL).</summary>
        static readonly string[] PrefiksyUE =
        {
            "AT", "BE", "BG", "CY", "CZ", "DE", "DK", "EE", "EL", "ES", "FI", "FR", "HR", "HU", "IE", "IT",
            "LT", "LU", "LV", "MT", "NL", "PL", "PT", "RO", "SE", "SI", "SK",
        };

        /// <summary>
        /// True when the number starts with the prefix of an EU member state (PL included), given
        /// in kod. Otherwise false, with kod the number's two leading letters when it has them,
        /// else "PL"; kod is never null or empty.
        /// </summary>
        public static bool CzyVATZUE(string numer, out string kod)
        {
            string poczatek = (numer ?? "").Trim().ToUpperInvariant();
            poczatek = poczatek.Length >= 2 ? poczatek.Substring(0, 2) : "";
            if (PrefiksyUE.Contains(poczatek))
            {
                kod = poczatek;
                return true;
            }
            kod = poczatek.Length == 2 && char.IsLetter(poczatek[0]) && char.IsLetter(poczatek[1]) ? poczatek : "PL";
            return false;
        }
    }
}
