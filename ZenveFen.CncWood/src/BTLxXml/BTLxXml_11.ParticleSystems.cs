namespace BTLxXml {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DParticlePhysicsModelNode : X3DNode {
        
        private bool enabledField;
        
        public X3DParticlePhysicsModelNode() {
            this.enabledField = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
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
    public partial class BoundedPhysicsModel : X3DParticlePhysicsModelNode {
        
        private object itemField;
        
        private string containerFieldField;
        
        public BoundedPhysicsModel() {
            this.containerFieldField = "physics";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Arc2D", typeof(Arc2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ArcClose2D", typeof(ArcClose2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Box", typeof(Box), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Circle2D", typeof(Circle2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cone", typeof(Cone), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cylinder", typeof(Cylinder), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Disk2D", typeof(Disk2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Extrusion", typeof(Extrusion), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoElevationGrid", typeof(GeoElevationGrid), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ElevationGrid", typeof(ElevationGrid), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedFaceSet", typeof(IndexedFaceSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedLineSet", typeof(IndexedLineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedQuadSet", typeof(IndexedQuadSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleFanSet", typeof(IndexedTriangleFanSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleSet", typeof(IndexedTriangleSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleStripSet", typeof(IndexedTriangleStripSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LineSet", typeof(LineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsCurve", typeof(NurbsCurve), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsPatchSurface", typeof(NurbsPatchSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSwungSurface", typeof(NurbsSwungSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSweptSurface", typeof(NurbsSweptSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTrimmedSurface", typeof(NurbsTrimmedSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Polyline2D", typeof(Polyline2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Polypoint2D", typeof(Polypoint2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PointSet", typeof(PointSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("QuadSet", typeof(QuadSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Rectangle2D", typeof(Rectangle2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(Sphere), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Text", typeof(Text), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleFanSet", typeof(TriangleFanSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleSet", typeof(TriangleSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleSet2D", typeof(TriangleSet2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleStripSet", typeof(TriangleStripSet), Order=0)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("physics")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DParticleEmitterNode : X3DNode {
        
        private float speedField;
        
        private float variationField;
        
        private float massField;
        
        private float surfaceAreaField;
        
        public X3DParticleEmitterNode() {
            this.speedField = 0F;
            this.variationField = 0.25F;
            this.massField = 0F;
            this.surfaceAreaField = 0F;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float speed {
            get {
                return this.speedField;
            }
            set {
                this.speedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.25")]
        public float variation {
            get {
                return this.variationField;
            }
            set {
                this.variationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float mass {
            get {
                return this.massField;
            }
            set {
                this.massField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float surfaceArea {
            get {
                return this.surfaceAreaField;
            }
            set {
                this.surfaceAreaField = value;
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
    public partial class ConeEmitter : X3DParticleEmitterNode {
        
        private float angleField;
        
        private string directionField;
        
        private string positionField;
        
        private string containerFieldField;
        
        public ConeEmitter() {
            this.angleField = 0.7854F;
            this.directionField = "0 1 0";
            this.positionField = "0 0 0";
            this.containerFieldField = "emitter";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.7854")]
        public float angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0")]
        public string direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("emitter")]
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
    public partial class ExplosionEmitter : X3DParticleEmitterNode {
        
        private string positionField;
        
        private string containerFieldField;
        
        public ExplosionEmitter() {
            this.positionField = "0 0 0";
            this.containerFieldField = "emitter";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("emitter")]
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
    public partial class ForcePhysicsModel : X3DParticlePhysicsModelNode {
        
        private string forceField;
        
        private string containerFieldField;
        
        public ForcePhysicsModel() {
            this.forceField = "0 -9.8 0";
            this.containerFieldField = "physics";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 -9.8 0")]
        public string force {
            get {
                return this.forceField;
            }
            set {
                this.forceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("physics")]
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
    public partial class WindPhysicsModel : X3DParticlePhysicsModelNode {
        
        private string directionField;
        
        private float gustinessField;
        
        private float speedField;
        
        private float turbulenceField;
        
        private string containerFieldField;
        
        public WindPhysicsModel() {
            this.directionField = "1 0 0";
            this.gustinessField = 0.1F;
            this.speedField = 0.1F;
            this.turbulenceField = 0F;
            this.containerFieldField = "physics";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 0 0")]
        public string direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.1")]
        public float gustiness {
            get {
                return this.gustinessField;
            }
            set {
                this.gustinessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.1")]
        public float speed {
            get {
                return this.speedField;
            }
            set {
                this.speedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float turbulence {
            get {
                return this.turbulenceField;
            }
            set {
                this.turbulenceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("physics")]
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
    public partial class PointEmitter : X3DParticleEmitterNode {
        
        private string directionField;
        
        private string positionField;
        
        private string containerFieldField;
        
        public PointEmitter() {
            this.directionField = "0 1 0";
            this.positionField = "0 0 0";
            this.containerFieldField = "emitter";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0")]
        public string direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("emitter")]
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
    public partial class PolylineEmitter : X3DParticleEmitterNode {
        
        private object itemField;
        
        private string coordIndexField;
        
        private string directionField;
        
        private string containerFieldField;
        
        public PolylineEmitter() {
            this.coordIndexField = "-1";
            this.directionField = "0 1 0";
            this.containerFieldField = "emitter";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string coordIndex {
            get {
                return this.coordIndexField;
            }
            set {
                this.coordIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0")]
        public string direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("emitter")]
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
    public partial class SurfaceEmitter : X3DParticleEmitterNode {
        
        private object itemField;
        
        private string coordIndexField;
        
        private string containerFieldField;
        
        public SurfaceEmitter() {
            this.coordIndexField = "-1";
            this.containerFieldField = "emitter";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Arc2D", typeof(Arc2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ArcClose2D", typeof(ArcClose2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Box", typeof(Box), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Circle2D", typeof(Circle2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cone", typeof(Cone), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Cylinder", typeof(Cylinder), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Disk2D", typeof(Disk2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Extrusion", typeof(Extrusion), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoElevationGrid", typeof(GeoElevationGrid), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ElevationGrid", typeof(ElevationGrid), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedFaceSet", typeof(IndexedFaceSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedLineSet", typeof(IndexedLineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedQuadSet", typeof(IndexedQuadSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleFanSet", typeof(IndexedTriangleFanSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleSet", typeof(IndexedTriangleSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("IndexedTriangleStripSet", typeof(IndexedTriangleStripSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LineSet", typeof(LineSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsCurve", typeof(NurbsCurve), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsPatchSurface", typeof(NurbsPatchSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSwungSurface", typeof(NurbsSwungSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSweptSurface", typeof(NurbsSweptSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTrimmedSurface", typeof(NurbsTrimmedSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Polyline2D", typeof(Polyline2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Polypoint2D", typeof(Polypoint2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PointSet", typeof(PointSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("QuadSet", typeof(QuadSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Rectangle2D", typeof(Rectangle2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(Sphere), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Text", typeof(Text), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleFanSet", typeof(TriangleFanSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleSet", typeof(TriangleSet), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleSet2D", typeof(TriangleSet2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleStripSet", typeof(TriangleStripSet), Order=0)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string coordIndex {
            get {
                return this.coordIndexField;
            }
            set {
                this.coordIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("emitter")]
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
    public partial class VolumeEmitter : X3DParticleEmitterNode {
        
        private object itemField;
        
        private string coordIndexField;
        
        private string directionField;
        
        private bool internalField;
        
        private string containerFieldField;
        
        public VolumeEmitter() {
            this.coordIndexField = "-1";
            this.directionField = "0 1 0";
            this.internalField = true;
            this.containerFieldField = "emitter";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1")]
        public string coordIndex {
            get {
                return this.coordIndexField;
            }
            set {
                this.coordIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 1 0")]
        public string direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool @internal {
            get {
                return this.internalField;
            }
            set {
                this.internalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("emitter")]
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
    public partial class ParticleSystem : X3DShapeNode {
        
        private X3DColorNode itemField;
        
        private X3DParticleEmitterNode item1Field;
        
        private System.Collections.Generic.List<object> itemsField;
        
        private TextureCoordinate textureCoordinateField;
        
        private bool createParticlesField;
        
        private bool enabledField;
        
        private float lifetimeVariationField;
        
        private string maxParticlesField;
        
        private float particleLifetimeField;
        
        private string particleSizeField;
        
        private string colorKeyField;
        
        private particleSystemGeometryTypeValues geometryTypeField;
        
        private string texCoordKeyField;
        
        private string containerFieldField;
        
        public ParticleSystem() {
            this.textureCoordinateField = new TextureCoordinate();
            this.itemsField = new System.Collections.Generic.List<object>();
            this.createParticlesField = true;
            this.enabledField = true;
            this.lifetimeVariationField = 0.25F;
            this.maxParticlesField = "200";
            this.particleLifetimeField = 5F;
            this.particleSizeField = "0.02 0.02";
            this.geometryTypeField = particleSystemGeometryTypeValues.QUAD;
            this.containerFieldField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Color", typeof(Color), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ColorRGBA", typeof(ColorRGBA), Order=0)]
        public X3DColorNode Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ConeEmitter", typeof(ConeEmitter), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ExplosionEmitter", typeof(ExplosionEmitter), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("PointEmitter", typeof(PointEmitter), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("PolylineEmitter", typeof(PolylineEmitter), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SurfaceEmitter", typeof(SurfaceEmitter), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("VolumeEmitter", typeof(VolumeEmitter), Order=1)]
        public X3DParticleEmitterNode Item1 {
            get {
                return this.item1Field;
            }
            set {
                this.item1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BoundedPhysicsModel", typeof(BoundedPhysicsModel), Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("ForcePhysicsModel", typeof(ForcePhysicsModel), Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("WindPhysicsModel", typeof(WindPhysicsModel), Order=2)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public TextureCoordinate TextureCoordinate {
            get {
                return this.textureCoordinateField;
            }
            set {
                this.textureCoordinateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool createParticles {
            get {
                return this.createParticlesField;
            }
            set {
                this.createParticlesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.25")]
        public float lifetimeVariation {
            get {
                return this.lifetimeVariationField;
            }
            set {
                this.lifetimeVariationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("200")]
        public string maxParticles {
            get {
                return this.maxParticlesField;
            }
            set {
                this.maxParticlesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "5")]
        public float particleLifetime {
            get {
                return this.particleLifetimeField;
            }
            set {
                this.particleLifetimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0.02 0.02")]
        public string particleSize {
            get {
                return this.particleSizeField;
            }
            set {
                this.particleSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string colorKey {
            get {
                return this.colorKeyField;
            }
            set {
                this.colorKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(particleSystemGeometryTypeValues.QUAD)]
        public particleSystemGeometryTypeValues geometryType {
            get {
                return this.geometryTypeField;
            }
            set {
                this.geometryTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string texCoordKey {
            get {
                return this.texCoordKeyField;
            }
            set {
                this.texCoordKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract partial class X3DComposableVolumeRenderStyleNode : X3DVolumeRenderStyleNode {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public partial class BoundaryEnhancementVolumeStyle : X3DComposableVolumeRenderStyleNode {
        
        private float boundaryOpacityField;
        
        private float opacityFactorField;
        
        private float retainedOpacityField;
        
        private string containerFieldField;
        
        public BoundaryEnhancementVolumeStyle() {
            this.boundaryOpacityField = 0.9F;
            this.opacityFactorField = 2F;
            this.retainedOpacityField = 0.2F;
            this.containerFieldField = "renderStyle";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.9")]
        public float boundaryOpacity {
            get {
                return this.boundaryOpacityField;
            }
            set {
                this.boundaryOpacityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "2")]
        public float opacityFactor {
            get {
                return this.opacityFactorField;
            }
            set {
                this.opacityFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.2")]
        public float retainedOpacity {
            get {
                return this.retainedOpacityField;
            }
            set {
                this.retainedOpacityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("renderStyle")]
        public string containerField {
            get {
                return this.containerFieldField;
            }
            set {
                this.containerFieldField = value;
            }
        }
    }
}
