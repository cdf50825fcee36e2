namespace BTLxXml {
    /// <summary>
    /// The composites of the project; the export writes it empty.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ProjectTypeComposites {
    }
}
