namespace brasator.ServiceReference3 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9221.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://skp.api.cepik.coi.gov.pl")]
    public class InformacjeSKPRozszerzone : InformacjeSKP {
        private DokumentPojazduRezultat wydawanyDokumentPotwierdzajacyRejestracjeField;
        
        private TerminNastepnegoBadaniaTechnicznegoRezultat nastepneBadanieTechniczneField;
        
        private StanLicznikaRezultat[] stanLicznikaField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public DokumentPojazduRezultat wydawanyDokumentPotwierdzajacyRejestracje {
            get {
                return this.wydawanyDokumentPotwierdzajacyRejestracjeField;
            }
            set {
                this.wydawanyDokumentPotwierdzajacyRejestracjeField = value;
                this.RaisePropertyChanged("wydawanyDokumentPotwierdzajacyRejestracje");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public TerminNastepnegoBadaniaTechnicznegoRezultat nastepneBadanieTechniczne {
            get {
                return this.nastepneBadanieTechniczneField;
            }
            set {
                this.nastepneBadanieTechniczneField = value;
                this.RaisePropertyChanged("nastepneBadanieTechniczne");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("stanLicznika", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public StanLicznikaRezultat[] stanLicznika {
            get {
                return this.stanLicznikaField;
            }
            set {
                this.stanLicznikaField = value;
                this.RaisePropertyChanged("stanLicznika");
            }
        }
    }
}
