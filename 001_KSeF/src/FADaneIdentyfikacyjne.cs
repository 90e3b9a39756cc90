/*
 * Holds two strings, NIP and Nazwa, serialized as child elements for FAPodmiot1; unlike
 * FADaneIdentyfikacyjneP3 it has no Specified flags, so each value is written whenever it is
 * non-null.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FADaneIdentyfikacyjne {
        
        private string nIPField;
        
        private string nazwaField;
        
        public string NIP {
            get {
                return this.nIPField;
            }
            set {
                this.nIPField = value;
            }
        }
        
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
