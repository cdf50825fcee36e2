/*
 * One-member enum; REPEAT is its default and only written value.
 */
namespace BTLxXml {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public enum textureBoundaryModeChoices {
        REPEAT
    }
}
