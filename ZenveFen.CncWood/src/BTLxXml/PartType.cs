namespace BTLxXml {
    /// <summary>
    /// A part of the project: a beam or a sheet, with the data and processings that ComponentType
    /// holds.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public class PartType : ComponentType {
    }
}
