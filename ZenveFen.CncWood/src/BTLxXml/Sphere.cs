namespace BTLxXml {
    /// <summary>
    /// The Sphere node specifies a sphere centered at (0, 0, 0) in the local coordinate system.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Sphere : X3DGeometryNode {
        private float _radius;
        private bool _solid;
        private string _containerField;

        public Sphere()
        {
            this._radius = 1f;
            this._solid = true;
            this._containerField = "geometry";
        }
        /// <summary>
        /// The radius field specifies the radius of the sphere.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float radius
        {
            get {
                return this._radius;
            }
            set {
                this._radius = value;
            }
        }
        /// <summary>
        /// The solid field is used to stop or start generation of the bounding geometry for the Sphere.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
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
