namespace BTLxXml
{
    using System.Xml.Serialization;
    using System.Collections.Generic;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class LapType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double slopeField;
        
        private double lengthField;
        
        private double widthField;
        
        private double depthField;
        
        private BooleanType leadAngleParallelField;

        private double leadAngleField;

        private BooleanType leadInclinationParallelField;

        private double leadInclinationField;

        private MachiningLimitType machiningLimitsField;

        public LapType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.angleField = 90D;
            this.inclinationField = 90D;
            this.slopeField = 0D;
            this.lengthField = 200D;
            this.widthField = 50D;
            this.depthField = 40D;
            this.leadAngleParallelField = BooleanType.yes;
            this.leadAngleField = 90D;
            this.leadInclinationParallelField = BooleanType.yes;
            this.leadInclinationField = 90D;
        }
        
        /// <remarks/>
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        /// <remarks/>
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        public double Slope {
            get {
                return this.slopeField;
            }
            set {
                this.slopeField = value;
            }
        }
        
        /// <remarks/>
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        public BooleanType LeadAngleParallel {
            get {
                return this.leadAngleParallelField;
            }
            set {
                this.leadAngleParallelField = value;
            }
        }
        
        /// <remarks/>
        public double LeadAngle {
            get {
                return this.leadAngleField;
            }
            set {
                this.leadAngleField = value;
            }
        }
        
        /// <remarks/>
        public BooleanType LeadInclinationParallel {
            get {
                return this.leadInclinationParallelField;
            }
            set {
                this.leadInclinationParallelField = value;
            }
        }
        
        /// <remarks/>
        public double LeadInclination {
            get {
                return this.leadInclinationField;
            }
            set {
                this.leadInclinationField = value;
            }
        }
        
        /// <remarks/>
        public MachiningLimitType MachiningLimits {
            get {
                return this.machiningLimitsField;
            }
            set {
                this.machiningLimitsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class HipValleyRafterNotchType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleRefEdgeField;
        
        private double angleOppEdgeField;
        
        private double inclinationField;
        
        private BooleanType widthCounterPartRefEdgeLimitedField;
        
        private double widthCounterPartRefEdgeField;
        
        private BooleanType widthCounterPartOppEdgeLimitedField;
        
        private double widthCounterPartOppEdgeField;
        
        private BooleanType rafterNailHoleField;
        
        public HipValleyRafterNotchType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.startDepthField = 20D;
            this.angleRefEdgeField = 45D;
            this.angleOppEdgeField = 45D;
            this.inclinationField = 30D;
            this.widthCounterPartRefEdgeLimitedField = BooleanType.no;
            this.widthCounterPartRefEdgeField = 0D;
            this.widthCounterPartOppEdgeLimitedField = BooleanType.no;
            this.widthCounterPartOppEdgeField = 0D;
            this.rafterNailHoleField = BooleanType.no;
        }
        
        /// <remarks/>
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double AngleRefEdge {
            get {
                return this.angleRefEdgeField;
            }
            set {
                this.angleRefEdgeField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double AngleOppEdge {
            get {
                return this.angleOppEdgeField;
            }
            set {
                this.angleOppEdgeField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(30D)]
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType WidthCounterPartRefEdgeLimited {
            get {
                return this.widthCounterPartRefEdgeLimitedField;
            }
            set {
                this.widthCounterPartRefEdgeLimitedField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double WidthCounterPartRefEdge {
            get {
                return this.widthCounterPartRefEdgeField;
            }
            set {
                this.widthCounterPartRefEdgeField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType WidthCounterPartOppEdgeLimited {
            get {
                return this.widthCounterPartOppEdgeLimitedField;
            }
            set {
                this.widthCounterPartOppEdgeLimitedField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double WidthCounterPartOppEdge {
            get {
                return this.widthCounterPartOppEdgeField;
            }
            set {
                this.widthCounterPartOppEdgeField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType RafterNailHole {
            get {
                return this.rafterNailHoleField;
            }
            set {
                this.rafterNailHoleField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class SlotType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double lengthField;
        
        private double depthField;
        
        private double thicknessField;
        
        private double angleRefPointField;
        
        private double angleOppPointField;
        
        private double addAngleOppPointField;
        
        private MachiningLimitType machiningLimitsField;
        
        public SlotType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.startDepthField = 0D;
            this.angleField = 0D;
            this.inclinationField = 90D;
            this.lengthField = 200D;
            this.depthField = 10D;
            this.thicknessField = 10D;
            this.angleRefPointField = 90D;
            this.angleOppPointField = 90D;
            this.addAngleOppPointField = 0D;
        }
        
        /// <remarks/>
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        /// <remarks/>
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        /// <remarks/>
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        public double Thickness {
            get {
                return this.thicknessField;
            }
            set {
                this.thicknessField = value;
            }
        }
        
        /// <remarks/>
        public double AngleRefPoint {
            get {
                return this.angleRefPointField;
            }
            set {
                this.angleRefPointField = value;
            }
        }
        
        /// <remarks/>
        public double AngleOppPoint {
            get {
                return this.angleOppPointField;
            }
            set {
                this.angleOppPointField = value;
            }
        }
        
        /// <remarks/>
        public double AddAngleOppPoint {
            get {
                return this.addAngleOppPointField;
            }
            set {
                this.addAngleOppPointField = value;
            }
        }
        
        /// <remarks/>
        public MachiningLimitType MachiningLimits {
            get {
                return this.machiningLimitsField;
            }
            set {
                this.machiningLimitsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class SawCutType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double bevelField;
        
        private double lengthField;
        
        private double depthField;
        
        private ToolPositionType toolPositionField;
        
        public SawCutType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.startDepthField = 0D;
            this.angleField = 90D;
            this.inclinationField = 90D;
            this.bevelField = 0D;
            this.lengthField = 0D;
            this.depthField = 50D;
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Bevel {
            get {
                return this.bevelField;
            }
            set {
                this.bevelField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ToolPositionType ToolPosition {
            get {
                return this.toolPositionField;
            }
            set {
                this.toolPositionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class RidgeValleyCutType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double inclinationRefSideField;
        
        private double inclinationOppSideField;
        
        private BooleanType startLimitedField;
        
        private BooleanType endLimitedField;
        
        private double lengthField;
        
        private double angleRefStartField;
        
        private double angleRefEndField;
        
        private double angleOppStartField;
        
        private double angleOppEndField;
        
        public RidgeValleyCutType() {
            this.startXField = 0D;
            this.startYField = 50D;
            this.startDepthField = 0D;
            this.inclinationRefSideField = 45D;
            this.inclinationOppSideField = 45D;
            this.startLimitedField = BooleanType.no;
            this.endLimitedField = BooleanType.no;
            this.lengthField = 0D;
            this.angleRefStartField = 90D;
            this.angleRefEndField = 90D;
            this.angleOppStartField = 90D;
            this.angleOppEndField = 90D;
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double InclinationRefSide {
            get {
                return this.inclinationRefSideField;
            }
            set {
                this.inclinationRefSideField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double InclinationOppSide {
            get {
                return this.inclinationOppSideField;
            }
            set {
                this.inclinationOppSideField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get {
                return this.startLimitedField;
            }
            set {
                this.startLimitedField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get {
                return this.endLimitedField;
            }
            set {
                this.endLimitedField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleRefStart {
            get {
                return this.angleRefStartField;
            }
            set {
                this.angleRefStartField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleRefEnd {
            get {
                return this.angleRefEndField;
            }
            set {
                this.angleRefEndField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleOppStart {
            get {
                return this.angleOppStartField;
            }
            set {
                this.angleOppStartField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleOppEnd {
            get {
                return this.angleOppEndField;
            }
            set {
                this.angleOppEndField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class DoubleCutType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double angle1Field;
        
        private double inclination1Field;
        
        private double angle2Field;
        
        private double inclination2Field;
        
        public DoubleCutType() {
            this.startXField = 0D;
            this.startYField = 50D;
            this.angle1Field = 45D;
            this.inclination1Field = 90D;
            this.angle2Field = 90D;
            this.inclination2Field = 90D;
        }
        
        /// <remarks/>
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double Angle1 {
            get {
                return this.angle1Field;
            }
            set {
                this.angle1Field = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination1 {
            get {
                return this.inclination1Field;
            }
            set {
                this.inclination1Field = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle2 {
            get {
                return this.angle2Field;
            }
            set {
                this.angle2Field = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination2 {
            get {
                return this.inclination2Field;
            }
            set {
                this.inclination2Field = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class LongitudinalCutType : ProcessingType {
        
        private double startXField;
        
        private double startYField;
        
        private double inclinationField;
        
        private BooleanType startLimitedField;
        
        private BooleanType endLimitedField;
        
        private double lengthField;
        
        private BooleanType depthLimitedField;
        
        private double depthField;
        
        private double angleStartField;
        
        private double angleEndField;
        
        private ToolPositionType toolPositionField;
        
        public LongitudinalCutType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.inclinationField = 45D;
            this.startLimitedField = BooleanType.no;
            this.endLimitedField = BooleanType.no;
            this.lengthField = 0D;
            this.depthLimitedField = BooleanType.no;
            this.depthField = 0D;
            this.angleStartField = 90D;
            this.angleEndField = 90D;
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get {
                return this.startLimitedField;
            }
            set {
                this.startLimitedField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get {
                return this.endLimitedField;
            }
            set {
                this.endLimitedField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType DepthLimited {
            get {
                return this.depthLimitedField;
            }
            set {
                this.depthLimitedField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleStart {
            get {
                return this.angleStartField;
            }
            set {
                this.angleStartField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleEnd {
            get {
                return this.angleEndField;
            }
            set {
                this.angleEndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ToolPositionType ToolPosition {
            get {
                return this.toolPositionField;
            }
            set {
                this.toolPositionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class JackRafterCutType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        public JackRafterCutType() {
            this.startXField = 0D;
            this.startYField = 0D;
            this.startDepthField = 0D;
            this.angleField = 90D;
            this.inclinationField = 90D;
        }
        
        /// <remarks/>
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        /// <remarks/>
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        /// <remarks/>
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        /// <remarks/>
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        /// <remarks/>
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ProcessingGroupType : ProcessingType {
        
        private System.Collections.Generic.List<ProcessingBaseType> processingsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("DoubleCut", typeof(DoubleCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("MillContour", typeof(MillContourType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("House", typeof(HouseType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Tenon", typeof(TenonType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Dovetail", typeof(DovetailType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("FrenchRidgeLap", typeof(FrenchRidgeLapType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DovetailMortise", typeof(DovetailMortiseType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PlaningArea", typeof(PlaningAreaType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LogHouseFront", typeof(LogHouseFrontType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("TriangleCut", typeof(TriangleCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("FreeContour", typeof(FreeContourType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("NailContour", typeof(NailContourType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ScarfJoint", typeof(ScarfJointType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("HouseMortise", typeof(HouseMortiseType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("StepJointNotch", typeof(StepJointNotchType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProfileHead", typeof(ProfileHeadType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Text", typeof(TextType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Sphere", typeof(SphereType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("JackRafterCut", typeof(JackRafterCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SawCut", typeof(SawCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SawContour", typeof(SawContourType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Pocket", typeof(PocketType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Lap", typeof(LapType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LockoutArea", typeof(LockoutAreaType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("StepJoint", typeof(StepJointType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("GlueArea", typeof(GlueAreaType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("RoundArch", typeof(RoundArchType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("HipValleyRafterNotch", typeof(HipValleyRafterNotchType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("BirdsMouth", typeof(BirdsMouthType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Mortise", typeof(MortiseType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SimpleScarf", typeof(SimpleScarfType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("TyroleanDovetail", typeof(TyroleanDovetailType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Chamfer", typeof(ChamferType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PlasterArea", typeof(PlasterAreaType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProfileCambered", typeof(ProfileCamberedType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProfileFront", typeof(ProfileFrontType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Slot", typeof(SlotType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Variant", typeof(VariantType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PenContour", typeof(PenContourType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DovetailTenon", typeof(DovetailTenonType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("RidgeValleyCut", typeof(RidgeValleyCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Planing", typeof(PlaningType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Marking", typeof(MarkingType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Drilling", typeof(DrillingType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LongitudinalCut", typeof(LongitudinalCutType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LogHouseJoint", typeof(LogHouseJointType), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LogHouseHalfLap", typeof(LogHouseHalfLapType), IsNullable=false)]
        public System.Collections.Generic.List<ProcessingBaseType> Processings {
            get {
                return this.processingsField;
            }
            set {
                this.processingsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class UserReferencePlaneType {
        
        private CoordinateSystemType positionField;

        private uint idField;

        /// <remarks/>
        public CoordinateSystemType Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class CoordinateSystemType {
        
        private CoordinateType referencePointField;

        private CoordinateType xVectorField;

        private CoordinateType yVectorField;

        /// <remarks/>
        public CoordinateType ReferencePoint {
            get {
                return this.referencePointField;
            }
            set {
                this.referencePointField = value;
            }
        }
        
        /// <remarks/>
        public CoordinateType XVector {
            get {
                return this.xVectorField;
            }
            set {
                this.xVectorField = value;
            }
        }
        
        /// <remarks/>
        public CoordinateType YVector {
            get {
                return this.yVectorField;
            }
            set {
                this.yVectorField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class MaterialClassType {
        
        private MaterialGroupType groupField;
        
        private string specificationField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public MaterialGroupType Group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Specification {
            get {
                return this.specificationField;
            }
            set {
                this.specificationField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class PartOffsetType
    {
        
        private sbyte flushSideField;
        
        private double offsetSide1Field;
        
        private double offsetSide2Field;
        
        private double offsetSide3Field;
        
        private double offsetSide4Field;
    
        public PartOffsetType() {
            this.offsetSide1Field = 0D;
            this.offsetSide2Field = 0D;
            this.offsetSide3Field = 0D;
            this.offsetSide4Field = 0D;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public sbyte FlushSide {
            get {
                return this.flushSideField;
            }
            set {
                this.flushSideField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double OffsetSide1 {
            get {
                return this.offsetSide1Field;
            }
            set {
                this.offsetSide1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double OffsetSide2 {
            get {
                return this.offsetSide2Field;
            }
            set {
                this.offsetSide2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double OffsetSide3 {
            get {
                return this.offsetSide3Field;
            }
            set {
                this.offsetSide3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double OffsetSide4 {
            get {
                return this.offsetSide4Field;
            }
            set {
                this.offsetSide4Field = value;
            }
        }
    }
}
