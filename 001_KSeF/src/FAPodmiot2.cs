/*
 * Groups identification, address and contact data for Faktura.Podmiot2, plus three strings,
 * NrKlienta, JST and GV, written as child elements. Identification uses FADaneIdentyfikacyjneP3,
 * so its members appear only when their own Specified flags are set, even if this object and its
 * DaneIdentyfikacyjne are non-null.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FAPodmiot2 {
        
        private FADaneIdentyfikacyjneP3 daneIdentyfikacyjneField;
        
        private FAAdres adresField;
        
        private FADaneKontaktowe daneKontaktoweField;
        
        /// <summary>
        /// NrKlienta, JST and GV are plain strings with no Specified flag; each is written when
        /// non-null and omitted when null, and no value list is enforced here.
        /// </summary>
        private string nrKlientaField;
        
        private string jSTField;
        
        private string gVField;
        
        public FADaneIdentyfikacyjneP3 DaneIdentyfikacyjne {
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
        
        public string NrKlienta {
            get {
                return this.nrKlientaField;
            }
            set {
                this.nrKlientaField = value;
            }
        }
        
        public string JST {
            get {
                return this.jSTField;
            }
            set {
                this.jSTField = value;
            }
        }
        
        public string GV {
            get {
                return this.gVField;
            }
            set {
                this.gVField = value;
            }
        }
    }
}
