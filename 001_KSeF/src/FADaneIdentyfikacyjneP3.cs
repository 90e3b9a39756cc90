/*
 * Holds identification strings for FAPodmiot2 and FAPodmiot3, each paired with a bool that
 * XmlSerializer reads through the matching public Specified property. On output, a member is
 * written only when its Specified flag is true, so assigning a string alone leaves it out. On
 * input, the serializer sets the flag when the element is present. The class does not enforce
 * which combination of identifiers a document carries. Nazwa is the one member without a flag.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FADaneIdentyfikacyjneP3 {
        
        private string nIPField;
        
        /// <summary>
        /// The bool fields back the XmlIgnore'd Specified properties: XmlIgnore keeps the flags out
        /// of the document, while the serializer still finds them by name.
        /// </summary>
        private bool nIPFieldSpecified;
        
        private string iDWewField;
        
        private bool iDWewFieldSpecified;
        
        private string kodUEField;

        private bool kodUEFieldSpecified;

        private string nrVatUEField;

        private bool nrVatUEFieldSpecified;

        private string kodKrajuField;
        
        private bool kodKrajuFieldSpecified;
        
        private string nrIDField;
        
        private bool nrIDFieldSpecified;
        
        private string brakIDField;
        
        private bool brakIDFieldSpecified;
        
        private string nazwaField;
        
        /// <summary>
        /// Example: NIP = "123" with NIPSpecified false writes nothing for NIP; setting
        /// NIPSpecified = true as well emits the element with that text.
        /// </summary>
        public string NIP {
            get {
                return this.nIPField;
            }
            set {
                this.nIPField = value;
            }
        }
        
        /// <summary>
        /// The pairing relies on the name alone: a Specified property must be a public bool named
        /// exactly after its member, so renaming either side breaks the link.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NIPSpecified {
            get {
                return this.nIPFieldSpecified;
            }
            set {
                this.nIPFieldSpecified = value;
            }
        }
        
        public string IDWew {
            get {
                return this.iDWewField;
            }
            set {
                this.iDWewField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IDWewSpecified {
            get {
                return this.iDWewFieldSpecified;
            }
            set {
                this.iDWewFieldSpecified = value;
            }
        }
        
        public string KodUE {
            get {
                return this.kodUEField;
            }
            set {
                this.kodUEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KodUESpecified {
            get {
                return this.kodUEFieldSpecified;
            }
            set {
                this.kodUEFieldSpecified = value;
            }
        }
        
        public string NrVatUE {
            get {
                return this.nrVatUEField;
            }
            set {
                this.nrVatUEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NrVatUESpecified {
            get {
                return this.nrVatUEFieldSpecified;
            }
            set {
                this.nrVatUEFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// KodKraju and NrID have independent flags; setting KodKrajuSpecified without
        /// NrIDSpecified writes the country code alone.
        /// </summary>
        public string KodKraju {
            get {
                return this.kodKrajuField;
            }
            set {
                this.kodKrajuField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KodKrajuSpecified {
            get {
                return this.kodKrajuFieldSpecified;
            }
            set {
                this.kodKrajuFieldSpecified = value;
            }
        }
        
        public string NrID {
            get {
                return this.nrIDField;
            }
            set {
                this.nrIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NrIDSpecified {
            get {
                return this.nrIDFieldSpecified;
            }
            set {
                this.nrIDFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// BrakID is controlled by BrakIDSpecified like the others; when the flag is false it is
        /// omitted even if the string holds a value.
        /// </summary>
        public string BrakID {
            get {
                return this.brakIDField;
            }
            set {
                this.brakIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BrakIDSpecified {
            get {
                return this.brakIDFieldSpecified;
            }
            set {
                this.brakIDFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// Nazwa has no flag and is emitted whenever non-null, alongside whichever identifiers are
        /// flagged above.
        /// </summary>
        public string Nazwa {
            get {
                return this.nazwaField;
            }
            set {
                this.nazwaField = value;
            }
        }
    }
}
