/*
 * Groups identification, address and contact objects for the Podmiot1 element of Faktura; each
 * nested object is written only when non-null, and its contents follow the rules of
 * FADaneIdentyfikacyjne, FAAdres and FADaneKontaktowe.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FAPodmiot1 {
        
        /// <summary>
        /// Uses FADaneIdentyfikacyjne, which has no Specified flags, unlike FAPodmiot2 and
        /// FAPodmiot3, which use FADaneIdentyfikacyjneP3.
        /// </summary>
        private FADaneIdentyfikacyjne daneIdentyfikacyjneField;
        
        private FAAdres adresField;
        
        private FADaneKontaktowe daneKontaktoweField;
        
        public FADaneIdentyfikacyjne DaneIdentyfikacyjne {
            get {
                return this.daneIdentyfikacyjneField;
            }
            set {
                this.daneIdentyfikacyjneField = value;
            }
        }
        
        public FAAdres Adres {
            get {
                return this.adresField;
            }
            set {
                this.adresField = value;
            }
        }
        
        public FADaneKontaktowe DaneKontaktowe {
            get {
                return this.daneKontaktoweField;
            }
            set {
                this.daneKontaktoweField = value;
            }
        }
    }
}
