namespace BTLxXml_11 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.design2machine.com")]
    public class SimpleScarfType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _length;
        
        private double _depthRefSide;
        
        private double _depthOppSide;
        
        private sbyte _numDrillHole;
        
        private double _drillHoleDiam1;
        
        private double _drillHoleDiam2;
        
        public SimpleScarfType() {
            this._startX = 0D;
            this._length = 200D;
            this._depthRefSide = 20D;
            this._depthOppSide = 20D;
            this._numDrillHole = ((sbyte)(0));
            this._drillHoleDiam1 = 20D;
            this._drillHoleDiam2 = 20D;
        }
        
        [System.Xml.Serialization.XmlElement(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(200D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthRefSide {
            get {
                return this._depthRefSide;
            }
            set {
                this._depthRefSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthOppSide {
            get {
                return this._depthOppSide;
            }
            set {
                this._depthOppSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(typeof(sbyte), "0")]
        public sbyte NumDrillHole {
            get {
                return this._numDrillHole;
            }
            set {
                this._numDrillHole = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DrillHoleDiam1 {
            get {
                return this._drillHoleDiam1;
            }
            set {
                this._drillHoleDiam1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DrillHoleDiam2 {
            get {
                return this._drillHoleDiam2;
            }
            set {
                this._drillHoleDiam2 = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.design2machine.com")]
    public class TextType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _angle;
        
        private AlignmentVerticalType _alignmentVertical;
        
        private AlignmentHorizontalType _alignmentHorizontal;
        
        private AlignmentHorizontalType _alignmentMultiline;
        
        private BooleanType _stackedMarking;
        
        private BooleanType _textHeightAuto;
        
        private double _textHeight;
        
        private System.Collections.Generic.List<string> _text;
        
        public TextType() {
            this._text = new System.Collections.Generic.List<string>();
            this._startX = 0D;
            this._startY = 0D;
            this._angle = 0D;
            this._alignmentVertical = AlignmentVerticalType.bottom;
            this._alignmentHorizontal = AlignmentHorizontalType.left;
            this._alignmentMultiline = AlignmentHorizontalType.left;
            this._stackedMarking = BooleanType.no;
            this._textHeightAuto = BooleanType.yes;
            this._textHeight = 20D;
        }
        
        [System.Xml.Serialization.XmlElement(Order=0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(AlignmentVerticalType.bottom)]
        public AlignmentVerticalType AlignmentVertical {
            get {
                return this._alignmentVertical;
            }
            set {
                this._alignmentVertical = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(AlignmentHorizontalType.left)]
        public AlignmentHorizontalType AlignmentHorizontal {
            get {
                return this._alignmentHorizontal;
            }
            set {
                this._alignmentHorizontal = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(AlignmentHorizontalType.left)]
        public AlignmentHorizontalType AlignmentMultiline {
            get {
                return this._alignmentMultiline;
            }
            set {
                this._alignmentMultiline = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StackedMarking {
            get {
                return this._stackedMarking;
            }
            set {
                this._stackedMarking = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType TextHeightAuto {
            get {
                return this._textHeightAuto;
            }
            set {
                this._textHeightAuto = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double TextHeight {
            get {
                return this._textHeight;
            }
            set {
                this._textHeight = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("Text", Order=9)]
        public System.Collections.Generic.List<string> Text {
            get {
                return this._text;
            }
            set {
                this._text = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.design2machine.com")]
    public class MarkingType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _angle;
        
        private BooleanType _lengthLimited;
        
        private double _length;
        
        private double _width;
        
        private double _interiorAngle;
        
        private MarkingStyleType _style;
        
        public MarkingType() {
            this._startX = 0D;
            this._startY = 0D;
            this._angle = 0D;
            this._lengthLimited = BooleanType.no;
            this._length = 20D;
            this._width = 100D;
            this._interiorAngle = 90D;
            this._style = MarkingStyleType.single;
        }
        
        [System.Xml.Serialization.XmlElement(Order=0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType LengthLimited {
            get {
                return this._lengthLimited;
            }
            set {
                this._lengthLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double InteriorAngle {
            get {
                return this._interiorAngle;
            }
            set {
                this._interiorAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(MarkingStyleType.single)]
        public MarkingStyleType Style {
            get {
                return this._style;
            }
            set {
                this._style = value;
            }
        }
    }
    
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
        
        [System.Xml.Serialization.XmlElement(Order=0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Slope {
            get {
                return this._slope;
            }
            set {
                this._slope = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedTop {
            get {
                return this._lengthLimitedTop;
            }
            set {
                this._lengthLimitedTop = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedBottom {
            get {
                return this._lengthLimitedBottom;
            }
            set {
                this._lengthLimitedBottom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(80D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
        public TenonShapeType Shape {
            get {
                return this._shape;
            }
            set {
                this._shape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=12)]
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
    public class DovetailMortiseType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination;
        
        private double _slope;
        
        private LimitationTopType _limitationTop;
        
        private BooleanType _lengthLimitedBottom;
        
        private double _length;
        
        private double _width;
        
        private double _depth;
        
        private double _coneAngle;
        
        private BooleanType _useFlankAngle;
        
        private double _flankAngle;
        
        private TenonShapeType _shape;
        
        private double _shapeRadius;
        
        public DovetailMortiseType() {
            this._startX = 0D;
            this._startY = 50D;
            this._startDepth = 0D;
            this._angle = 0D;
            this._inclination = 90D;
            this._slope = 90D;
            this._limitationTop = LimitationTopType.limited;
            this._lengthLimitedBottom = BooleanType.yes;
            this._length = 80D;
            this._width = 40D;
            this._depth = 28D;
            this._useFlankAngle = BooleanType.no;
            this._flankAngle = 15D;
            this._shape = TenonShapeType.automatic;
            this._shapeRadius = 20D;
        }
        
        [System.Xml.Serialization.XmlElement(Order=0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Slope {
            get {
                return this._slope;
            }
            set {
                this._slope = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(LimitationTopType.limited)]
        public LimitationTopType LimitationTop {
            get {
                return this._limitationTop;
            }
            set {
                this._limitationTop = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedBottom {
            get {
                return this._lengthLimitedBottom;
            }
            set {
                this._lengthLimitedBottom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(80D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(28D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=11)]
        public double ConeAngle {
            get {
                return this._coneAngle;
            }
            set {
                this._coneAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConeAngleSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElement(Order=12)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType UseFlankAngle {
            get {
                return this._useFlankAngle;
            }
            set {
                this._useFlankAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=13)]
        [System.ComponentModel.DefaultValueAttribute(15D)]
        public double FlankAngle {
            get {
                return this._flankAngle;
            }
            set {
                this._flankAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=14)]
        [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
        public TenonShapeType Shape {
            get {
                return this._shape;
            }
            set {
                this._shape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=15)]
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
        
        [System.Xml.Serialization.XmlElement("DovetailMortise", typeof(DovetailMortiseType), Order=0)]
        [System.Xml.Serialization.XmlElement("Mortise", typeof(MortiseType), Order=0)]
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
        
        [System.Xml.Serialization.XmlElement(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Rotation {
            get {
                return this._rotation;
            }
            set {
                this._rotation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedTop {
            get {
                return this._lengthLimitedTop;
            }
            set {
                this._lengthLimitedTop = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedBottom {
            get {
                return this._lengthLimitedBottom;
            }
            set {
                this._lengthLimitedBottom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(80D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(28D)]
        public double Height {
            get {
                return this._height;
            }
            set {
                this._height = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=12)]
        public double ConeAngle {
            get {
                return this._coneAngle;
            }
            set {
                this._coneAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=13)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType UseFlankAngle {
            get {
                return this._useFlankAngle;
            }
            set {
                this._useFlankAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=14)]
        [System.ComponentModel.DefaultValueAttribute(15D)]
        public double FlankAngle {
            get {
                return this._flankAngle;
            }
            set {
                this._flankAngle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=15)]
        [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
        public TenonShapeType Shape {
            get {
                return this._shape;
            }
            set {
                this._shape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=16)]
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
        
        [System.Xml.Serialization.XmlElement(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Rotation {
            get {
                return this._rotation;
            }
            set {
                this._rotation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedTop {
            get {
                return this._lengthLimitedTop;
            }
            set {
                this._lengthLimitedTop = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LengthLimitedBottom {
            get {
                return this._lengthLimitedBottom;
            }
            set {
                this._lengthLimitedBottom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(80D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double Height {
            get {
                return this._height;
            }
            set {
                this._height = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=12)]
        [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
        public TenonShapeType Shape {
            get {
                return this._shape;
            }
            set {
                this._shape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=13)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double ShapeRadius {
            get {
                return this._shapeRadius;
            }
            set {
                this._shapeRadius = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(Order=14)]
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
        
        [System.Xml.Serialization.XmlElement("DovetailTenon", typeof(DovetailTenonType), Order=0)]
        [System.Xml.Serialization.XmlElement("Tenon", typeof(TenonType), Order=0)]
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
