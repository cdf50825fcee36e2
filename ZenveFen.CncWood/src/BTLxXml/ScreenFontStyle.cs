namespace BTLxXml {
    /// <summary>
    /// The ScreenFontStyle node forcibly rasterizes text in the local coordinate system as uniformly sized for all viewing distances.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ScreenFontStyle : X3DFontStyleNode {
        private System.Collections.Generic.List<string> _family;
        private bool _horizontal;
        private justifyChoices _justify;
        private string _language;
        private bool _leftToRight;
        private float _pointSize;
        private float _spacing;
        private fontStyleChoices _style;
        private bool _topToBottom;
        private string _containerField;

        public ScreenFontStyle()
        {
            this._family = new System.Collections.Generic.List<string>() { "\"SERIF\"" };
            this._horizontal = true;
            this._justify = justifyChoices.BEGIN;
            this._leftToRight = true;
            this._pointSize = 12f;
            this._spacing = 1f;
            this._style = fontStyleChoices.PLAIN;
            this._topToBottom = true;
            this._containerField = "fontStyle";
        }
        /// <summary>
        /// family contains a list of one or more font family names.
        /// A case-insensitive value of "SERIF" for the family refers to a serif font-family.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> family {
            get {
                return this._family;
            }
            set {
                this._family = value;
            }
        }
        /// <summary>
        /// horizontal means text advances horizontally in the major direction and vertically in the minor direction.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool horizontal {
            get {
                return this._horizontal;
            }
            set {
                this._horizontal = value;
            }
        }
        /// <summary>
        /// justify specifies alignment relative to major and minor axes.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(justifyChoices.BEGIN)]
        public justifyChoices justify {
            get {
                return this._justify;
            }
            set {
                this._justify = value;
            }
        }
        /// <summary>
        /// language describes the context language according to RFC 3066.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string language {
            get {
                return this._language;
            }
            set {
                this._language = value;
            }
        }
        /// <summary>
        /// leftToRight specifies the direction of text advance in the major axis (horizontal or vertical).
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool leftToRight {
            get {
                return this._leftToRight;
            }
            set {
                this._leftToRight = value;
            }
        }
        /// <summary>
        /// pointSize specifies the type size.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "12")]
        public float pointSize {
            get {
                return this._pointSize;
            }
            set {
                this._pointSize = value;
            }
        }
        /// <summary>
        /// spacing determines line spacing between adjacent lines of text.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float spacing {
            get {
                return this._spacing;
            }
            set {
                this._spacing = value;
            }
        }
        /// <summary>
        /// style is either PLAIN (the default) or BOLD, ITALIC, or BOLDITALIC.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(fontStyleChoices.PLAIN)]
        public fontStyleChoices style {
            get {
                return this._style;
            }
            set {
                this._style = value;
            }
        }
        /// <summary>
        /// topToBottom specifies the direction of text advance in the minor axis (vertical or horizontal).
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool topToBottom {
            get {
                return this._topToBottom;
            }
            set {
                this._topToBottom = value;
            }
        }
        /// <summary>
        /// Override the current containerField for this node.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("fontStyle")]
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
