namespace BTLxXml {
    /// <summary>
    /// CADAssembly is a grouping node that defines a hierarchical organization of CAD parts.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CADAssembly : X3DGroupingNode {
        private string _name;
        private string _containerField;

        public CADAssembly()
        {
            this._containerField = "children";
        }
        /// <summary>
        /// name field of the CADAssembly node is used to provide a unique tag at each level of the hierarchy.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "token")]
        public string name
        {
            get {
                return this._name;
            }
            set {
                this._name = value;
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
