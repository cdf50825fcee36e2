namespace BTLxXml {
    /// <summary>
    /// Side of the contour line on which the tool runs (BTLx ToolPosition attribute).
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public enum ToolPositionType {
        left,
        center,
        right
    }
}
