/*
 * Holds one byte value, P_22N, which XmlSerializer reads and writes as an element of an anonymous
 * type in the class's XML namespace.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AdnotacjeNoweSrodkiTransportu {
        
        /// <summary>
        /// Starts at 0 on a new instance, and the byte type keeps it within 0 to 255.
        /// </summary>
        private byte p_22NField;
        
        public byte P_22N {
            get {
                return this.p_22NField;
            }
            set {
                this.p_22NField = value;
            }
        }
    }
}
