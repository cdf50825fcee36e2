namespace BTLxXml {
    /// <summary>
    /// Kind of storey a part belongs to; Item stands for the empty value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public enum StoreyType {
        [System.Xml.Serialization.XmlEnumAttribute("")]
        Item,
        wall,
        ceiling,
        roof
    }
}
