/*
 * Holds one byte value, P_19N, which XmlSerializer maps to an element of an anonymous type in the
 * class's XML namespace through the public property.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AdnotacjeZwolnienie {
        
        /// <summary>
        /// Starts at 0 on a new instance, and the byte type bounds it to 0 to 255.
        /// </summary>
        private byte p_19NField;
        
        public byte P_19N {
            get {
                return this.p_19NField;
            }
            set {
                this.p_19NField = value;
            }
        }
    }
}
