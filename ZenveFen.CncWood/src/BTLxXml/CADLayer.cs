namespace BTLxXml {
    /// <summary>
    /// CADLayer iss a grouping node that manages the visibility of CAD parts.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CADLayer : X3DGroupingNode {
        private string _name;
        private string _visible;
        private string _containerField;

        public CADLayer()
        {
            this._containerField = "children";
        }
        /// <summary>
        /// name field of the CADLayer node is used to provide the label used in name field of LayerSet nodes.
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
        /// visible attribute controls the initial visibility of a node.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string visible
        {
            get {
                return this._visible;
            }
            set {
                this._visible = value;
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
