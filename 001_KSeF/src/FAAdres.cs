/*
 * Maps a country code and two address lines to child elements through XmlSerializer; FAPodmiot1,
 * FAPodmiot2 and FAPodmiot3 all reuse this type for their Adres member.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FAAdres {
        
        /// <summary>
        /// Each string is written only when non-null, so leaving AdresL2 unset writes the address
        /// with the first line alone.
        /// </summary>
        private string kodKrajuField;
        
        private string adresL1Field;
        
        private string adresL2Field;
        
        public string KodKraju {
            get {
                return this.kodKrajuField;
            }
            set {
                this.kodKrajuField = value;
            }
        }
        
        public string AdresL1 {
            get {
                return this.adresL1Field;
            }
            set {
                this.adresL1Field = value;
            }
        }
        
        public string AdresL2 {
            get {
                return this.adresL2Field;
            }
            set {
                this.adresL2Field = value;
            }
        }
    }
}
