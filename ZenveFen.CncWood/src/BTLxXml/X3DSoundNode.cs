namespace BTLxXml {
    /// <summary>
    /// X3D SoundNode is an abstract type for all sound nodes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public abstract class X3DSoundNode : X3DChildNode {
    }
}
