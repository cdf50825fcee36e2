namespace BTLxXml {
    /// <summary>
    /// Plays sound files given in the node according to distance of microphone.
    /// Playback of the sound files is intensity controlled.
    /// Set priorities on different sound sources,
    /// influence the intensity by increasing or decreasing the distance.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Sound : X3DSoundNode {
        private object _item;
        private string _direction;
        private float _intensity;
        private string _location;
        private float _maxBack;
        private float _maxFront;
        private float _minBack;
        private float _minFront;
        private float _priority;
        private bool _spatialize;
        private string _containerField;

        public Sound()
        {
            this._direction = "0 0 1";
            this._intensity = 1f;
            this._location = "0 0 0";
            this._maxBack = 10f;
            this._maxFront = 10f;
            this._minBack = 1f;
            this._minFront = 1f;
            this._priority = 0f;
            this._spatialize = true;
            this._containerField = "children";
        }
        /// <summary>
        /// Defines valid Sound child nodes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("AudioClip", typeof(AudioClip), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("MovieTexture", typeof(MovieTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public object Item
        {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        /// <summary>
        /// direction is a three-tuple for the direction that the ellipsoid emanates.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("0 0 1")]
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
        /// Intensity contains a floating-point value in the range [0.0 .. 1.0] that
        /// controls the loudness of the sound. A value of 1.0 specifies that the
        /// loudest passage of the sound shall be scaled to its maximum loudness.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float intensity
        {
            get {
                return this._intensity;
            }
            set {
                this._intensity = value;
            }
        }
        /// <summary>
        /// location is the position of the apex of the ellipsoid in the local
        /// coordinate system.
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
        /// maxBack specifies the ellipsoid radii along the the x-, y-, and z-axes for
        /// the attenuation ellipsoid that define the volume in which the amplitude is
        /// attenuated from intensity to 0.0 at the back of the ellipsoid.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "10")]
        public float maxBack
        {
            get {
                return this._maxBack;
            }
            set {
                this._maxBack = value;
            }
        }
        /// <summary>
        /// maxFront specifies the ellipsoid radii along the the x-, y-, and z-axes for
        /// the attenuation ellipsoid that define the volume in which the amplitude is
        /// effected by the max field and does not include the minimum attenuation (does
        /// not attenuate from intensity).
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "10")]
        public float maxFront
        {
            get {
                return this._maxFront;
            }
            set {
                this._maxFront = value;
            }
        }
        /// <summary>
        ///  minBack specifies the ellipsoid radii along the the x-, y-, and z-axes
        /// along the back of the ellipsoid that defines the minimum attenuation. The
        /// minBack field may be less than or equal to the value of the maxBack field.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float minBack
        {
            get {
                return this._minBack;
            }
            set {
                this._minBack = value;
            }
        }
        /// <summary>
        /// minFront specifies the ellipsoid radii along the the x-, y-, and z-axes
        /// along the front of the ellipsoid that defines the minimum attenuation. The
        /// minFront field may be less than or equal to the value of the maxFront field.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float minFront
        {
            get {
                return this._minFront;
            }
            set {
                this._minFront = value;
            }
        }
        /// <summary>
        ///  priority of AudioClip nodes influences relative priority in scheduling
        ///  a limited number of audio resources.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float priority
        {
            get {
                return this._priority;
            }
            set {
                this._priority = value;
            }
        }
        /// <summary>
        ///  spatialize specifies whether or not the sound is spatialized when
        ///  played back.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool spatialize {
            get {
                return this._spatialize;
            }
            set {
                this._spatialize = value;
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
