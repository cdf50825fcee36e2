namespace BTLxXml {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class VolumePickSensor : X3DPickSensorNode {
        
        private X3DGeometryNode _item;
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public VolumePickSensor() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Arc2D", typeof(Arc2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleStripSet", typeof(IndexedTriangleStripSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Polypoint2D", typeof(Polypoint2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedFaceSet", typeof(IndexedFaceSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Rectangle2D", typeof(Rectangle2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoElevationGrid", typeof(GeoElevationGrid), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LineSet", typeof(LineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleFanSet", typeof(TriangleFanSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PointSet", typeof(PointSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("QuadSet", typeof(QuadSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Polyline2D", typeof(Polyline2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleSet2D", typeof(TriangleSet2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSwungSurface", typeof(NurbsSwungSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(Sphere), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleStripSet", typeof(TriangleStripSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Circle2D", typeof(Circle2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsPatchSurface", typeof(NurbsPatchSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSweptSurface", typeof(NurbsSweptSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedQuadSet", typeof(IndexedQuadSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTrimmedSurface", typeof(NurbsTrimmedSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedLineSet", typeof(IndexedLineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Text", typeof(Text), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsCurve", typeof(NurbsCurve), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleSet", typeof(TriangleSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Box", typeof(Box), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cone", typeof(Cone), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Disk2D", typeof(Disk2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ElevationGrid", typeof(ElevationGrid), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ArcClose2D", typeof(ArcClose2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cylinder", typeof(Cylinder), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Extrusion", typeof(Extrusion), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleSet", typeof(IndexedTriangleSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleFanSet", typeof(IndexedTriangleFanSet), Order=0)]
        public X3DGeometryNode Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("StaticGroup", typeof(StaticGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Inline", typeof(Inline), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("HAnimJoint", typeof(HAnimJoint), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Switch", typeof(Switch), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LOD", typeof(LOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Transform", typeof(Transform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ScreenGroup", typeof(ScreenGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("LayoutGroup", typeof(LayoutGroup), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ReceiverPdu", typeof(ReceiverPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SignalPdu", typeof(SignalPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Shape", typeof(Shape), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Viewport", typeof(Viewport), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("TransmitterPdu", typeof(TransmitterPdu), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(Group), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Anchor", typeof(Anchor), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Collision", typeof(Collision), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Billboard", typeof(Billboard), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLOD", typeof(GeoLOD), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("EspduTransform", typeof(EspduTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADAssembly", typeof(CADAssembly), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoTransform", typeof(GeoTransform), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADPart", typeof(CADPart), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("CADLayer", typeof(CADLayer), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSet", typeof(NurbsSet), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("GeoLocation", typeof(GeoLocation), Order=1)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class ColorDamper : X3DDamperNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public ColorDamper() {
            this._initialDestination = "0.8 0.8 0.8";
            this._initialValue = "0.8 0.8 0.8";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.8 0.8 0.8")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.8 0.8 0.8")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract class X3DDamperNode : X3DFollowerNode {
        
        private double _tau;
        
        private float _tolerance;
        
        private string _order;
        
        public X3DDamperNode() {
            this._tau = 0.3D;
            this._tolerance = -1F;
            this._order = "3";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0.3D)]
        public double tau {
            get {
                return this._tau;
            }
            set {
                this._tau = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-1")]
        public float tolerance {
            get {
                return this._tolerance;
            }
            set {
                this._tolerance = value;
            }
        }
        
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DDamperNode))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DChaserNode))]
    public abstract class X3DFollowerNode : X3DChildNode {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract class X3DChaserNode : X3DFollowerNode {
        
        private double _duration;
        
        public X3DChaserNode() {
            this._duration = 1D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double duration {
            get {
                return this._duration;
            }
            set {
                this._duration = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class CoordinateDamper : X3DDamperNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public CoordinateDamper() {
            this._initialDestination = "0 0 0";
            this._initialValue = "0 0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class OrientationDamper : X3DDamperNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public OrientationDamper() {
            this._initialDestination = "0 1 0 0";
            this._initialValue = "0 1 0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0 0")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0 0")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class PositionDamper : X3DDamperNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public PositionDamper() {
            this._initialDestination = "0 0 0";
            this._initialValue = "0 0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class PositionDamper2D : X3DDamperNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public PositionDamper2D() {
            this._initialDestination = "0 0";
            this._initialValue = "0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class ScalarDamper : X3DDamperNode {
        
        private float _initialDestination;
        
        private float _initialValue;
        
        private string _containerField;
        
        public ScalarDamper() {
            this._initialDestination = 0F;
            this._initialValue = 0F;
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class TexCoordDamper2D : X3DDamperNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public TexCoordDamper2D() {
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class ColorChaser : X3DChaserNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public ColorChaser() {
            this._initialDestination = "0.8 0.8 0.8";
            this._initialValue = "0.8 0.8 0.8";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.8 0.8 0.8")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.8 0.8 0.8")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class CoordinateChaser : X3DChaserNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public CoordinateChaser() {
            this._initialDestination = "0 0 0";
            this._initialValue = "0 0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class OrientationChaser : X3DChaserNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public OrientationChaser() {
            this._initialDestination = "0 1 0 0";
            this._initialValue = "0 1 0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0 0")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0 0")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class PositionChaser : X3DChaserNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public PositionChaser() {
            this._initialDestination = "0 0 0";
            this._initialValue = "0 0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class PositionChaser2D : X3DChaserNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public PositionChaser2D() {
            this._initialDestination = "0 0";
            this._initialValue = "0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0")]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class ScalarChaser : X3DChaserNode {
        
        private float _initialDestination;
        
        private float _initialValue;
        
        private string _containerField;
        
        public ScalarChaser() {
            this._initialDestination = 0F;
            this._initialValue = 0F;
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class TexCoordChaser2D : X3DChaserNode {
        
        private string _initialDestination;
        
        private string _initialValue;
        
        private string _containerField;
        
        public TexCoordChaser2D() {
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string initialDestination {
            get {
                return this._initialDestination;
            }
            set {
                this._initialDestination = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string initialValue {
            get {
                return this._initialValue;
            }
            set {
                this._initialValue = value;
            }
        }
        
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
