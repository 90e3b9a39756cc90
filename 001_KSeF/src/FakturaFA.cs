/*
 * Holds the central part of a Faktura document: code and date values, a set of decimal totals,
 * nested objects and arrays of description rows and line rows, all mapped to child elements by
 * XmlSerializer. Optional members follow the Specified pattern: P_6, OkresFa, the P_13_x and
 * P_14_x totals and FP are written only when their matching Specified property is true. The
 * serializer sets that property back to true when it reads the element. Other members are written
 * whenever non-null, and value types without a flag are always written.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaFA {
        
        private string kodWalutyField;
        
        /// <summary>
        /// P_1 has no Specified flag, so it is always written; DataType date limits it to the
        /// calendar part, so any time of day is dropped on output and an unset value appears as
        /// 0001-01-01.
        /// </summary>
        private System.DateTime p_1Field;
        
        private string p_1MField;
        
        private string p_2Field;
        
        /// <summary>
        /// P_6 and OkresFa each have their own flag, and the class does not prevent both being set;
        /// whichever flags are true decide which of the two elements appear.
        /// </summary>
        private System.DateTime p_6Field;
        
        private bool p_6FieldSpecified;
        
        private FaOkres okresFaField;
        
        private bool okresFaFieldSpecified;
        
        /// <summary>
        /// Each P_13_x and P_14_x total is a decimal that defaults to 0 and stays out of the output
        /// until its Specified property is true; for example, P_13_1 = 1000m and P_14_1 = 230m with
        /// only P_13_1Specified set writes P_13_1 but omits P_14_1.
        /// </summary>
        private decimal p_13_1Field;
        
        /// <summary>
        /// The flag fields for the totals have no Field suffix, so they differ from their public
        /// Specified properties only by case; the serializer sees only the properties.
        /// </summary>
        private bool p_13_1Specified;
        
        private decimal p_14_1Field;
        
        private bool p_14_1Specified;
        
        private decimal p_13_2Field;
        
        private bool p_13_2Specified;
        
        private decimal p_14_2Field;
        
        private bool p_14_2Specified;
        
        private decimal p_13_3Field;
        
        private bool p_13_3Specified;

        private decimal p_14_3Field;

        private bool p_14_3Specified;

        private decimal p_13_4Field;

        private bool p_13_4Specified;

        private decimal p_14_4Field;

        private bool p_14_4Specified;

        private decimal p_13_6_1Field;

        private bool p_13_6_1Specified;

        private decimal p_13_7Field;

        private bool p_13_7Specified;

        /// <summary>
        /// P_15 has no flag, so it is always written, as 0 when unset.
        /// </summary>
        private decimal p_15Field;

        /// <summary>
        /// Adnotacje, DaneFaKorygowanej, Platnosc and WarunkiTransakcji are object references
        /// written only when non-null.
        /// </summary>
        private Adnotacje adnotacjeField;

        /// <summary>
        /// RodzajFaktury, PrzyczynaKorekty and TypKorekty are plain strings omitted when null;
        /// nothing here links PrzyczynaKorekty, TypKorekty or DaneFaKorygowanej to the value of
        /// RodzajFaktury.
        /// </summary>
        private string rodzajFakturyField;

        private string fPField;

        /// <summary>
        /// FP is a string yet still has a flag: XmlSerializer honours the Specified pattern for
        /// reference types too, so FP is omitted while FPSpecified is false, even if it holds text.
        /// </summary>
        private bool fPSpecified;

        private string przyczynaKorektyField;

        private string typKorektyField;

        private DaneFaKorygowanej daneFAKorygowanejField;

        private DodatkowyOpis[] dodatkowyOpisField;

        private FAFaWiersz[] faWierszField;

        private FAPlatnosc platnoscField;

        private WarunkiTransakcji warunkiTransakcjiField;

        public string KodWaluty
        {
            get
            {
                return kodWalutyField;
            }
            set
            {
                kodWalutyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime P_1 {
            get {
                return this.p_1Field;
            }
            set {
                this.p_1Field = value;
            }
        }
        
        public string P_1M {
            get {
                return this.p_1MField;
            }
            set {
                this.p_1MField = value;
            }
        }

        public string P_2 {
            get {
                return this.p_2Field;
            }
            set {
                this.p_2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime P_6 {
            get {
                return this.p_6Field;
            }
            set {
                this.p_6Field = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps P_6Specified out of the document; the serializer pairs it with P_6 by
        /// name, so renaming one without the other unpairs them, and P_6 would then always be
        /// written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_6Specified {
            get {
                return this.p_6FieldSpecified;
            }
            set {
                this.p_6FieldSpecified = value;
            }
        }
        
        /// <summary>
        /// The explicit element name matches the property name, so it changes nothing today but
        /// keeps the element named OkresFa if the property is renamed.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("OkresFa")]
        public FaOkres OkresFa {
            get {
                return this.okresFaField;
            }
            set {
                this.okresFaField = value;
            }
        }
        
        /// <summary>
        /// OkresFa is an object reference, yet it is written only when OkresFaSpecified is true; a
        /// non-null OkresFa with the flag false is dropped.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OkresFaSpecified {
            get {
                return this.okresFaFieldSpecified;
            }
            set {
                this.okresFaFieldSpecified = value;
            }
        }

        public decimal P_13_1 {
            get {
                return this.p_13_1Field;
            }
            set {
                this.p_13_1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_13_1Specified {
            get {
                return this.p_13_1Specified;
            }
            set {
                this.p_13_1Specified = value;
            }
        }
        
        public decimal P_14_1 {
            get {
                return this.p_14_1Field;
            }
            set {
                this.p_14_1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_14_1Specified {
            get {
                return this.p_14_1Specified;
            }
            set {
                this.p_14_1Specified = value;
            }
        }
        
        public decimal P_13_2 {
            get {
                return this.p_13_2Field;
            }
            set {
                this.p_13_2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_13_2Specified {
            get {
                return this.p_13_2Specified;
            }
            set {
                this.p_13_2Specified = value;
            }
        }
        
        public decimal P_14_2 {
            get {
                return this.p_14_2Field;
            }
            set {
                this.p_14_2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_14_2Specified {
            get {
                return this.p_14_2Specified;
            }
            set {
                this.p_14_2Specified = value;
            }
        }
        
        public decimal P_13_3 {
            get {
                return this.p_13_3Field;
            }
            set {
                this.p_13_3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_13_3Specified {
            get {
                return this.p_13_3Specified;
            }
            set {
                this.p_13_3Specified = value;
            }
        }
        
        public decimal P_14_3 {
            get {
                return this.p_14_3Field;
            }
            set {
                this.p_14_3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_14_3Specified {
            get {
                return this.p_14_3Specified;
            }
            set {
                this.p_14_3Specified = value;
            }
        }
        
        public decimal P_13_4 {
            get {
                return this.p_13_4Field;
            }
            set {
                this.p_13_4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_13_4Specified {
            get {
                return this.p_13_4Specified;
            }
            set {
                this.p_13_4Specified = value;
            }
        }
        
        public decimal P_14_4 {
            get {
                return this.p_14_4Field;
            }
            set {
                this.p_14_4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_14_4Specified {
            get {
                return this.p_14_4Specified;
            }
            set {
                this.p_14_4Specified = value;
            }
        }
        
        public decimal P_13_6_1 {
            get {
                return this.p_13_6_1Field;
            }
            set {
                this.p_13_6_1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_13_6_1Specified {
            get {
                return this.p_13_6_1Specified;
            }
            set {
                this.p_13_6_1Specified = value;
            }
        }
        
        public decimal P_13_7 {
            get {
                return this.p_13_7Field;
            }
            set {
                this.p_13_7Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_13_7Specified {
            get {
                return this.p_13_7Specified;
            }
            set {
                this.p_13_7Specified = value;
            }
        }
        
        public decimal P_15 {
            get {
                return this.p_15Field;
            }
            set {
                this.p_15Field = value;
            }
        }
        
        public Adnotacje Adnotacje {
            get {
                return this.adnotacjeField;
            }
            set {
                this.adnotacjeField = value;
            }
        }
        
        public string RodzajFaktury {
            get {
                return this.rodzajFakturyField;
            }
            set {
                this.rodzajFakturyField = value;
            }
        }

        /// <summary>
        /// With no Order set, XmlSerializer in practice takes elements in the order the public
        /// properties are declared, not the private fields, so PrzyczynaKorekty, TypKorekty and
        /// DaneFaKorygowanej come before FP even though FP's field is declared first.
        /// </summary>
        public string PrzyczynaKorekty
        {
            get
            {
                return this.przyczynaKorektyField;
            }
            set
            {
                this.przyczynaKorektyField = value;
            }
        }

        public string TypKorekty
        {
            get
            {
                return this.typKorektyField;
            }
            set
            {
                this.typKorektyField = value;
            }
        }

        public DaneFaKorygowanej DaneFaKorygowanej
        {
            get
            {
                return this.daneFAKorygowanejField;
            }
            set
            {
                this.daneFAKorygowanejField = value;
            }
        }

        public string FP {
            get {
                return this.fPField;
            }
            set {
                this.fPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FPSpecified {
            get {
                return this.fPSpecified;
            }
            set {
                this.fPSpecified = value;
            }
        }
        
        /// <summary>
        /// XmlElement naming the item drops any wrapper element: each DodatkowyOpis item becomes a
        /// sibling element, and a null array emits nothing.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DodatkowyOpis")]
        public DodatkowyOpis[] DodatkowyOpis
        {
            get {
                return this.dodatkowyOpisField;
            }
            set {
                this.dodatkowyOpisField = value;
            }
        }
        
        /// <summary>
        /// Example: an array of three FAFaWiersz objects produces three consecutive FaWiersz
        /// elements; when reading, the serializer builds the array from those siblings.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("FaWiersz")]
        public FAFaWiersz[] FaWiersz {
            get {
                return this.faWierszField;
            }
            set {
                this.faWierszField = value;
            }
        }
        
        public FAPlatnosc Platnosc {
            get {
                return this.platnoscField;
            }
            set {
                this.platnoscField = value;
            }
        }
        
        public WarunkiTransakcji WarunkiTransakcji {
            get {
                return this.warunkiTransakcjiField;
            }
            set {
                this.warunkiTransakcjiField = value;
            }
        }
    }
}
