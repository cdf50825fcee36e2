namespace BTLxXml {
    /// <summary>
    /// X3D node MotorJoint, named by the element choices of the X3D nodes; no code here reads or sets a field of it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public class MotorJoint : X3DRigidJointNode {
    }
}
