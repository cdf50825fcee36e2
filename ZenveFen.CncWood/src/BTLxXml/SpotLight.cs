namespace BTLxXml {
    /// <summary>
    /// Backwards-compatible copy X3D version 4.0 definition.
    /// A SpotLight node is a localized point source that radiates light in a cone.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SpotLight : X3DLightNode {
        private string _attenuation;
        private float _beamWidth;
        private float _cutOffAngle;
        private string _direction;
        private string _location;
        private float _radius;
        private bool _global;
        private string _containerField;

        public SpotLight()
        {
            this._attenuation = "1 0 0";
            this._beamWidth = 0.7854f;
            this._cutOffAngle = 1.570796f;
            this._direction = "0 0 -1";
            this._location = "0 0 0";
            this._radius = 100f;
            this._global = true;
            this._containerField = "children";
        }
        /// <summary>
        /// attenuation specifies a factor for attenuating the light with distance.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("1 0 0")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string attenuation
        {
            get {
                return this._attenuation;
            }
            set {
                this._attenuation = value;
            }
        }
        /// <summary>
        /// beamWidth specifies the inner angle of the light "cone".
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.7854")]
        public float beamWidth
        {
            get {
                return this._beamWidth;
            }
            set {
                this._beamWidth = value;
            }
        }
        /// <summary>
        /// cutOffAngle specifies the outer boundary of the light "cone".
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1.570796")]
        public float cutOffAngle
        {
            get {
                return this._cutOffAngle;
            }
            set {
                this._cutOffAngle = value;
            }
        }
        /// <summary>
        /// direction is a three-tuple for the direction the light points.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("0 0 -1")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string direction
        {
            get {
                return this._direction;
            }
            set {
                this._direction = value;
            }
        }
        /// <summary>
        /// location is a three-tuple for the location of the point light source.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string location
        {
            get {
                return this._location;
            }
            set {
                this._location = value;
            }
        }
        /// <summary>
        /// radius specifies the maximum radius of lighting effect measured from the light node's location.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "100")]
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
        /// Whether the light is global (the default) or scoped inside a Group.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool global {
            get {
                return this._global;
            }
            set {
                this._global = value;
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
