/*
 * Holds two nested objects, Informacje and Rejestry, that XmlSerializer writes as child elements
 * of Faktura.Stopka. Each is left out while null, so when Faktura.Stopka is non-null but both
 * members are unset, it produces an empty Stopka element.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FakturaStopka {
        
        private StopkaInformacje informacjeField;
        
        private StopkaRejestry rejestryField;
        
        public StopkaInformacje Informacje {
            get {
                return this.informacjeField;
            }
            set {
                this.informacjeField = value;
            }
        }
        
        public StopkaRejestry Rejestry {
            get {
                return this.rejestryField;
            }
            set {
                this.rejestryField = value;
            }
        }
    }
}
