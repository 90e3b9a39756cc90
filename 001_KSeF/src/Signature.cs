namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Signature {
    }
}
