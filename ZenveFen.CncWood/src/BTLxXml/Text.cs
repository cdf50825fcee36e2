namespace BTLxXml {
    /// <summary>
    /// The Text node is a geometry node specifying strings of text characters.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Text : X3DGeometryNode {
        private FontStyle _fontStyle;
        private ScreenFontStyle _screenFontStyle;
        private ProtoInstance _protoInstance;
        private System.Collections.Generic.List<string> _string;
        private string _length;
        private float _maxExtent;
        private bool _solid;
        private string _containerField;

        public Text()
        {
            this._string = new System.Collections.Generic.List<string>();
            this._protoInstance = null;
            this._screenFontStyle = null;
            this._fontStyle = new FontStyle();
            this._maxExtent = 0f;
            this._solid = false;
            this._containerField = "geometry";
        }
        /// <summary>
        /// The fontStyle field contains one FontStyle node.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public FontStyle FontStyle
        {
            get {
                return this._fontStyle;
            }
            set {
                this._fontStyle = value;
            }
        }
        /// <summary>
        /// The ScreenFontStyle node forcibly rasterizes text in the local coordinate system as uniformly sized for all viewing distances.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public ScreenFontStyle ScreenFontStyle
        {
            get {
                return this._screenFontStyle;
            }
            set {
                this._screenFontStyle = value;
            }
        }
        /// <summary>
        /// Corresponds to X3D's X3DFontStyleNode abstract node type.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public ProtoInstance ProtoInstance
        {
            get {
                return this._protoInstance;
            }
            set {
                this._protoInstance = value;
            }
        }
        /// <summary>
        /// string contains the sequence of character strings to be drawn.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> @string
        {
            get {
                return this._string;
            }
            set {
                this._string = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string length
        {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        /// <summary>
        /// The maxExtent field, when greater than 0.0, specifies the maximum allowable size of the text in the local coordinate system.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float maxExtent
        {
            get {
                return this._maxExtent;
            }
            set {
                this._maxExtent = value;
            }
        }
        /// <summary>
        /// The solid field is used to stop or start generation of the bounding geometry for the Text.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool solid {
            get {
                return this._solid;
            }
            set {
                this._solid = value;
            }
        }
        /// <summary>
        /// Override the current containerField for this node.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("geometry")]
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
