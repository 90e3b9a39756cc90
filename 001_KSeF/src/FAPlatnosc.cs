/*
 * Maps the payment section of a document, and a few neighbouring sections, to classes that
 * XmlSerializer reads and writes. FAPlatnosc is the root element; it holds nested objects for
 * ZaplataCzesciowa, TerminPlatnosci and RachunekBankowy, and TerminPlatnosci in turn holds a
 * TerminOpis. The other classes stand alone and cover Zamowienia, P_PMarzyN and the StopkaRejestry
 * numbers. None of the classes has any logic, so the XML shape comes only from the attributes and
 * from the order in which the public properties are declared. An optional element of value type is
 * paired with an XmlIgnore bool named XxxSpecified that decides whether the element is written and
 * records whether it was read.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace KSeF
{
    /// <summary>
    /// XmlRoot lets FAPlatnosc be serialized on its own as a top-level element; the other classes
    /// here carry only XmlType and appear as child elements.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/", IsNullable = false)]
    public class FAPlatnosc
    {
        /// <summary>
        /// This is a byte, not a bool, so whatever number is assigned is written unchanged, and
        /// only when zaplaconoFieldSpecified is true.
        /// </summary>
        private byte zaplaconoField;

        private bool zaplaconoFieldSpecified;

        private DateTime dataZaplatyField;

        private bool dataZaplatyFieldSpecified;

        private byte znacznikZaplatyCzesciowejField;

        private bool znacznikZaplatyCzesciowejFieldSpecified;

        private PlatnoscZaplataCzesciowa zaplataCzesciowaField;

        private PlatnoscTerminPlatnosci terminPlatnosciField;

        private byte formaPlatnosciField;

        private PlatnoscRachunekBankowy rachunekBankowyField;

        public byte Zaplacono
        {
            get
            {
                return this.zaplaconoField;
            }
            set
            {
                this.zaplaconoField = value;
            }
        }

        /// <summary>
        /// XmlSerializer links this flag to Zaplacono by its name. It is false on a new object, so
        /// Zaplacono is left out even when nonzero until this is set true, and reading XML sets it
        /// true when the element is present.
        /// </summary>
        [XmlIgnore]
        public bool ZaplaconoSpecified
        {
            get
            {
                return this.zaplaconoFieldSpecified;
            }
            set
            {
                this.zaplaconoFieldSpecified = value;
            }
        }

        /// <summary>
        /// DataType "date" writes only the calendar date, so any time of day is dropped and reads
        /// back as midnight.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime DataZaplaty
        {
            get
            {
                return this.dataZaplatyField;
            }
            set
            {
                this.dataZaplatyField = value;
            }
        }

        /// <summary>
        /// DateTime cannot be null, so this flag is the only way to leave DataZaplaty out; set it
        /// together with the date or the date is not written.
        /// </summary>
        [XmlIgnore]
        public bool DataZaplatySpecified
        {
            get
            {
                return this.dataZaplatyFieldSpecified;
            }
            set
            {
                this.dataZaplatyFieldSpecified = value;
            }
        }

        public byte ZnacznikZaplatyCzesciowej
        {
            get
            {
                return this.znacznikZaplatyCzesciowejField;
            }
            set
            {
                this.znacznikZaplatyCzesciowejField = value;
            }
        }

        /// <summary>
        /// Same rule as ZaplaconoSpecified: ZnacznikZaplatyCzesciowej is written only while this is
        /// true.
        /// </summary>
        [XmlIgnore]
        public bool ZnacznikZaplatyCzesciowejSpecified
        {
            get
            {
                return this.znacznikZaplatyCzesciowejFieldSpecified;
            }
            set
            {
                this.znacznikZaplatyCzesciowejFieldSpecified = value;
            }
        }

        /// <summary>
        /// Written after ZnacznikZaplatyCzesciowej and before TerminPlatnosci, as the schema orders
        /// them, because XmlSerializer emits elements in declaration order of the public properties.
        /// </summary>
        public PlatnoscZaplataCzesciowa ZaplataCzesciowa
        {
            get
            {
                return this.zaplataCzesciowaField;
            }
            set
            {
                this.zaplataCzesciowaField = value;
            }
        }

        /// <summary>
        /// A null value leaves the element out; when an object is set, its Termin is always
        /// written.
        /// </summary>
        public PlatnoscTerminPlatnosci TerminPlatnosci
        {
            get
            {
                return this.terminPlatnosciField;
            }
            set
            {
                this.terminPlatnosciField = value;
            }
        }

        /// <summary>
        /// FormaPlatnosci has no Specified flag, so it is written on every serialization, as 0 if
        /// it was never assigned.
        /// </summary>
        public byte FormaPlatnosci
        {
            get
            {
                return this.formaPlatnosciField;
            }
            set
            {
                this.formaPlatnosciField = value;
            }
        }

        /// <summary>
        /// RachunekBankowy is last in declaration order, so it is written after FormaPlatnosci; a
        /// null value leaves it out.
        /// </summary>
        public PlatnoscRachunekBankowy RachunekBankowy
        {
            get
            {
                return this.rachunekBankowyField;
            }
            set
            {
                this.rachunekBankowyField = value;
            }
        }
    }

    /// <summary>
    /// Zamowienia is the only child element; if it is null, the serializer writes an empty
    /// WarunkiTransakcji element.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [DesignerCategory("code")]
    public class WarunkiTransakcji
    {
        private WarunkiTransakcjiZamowienia zamowieniaField;

        public WarunkiTransakcjiZamowienia Zamowienia
        {
            get
            {
                return this.zamowieniaField;
            }
            set
            {
                this.zamowieniaField = value;
            }
        }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [DesignerCategory("code")]
    public class AdnotacjePMarzy
    {
        /// <summary>
        /// P_PMarzyN has no Specified flag, so every serialized AdnotacjePMarzy includes it, with 0
        /// when it is unset.
        /// </summary>
        private byte p_PMarzyNField;

        public byte P_PMarzyN
        {
            get
            {
                return this.p_PMarzyNField;
            }
            set
            {
                this.p_PMarzyNField = value;
            }
        }
    }

    /// <summary>
    /// All three members are value types without flags, so each serialized instance writes all
    /// three elements in this order; unset ones appear as 0 or as the date of DateTime.MinValue.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [DesignerCategory("code")]
    public class PlatnoscZaplataCzesciowa
    {
        /// <summary>
        /// Decimals are written in invariant form with a dot and keep their scale, so 12.50m is
        /// written as 12.50 rather than 12.5.
        /// </summary>
        private decimal kwotaZaplatyCzesciowejField;

        private DateTime dataZaplatyCzesciowejField;

        private byte formaPlatnosciField;

        public decimal KwotaZaplatyCzesciowej
        {
            get
            {
                return this.kwotaZaplatyCzesciowejField;
            }
            set
            {
                this.kwotaZaplatyCzesciowejField = value;
            }
        }

        /// <summary>
        /// Only the date part is written; the time of day is lost on a round trip.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime DataZaplatyCzesciowej
        {
            get
            {
                return this.dataZaplatyCzesciowejField;
            }
            set
            {
                this.dataZaplatyCzesciowejField = value;
            }
        }

        public byte FormaPlatnosci
        {
            get
            {
                return this.formaPlatnosciField;
            }
            set
            {
                this.formaPlatnosciField = value;
            }
        }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [DesignerCategory("code")]
    public class PlatnoscTerminPlatnosci
    {
        private DateTime terminField;

        private PlatnoscTerminPlatnosciTerminOpis terminOpisField;

        private bool terminOpisFieldSpecified;

        /// <summary>
        /// Termin has no flag and is always written, so a value left unset appears as the date of
        /// DateTime.MinValue.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime Termin
        {
            get
            {
                return this.terminField;
            }
            set
            {
                this.terminField = value;
            }
        }

        /// <summary>
        /// A null value leaves TerminOpis out; a set object writes Ilosc and any Jednostka and
        /// ZdarzeniePoczatkowe that are not null.
        /// </summary>
        public PlatnoscTerminPlatnosciTerminOpis TerminOpis
        {
            get
            {
                return this.terminOpisField;
            }
            set
            {
                this.terminOpisField = value;
            }
        }

        [XmlIgnore]
        public bool TerminOpisFieldSpecified
        {
            get
            {
                return this.terminOpisFieldSpecified;
            }
            set
            {
                this.terminOpisFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// Each string member is left out when it is null and otherwise written in the order NrRB,
    /// NazwaBanku, OpisRachunku; nothing here checks length or format.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class PlatnoscRachunekBankowy
    {
        private string nrRBField;

        private string nazwaBankuField;

        private string opisRachunkuField;

        public string NrRB
        {
            get
            {
                return this.nrRBField;
            }
            set
            {
                this.nrRBField = value;
            }
        }

        public string NazwaBanku
        {
            get
            {
                return this.nazwaBankuField;
            }
            set
            {
                this.nazwaBankuField = value;
            }
        }

        public string OpisRachunku
        {
            get
            {
                return this.opisRachunkuField;
            }
            set
            {
                this.opisRachunkuField = value;
            }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    public class PlatnoscTerminPlatnosciTerminOpis
    {
        /// <summary>
        /// Ilosc is an int with no flag, so it is written every time, as 0 when it is unset.
        /// </summary>
        private int iloscField;

        private string jednostkaField;

        private string zdarzeniePoczatkoweField;

        public int Ilosc
        {
            get
            {
                return this.iloscField;
            }
            set
            {
                this.iloscField = value;
            }
        }

        public string Jednostka
        {
            get
            {
                return this.jednostkaField;
            }
            set
            {
                this.jednostkaField = value;
            }
        }

        public string ZdarzeniePoczatkowe
        {
            get
            {
                return this.zdarzeniePoczatkoweField;
            }
            set
            {
                this.zdarzeniePoczatkoweField = value;
            }
        }
    }


    /// <summary>
    /// DataZamowienia is written as a date only and always appears; NrZamowienia is left out while
    /// it is null.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [DesignerCategory("code")]
    public class WarunkiTransakcjiZamowienia
    {
        private DateTime dataZamowieniaField;

        private string nrZamowieniaField;

        [XmlElement(DataType = "date")]
        public DateTime DataZamowienia
        {
            get
            {
                return this.dataZamowieniaField;
            }
            set
            {
                this.dataZamowieniaField = value;
            }
        }

        public string NrZamowienia
        {
            get
            {
                return this.nrZamowieniaField;
            }
            set
            {
                this.nrZamowieniaField = value;
            }
        }
    }
    /// <summary>
    /// Each string here has a Specified flag as well, so a value is written only when it is not
    /// null and its flag is true. After reading, the flags show which of KRS, REGON and BDO were
    /// present.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [DesignerCategory("code")]
    public class StopkaRejestry
    {
        private string kRSField;

        /// <summary>
        /// Assigning KRS does not set this flag; a caller that leaves it false gets no KRS element.
        /// </summary>
        private bool kRSFieldSpecified;

        private string rEGONField;

        private bool rEGONFieldSpecified;

        private string bDOField;

        private bool bDOFieldSpecified;

        public string KRS
        {
            get
            {
                return this.kRSField;
            }
            set
            {
                this.kRSField = value;
            }
        }

        [XmlIgnore]
        public bool KRSSpecified
        {
            get
            {
                return this.kRSFieldSpecified;
            }
            set
            {
                this.kRSFieldSpecified = value;
            }
        }

        public string REGON
        {
            get
            {
                return this.rEGONField;
            }
            set
            {
                this.rEGONField = value;
            }
        }

        [XmlIgnore]
        public bool REGONSpecified
        {
            get
            {
                return this.rEGONFieldSpecified;
            }
            set
            {
                this.rEGONFieldSpecified = value;
            }
        }

        public string BDO
        {
            get
            {
                return this.bDOField;
            }
            set
            {
                this.bDOField = value;
            }
        }

        [XmlIgnore]
        public bool BDOSpecified
        {
            get
            {
                return this.bDOFieldSpecified;
            }
            set
            {
                this.bDOFieldSpecified = value;
            }
        }
    }
}
