namespace BTLxXml {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class GeoProximitySensor : X3DEnvironmentalSensorNode {
        private GeoOrigin _geoOrigin;
        private string _center;
        private string _geoCenter;
        private System.Collections.Generic.List<string> _geoSystem;
        private string _containerField;

        public GeoProximitySensor() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._geoOrigin = new GeoOrigin();
            this._center = "0 0 0";
            this._geoCenter = "0 0 0";
            this._geoSystem = new System.Collections.Generic.List<string>() {
                    "\"GD\"",
                    "\"WE\""};
            this._containerField = "children";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public GeoOrigin GeoOrigin {
            get {
                return this._geoOrigin;
            }
            set {
                this._geoOrigin = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string center {
            get {
                return this._center;
            }
            set {
                this._center = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string geoCenter {
            get {
                return this._geoCenter;
            }
            set {
                this._geoCenter = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class GeoTouchSensor : X3DTouchSensorNode {
        private GeoOrigin _geoOrigin;
        private System.Collections.Generic.List<string> _geoSystem;
        private string _containerField;

        public GeoTouchSensor() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._geoOrigin = new GeoOrigin();
            this._geoSystem = new System.Collections.Generic.List<string>() {
                    "\"GD\"",
                    "\"WE\""};
            this._containerField = "children";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public GeoOrigin GeoOrigin {
            get {
                return this._geoOrigin;
            }
            set {
                this._geoOrigin = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class GeoTransform : X3DGroupingNode {
        private string _geoCenter;
        private System.Collections.Generic.List<string> _geoSystem;
        private string _rotation;
        private string _scale;
        private string _scaleOrientation;
        private string _translation;
        private string _containerField;

        public GeoTransform() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._geoCenter = "0 0 0";
            this._geoSystem = new System.Collections.Generic.List<string>() {
                    "\"GD\"",
                    "\"WE\""};
            this._rotation = "0 0 1 0";
            this._scale = "1 1 1";
            this._scaleOrientation = "0 0 1 0";
            this._translation = "0 0 0";
            this._containerField = "children";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string geoCenter {
            get {
                return this._geoCenter;
            }
            set {
                this._geoCenter = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string rotation {
            get {
                return this._rotation;
            }
            set {
                this._rotation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 1")]
        public string scale {
            get {
                return this._scale;
            }
            set {
                this._scale = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string scaleOrientation {
            get {
                return this._scaleOrientation;
            }
            set {
                this._scaleOrientation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string translation {
            get {
                return this._translation;
            }
            set {
                this._translation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    public partial class GeoViewpoint : X3DViewpointNode {
        private GeoOrigin _geoOrigin;
        private string _centerOfRotation;
        private System.Collections.Generic.List<string> _geoSystem;
        private float _fieldOfView;
        private string _position;
        private float _speedFactor;
        private string _containerField;

        public GeoViewpoint() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._geoOrigin = new GeoOrigin();
            this._centerOfRotation = "0 0 0";
            this._geoSystem = new System.Collections.Generic.List<string>() {
                    "\"GD\"",
                    "\"WE\""};
            this._fieldOfView = 0.7854F;
            this._position = "0 0 100000";
            this._speedFactor = 1F;
            this._containerField = "children";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public GeoOrigin GeoOrigin {
            get {
                return this._geoOrigin;
            }
            set {
                this._geoOrigin = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string centerOfRotation {
            get {
                return this._centerOfRotation;
            }
            set {
                this._centerOfRotation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.7854")]
        public float fieldOfView {
            get {
                return this._fieldOfView;
            }
            set {
                this._fieldOfView = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 100000")]
        public string position {
            get {
                return this._position;
            }
            set {
                this._position = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float speedFactor {
            get {
                return this._speedFactor;
            }
            set {
                this._speedFactor = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class HAnimDisplacer : X3DGeometricPropertyNode {
        private string _name;
        private string _coordIndex;
        private string _displacements;
        private float _weight;
        private string _containerField;

        public HAnimDisplacer() {
            this._weight = 0F;
            this._containerField = "displacers";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string coordIndex {
            get {
                return this._coordIndex;
            }
            set {
                this._coordIndex = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displacements {
            get {
                return this._displacements;
            }
            set {
                this._displacements = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float weight {
            get {
                return this._weight;
            }
            set {
                this._weight = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("displacers")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    public partial class HAnimHumanoid : X3DChildNode {
        private System.Collections.Generic.List<object> _items;
        private string _bboxCenter;
        private string _bboxSize;
        private string _center;
        private System.Collections.Generic.List<string> _info;
        private string _name;
        private string _rotation;
        private string _scale;
        private string _scaleOrientation;
        private string _translation;
        private hanimVersionChoices _version;
        private string _containerField;

        public HAnimHumanoid() {
            this._info = new System.Collections.Generic.List<string>();
            this._items = new System.Collections.Generic.List<object>();
            this._bboxCenter = "0 0 0";
            this._bboxSize = "-1 -1 -1";
            this._center = "0 0 0";
            this._rotation = "0 0 1 0";
            this._scale = "1 1 1";
            this._scaleOrientation = "0 0 1 0";
            this._translation = "0 0 0";
            this._version = hanimVersionChoices.Item20;
            this._containerField = "children";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimSite", typeof(HAnimSite), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimSegment", typeof(HAnimSegment), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Transform", typeof(Transform), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedFaceSet", typeof(IndexedFaceSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(Group), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Normal", typeof(Normal), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string bboxCenter {
            get {
                return this._bboxCenter;
            }
            set {
                this._bboxCenter = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1 -1 -1")]
        public string bboxSize {
            get {
                return this._bboxSize;
            }
            set {
                this._bboxSize = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string center {
            get {
                return this._center;
            }
            set {
                this._center = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> info {
            get {
                return this._info;
            }
            set {
                this._info = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string rotation {
            get {
                return this._rotation;
            }
            set {
                this._rotation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 1")]
        public string scale {
            get {
                return this._scale;
            }
            set {
                this._scale = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string scaleOrientation {
            get {
                return this._scaleOrientation;
            }
            set {
                this._scaleOrientation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string translation {
            get {
                return this._translation;
            }
            set {
                this._translation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(hanimVersionChoices.Item20)]
        public hanimVersionChoices version {
            get {
                return this._version;
            }
            set {
                this._version = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class HAnimJoint : X3DChildNode {
        private System.Collections.Generic.List<object> _items;
        private string _name;
        private string _center;
        private string _rotation;
        private string _scale;
        private string _scaleOrientation;
        private string _translation;
        private string _skinCoordIndex;
        private string _skinCoordWeight;
        private string _llimit;
        private string _ulimit;
        private string _limitOrientation;
        private string _stiffness;
        private string _bboxCenter;
        private string _bboxSize;
        private containerFieldChoicesHAnimJoint _containerField;

        public HAnimJoint() {
            this._items = new System.Collections.Generic.List<object>();
            this._center = "0 0 0";
            this._rotation = "0 0 1 0";
            this._scale = "1 1 1";
            this._scaleOrientation = "0 0 1 0";
            this._translation = "0 0 0";
            this._llimit = "0 0 0";
            this._ulimit = "0 0 0";
            this._limitOrientation = "0 0 1 0";
            this._stiffness = "1 1 1";
            this._bboxCenter = "0 0 0";
            this._bboxSize = "-1 -1 -1";
            this._containerField = containerFieldChoicesHAnimJoint.children;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("HAnimSegment", typeof(HAnimSegment), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimDisplacer", typeof(HAnimDisplacer), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimSite", typeof(HAnimSite), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string center {
            get {
                return this._center;
            }
            set {
                this._center = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string rotation {
            get {
                return this._rotation;
            }
            set {
                this._rotation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 1")]
        public string scale {
            get {
                return this._scale;
            }
            set {
                this._scale = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string scaleOrientation {
            get {
                return this._scaleOrientation;
            }
            set {
                this._scaleOrientation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string translation {
            get {
                return this._translation;
            }
            set {
                this._translation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string skinCoordIndex {
            get {
                return this._skinCoordIndex;
            }
            set {
                this._skinCoordIndex = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string skinCoordWeight {
            get {
                return this._skinCoordWeight;
            }
            set {
                this._skinCoordWeight = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string llimit {
            get {
                return this._llimit;
            }
            set {
                this._llimit = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string ulimit {
            get {
                return this._ulimit;
            }
            set {
                this._ulimit = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string limitOrientation {
            get {
                return this._limitOrientation;
            }
            set {
                this._limitOrientation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 1")]
        public string stiffness {
            get {
                return this._stiffness;
            }
            set {
                this._stiffness = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string bboxCenter {
            get {
                return this._bboxCenter;
            }
            set {
                this._bboxCenter = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1 -1 -1")]
        public string bboxSize {
            get {
                return this._bboxSize;
            }
            set {
                this._bboxSize = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesHAnimJoint.children)]
        public containerFieldChoicesHAnimJoint containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class HAnimSegment : X3DGroupingNode {
        private System.Collections.Generic.List<HAnimDisplacer> _hAnimDisplacer;
        private string _name;
        private float _mass;
        private string _centerOfMass;
        private string _momentsOfInertia;
        private containerFieldChoicesHAnimSegment _containerField;

        public HAnimSegment() {
            this._hAnimDisplacer = new System.Collections.Generic.List<HAnimDisplacer>();
            this._mass = 0F;
            this._centerOfMass = "0 0 0";
            this._momentsOfInertia = "0 0 0 0 0 0 0 0 0";
            this._containerField = containerFieldChoicesHAnimSegment.children;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("HAnimDisplacer", Order=0)]
        public System.Collections.Generic.List<HAnimDisplacer> HAnimDisplacer {
            get {
                return this._hAnimDisplacer;
            }
            set {
                this._hAnimDisplacer = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float mass {
            get {
                return this._mass;
            }
            set {
                this._mass = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string centerOfMass {
            get {
                return this._centerOfMass;
            }
            set {
                this._centerOfMass = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0 0 0 0 0 0 0")]
        public string momentsOfInertia {
            get {
                return this._momentsOfInertia;
            }
            set {
                this._momentsOfInertia = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesHAnimSegment.children)]
        public containerFieldChoicesHAnimSegment containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    public partial class HAnimSite : X3DGroupingNode {
        private string _name;
        private string _center;
        private string _rotation;
        private string _scale;
        private string _scaleOrientation;
        private string _translation;
        private containerFieldChoicesHAnimSite _containerField;

        public HAnimSite() {
            this._center = "0 0 0";
            this._rotation = "0 0 1 0";
            this._scale = "1 1 1";
            this._scaleOrientation = "0 0 1 0";
            this._translation = "0 0 0";
            this._containerField = containerFieldChoicesHAnimSite.children;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string center {
            get {
                return this._center;
            }
            set {
                this._center = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string rotation {
            get {
                return this._rotation;
            }
            set {
                this._rotation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 1")]
        public string scale {
            get {
                return this._scale;
            }
            set {
                this._scale = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string scaleOrientation {
            get {
                return this._scaleOrientation;
            }
            set {
                this._scaleOrientation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string translation {
            get {
                return this._translation;
            }
            set {
                this._translation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesHAnimSite.children)]
        public containerFieldChoicesHAnimSite containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class Contour2D : X3DNode {
        private System.Collections.Generic.List<object> _items;
        private string _containerField;

        public Contour2D() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "trimmingContour";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ContourPolyline2D", typeof(ContourPolyline2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsCurve2D", typeof(NurbsCurve2D), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("trimmingContour")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class ContourPolyline2D : X3DNurbsControlCurveNode {
        private string _containerField;

        public ContourPolyline2D() {
            this._containerField = "children";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DNurbsControlCurveNode : X3DNode {
        private string _controlPoint;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string controlPoint {
            get {
                return this._controlPoint;
            }
            set {
                this._controlPoint = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    public partial class NurbsCurve2D : X3DNurbsControlCurveNode {
        private bool _closed;
        private string _knot;
        private string _order;
        private string _tessellation;
        private string _weight;
        private string _containerField;

        public NurbsCurve2D() {
            this._closed = false;
            this._order = "3";
            this._tessellation = "0";
            this._containerField = "children";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool closed {
            get {
                return this._closed;
            }
            set {
                this._closed = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string knot {
            get {
                return this._knot;
            }
            set {
                this._knot = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string order {
            get {
                return this._order;
            }
            set {
                this._order = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string tessellation {
            get {
                return this._tessellation;
            }
            set {
                this._tessellation = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string weight {
            get {
                return this._weight;
            }
            set {
                this._weight = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
}
