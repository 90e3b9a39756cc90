/*
 * Maps an XML confirmation document onto objects for XmlSerializer. Potwierdzenie is the root
 * element, and its Uwierzytelnienie and Dokument properties hold the nested
 * PotwierdzenieUwierzytelnienie and PotwierdzenieDokument elements. Every element sits in the
 * single schema namespace named in the attributes, except Signature, which is read from and
 * written to the XML-DSig namespace. Each property only passes through to a private backing field,
 * so all parsing and type checks come from XmlSerializer when a document is read. Missing elements
 * simply leave null or default values.
 */
namespace KSeF
{
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// AnonymousType=true marks the type as declared inline in the schema rather than as a named
    /// complex type. IsNullable=false means the root is never written with xsi:nil. XmlSerializer
    /// writes the child elements in property declaration order.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://upo.schematy.mf.gov.pl/KSeF/v4-3")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://upo.schematy.mf.gov.pl/KSeF/v4-3", IsNullable=false)]
    public class Potwierdzenie {
        
        private string nazwaPodmiotuPrzyjmujacegoField;
        
        private string numerReferencyjnySesjiField;
        
        private PotwierdzenieUwierzytelnienie uwierzytelnienieField;
        
        private string nazwaStrukturyLogicznejField;
        
        private string kodFormularzaField;
        
        private PotwierdzenieDokument dokumentField;
        
        private Signature signatureField;
        
        public string NazwaPodmiotuPrzyjmujacego {
            get {
                return this.nazwaPodmiotuPrzyjmujacegoField;
            }
            set {
                this.nazwaPodmiotuPrzyjmujacegoField = value;
            }
        }
        
        public string NumerReferencyjnySesji {
            get {
                return this.numerReferencyjnySesjiField;
            }
            set {
                this.numerReferencyjnySesjiField = value;
            }
        }
        
        public PotwierdzenieUwierzytelnienie Uwierzytelnienie {
            get {
                return this.uwierzytelnienieField;
            }
            set {
                this.uwierzytelnienieField = value;
            }
        }
        
        public string NazwaStrukturyLogicznej {
            get {
                return this.nazwaStrukturyLogicznejField;
            }
            set {
                this.nazwaStrukturyLogicznejField = value;
            }
        }
        
        public string KodFormularza {
            get {
                return this.kodFormularzaField;
            }
            set {
                this.kodFormularzaField = value;
            }
        }
        
        public PotwierdzenieDokument Dokument {
            get {
                return this.dokumentField;
            }
            set {
                this.dokumentField = value;
            }
        }

        /// <summary>
        /// Without this namespace override, the Signature element would be expected in the schema
        /// namespace of Potwierdzenie. An XML-DSig signature in the input would then not bind,
        /// leaving Signature null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public Signature Signature {
            get {
                return this.signatureField;
            }
            set {
                this.signatureField = value;
            }
        }
    }
    
    /// <summary>
    /// Element content of Potwierdzenie.Uwierzytelnienie; an absent element leaves that property
    /// null, and absent children here leave their properties null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://upo.schematy.mf.gov.pl/KSeF/v4-3")]
    public class PotwierdzenieUwierzytelnienie {
        
        private PotwierdzenieUwierzytelnienieIdKontekstu idKontekstuField;
        
        private string skrotDokumentuUwierzytelniajacegoField;
        
        public PotwierdzenieUwierzytelnienieIdKontekstu IdKontekstu {
            get {
                return this.idKontekstuField;
            }
            set {
                this.idKontekstuField = value;
            }
        }
        
        public string SkrotDokumentuUwierzytelniajacego {
            get {
                return this.skrotDokumentuUwierzytelniajacegoField;
            }
            set {
                this.skrotDokumentuUwierzytelniajacegoField = value;
            }
        }
    }
    
    /// <summary>
    /// Element content of Potwierdzenie.Dokument; the three DateTime fields stay DateTime.MinValue
    /// when their elements are absent.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://upo.schematy.mf.gov.pl/KSeF/v4-3")]
    public class PotwierdzenieDokument {
        
        /// <summary>
        /// Parsed as an unsigned 64-bit number, so the element must hold digits only or
        /// deserialization throws InvalidOperationException. The text is written back in canonical
        /// form without any leading zeros, and an absent element leaves 0.
        /// </summary>
        private ulong nipSprzedawcyField;
        
        private string numerKSeFDokumentuField;
        
        private string numerFakturyField;
        
        private System.DateTime dataWystawieniaFakturyField;
        
        private System.DateTime dataPrzeslaniaDokumentuField;
        
        private System.DateTime dataNadaniaNumeruKSeFField;
        
        private string skrotDokumentuField;
        
        public ulong NipSprzedawcy {
            get {
                return this.nipSprzedawcyField;
            }
            set {
                this.nipSprzedawcyField = value;
            }
        }
        
        public string NumerKSeFDokumentu {
            get {
                return this.numerKSeFDokumentuField;
            }
            set {
                this.numerKSeFDokumentuField = value;
            }
        }
        
        public string NumerFaktury {
            get {
                return this.numerFakturyField;
            }
            set {
                this.numerFakturyField = value;
            }
        }
        
        /// <summary>
        /// DataType="date" writes only the calendar date, as yyyy-MM-dd, and reads a date-only
        /// value. DataPrzeslaniaDokumentu and DataNadaniaNumeruKSeF keep the default xs:dateTime
        /// mapping with a time part.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime DataWystawieniaFaktury {
            get {
                return this.dataWystawieniaFakturyField;
            }
            set {
                this.dataWystawieniaFakturyField = value;
            }
        }
        
        public System.DateTime DataPrzeslaniaDokumentu {
            get {
                return this.dataPrzeslaniaDokumentuField;
            }
            set {
                this.dataPrzeslaniaDokumentuField = value;
            }
        }
        
        public System.DateTime DataNadaniaNumeruKSeF {
            get {
                return this.dataNadaniaNumeruKSeFField;
            }
            set {
                this.dataNadaniaNumeruKSeFField = value;
            }
        }
        
        public string SkrotDokumentu {
            get {
                return this.skrotDokumentuField;
            }
            set {
                this.skrotDokumentuField = value;
            }
        }
    }
}
