namespace BTLxXml {
    /// <summary>
    /// Abstract X3D node type X3DTouchSensorNode; the nodes that derive from it hold their own fields.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public abstract class X3DTouchSensorNode : X3DChildNode {
    }
}
