namespace BTLxXml {
    /// <summary>
    /// Captures (acts on) the string typed in (includes current in-progress string as string is typed).
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StringSensor : X3DKeyDeviceSensorNode {
        private bool _deletionAllowed;
        private string _containerField;

        public StringSensor()
        {
            this._deletionAllowed = true;
            this._containerField = "children";
        }
        /// <summary>
        /// Allow or ignore deletions.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool deletionAllowed {
            get {
                return this._deletionAllowed;
            }
            set {
                this._deletionAllowed = value;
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
