namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VariantType : ProcessingType {
        private OrientationType _orientation;
        
        private BooleanType _cutOff;
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private System.Collections.Generic.List<VariantParameterType> _variantParameter;
        
        public VariantType() {
            this._variantParameter = new System.Collections.Generic.List<VariantParameterType>();
            this._cutOff = BooleanType.no;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType CutOff {
            get {
                return this._cutOff;
            }
            set {
                this._cutOff = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VariantParameter", Order=5)]
        public System.Collections.Generic.List<VariantParameterType> VariantParameter {
            get {
                return this._variantParameter;
            }
            set {
                this._variantParameter = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VariantParameterType {
        
        private object _item;
        
        private string _name;
        
        [System.Xml.Serialization.XmlElementAttribute("StringValue", typeof(string), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Value", typeof(double), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LockoutAreaType : ProcessingType {
        private SimpleContourType _contour;
        
        private BooleanType _forMilling;
        
        private BooleanType _forSawing;
        
        private BooleanType _forNailing;
        
        private BooleanType _forGlueing;
        
        private BooleanType _forPlaning;
        
        private BooleanType _forPlastering;
        
        public LockoutAreaType() {
            this._contour = new SimpleContourType();
            this._forMilling = BooleanType.yes;
            this._forSawing = BooleanType.yes;
            this._forNailing = BooleanType.yes;
            this._forGlueing = BooleanType.yes;
            this._forPlaning = BooleanType.yes;
            this._forPlastering = BooleanType.yes;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SimpleContourType Contour {
            get {
                return this._contour;
            }
            set {
                this._contour = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForMilling {
            get {
                return this._forMilling;
            }
            set {
                this._forMilling = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForSawing {
            get {
                return this._forSawing;
            }
            set {
                this._forSawing = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForNailing {
            get {
                return this._forNailing;
            }
            set {
                this._forNailing = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForGlueing {
            get {
                return this._forGlueing;
            }
            set {
                this._forGlueing = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForPlaning {
            get {
                return this._forPlaning;
            }
            set {
                this._forPlaning = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForPlastering {
            get {
                return this._forPlastering;
            }
            set {
                this._forPlastering = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PlasterAreaType : ProcessingType {
        private PlasterAreaTypeContour _contour;
        
        private uint _toolID;
        
        public PlasterAreaType() {
            this._contour = new PlasterAreaTypeContour();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public PlasterAreaTypeContour Contour {
            get {
                return this._contour;
            }
            set {
                this._contour = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return this._toolID;
            }
            set {
                this._toolID = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PlasterAreaTypeContour : SimpleContourType {
        
        private double _thickness;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Thickness {
            get {
                return this._thickness;
            }
            set {
                this._thickness = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PlaningAreaType : ProcessingType {
        private PlaningAreaTypeContour _contour;
        
        private uint _toolID;
        
        public PlaningAreaType() {
            this._contour = new PlaningAreaTypeContour();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public PlaningAreaTypeContour Contour {
            get {
                return this._contour;
            }
            set {
                this._contour = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return this._toolID;
            }
            set {
                this._toolID = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PlaningAreaTypeContour : SimpleContourType {
        
        private double _depth;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GlueAreaType : ProcessingType {
        private SimpleContourType _contour;
        
        private uint _toolID;
        
        public GlueAreaType() {
            this._contour = new SimpleContourType();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SimpleContourType Contour {
            get {
                return this._contour;
            }
            set {
                this._contour = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return this._toolID;
            }
            set {
                this._toolID = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PenContourType : ProcessingType {
        private SimpleContourType _contour;
        
        private uint _toolID;
        
        public PenContourType() {
            this._contour = new SimpleContourType();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SimpleContourType Contour {
            get {
                return this._contour;
            }
            set {
                this._contour = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return this._toolID;
            }
            set {
                this._toolID = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class NailContourType : ProcessingType {
        
        private SimpleContourType _contour;
        
        private uint _toolID;
        
        public NailContourType() {
            this._contour = new SimpleContourType();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SimpleContourType Contour {
            get {
                return this._contour;
            }
            set {
                this._contour = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return this._toolID;
            }
            set {
                this._toolID = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MillContourType : ProcessingType {
        private object _item;
        
        private uint _toolID;
        
        private BooleanType _counterSink;
        
        private ToolPositionType _toolPosition;
        
        public MillContourType() {
            this._counterSink = BooleanType.no;
        }

        [System.Xml.Serialization.XmlElementAttribute("Contour", typeof(MillContourTypeContour), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DualContour", typeof(DualContourType), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return this._toolID;
            }
            set {
                this._toolID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType CounterSink {
            get {
                return this._counterSink;
            }
            set {
                this._counterSink = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ToolPositionType ToolPosition {
            get {
                return this._toolPosition;
            }
            set {
                this._toolPosition = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MillContourTypeContour : SimpleContourType {
        
        private BooleanType _depthBounded;
        
        private double _depth;
        
        private double _inclination;
        
        public MillContourTypeContour() {
            this._depthBounded = BooleanType.no;
            this._depth = 0D;
            this._inclination = 0D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType DepthBounded {
            get {
                return this._depthBounded;
            }
            set {
                this._depthBounded = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SawContourType : ProcessingType {
        
        private object _item;
        
        private uint _toolID;
        
        private ToolPositionType _toolPosition;
        
        [System.Xml.Serialization.XmlElementAttribute("Contour", typeof(SawContourTypeContour), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DualContour", typeof(DualContourType), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return this._toolID;
            }
            set {
                this._toolID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ToolPositionType ToolPosition {
            get {
                return this._toolPosition;
            }
            set {
                this._toolPosition = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SawContourTypeContour : SimpleContourType {
        
        private BooleanType _depthBounded;
        
        private double _depth;
        
        private double _inclination;
        
        public SawContourTypeContour() {
            this._depthBounded = BooleanType.no;
            this._depth = 0D;
            this._inclination = 0D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType DepthBounded {
            get {
                return this._depthBounded;
            }
            set {
                this._depthBounded = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FreeContourType : ProcessingType {
        private object _item;
        
        private uint _toolID;
        
        private BooleanType _counterSink;
        
        private ToolPositionType _toolPosition;
        
        public FreeContourType() {
            this._counterSink = BooleanType.no;
        }

        [System.Xml.Serialization.XmlElementAttribute("Contour", typeof(FreeContourTypeContour), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DualContour", typeof(DualContourType), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return this._toolID;
            }
            set {
                this._toolID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType CounterSink {
            get {
                return this._counterSink;
            }
            set {
                this._counterSink = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ToolPositionType ToolPosition {
            get {
                return this._toolPosition;
            }
            set {
                this._toolPosition = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FreeContourTypeContour : SimpleContourType {
        
        private BooleanType _depthBounded;
        
        private double _depth;
        
        private double _inclination;
        
        public FreeContourTypeContour() {
            this._depthBounded = BooleanType.no;
            this._depth = 0D;
            this._inclination = 0D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType DepthBounded {
            get {
                return this._depthBounded;
            }
            set {
                this._depthBounded = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DovetailType : ProcessingType {
        private OrientationType _orientation;
        
        private BooleanType _cutOff;
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _slope;
        
        private double _length;
        
        private double _rebateLength;
        
        private double _heightRefSide;
        
        private double _heightOppSide;
        
        private EdgePositionType _lapPosition;
        
        private LapExitType _lapExit;
        
        private DovetailShapeType _shape;
        
        private ProcessSideType _processSide;
        
        public DovetailType() {
            this._cutOff = BooleanType.no;
            this._startX = 0D;
            this._startY = 30D;
            this._startDepth = 50D;
            this._length = 150D;
            this._rebateLength = 10D;
            this._heightRefSide = 60D;
            this._heightOppSide = 30D;
            this._lapPosition = EdgePositionType.refedge;
            this._lapExit = LapExitType.mitre;
            this._shape = DovetailShapeType.european;
            this._processSide = ProcessSideType.both;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType CutOff {
            get {
                return this._cutOff;
            }
            set {
                this._cutOff = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(30D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public double Slope {
            get {
                return this._slope;
            }
            set {
                this._slope = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(150D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double RebateLength {
            get {
                return this._rebateLength;
            }
            set {
                this._rebateLength = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double HeightRefSide {
            get {
                return this._heightRefSide;
            }
            set {
                this._heightRefSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(30D)]
        public double HeightOppSide {
            get {
                return this._heightOppSide;
            }
            set {
                this._heightOppSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(EdgePositionType.refedge)]
        public EdgePositionType LapPosition {
            get {
                return this._lapPosition;
            }
            set {
                this._lapPosition = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(LapExitType.mitre)]
        public LapExitType LapExit {
            get {
                return this._lapExit;
            }
            set {
                this._lapExit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        [System.ComponentModel.DefaultValueAttribute(DovetailShapeType.european)]
        public DovetailShapeType Shape {
            get {
                return this._shape;
            }
            set {
                this._shape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        [System.ComponentModel.DefaultValueAttribute(ProcessSideType.both)]
        public ProcessSideType ProcessSide {
            get {
                return this._processSide;
            }
            set {
                this._processSide = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TyroleanDovetailType : ProcessingType {
        private OrientationType _orientation;
        
        private BooleanType _cutOff;
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _slope;
        
        private double _length;
        
        private double _rebateLength;
        
        private double _height;
        
        private EdgePositionType _lapPosition;
        
        private LapExitType _lapExit;
        
        private TyroleanDovetailShapeType _shape;
        
        private ProcessSideType _processSide;
        
        private object _item;
        
        public TyroleanDovetailType() {
            this._cutOff = BooleanType.no;
            this._startX = 0D;
            this._startY = 30D;
            this._startDepth = 50D;
            this._length = 150D;
            this._rebateLength = 10D;
            this._height = 60D;
            this._lapPosition = EdgePositionType.refedge;
            this._lapExit = LapExitType.mitre;
            this._shape = TyroleanDovetailShapeType.angular;
            this._processSide = ProcessSideType.both;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType CutOff {
            get {
                return this._cutOff;
            }
            set {
                this._cutOff = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(30D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public double Slope {
            get {
                return this._slope;
            }
            set {
                this._slope = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(150D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double RebateLength {
            get {
                return this._rebateLength;
            }
            set {
                this._rebateLength = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double Height {
            get {
                return this._height;
            }
            set {
                this._height = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(EdgePositionType.refedge)]
        public EdgePositionType LapPosition {
            get {
                return this._lapPosition;
            }
            set {
                this._lapPosition = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(LapExitType.mitre)]
        public LapExitType LapExit {
            get {
                return this._lapExit;
            }
            set {
                this._lapExit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        [System.ComponentModel.DefaultValueAttribute(TyroleanDovetailShapeType.angular)]
        public TyroleanDovetailShapeType Shape {
            get {
                return this._shape;
            }
            set {
                this._shape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        [System.ComponentModel.DefaultValueAttribute(ProcessSideType.both)]
        public ProcessSideType ProcessSide {
            get {
                return this._processSide;
            }
            set {
                this._processSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Frosch", typeof(TyroleanDovetailTypeFrosch), Order=14)]
        [System.Xml.Serialization.XmlElementAttribute("Klingschrot", typeof(TyroleanDovetailTypeKlingschrot), Order=14)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TyroleanDovetailTypeFrosch {
        private double _width;
        
        private double _depth;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TyroleanDovetailTypeKlingschrot {
        private double _radius;
        
        private double _arcLength;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public double Radius {
            get {
                return this._radius;
            }
            set {
                this._radius = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public double ArcLength {
            get {
                return this._arcLength;
            }
            set {
                this._arcLength = value;
            }
        }
    }
}
