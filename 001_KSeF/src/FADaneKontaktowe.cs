/*
 * Holds Email and Telefon strings that XmlSerializer writes as child elements of the Podmiot
 * types' DaneKontaktowe member; either one is omitted while null, and no format check is applied
 * to them.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FADaneKontaktowe {
        
        private string emailField;
        
        private string telefonField;
        
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public string Telefon {
            get {
                return this.telefonField;
            }
            set {
                this.telefonField = value;
            }
        }
    }
}
