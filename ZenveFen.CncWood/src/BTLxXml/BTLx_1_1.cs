namespace BTLxXml {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class RigidBodyCollection : X3DChildNode
    {
        private System.Collections.Generic.List<object> _items;
        private bool _autoDisable;
        private float _constantForceMix;
        private float _contactSurfaceThickness;
        private float _disableAngularSpeed;
        private float _disableLinearSpeed;
        private double _disableTime;
        private bool _enabled;
        private float _errorCorrection;
        private string _gravity;
        private string _iterations;
        private float _maxCorrectionSpeed;
        private bool _preferAccuracy;
        private string _containerField;
        public RigidBodyCollection()
        {
            _items = new System.Collections.Generic.List<object>();
            _autoDisable = false;
            _constantForceMix = 0.0001f;
            _contactSurfaceThickness = 0f;
            _disableAngularSpeed = 0f;
            _disableLinearSpeed = 0f;
            _disableTime = 0d;
            _enabled = true;
            _errorCorrection = 0.8f;
            _gravity = "0 -9.8 0";
            _iterations = "10";
            _maxCorrectionSpeed = -1f;
            _preferAccuracy = false;
            _containerField = "children";
        }

        [System.Xml.Serialization.XmlElement("RigidBody", typeof(RigidBody), Order = 0)]
        [System.Xml.Serialization.XmlElement("BallJoint", typeof(BallJoint), Order = 0)]
        [System.Xml.Serialization.XmlElement("UniversalJoint", typeof(UniversalJoint), Order = 0)]
        [System.Xml.Serialization.XmlElement("DoubleAxisHingeJoint", typeof(DoubleAxisHingeJoint), Order = 0)]
        [System.Xml.Serialization.XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [System.Xml.Serialization.XmlElement("MotorJoint", typeof(MotorJoint), Order = 0)]
        [System.Xml.Serialization.XmlElement("SliderJoint", typeof(SliderJoint), Order = 0)]
        [System.Xml.Serialization.XmlElement("CollisionCollection", typeof(CollisionCollection), Order = 0)]
        [System.Xml.Serialization.XmlElement("SingleAxisHingeJoint", typeof(SingleAxisHingeJoint), Order = 0)]
        public System.Collections.Generic.List<object> Items
        {
            get => _items;
            set => _items = value;
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.Xml.Serialization.XmlAttribute]
        public bool autoDisable
        {
            get => _autoDisable;
            set => _autoDisable = value;
        }

        [System.ComponentModel.DefaultValue(0.0001F)]
        [System.Xml.Serialization.XmlAttribute]
        public float constantForceMix
        {
            get => _constantForceMix;
            set => _constantForceMix = value;
        }

        [System.ComponentModel.DefaultValue(0F)]
        [System.Xml.Serialization.XmlAttribute]
        public float contactSurfaceThickness
        {
            get => _contactSurfaceThickness;
            set => _contactSurfaceThickness = value;
        }

        [System.ComponentModel.DefaultValue(0F)]
        [System.Xml.Serialization.XmlAttribute]
        public float disableAngularSpeed
        {
            get => _disableAngularSpeed;
            set => _disableAngularSpeed = value;
        }

        [System.ComponentModel.DefaultValue(0F)]
        [System.Xml.Serialization.XmlAttribute]
        public float disableLinearSpeed
        {
            get => _disableLinearSpeed;
            set => _disableLinearSpeed = value;
        }

        [System.ComponentModel.DefaultValue(0D)]
        [System.Xml.Serialization.XmlAttribute]
        public double disableTime
        {
            get => _disableTime;
            set => _disableTime = value;
        }

        [System.ComponentModel.DefaultValue(true)]
        [System.Xml.Serialization.XmlAttribute]
        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        [System.ComponentModel.DefaultValue(0.8F)]
        [System.Xml.Serialization.XmlAttribute]
        public float errorCorrection
        {
            get => _errorCorrection;
            set => _errorCorrection = value;
        }

        [System.ComponentModel.DefaultValue("0 -9.8 0")]
        [System.Xml.Serialization.XmlAttribute]
        public string gravity
        {
            get => _gravity;
            set => _gravity = value;
        }

        [System.ComponentModel.DefaultValue("10")]
        [System.Xml.Serialization.XmlAttribute(DataType = "integer")]
        public string iterations
        {
            get => _iterations;
            set => _iterations = value;
        }

        [System.ComponentModel.DefaultValue(-1F)]
        [System.Xml.Serialization.XmlAttribute]
        public float maxCorrectionSpeed
        {
            get => _maxCorrectionSpeed;
            set => _maxCorrectionSpeed = value;
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.Xml.Serialization.XmlAttribute]
        public bool preferAccuracy
        {
            get => _preferAccuracy;
            set => _preferAccuracy = value;
        }

        [System.ComponentModel.DefaultValue("children")]
        [System.Xml.Serialization.XmlAttribute(DataType = "NMTOKEN")]
        public string containerField
        {
            get => _containerField;
            set => _containerField = value;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class SingleAxisHingeJoint : X3DRigidJointNode {
        
        private string anchorPointField;
        
        private string axisField;
        
        private float maxAngleField;
        
        private float minAngleField;
        
        private float stopBounceField;
        
        private float stopErrorCorrectionField;
        
        private string containerFieldField;
        
        public SingleAxisHingeJoint() {
            this.anchorPointField = "0 0 0";
            this.axisField = "0 0 0";
            this.maxAngleField = 3.141593F;
            this.minAngleField = -3.141593F;
            this.stopBounceField = 0F;
            this.stopErrorCorrectionField = 0.8F;
            this.containerFieldField = "joints";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string anchorPoint {
            get {
                return this.anchorPointField;
            }
            set {
                this.anchorPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string axis {
            get {
                return this.axisField;
            }
            set {
                this.axisField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "3.141593")]
        public float maxAngle {
            get {
                return this.maxAngleField;
            }
            set {
                this.maxAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.141593")]
        public float minAngle {
            get {
                return this.minAngleField;
            }
            set {
                this.minAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stopBounce {
            get {
                return this.stopBounceField;
            }
            set {
                this.stopBounceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stopErrorCorrection {
            get {
                return this.stopErrorCorrectionField;
            }
            set {
                this.stopErrorCorrectionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("joints")]
        public string containerField {
            get {
                return this.containerFieldField;
            }
            set {
                this.containerFieldField = value;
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
    public class SliderJoint : X3DRigidJointNode {
        
        private string axisField;
        
        private float maxSeparationField;
        
        private float minSeparationField;
        
        private float sliderForceField;
        
        private float stopBounceField;
        
        private float stopErrorCorrectionField;
        
        private string containerFieldField;
        
        public SliderJoint() {
            this.axisField = "0 1 0";
            this.maxSeparationField = 1F;
            this.minSeparationField = 0F;
            this.sliderForceField = 0F;
            this.stopBounceField = 0F;
            this.stopErrorCorrectionField = 1F;
            this.containerFieldField = "joints";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0")]
        public string axis {
            get {
                return this.axisField;
            }
            set {
                this.axisField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float maxSeparation {
            get {
                return this.maxSeparationField;
            }
            set {
                this.maxSeparationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float minSeparation {
            get {
                return this.minSeparationField;
            }
            set {
                this.minSeparationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float sliderForce {
            get {
                return this.sliderForceField;
            }
            set {
                this.sliderForceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stopBounce {
            get {
                return this.stopBounceField;
            }
            set {
                this.stopBounceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float stopErrorCorrection {
            get {
                return this.stopErrorCorrectionField;
            }
            set {
                this.stopErrorCorrectionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("joints")]
        public string containerField {
            get {
                return this.containerFieldField;
            }
            set {
                this.containerFieldField = value;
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
    public class UniversalJoint : X3DRigidJointNode {
        
        private string anchorPointField;
        
        private string axis1Field;
        
        private string axis2Field;
        
        private float stop1BounceField;
        
        private float stop1ErrorCorrectionField;
        
        private float stop2BounceField;
        
        private float stop2ErrorCorrectionField;
        
        private string containerFieldField;
        
        public UniversalJoint() {
            this.anchorPointField = "0 0 0";
            this.axis1Field = "0 0 0";
            this.axis2Field = "0 0 0";
            this.stop1BounceField = 0F;
            this.stop1ErrorCorrectionField = 0.8F;
            this.stop2BounceField = 0F;
            this.stop2ErrorCorrectionField = 0.8F;
            this.containerFieldField = "joints";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string anchorPoint {
            get {
                return this.anchorPointField;
            }
            set {
                this.anchorPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string axis1 {
            get {
                return this.axis1Field;
            }
            set {
                this.axis1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string axis2 {
            get {
                return this.axis2Field;
            }
            set {
                this.axis2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stop1Bounce {
            get {
                return this.stop1BounceField;
            }
            set {
                this.stop1BounceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stop1ErrorCorrection {
            get {
                return this.stop1ErrorCorrectionField;
            }
            set {
                this.stop1ErrorCorrectionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float stop2Bounce {
            get {
                return this.stop2BounceField;
            }
            set {
                this.stop2BounceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.8")]
        public float stop2ErrorCorrection {
            get {
                return this.stop2ErrorCorrectionField;
            }
            set {
                this.stop2ErrorCorrectionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("joints")]
        public string containerField {
            get {
                return this.containerFieldField;
            }
            set {
                this.containerFieldField = value;
            }
        }
    }

      // 1) LinePickSensor
    public class LinePickSensor : X3DPickSensorNode
    {
        private X3DGeometryNode _item;
        private System.Collections.Generic.List<object> _items = new System.Collections.Generic.List<object>();
        private string _containerField = "children";

        [System.Xml.Serialization.XmlElement("IndexedLineSet", typeof(IndexedLineSet), Order = 0)]
        [System.Xml.Serialization.XmlElement("LineSet", typeof(LineSet), Order = 0)]
        public X3DGeometryNode Item
        {
            get => _item;
            set => _item = value;
        }

        [System.Xml.Serialization.XmlElement("LOD", typeof(LOD), Order = 1)]
        [System.Xml.Serialization.XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 1)]
        [System.Xml.Serialization.XmlElement("CADLayer", typeof(CADLayer), Order = 1)]
        [System.Xml.Serialization.XmlElement("NurbsSet", typeof(NurbsSet), Order = 1)]
        [System.Xml.Serialization.XmlElement("Transform", typeof(Transform), Order = 1)]
        [System.Xml.Serialization.XmlElement("SignalPdu", typeof(SignalPdu), Order = 1)]
        [System.Xml.Serialization.XmlElement("Viewport", typeof(Viewport), Order = 1)]
        [System.Xml.Serialization.XmlElement("StaticGroup", typeof(StaticGroup), Order = 1)]
        [System.Xml.Serialization.XmlElement("TransmitterPdu", typeof(TransmitterPdu), Order = 1)]
        [System.Xml.Serialization.XmlElement("Switch", typeof(Switch), Order = 1)]
        [System.Xml.Serialization.XmlElement("Shape", typeof(Shape), Order = 1)]
        [System.Xml.Serialization.XmlElement("ScreenGroup", typeof(ScreenGroup), Order = 1)]
        [System.Xml.Serialization.XmlElement("HAnimJoint", typeof(HAnimJoint), Order = 1)]
        [System.Xml.Serialization.XmlElement("LayoutGroup", typeof(LayoutGroup), Order = 1)]
        [System.Xml.Serialization.XmlElement("GeoTransform", typeof(GeoTransform), Order = 1)]
        [System.Xml.Serialization.XmlElement("Inline", typeof(Inline), Order = 1)]
        [System.Xml.Serialization.XmlElement("GeoLOD", typeof(GeoLOD), Order = 1)]
        [System.Xml.Serialization.XmlElement("GeoLocation", typeof(GeoLocation), Order = 1)]
        [System.Xml.Serialization.XmlElement("ReceiverPdu", typeof(ReceiverPdu), Order = 1)]
        [System.Xml.Serialization.XmlElement("Anchor", typeof(Anchor), Order = 1)]
        [System.Xml.Serialization.XmlElement("CADPart", typeof(CADPart), Order = 1)]
        [System.Xml.Serialization.XmlElement("Collision", typeof(Collision), Order = 1)]
        [System.Xml.Serialization.XmlElement("Billboard", typeof(Billboard), Order = 1)]
        [System.Xml.Serialization.XmlElement("EspduTransform", typeof(EspduTransform), Order = 1)]
        [System.Xml.Serialization.XmlElement("Group", typeof(Group), Order = 1)]
        [System.Xml.Serialization.XmlElement("CADAssembly", typeof(CADAssembly), Order = 1)]
        public System.Collections.Generic.List<object> Items
        {
            get => _items;
            set => _items = value;
        }

        [System.Xml.Serialization.XmlAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValue("children")]
        public string containerField
        {
            get => _containerField;
            set => _containerField = value;
        }
      }

      // 2) LayoutGroup
    public class LayoutGroup : X3DNode
    {
      }
  
      // 3) PickableGroup
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class PickableGroup : X3DGroupingNode
    {
        private System.Collections.Generic.List<object> _items = new System.Collections.Generic.List<object>();
        private System.Collections.Generic.List<string> _objectType = new System.Collections.Generic.List<string>() { "\"ALL\"" };
        private bool _pickable = true;
        private string _containerField = "children";

        [XmlElement("NurbsSwungSurface", typeof(NurbsSwungSurface), Order = 0)]
        [XmlElement("NurbsPatchSurface", typeof(NurbsPatchSurface), Order = 0)]
        [XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [XmlElement("NurbsSweptSurface", typeof(NurbsSweptSurface), Order = 0)]
        [XmlElement("NurbsTrimmedSurface", typeof(NurbsTrimmedSurface), Order = 0)]
        public System.Collections.Generic.List<object> Items
        {
            get => _items;
            set => _items = value;
        }

        [XmlAttribute]
        public System.Collections.Generic.List<string> objectType
        {
            get => _objectType;
            set => _objectType = value;
        }

        [XmlAttribute, System.ComponentModel.DefaultValue(true)]
        public bool pickable
        {
            get => _pickable;
            set => _pickable = value;
        }

        [XmlAttribute(DataType = "NMTOKEN"), System.ComponentModel.DefaultValue("children")]
        public string containerField
        {
            get => _containerField;
            set => _containerField = value;
        }
    }

      // 4) PointPickSensor
    public class PointPickSensor : X3DPickSensorNode
    {
        private PointSet _item = new PointSet();
        private System.Collections.Generic.List<object> _items = new System.Collections.Generic.List<object>();
        private string _containerField = "children";

        [XmlElement("PointSet", Order = 0)]
        public PointSet Item
        {
            get => _item;
            set => _item = value;
        }

        [XmlElement("Billboard", typeof(Billboard), Order = 1)]
        [XmlElement("CADAssembly", typeof(CADAssembly), Order = 1)]
        [XmlElement("Anchor", typeof(Anchor), Order = 1)]
        [XmlElement("CADLayer", typeof(CADLayer), Order = 1)]
        [XmlElement("CADPart", typeof(CADPart), Order = 1)]
        [XmlElement("Collision", typeof(Collision), Order = 1)]
        [XmlElement("Inline", typeof(Inline), Order = 1)]
        [XmlElement("GeoLOD", typeof(GeoLOD), Order = 1)]
        [XmlElement("GeoLocation", typeof(GeoLocation), Order = 1)]
        [XmlElement("EspduTransform", typeof(EspduTransform), Order = 1)]
        [XmlElement("Group", typeof(Group), Order = 1)]
        [XmlElement("HAnimJoint", typeof(HAnimJoint), Order = 1)]
        [XmlElement("LOD", typeof(LOD), Order = 1)]
        [XmlElement("Shape", typeof(Shape), Order = 1)]
        [XmlElement("LayoutGroup", typeof(LayoutGroup), Order = 1)]
        [XmlElement("NurbsSet", typeof(NurbsSet), Order = 1)]
        [XmlElement("GeoTransform", typeof(GeoTransform), Order = 1)]
        [XmlElement("ReceiverPdu", typeof(ReceiverPdu), Order = 1)]
        [XmlElement("ScreenGroup", typeof(ScreenGroup), Order = 1)]
        [XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 1)]
        [XmlElement("SignalPdu", typeof(SignalPdu), Order = 1)]
        [XmlElement("StaticGroup", typeof(StaticGroup), Order = 1)]
        [XmlElement("Switch", typeof(Switch), Order = 1)]
        [XmlElement("Transform", typeof(Transform), Order = 1)]
        [XmlElement("TransmitterPdu", typeof(TransmitterPdu), Order = 1)]
        [XmlElement("Viewport", typeof(Viewport), Order = 1)]
        public System.Collections.Generic.List<object> Items
        {
            get => _items;
            set => _items = value;
        }

        [XmlAttribute(DataType = "NMTOKEN"), System.ComponentModel.DefaultValue("children")]
        public string containerField
        {
            get => _containerField;
            set => _containerField = value;
        }
    }

      // 5) StaticGroup
    public class StaticGroup : X3DChildNode
    {
      }
  
      // 6) PrimitivePickSensor
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class PrimitivePickSensor : X3DPickSensorNode
    {
        private X3DGeometryNode _item;
        private System.Collections.Generic.List<object> _items = new System.Collections.Generic.List<object>();
        private string _containerField = "children";

        [XmlElement("Cylinder", typeof(Cylinder), Order = 0)]
        [XmlElement("Box", typeof(Box), Order = 0)]
        [XmlElement("Cone", typeof(Cone), Order = 0)]
        [XmlElement("Sphere", typeof(Sphere), Order = 0)]
        public X3DGeometryNode Item
        {
            get => _item;
            set => _item = value;
        }

        [XmlElement("Anchor", typeof(Anchor), Order = 1)]
        [XmlElement("Billboard", typeof(Billboard), Order = 1)]
        [XmlElement("CADAssembly", typeof(CADAssembly), Order = 1)]
        [XmlElement("Transform", typeof(Transform), Order = 1)]
        [XmlElement("CADLayer", typeof(CADLayer), Order = 1)]
        [XmlElement("Collision", typeof(Collision), Order = 1)]
        [XmlElement("GeoLOD", typeof(GeoLOD), Order = 1)]
        [XmlElement("GeoLocation", typeof(GeoLocation), Order = 1)]
        [XmlElement("Group", typeof(Group), Order = 1)]
        [XmlElement("GeoTransform", typeof(GeoTransform), Order = 1)]
        [XmlElement("HAnimJoint", typeof(HAnimJoint), Order = 1)]
        [XmlElement("Inline", typeof(Inline), Order = 1)]
        [XmlElement("LOD", typeof(LOD), Order = 1)]
        [XmlElement("LayoutGroup", typeof(LayoutGroup), Order = 1)]
        [XmlElement("NurbsSet", typeof(NurbsSet), Order = 1)]
        [XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 1)]
        [XmlElement("ReceiverPdu", typeof(ReceiverPdu), Order = 1)]
        [XmlElement("EspduTransform", typeof(EspduTransform), Order = 1)]
        [XmlElement("Shape", typeof(Shape), Order = 1)]
        [XmlElement("ScreenGroup", typeof(ScreenGroup), Order = 1)]
        [XmlElement("CADPart", typeof(CADPart), Order = 1)]
        [XmlElement("StaticGroup", typeof(StaticGroup), Order = 1)]
        [XmlElement("Switch", typeof(Switch), Order = 1)]
        [XmlElement("TransmitterPdu", typeof(TransmitterPdu), Order = 1)]
        [XmlElement("Viewport", typeof(Viewport), Order = 1)]
        [XmlElement("SignalPdu", typeof(SignalPdu), Order = 1)]
        public System.Collections.Generic.List<object> Items
        {
            get => _items;
            set => _items = value;
        }

        [System.ComponentModel.DefaultValue("children")]
        [XmlAttribute(DataType = "NMTOKEN")]
        public string containerField
        {
            get => _containerField;
            set => _containerField = value;
        }
    }
}
