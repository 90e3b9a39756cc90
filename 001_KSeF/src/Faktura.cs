/*
 * Root of the object graph that XmlSerializer reads and writes. The XmlRoot attribute names the
 * top-level element after the class and places it in the declared namespace. Each child object is
 * written only when non-null, and the rules for what appears inside it belong to the type it
 * holds.
 */
namespace KSeF
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://crd.gov.pl/wzor/2025/06/25/13775/", IsNullable = false)]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Faktura
    {
        private FANaglowek naglowekField;

        private FAPodmiot1 podmiot1Field;

        private FAPodmiot2 podmiot2Field;

        private FAPodmiot3[] podmiot3Field;

        private FakturaFA faField;

        private FakturaStopka stopkaField;

        public FANaglowek Naglowek
        {
            get
            {
                return naglowekField;
            }
            set
            {
                naglowekField = value;
            }
        }

        public FAPodmiot1 Podmiot1
        {
            get
            {
                return podmiot1Field;
            }
            set
            {
                podmiot1Field = value;
            }
        }

        public FAPodmiot2 Podmiot2
        {
            get
            {
                return podmiot2Field;
            }
            set
            {
                podmiot2Field = value;
            }
        }

        /// <summary>
        /// XmlElement without a wrapper makes each array item a sibling Podmiot3 element directly
        /// under the root; a null or empty array writes none, and on reading the serializer builds
        /// the array from all such siblings.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Podmiot3")]
        public FAPodmiot3[] Podmiot3
        {
            get
            {
                return podmiot3Field;
            }
            set
            {
                podmiot3Field = value;
            }
        }

        public FakturaFA Fa
        {
            get
            {
                return faField;
            }
            set
            {
                faField = value;
            }
        }

        public FakturaStopka Stopka
        {
            get
            {
                return stopkaField;
            }
            set
            {
                stopkaField = value;
            }
        }
    }
}
