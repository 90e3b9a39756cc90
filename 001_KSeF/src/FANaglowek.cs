/*
 * Holds a form code object, a variant byte, a creation timestamp and a system description string,
 * serialized as child elements of Faktura.Naglowek.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FANaglowek {
        
        private FAKodFormularza kodFormularzaField;
        
        private byte wariantFormularzaField;
        
        private System.DateTime dataWytworzeniaFaField;
        
        private string systemInfoField;
        
        public FAKodFormularza KodFormularza {
            get {
                return this.kodFormularzaField;
            }
            set {
                this.kodFormularzaField = value;
            }
        }
        
        /// <summary>
        /// WariantFormularza is a byte with no Specified flag, so it is always written and shows 0
        /// if never set.
        /// </summary>
        public byte WariantFormularza {
            get {
                return this.wariantFormularzaField;
            }
            set {
                this.wariantFormularzaField = value;
            }
        }
        
        /// <summary>
        /// Without DataType date, this DateTime is written as a full xs:dateTime including the
        /// time, and its Kind decides the suffix: Utc appends Z, Local appends an offset, and
        /// Unspecified adds neither.
        /// </summary>
        public System.DateTime DataWytworzeniaFa {
            get {
                return this.dataWytworzeniaFaField;
            }
            set {
                this.dataWytworzeniaFaField = value;
            }
        }
        
        public string SystemInfo {
            get {
                return this.systemInfoField;
            }
            set {
                this.systemInfoField = value;
            }
        }
    }
}
