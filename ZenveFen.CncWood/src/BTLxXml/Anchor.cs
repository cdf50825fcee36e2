namespace BTLxXml {
    /// <summary>
    /// The Anchor grouping node contains its children and an associated URL to another X3D scene (or named Viewpoint),
    /// or possibly other format (such as a QuickTime movie or a Shockwave movie).
    /// Clicking on the Anchor node will follow the link given in the URL field.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Anchor : X3DGroupingNode {
        private string _description;
        private System.Collections.Generic.List<string> _parameter;
        private System.Collections.Generic.List<string> _url;
        private containerFieldChoicesX3DUrlObject _containerField;

        public Anchor()
        {
            this._url = new System.Collections.Generic.List<string>();
            this._parameter = new System.Collections.Generic.List<string>();
            this._containerField = containerFieldChoicesX3DUrlObject.children;
        }
        /// <summary>
        /// The description field contains a description of the Anchor node,
        /// which can be used by browsers that are configured not to display the URLs.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string description
        {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }
        /// <summary>
        /// The parameter field may be used by browsers to customize the behavior of
        /// the anchor when it is activated.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> parameter
        {
            get {
                return this._parameter;
            }
            set {
                this._parameter = value;
            }
        }
        /// <summary>
        /// Ordered list of Uniform Resource Identifier (RFC 2396) strings for data locations.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> url
        {
            get {
                return this._url;
            }
            set {
                this._url = value;
            }
        }
        /// <summary>
        /// Override the current containerField for this node.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesX3DUrlObject.children)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public containerFieldChoicesX3DUrlObject containerField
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
