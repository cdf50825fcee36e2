/*
 * One-member enum; XmlEnum maps Item20 to the XML text 2.0 in both directions.
 */
namespace BTLxXml {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public enum hanimVersionChoices {
        [System.Xml.Serialization.XmlEnumAttribute("2.0")]
        Item20
    }
}
