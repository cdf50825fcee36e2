namespace BTLxXml {
    /// <summary>
    /// A Transform grouping node performs a 3D transformation operation in the local coordinate system on intersectSet equally for all its children.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Transform : X3DGroupingNode {
        private string _center;
        private string _rotation;
        private string _scale;
        private string _scaleOrientation;
        private string _translation;
        private containerFieldChoicesGroupLODShapeTransform _containerField;

        public Transform()
        {
            this._center = "0 0 0";
            this._rotation = "0 0 1 0";
            this._scale = "1 1 1";
            this._scaleOrientation = "0 0 1 0";
            this._translation = "0 0 0";
            this._containerField = containerFieldChoicesGroupLODShapeTransform.children;
        }
        /// <summary>
        /// center specifies a translation offset from the origin of the parent coordinate system and the local coordinate system.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string center
        {
            get {
                return this._center;
            }
            set {
                this._center = value;
            }
        }
        /// <summary>
        /// rotation specifies a rotation offset from the axis-angle orientation of the parent coordinate system and the local coordinate system.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rotation
        {
            get {
                return this._rotation;
            }
            set {
                this._rotation = value;
            }
        }
        /// <summary>
        /// scale specifies non-uniform scale factors to be applied between the local coordinate system and the parent coordinate system.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("1 1 1")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string scale
        {
            get {
                return this._scale;
            }
            set {
                this._scale = value;
            }
        }
        /// <summary>
        /// scaleOrientation specifies an axis-angle orientation offset between the unscaled local coordinate system and the scaled local coordinate system.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string scaleOrientation
        {
            get {
                return this._scaleOrientation;
            }
            set {
                this._scaleOrientation = value;
            }
        }
        /// <summary>
        /// translation specifies a three-tuple displacement between the parent coordinate system and the local coordinate system.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string translation
        {
            get {
                return this._translation;
            }
            set {
                this._translation = value;
            }
        }
        /// <summary>
        /// Override the current containerField for this node.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesGroupLODShapeTransform.children)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public containerFieldChoicesGroupLODShapeTransform containerField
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
