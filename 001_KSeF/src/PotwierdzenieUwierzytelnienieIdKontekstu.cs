/*
 * A class that XmlSerializer maps as an anonymous XML type in the v4-3 namespace. Its only data is
 * the Nip string, kept in a backing field behind a plain property.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://upo.schematy.mf.gov.pl/KSeF/v4-3")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PotwierdzenieUwierzytelnienieIdKontekstu {
        
        private string nipField;
        
        public string Nip {
            get {
                return this.nipField;
            }
            set {
                this.nipField = value;
            }
        }
    }
}
