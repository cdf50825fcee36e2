/*
 * Holds one sensor element in the design2machine XML namespace as a plain data object that
 * XmlSerializer reads and writes. The child node goes in Item, and center and containerField
 * become attributes. The constructor sets the same values that the DefaultValue attributes name,
 * so a new or deserialized object with those attributes absent still reads "0 0 0" and "children",
 * and the serializer leaves them out when writing.
 */
namespace BTLxXml {
    /// <summary>
    /// TransformSensor node lets the author define regions and outputs similar to those found in the VisibilitySensor node. 
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class TransformSensor : X3DEnvironmentalSensorNode {
        /// <summary>
        /// Holds at most one child node. Its runtime type picks the element name written, so a
        /// Shape instance is written as a Shape element. A null value writes no element. A type not
        /// in the list below makes serialization throw.
        /// </summary>
        private object _item;
        /// <summary>
        /// Kept as the raw attribute text and never parsed into numbers here, so "1 2 3" is written
        /// back exactly as it was read.
        /// </summary>
        private string _center;
        /// <summary>
        /// Declared as an NMTOKEN, so the value must be a single token such as "children"; text
        /// with spaces is not a valid token.
        /// </summary>
        private string _containerField;

        /// <summary>
        /// The defaults set here must stay equal to the DefaultValue attributes. If they differ, an
        /// omitted attribute would read back as the constructor value while the serializer compares
        /// against the attribute's value.
        /// </summary>
        public TransformSensor()
        {
            this._center = "0 0 0";
            this._containerField = "children";
        }
        /// <summary>
        /// Defines valid TransformSensor child nodes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Anchor", typeof(Anchor), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Billboard", typeof(Billboard), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("CADAssembly", typeof(CADAssembly), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("CADLayer", typeof(CADLayer), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("CADPart", typeof(CADPart), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Collision", typeof(Collision), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("EspduTransform", typeof(EspduTransform), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(Group), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLocation", typeof(GeoLocation), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLOD", typeof(GeoLOD), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoTransform", typeof(GeoTransform), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimSegment", typeof(HAnimSegment), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimSite", typeof(HAnimSite), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("LOD", typeof(LOD), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("PickableGroup", typeof(PickableGroup), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ReceiverPdu", typeof(ReceiverPdu), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("SignalPdu", typeof(SignalPdu), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("StaticGroup", typeof(StaticGroup), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Switch", typeof(Switch), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Transform", typeof(Transform), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("TransmitterPdu", typeof(TransmitterPdu), Order = 0)]
        public object Item
        {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        /// <summary>
        /// center position relative to local coordinate system marking center of sensor volume.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string center
        {
            // Returns the stored string unchanged, with no check of its format or its count of
            // values.
            get {
                return this._center;
            }
            set {
                this._center = value;
            }
        }
        /// <summary>
        /// Override the current containerField for this node.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("children")]
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        public string containerField
        {
            get {
                return this._containerField;
            }
            // Any string is accepted here. Setting it back to "children" makes the serializer omit
            // the attribute on output.
            set {
                this._containerField = value;
            }
        }
    }
}
