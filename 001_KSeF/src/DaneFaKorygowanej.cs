/*
 * Groups a date and several identifier strings that XmlSerializer reads from and writes to child
 * elements, reached through FakturaFA.DaneFaKorygowanej. Its XmlRoot attribute takes effect only
 * when an instance is itself passed to a serializer as the top-level object; when nested under
 * FakturaFA, the element name comes from that property instead. String members are left out of the
 * output while null, whereas the date is always written.
 */
namespace KSeF {
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/", IsNullable = false)]
    public partial class DaneFaKorygowanej
    {
        private System.DateTime dataWystFaKorygowanejField;

        private string nrFaKorygowanejField;

        private string nrKSeFField;

        private string nrKSeFFaKorygowanejField;

        private string nrKSeFNField;
        
        /// <summary>
        /// DataType date makes the serializer write only the calendar part, for example 2025-03-14
        /// with no time or offset, and an unset value appears as 0001-01-01.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime DataWystFaKorygowanej
        {
            get
            {
                return this.dataWystFaKorygowanejField;
            }
            set
            {
                this.dataWystFaKorygowanejField = value;
            }
        }

        public string NrFaKorygowanej
        {
            get
            {
                return this.nrFaKorygowanejField;
            }
            set
            {
                this.nrFaKorygowanejField = value;
            }
        }

        public string NrKSeF
        {
            get
            {
                return nrKSeFField;
            }
            set
            {
                nrKSeFField = value;
            }
        }

        public string NrKSeFFaKorygowanej
        {
            get
            {
                return nrKSeFFaKorygowanejField;
            }
            set
            {
                nrKSeFFaKorygowanejField = value;
            }
        }

        public string NrKSeFN
        {
            get
            {
                return nrKSeFNField;
            }
            set
            {
                nrKSeFNField = value;
            }
        }
    }

}
