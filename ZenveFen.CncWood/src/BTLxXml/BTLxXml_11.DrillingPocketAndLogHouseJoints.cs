namespace BTLxXml {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class DrillingType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _angle;
        
        private double _inclination;
        
        private BooleanType _depthLimited;
        
        private double _depth;
        
        private double _diameter;
        
        public DrillingType() {
            this._startX = 0D;
            this._startY = 0D;
            this._angle = 0D;
            this._inclination = 90D;
            this._depthLimited = BooleanType.no;
            this._depth = 50D;
            this._diameter = 20D;
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType DepthLimited {
            get {
                return this._depthLimited;
            }
            set {
                this._depthLimited = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double Diameter {
            get {
                return this._diameter;
            }
            set {
                this._diameter = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class PocketType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination;
        
        private double _slope;
        
        private double _length;
        
        private double _width;
        
        private double _internalAngle;
        
        private double _tiltRefSide;
        
        private double _tiltEndSide;
        
        private double _tiltOppSide;
        
        private double _tiltStartSide;
        
        private MachiningLimitType _machiningLimits;
        
        public PocketType() {
            this._machiningLimits = new MachiningLimitType();
            this._startX = 0D;
            this._startY = 0D;
            this._startDepth = 0D;
            this._angle = 0D;
            this._inclination = 0D;
            this._slope = 0D;
            this._length = 200D;
            this._width = 50D;
            this._internalAngle = 90D;
            this._tiltRefSide = 90D;
            this._tiltEndSide = 90D;
            this._tiltOppSide = 90D;
            this._tiltStartSide = 90D;
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Slope {
            get {
                return this._slope;
            }
            set {
                this._slope = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(200D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Width {
            get {
                return this._width;
            }
            set {
                this._width = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double InternalAngle {
            get {
                return this._internalAngle;
            }
            set {
                this._internalAngle = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double TiltRefSide {
            get {
                return this._tiltRefSide;
            }
            set {
                this._tiltRefSide = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double TiltEndSide {
            get {
                return this._tiltEndSide;
            }
            set {
                this._tiltEndSide = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double TiltOppSide {
            get {
                return this._tiltOppSide;
            }
            set {
                this._tiltOppSide = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double TiltStartSide {
            get {
                return this._tiltStartSide;
            }
            set {
                this._tiltStartSide = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public MachiningLimitType MachiningLimits {
            get {
                return this._machiningLimits;
            }
            set {
                this._machiningLimits = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class MachiningLimitType {
        
        private BooleanType _faceLimitedStart;
        
        private BooleanType _faceLimitedEnd;
        
        private BooleanType _faceLimitedFront;
        
        private BooleanType _faceLimitedBack;
        
        private BooleanType _faceLimitedTop;
        
        private BooleanType _faceLimitedBottom;
        
        public MachiningLimitType() {
            this._faceLimitedStart = BooleanType.yes;
            this._faceLimitedEnd = BooleanType.yes;
            this._faceLimitedFront = BooleanType.yes;
            this._faceLimitedBack = BooleanType.yes;
            this._faceLimitedTop = BooleanType.no;
            this._faceLimitedBottom = BooleanType.yes;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType FaceLimitedStart {
            get {
                return this._faceLimitedStart;
            }
            set {
                this._faceLimitedStart = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType FaceLimitedEnd {
            get {
                return this._faceLimitedEnd;
            }
            set {
                this._faceLimitedEnd = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType FaceLimitedFront {
            get {
                return this._faceLimitedFront;
            }
            set {
                this._faceLimitedFront = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType FaceLimitedBack {
            get {
                return this._faceLimitedBack;
            }
            set {
                this._faceLimitedBack = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType FaceLimitedTop {
            get {
                return this._faceLimitedTop;
            }
            set {
                this._faceLimitedTop = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType FaceLimitedBottom {
            get {
                return this._faceLimitedBottom;
            }
            set {
                this._faceLimitedBottom = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class LogHouseFrontType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _length;
        
        private double _depthRefEdge;
        
        private double _depthOppEdge;
        
        private BooleanType _refSideOnly;
        
        public LogHouseFrontType() {
            this._startX = 0D;
            this._startDepth = 20D;
            this._angle = 90D;
            this._length = 120D;
            this._depthRefEdge = 20D;
            this._depthOppEdge = 20D;
            this._refSideOnly = BooleanType.no;
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(120D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthRefEdge {
            get {
                return this._depthRefEdge;
            }
            set {
                this._depthRefEdge = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthOppEdge {
            get {
                return this._depthOppEdge;
            }
            set {
                this._depthOppEdge = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType RefSideOnly {
            get {
                return this._refSideOnly;
            }
            set {
                this._refSideOnly = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class LogHouseJointType : ProcessingType {
        
        private double _startX;
        
        private BooleanType _sideLapsLimited;
        
        private double _depthSideLaps;
        
        private LogLapPositionType _lapPosition;
        
        private double _lengthRefSide;
        
        private double _depthRefSide;
        
        private double _lengthOppSide;
        
        private double _depthOppSide;
        
        private double _lengthRefEdge;
        
        private double _depthRefEdge;
        
        private double _lengthOppEdge;
        
        private double _depthOppEdge;
        
        private BooleanType _drillhole;
        
        private BooleanType _arcRefEdgeStart;
        
        private BooleanType _arcRefEdgeEnd;
        
        private BooleanType _arcOppEdgeStart;
        
        private BooleanType _arcOppEdgeEnd;
        
        private double _arcRadius;
        
        private double _arcDepth;
        
        private double _arcCenter;
        
        public LogHouseJointType() {
            this._startX = 0D;
            this._sideLapsLimited = BooleanType.no;
            this._lapPosition = LogLapPositionType.symmetric;
            this._lengthRefSide = 100D;
            this._depthRefSide = 10D;
            this._lengthOppSide = 100D;
            this._depthOppSide = 10D;
            this._lengthRefEdge = 100D;
            this._depthRefEdge = 10D;
            this._lengthOppEdge = 100D;
            this._depthOppEdge = 10D;
            this._drillhole = BooleanType.no;
            this._arcRefEdgeStart = BooleanType.no;
            this._arcRefEdgeEnd = BooleanType.no;
            this._arcOppEdgeStart = BooleanType.no;
            this._arcOppEdgeEnd = BooleanType.no;
            this._arcRadius = 120D;
            this._arcDepth = 60D;
            this._arcCenter = 120D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType SideLapsLimited {
            get {
                return this._sideLapsLimited;
            }
            set {
                this._sideLapsLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public double DepthSideLaps {
            get {
                return this._depthSideLaps;
            }
            set {
                this._depthSideLaps = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DepthSideLapsSpecified { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LogLapPositionType.symmetric)]
        public LogLapPositionType LapPosition {
            get {
                return this._lapPosition;
            }
            set {
                this._lapPosition = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LengthRefSide {
            get {
                return this._lengthRefSide;
            }
            set {
                this._lengthRefSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double DepthRefSide {
            get {
                return this._depthRefSide;
            }
            set {
                this._depthRefSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LengthOppSide {
            get {
                return this._lengthOppSide;
            }
            set {
                this._lengthOppSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double DepthOppSide {
            get {
                return this._depthOppSide;
            }
            set {
                this._depthOppSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LengthRefEdge {
            get {
                return this._lengthRefEdge;
            }
            set {
                this._lengthRefEdge = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double DepthRefEdge {
            get {
                return this._depthRefEdge;
            }
            set {
                this._depthRefEdge = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LengthOppEdge {
            get {
                return this._lengthOppEdge;
            }
            set {
                this._lengthOppEdge = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double DepthOppEdge {
            get {
                return this._depthOppEdge;
            }
            set {
                this._depthOppEdge = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Drillhole {
            get {
                return this._drillhole;
            }
            set {
                this._drillhole = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType ArcRefEdgeStart {
            get {
                return this._arcRefEdgeStart;
            }
            set {
                this._arcRefEdgeStart = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType ArcRefEdgeEnd {
            get {
                return this._arcRefEdgeEnd;
            }
            set {
                this._arcRefEdgeEnd = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType ArcOppEdgeStart {
            get {
                return this._arcOppEdgeStart;
            }
            set {
                this._arcOppEdgeStart = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType ArcOppEdgeEnd {
            get {
                return this._arcOppEdgeEnd;
            }
            set {
                this._arcOppEdgeEnd = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(120D)]
        public double ArcRadius {
            get {
                return this._arcRadius;
            }
            set {
                this._arcRadius = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double ArcDepth {
            get {
                return this._arcDepth;
            }
            set {
                this._arcDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(120D)]
        public double ArcCenter {
            get {
                return this._arcCenter;
            }
            set {
                this._arcCenter = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class FrenchRidgeLapType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _angle;
        
        private EdgePositionType _refPosition;
        
        private BooleanType _drillhole;

        private double _drillholeDiam;

        public FrenchRidgeLapType() {
            this._startX = 0D;
            this._angle = 90D;
            this._refPosition = EdgePositionType.refedge;
            this._drillhole = BooleanType.no;
            this._drillholeDiam = 0D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(EdgePositionType.refedge)]
        public EdgePositionType RefPosition {
            get {
                return this._refPosition;
            }
            set {
                this._refPosition = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Drillhole {
            get {
                return this._drillhole;
            }
            set {
                this._drillhole = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double DrillholeDiam {
            get {
                return this._drillholeDiam;
            }
            set {
                this._drillholeDiam = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class LogHouseHalfLapType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _angle;
        
        private double _length;
        
        private double _depthRefSide;
        
        private double _depthOppSide;
        
        public LogHouseHalfLapType() {
            this._startX = 0D;
            this._angle = 90D;
            this._length = 120D;
            this._depthRefSide = 20D;
            this._depthOppSide = 20D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this._angle;
            }
            set {
                this._angle = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(120D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthRefSide {
            get {
                return this._depthRefSide;
            }
            set {
                this._depthRefSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthOppSide {
            get {
                return this._depthOppSide;
            }
            set {
                this._depthOppSide = value;
            }
        }
    }

}
