/*
 * Describes one repeated row that FakturaFA.FaWiersz serializes as a separate FaWiersz element.
 * NrWierszaFa and P_8B are value types without a Specified companion, so they are always written.
 * P_9A, P_9B, P_11 and P_11A are emitted only when their Specified flag is true. String members
 * disappear from the output while null.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FAFaWiersz {
        
        /// <summary>
        /// NrWierszaFa is an int with no flag, so an unset row number is written as 0; rows must be
        /// numbered by assigning it explicitly.
        /// </summary>
        private int nrWierszaFaField;
        
        private string uU_IDField;
        
        private string p_7Field;
        
        private string p_8AField;
        
        /// <summary>
        /// P_8B is a decimal written on every serialization; decimal keeps the scale it was given,
        /// so 2.50m appears as 2.50 rather than 2.5.
        /// </summary>
        private decimal p_8BField;
        
        /// <summary>
        /// P_9A, P_9B, P_11 and P_11A default to 0 but stay out of the document until the matching
        /// Specified property is set to true; deserializing sets that property whenever the element
        /// was present.
        /// </summary>
        private decimal p_9AField;
        
        private bool p_9AFieldSpecified;
        
        private decimal p_9BField;
        
        private bool p_9BFieldSpecified;
        
        private decimal p_11Field;
        
        private bool p_11FieldSpecified;
        
        private decimal p_11AField;
        
        private bool p_11AFieldSpecified;
        
        private string p_12Field;
        
        public int NrWierszaFa {
            get {
                return this.nrWierszaFaField;
            }
            set {
                this.nrWierszaFaField = value;
            }
        }
        
        public string UU_ID {
            get {
                return this.uU_IDField;
            }
            set {
                this.uU_IDField = value;
            }
        }
        
        public string P_7 {
            get {
                return this.p_7Field;
            }
            set {
                this.p_7Field = value;
            }
        }
        
        public string P_8A {
            get {
                return this.p_8AField;
            }
            set {
                this.p_8AField = value;
            }
        }
        
        public decimal P_8B {
            get {
                return this.p_8BField;
            }
            set {
                this.p_8BField = value;
            }
        }
        
        public decimal P_9A {
            get {
                return this.p_9AField;
            }
            set {
                this.p_9AField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag itself from becoming an element; the serializer finds it only
        /// through the member name followed by Specified.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_9ASpecified {
            get {
                return this.p_9AFieldSpecified;
            }
            set {
                this.p_9AFieldSpecified = value;
            }
        }
        
        public decimal P_9B {
            get {
                return this.p_9BField;
            }
            set {
                this.p_9BField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_9BSpecified {
            get {
                return this.p_9BFieldSpecified;
            }
            set {
                this.p_9BFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// Example: P_11 = 100m with P_11Specified false emits no P_11 element; both must be set
        /// for the value to appear.
        /// </summary>
        public decimal P_11 {
            get {
                return this.p_11Field;
            }
            set {
                this.p_11Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_11Specified {
            get {
                return this.p_11FieldSpecified;
            }
            set {
                this.p_11FieldSpecified = value;
            }
        }
        
        public decimal P_11A {
            get {
                return this.p_11AField;
            }
            set {
                this.p_11AField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool P_11ASpecified {
            get {
                return this.p_11AFieldSpecified;
            }
            set {
                this.p_11AFieldSpecified = value;
            }
        }

        public string P_12
        {
            get
            {
                return this.p_12Field;
            }
            set
            {
                this.p_12Field = value;
            }
        }
    }
}
