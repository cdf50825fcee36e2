namespace BTLxXml {
    /// <summary>
    /// A Switch grouping node traverses one or none of its children.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Switch : X3DGroupingNode {
        private string _whichChoice;
        private string _containerField;

        public Switch()
        {
            this._whichChoice = "-1";
            this._containerField = "children";
        }
        /// <summary>
        /// whichChoice specifies the index of the child to traverse, where -1 means "none of them".
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("-1")]
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string whichChoice
        {
            get {
                return this._whichChoice;
            }
            set {
                this._whichChoice = value;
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
