/*
 * Holds a start date and an end date, P_6_Od and P_6_Do, serialized through FakturaFA.OkresFa.
 * Both use DataType date, so only yyyy-MM-dd is written, and unset ones appear as 0001-01-01.
 * Nothing here checks that the start precedes the end.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FaOkres {
        
        private System.DateTime p_6_OdField;

        private System.DateTime p_6_DoField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime P_6_Od {
            get {
                return this.p_6_OdField;
            }
            set {
                this.p_6_OdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime P_6_Do {
            get {
                return this.p_6_DoField;
            }
            set {
                this.p_6_DoField = value;
            }
        }
    }
}
