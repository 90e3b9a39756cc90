/*
 * Carries three strings, NrWiersza, Klucz and Wartosc, that XmlSerializer maps to child elements;
 * FakturaFA holds an array of these and writes each one as a separate DodatkowyOpis element.
 */
namespace KSeF {
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DodatkowyOpis {
        
        /// <summary>
        /// All three members are strings, so a null one is omitted from the output and any other
        /// text is written unchanged.
        /// </summary>
        private string nrWierszaField;
        
        private string kluczField;
        
        private string wartoscField;
        
        public string NrWiersza {
            get {
                return this.nrWierszaField;
            }
            set {
                this.nrWierszaField = value;
            }
        }
        
        public string Klucz {
            get {
                return this.kluczField;
            }
            set {
                this.kluczField = value;
            }
        }
        
        public string Wartosc {
            get {
                return this.wartoscField;
            }
            set {
                this.wartoscField = value;
            }
        }
    }
}
