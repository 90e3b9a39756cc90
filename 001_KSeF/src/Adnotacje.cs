/*
 * Holds a group of byte values and three nested objects that XmlSerializer maps to and from child
 * elements in the namespace set on the type. The byte members have no Specified companion, so each
 * is written on every serialization, as 0 when never assigned. The class-typed members are written
 * only when non-null. Instances are reached through FakturaFA.Adnotacje and are serialized as part
 * of the Faktura tree.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Adnotacje {
        
        private byte p_16Field;
        
        private byte p_17Field;
        
        private byte p_18Field;
        
        private byte p_18AField;
        
        private AdnotacjeZwolnienie zwolnienieField;
        
        private AdnotacjeNoweSrodkiTransportu noweSrodkiTransportuField;
        
        private byte p_23Field;
        
        private AdnotacjePMarzy pMarzyField;
        
        /// <summary>
        /// P_16, P_17, P_18, P_18A and P_23 are plain bytes: the serializer emits their numeric
        /// text, and a value never set still appears as 0 rather than being left out.
        /// </summary>
        public byte P_16 {
            get {
                return this.p_16Field;
            }
            set {
                this.p_16Field = value;
            }
        }
        
        public byte P_17 {
            get {
                return this.p_17Field;
            }
            set {
                this.p_17Field = value;
            }
        }
        
        public byte P_18 {
            get {
                return this.p_18Field;
            }
            set {
                this.p_18Field = value;
            }
        }
        
        public byte P_18A {
            get {
                return this.p_18AField;
            }
            set {
                this.p_18AField = value;
            }
        }

        /// <summary>
        /// Zwolnienie, NoweSrodkiTransportu and PMarzy are object references; a null one produces
        /// no element, so leaving it unset is how that element is dropped.
        /// </summary>
        public AdnotacjeZwolnienie Zwolnienie
        {
            get
            {
                return this.zwolnienieField;
            }
            set
            {
                this.zwolnienieField = value;
            }
        }
        
        public AdnotacjeNoweSrodkiTransportu NoweSrodkiTransportu {
            get {
                return this.noweSrodkiTransportuField;
            }
            set {
                this.noweSrodkiTransportuField = value;
            }
        }
        
        public byte P_23 {
            get {
                return this.p_23Field;
            }
            set {
                this.p_23Field = value;
            }
        }
        
        public AdnotacjePMarzy PMarzy {
            get {
                return this.pMarzyField;
            }
            set {
                this.pMarzyField = value;
            }
        }
    }
}
