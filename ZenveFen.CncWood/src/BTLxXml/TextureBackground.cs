namespace BTLxXml {
    /// <summary>
    ///  TextureBackground node simulates a uniform cylindrical or spherical
    ///  panorama of image-based textures infinitely far away.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TextureBackground : X3DBackgroundNode {
        private System.Collections.Generic.List<object> _items;
        private string _containerField;

        public TextureBackground()
        {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "children";
        }
        /// <summary>
        /// The backUrl, bottomUrl, ... fields specify a set of images that define a background panorama between the ground/sky background and the scene's geometry.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ImageTexture", typeof(ImageTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("MovieTexture", typeof(MovieTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("MultiTexture", typeof(MultiTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture", typeof(PixelTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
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
