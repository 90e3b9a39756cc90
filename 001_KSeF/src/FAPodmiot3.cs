/*
 * Describes one entry of the Faktura.Podmiot3 array; each entry is serialized as its own Podmiot3
 * element carrying identification, address and contact objects, a NrKlienta string and an int
 * Rola.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FAPodmiot3 {
        
        private FADaneIdentyfikacyjneP3 daneIdentyfikacyjneField;
        
        private FAAdres adresField;
        
        private FADaneKontaktowe daneKontaktoweField;
        
        private string nrKlientaField;
        
        /// <summary>
        /// Rola is an int with no Specified flag, so every entry writes it, and an unassigned one
        /// appears as 0; no range is checked on assignment.
        /// </summary>
        private int rolaField;
        
        /// <summary>
        /// Shares FADaneIdentyfikacyjneP3 with FAPodmiot2, so identifiers here also need their
        /// Specified flags set before they are written.
        /// </summary>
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
        
        public int Rola {
            get {
                return this.rolaField;
            }
            set {
                this.rolaField = value;
            }
        }
    }
}
