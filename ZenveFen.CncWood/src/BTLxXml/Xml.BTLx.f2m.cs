namespace BTLxXml {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TextType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LockoutAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlasterAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailTenonType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepJointNotchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NailContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarkingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SimpleScarfType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseHalfLapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FrenchRidgeLapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TyroleanDovetailType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TriangleCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MillContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TenonType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SawContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SphereType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FreeContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ScarfJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileHeadType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RoundArchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileCamberedType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseMortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DrillingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SlotType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileFrontType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JackRafterCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LongitudinalCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingGroupType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SawCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RidgeValleyCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BirdsMouthType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HipValleyRafterNotchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlaningAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GlueAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PocketType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DoubleCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseFrontType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailMortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PenContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariantType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MortiseType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ProcessingType : ProcessingBaseType {
        
        private uint referencePlaneIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ReferencePlaneID {
            get {
                return this.referencePlaneIDField;
            }
            set {
                this.referencePlaneIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariantType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileFrontType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TriangleCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SphereType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlaningAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RoundArchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileCamberedType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileHeadType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SimpleScarfType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TextType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FreeContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TyroleanDovetailType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FrenchRidgeLapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SawContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MillContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NailContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlaningType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailMortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseMortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TenonType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PenContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GlueAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlasterAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailTenonType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SlotType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SawCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChamferType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DoubleCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BirdsMouthType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JackRafterCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingGroupType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LockoutAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LongitudinalCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseFrontType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HipValleyRafterNotchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarkingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepJointNotchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseHalfLapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PocketType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DrillingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ScarfJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RidgeValleyCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailType))]
    [System.Xml.Serialization.XmlType(Namespace="http://www.design2machine.com")]
    public class ProcessingBaseType {
        
        private ProcessingBaseTypeUserAttributes userAttributesField;
        
        private string nameField;
        
        private BooleanType processField;
        
        private ProcessingQualityType processingQualityField;
        
        private bool processingQualityFieldSpecified;
        
        private RecessType recessField;
        
        private bool recessFieldSpecified;
        
        private int priorityField;
        
        private uint processIDField;
        
        private bool processIDFieldSpecified;
        
        private string commentField;
        
        [System.Xml.Serialization.XmlIgnore]
        public ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ICut ProcessedCut{get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool VoidOperation { get; set; }

        public ProcessingBaseType() {
            this.processField = BooleanType.yes;
            this.priorityField = 0;
        }

        /// <remarks/>
        public ProcessingBaseTypeUserAttributes UserAttributes {
            get {
                return this.userAttributesField;
            }
            set {
                this.userAttributesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType Process {
            get {
                return this.processField;
            }
            set {
                this.processField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessingQualityType ProcessingQuality {
            get {
                return this.processingQualityField;
            }
            set {
                this.processingQualityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessingQualitySpecified {
            get {
                return this.processingQualityFieldSpecified;
            }
            set {
                this.processingQualityFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RecessType Recess {
            get {
                return this.recessField;
            }
            set {
                this.recessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecessSpecified {
            get {
                return this.recessFieldSpecified;
            }
            set {
                this.recessFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ProcessID {
            get {
                return this.processIDField;
            }
            set {
                this.processIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessIDSpecified {
            get {
                return this.processIDFieldSpecified;
            }
            set {
                this.processIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class ProcessingBaseTypeUserAttributes {
        
        private System.Collections.Generic.List<UserAttributeType> userAttributeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserAttribute")]
        public System.Collections.Generic.List<UserAttributeType> UserAttribute {
            get {
                return this.userAttributeField;
            }
            set {
                this.userAttributeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class UserAttributeType {
        
        private string nameField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class PlaningType : ProcessingBaseType {
        
        private double startXField;
        
        private double lengthField;
        
        private double depthField;
        
        private BooleanType startLimitedField;
        
        private BooleanType endLimitedField;
        
        private BooleanType planeSide1Field;
        
        private BooleanType planeSide2Field;
        
        private BooleanType planeSide3Field;
        
        private BooleanType planeSide4Field;
        

        public PlaningType() {
            this.startXField = 0D;
            this.lengthField = 0D;
            this.depthField = 1D;
            this.startLimitedField = BooleanType.no;
            this.endLimitedField = BooleanType.no;
            this.planeSide1Field = BooleanType.yes;
            this.planeSide2Field = BooleanType.yes;
            this.planeSide3Field = BooleanType.yes;
            this.planeSide4Field = BooleanType.yes;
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
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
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
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide1 {
            get {
                return this.planeSide1Field;
            }
            set {
                this.planeSide1Field = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide2 {
            get {
                return this.planeSide2Field;
            }
            set {
                this.planeSide2Field = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide3 {
            get {
                return this.planeSide3Field;
            }
            set {
                this.planeSide3Field = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide4 {
            get {
                return this.planeSide4Field;
            }
            set {
                this.planeSide4Field = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ChamferType : ProcessingBaseType {
        
        private double startXField;
        
        private BooleanType startLimitedField;
        
        private BooleanType endLimitedField;
        
        private double lengthField;
        
        private double depthField;
        
        private BooleanType chamferEdge12Field;
        
        private BooleanType chamferEdge23Field;
        
        private BooleanType chamferEdge34Field;
        
        private BooleanType chamferEdge41Field;
        
        private ChamferExitType chamferExitField;
        
        public ChamferType() {
            this.startXField = 0D;
            this.startLimitedField = BooleanType.no;
            this.endLimitedField = BooleanType.no;
            this.lengthField = 0D;
            this.depthField = 1D;
            this.chamferEdge12Field = BooleanType.yes;
            this.chamferEdge23Field = BooleanType.yes;
            this.chamferEdge34Field = BooleanType.yes;
            this.chamferEdge41Field = BooleanType.yes;
            this.chamferExitField = ChamferExitType.orthogonal;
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
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge12 {
            get {
                return this.chamferEdge12Field;
            }
            set {
                this.chamferEdge12Field = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge23 {
            get {
                return this.chamferEdge23Field;
            }
            set {
                this.chamferEdge23Field = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge34 {
            get {
                return this.chamferEdge34Field;
            }
            set {
                this.chamferEdge34Field = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge41 {
            get {
                return this.chamferEdge41Field;
            }
            set {
                this.chamferEdge41Field = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(ChamferExitType.orthogonal)]
        public ChamferExitType ChamferExit {
            get {
                return this.chamferExitField;
            }
            set {
                this.chamferExitField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class VariantType : ProcessingType {
        
        private OrientationType orientationField;
        
        private bool orientationFieldSpecified;
        
        private BooleanType cutOffField;
        
        private double startXField;
        
        private bool startXFieldSpecified;
        
        private double startYField;
        
        private bool startYFieldSpecified;
        
        private double startDepthField;
        
        private bool startDepthFieldSpecified;
        
        private VariantParameterType[] variantParameterField;
        
        public VariantType() {
            this.cutOffField = BooleanType.no;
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OrientationSpecified {
            get {
                return this.orientationFieldSpecified;
            }
            set {
                this.orientationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType CutOff {
            get {
                return this.cutOffField;
            }
            set {
                this.cutOffField = value;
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartXSpecified {
            get {
                return this.startXFieldSpecified;
            }
            set {
                this.startXFieldSpecified = value;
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartYSpecified {
            get {
                return this.startYFieldSpecified;
            }
            set {
                this.startYFieldSpecified = value;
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartDepthSpecified {
            get {
                return this.startDepthFieldSpecified;
            }
            set {
                this.startDepthFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("VariantParameter")]
        public VariantParameterType[] VariantParameter {
            get {
                return this.variantParameterField;
            }
            set {
                this.variantParameterField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class VariantParameterType {
        
        private object itemField;
        
        private string nameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("StringValue", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Value", typeof(double))]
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
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class LockoutAreaType : ProcessingType {
        
        private SimpleContourType contourField;
        
        private BooleanType forMillingField;
        
        private BooleanType forSawingField;
        
        private BooleanType forNailingField;
        
        private BooleanType forGlueingField;
        
        private BooleanType forPlaningField;
        
        private BooleanType forPlasteringField;
        

        public LockoutAreaType() {
            this.forMillingField = BooleanType.yes;
            this.forSawingField = BooleanType.yes;
            this.forNailingField = BooleanType.yes;
            this.forGlueingField = BooleanType.yes;
            this.forPlaningField = BooleanType.yes;
            this.forPlasteringField = BooleanType.yes;
        }
        
        /// <remarks/>
        public SimpleContourType Contour {
            get {
                return this.contourField;
            }
            set {
                this.contourField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForMilling {
            get {
                return this.forMillingField;
            }
            set {
                this.forMillingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForSawing {
            get {
                return this.forSawingField;
            }
            set {
                this.forSawingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForNailing {
            get {
                return this.forNailingField;
            }
            set {
                this.forNailingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForGlueing {
            get {
                return this.forGlueingField;
            }
            set {
                this.forGlueingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForPlaning {
            get {
                return this.forPlaningField;
            }
            set {
                this.forPlaningField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ForPlastering {
            get {
                return this.forPlasteringField;
            }
            set {
                this.forPlasteringField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class SimpleContourType {
        
        private PointType startPointField;
        
        private System.Collections.Generic.List<LineType> itemsField;
        
        /// <remarks/>
        public PointType StartPoint {
            get {
                return this.startPointField;
            }
            set {
                this.startPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Arc", typeof(ArcType))]
        [System.Xml.Serialization.XmlElementAttribute("Line", typeof(LineType))]
        public System.Collections.Generic.List<LineType> Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class PointType : CoordinateType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PointType))]
    public class CoordinateType {
        
        private double xField;
        
        private double yField;
        
        private double zField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z {
            get {
                return this.zField;
            }
            set {
                this.zField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ArcType : LineType {
        
        private CoordinateType pointOnArcField;
        
        /// <remarks/>
        public CoordinateType PointOnArc {
            get {
                return this.pointOnArcField;
            }
            set {
                this.pointOnArcField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ArcType))]
    public class LineType {
        
        private CoordinateType endPointField;
        
        private double inclinationField;
        
        private bool inclinationFieldSpecified;
        
        private double nailSpacingField;
        
        private bool nailSpacingFieldSpecified;
        
        private ContourRecessType recessField;
        
        private bool recessFieldSpecified;
        
        private BooleanType processField;
        
        private bool processFieldSpecified;

        /// <remarks/>
        public CoordinateType EndPoint {
            get {
                return this.endPointField;
            }
            set {
                this.endPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Inclination {
            get {
                return this.inclinationField;
            }
            set {
                this.inclinationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InclinationSpecified {
            get {
                return this.inclinationFieldSpecified;
            }
            set {
                this.inclinationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NailSpacing {
            get {
                return this.nailSpacingField;
            }
            set {
                this.nailSpacingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NailSpacingSpecified {
            get {
                return this.nailSpacingFieldSpecified;
            }
            set {
                this.nailSpacingFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ContourRecessType Recess {
            get {
                return this.recessField;
            }
            set {
                this.recessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecessSpecified {
            get {
                return this.recessFieldSpecified;
            }
            set {
                this.recessFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BooleanType Process {
            get {
                return this.processField;
            }
            set {
                this.processField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessSpecified {
            get {
                return this.processFieldSpecified;
            }
            set {
                this.processFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class PlasterAreaType : ProcessingType {
        
        private PlasterAreaTypeContour contourField;
        
        private uint toolIDField;
        
        private bool toolIDFieldSpecified;

        /// <remarks/>
        public PlasterAreaTypeContour Contour {
            get {
                return this.contourField;
            }
            set {
                this.contourField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ToolID {
            get {
                return this.toolIDField;
            }
            set {
                this.toolIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ToolIDSpecified {
            get {
                return this.toolIDFieldSpecified;
            }
            set {
                this.toolIDFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class PlasterAreaTypeContour : SimpleContourType {
        
        private double thicknessField;
        
        private bool thicknessFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Thickness {
            get {
                return this.thicknessField;
            }
            set {
                this.thicknessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ThicknessSpecified {
            get {
                return this.thicknessFieldSpecified;
            }
            set {
                this.thicknessFieldSpecified = value;
            }
        }
    }
}
