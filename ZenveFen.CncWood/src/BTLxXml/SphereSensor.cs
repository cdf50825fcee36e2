namespace BTLxXml {
    /// <summary>
    /// Convert pointing device movement into spherical rotation (rotation on
    /// a sphere).  Often used to implement a 3DOF trackball.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SphereSensor : X3DDragSensorNode {
        private string _offset;
        private string _containerField;

        public SphereSensor()
        {
            this._offset = "0 1 0 0";
            this._containerField = "children";
        }
        /// <summary>
        /// The offset field specifies a rotational offset defined as an arc along a sphere.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("0 1 0 0")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string offset
        {
            get {
                return this._offset;
            }
            set {
                this._offset = value;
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
            set {
                this._containerField = value;
            }
        }
    }
}
