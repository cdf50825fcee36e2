namespace BTLxXml {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlInclude(typeof(HouseMortiseType))]
    public class MortiseType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination;
        
        private double _slope;
        
        private BooleanType _lengthLimitedTop;
        
        private BooleanType _lengthLimitedBottom;
        
        private double _length;
        
        private double _width;
        
        private double _depth;
        
        private TenonShapeType _shape;
        
        private double _shapeRadius;
        
        public MortiseType() {
            this._startX = 0D;
            this._startY = 50D;
            this._startDepth = 0D;
            this._angle = 0D;
            this._inclination = 90D;
            this._slope = 90D;
            this._lengthLimitedTop = BooleanType.yes;
            this._lengthLimitedBottom = BooleanType.yes;
            this._length = 80D;
            this._width = 40D;
            this._depth = 40D;
            this._shape = TenonShapeType.automatic;
            this._shapeRadius = 20D;
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Slope {
            get {
                return this._slope;
            }
            set {
                this._slope = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedTop {
            get {
                return this._lengthLimitedTop;
            }
            set {
                this._lengthLimitedTop = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedBottom {
            get {
                return this._lengthLimitedBottom;
            }
            set {
                this._lengthLimitedBottom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(80D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
        public TenonShapeType Shape {
            get {
                return this._shape;
            }
            set {
                this._shape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double ShapeRadius {
            get {
                return this._shapeRadius;
            }
            set {
                this._shapeRadius = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.design2machine.com")]
    public class HouseMortiseType : MortiseType {
        
        private ProcessingType _item;
        
        [System.Xml.Serialization.XmlElement("DovetailMortise", typeof(DovetailMortiseType))]
        [System.Xml.Serialization.XmlElement("Mortise", typeof(MortiseType))]
        public ProcessingType Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.design2machine.com")]
    public class DovetailTenonType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination;
        
        private double _rotation;
        
        private BooleanType _lengthLimitedTop;
        
        private BooleanType _lengthLimitedBottom;
        
        private double _length;
        
        private double _width;
        
        private double _height;
        
        private double _coneAngle;
        
        private BooleanType _useFlankAngle;
        
        private double _flankAngle;
        
        private TenonShapeType _shape;
        
        private double _shapeRadius;
        
        public DovetailTenonType() {
            this._startX = 0D;
            this._startY = 50D;
            this._startDepth = 50D;
            this._angle = 90D;
            this._inclination = 90D;
            this._rotation = 90D;
            this._lengthLimitedTop = BooleanType.yes;
            this._lengthLimitedBottom = BooleanType.yes;
            this._length = 80D;
            this._width = 40D;
            this._height = 28D;
            this._useFlankAngle = BooleanType.no;
            this._flankAngle = 15D;
            this._shape = TenonShapeType.automatic;
            this._shapeRadius = 20D;
        }
        
        [System.Xml.Serialization.XmlElement()]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Rotation {
            get {
                return this._rotation;
            }
            set {
                this._rotation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedTop {
            get {
                return this._lengthLimitedTop;
            }
            set {
                this._lengthLimitedTop = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedBottom {
            get {
                return this._lengthLimitedBottom;
            }
            set {
                this._lengthLimitedBottom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(80D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(28D)]
        public double Height {
            get {
                return this._height;
            }
            set {
                this._height = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        public double ConeAngle {
            get {
                return this._coneAngle;
            }
            set {
                this._coneAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConeAngleSpecified { get; set; }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType UseFlankAngle {
            get {
                return this._useFlankAngle;
            }
            set {
                this._useFlankAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(15D)]
        public double FlankAngle {
            get {
                return this._flankAngle;
            }
            set {
                this._flankAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
        public TenonShapeType Shape {
            get {
                return this._shape;
            }
            set {
                this._shape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double ShapeRadius {
            get {
                return this._shapeRadius;
            }
            set {
                this._shapeRadius = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlInclude(typeof(HouseType))]
    public class TenonType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination;
        
        private double _rotation;
        
        private BooleanType _lengthLimitedTop;
        
        private BooleanType _lengthLimitedBottom;
        
        private double _length;
        
        private double _width;
        
        private double _height;
        
        private TenonShapeType _shape;
        
        private double _shapeRadius;
        
        private BooleanType _chamfer;
        
        public TenonType() {
            this._startX = 0D;
            this._startY = 50D;
            this._startDepth = 50D;
            this._angle = 90D;
            this._inclination = 90D;
            this._rotation = 90D;
            this._lengthLimitedTop = BooleanType.yes;
            this._lengthLimitedBottom = BooleanType.yes;
            this._length = 80D;
            this._width = 40D;
            this._height = 40D;
            this._shape = TenonShapeType.automatic;
            this._shapeRadius = 20D;
            this._chamfer = BooleanType.no;
        }
        
        [System.Xml.Serialization.XmlElement()]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Rotation {
            get {
                return this._rotation;
            }
            set {
                this._rotation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedTop {
            get {
                return this._lengthLimitedTop;
            }
            set {
                this._lengthLimitedTop = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedBottom {
            get {
                return this._lengthLimitedBottom;
            }
            set {
                this._lengthLimitedBottom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(80D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Height {
            get {
                return this._height;
            }
            set {
                this._height = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
        public TenonShapeType Shape {
            get {
                return this._shape;
            }
            set {
                this._shape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double ShapeRadius {
            get {
                return this._shapeRadius;
            }
            set {
                this._shapeRadius = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Chamfer {
            get {
                return this._chamfer;
            }
            set {
                this._chamfer = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.design2machine.com")]
    public class HouseType : TenonType {
        
        private ProcessingType _item;
        
        [System.Xml.Serialization.XmlElement("DovetailTenon", typeof(DovetailTenonType))]
        [System.Xml.Serialization.XmlElement("Tenon", typeof(TenonType))]
        public ProcessingType Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
    }
}
