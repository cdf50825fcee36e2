namespace BTLxXml_11 {
    using System.Xml.Serialization;
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileCamberedType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileFrontType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TyroleanDovetailType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProfileHeadType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RoundArchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepJointNotchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChamferType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariantType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LockoutAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlasterAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlaningType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DrillingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseFrontType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseHalfLapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HipValleyRafterNotchType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PocketType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FrenchRidgeLapType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SphereType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FreeContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogHouseJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TenonType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TriangleCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NailContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingGroupType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailMortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DovetailTenonType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HouseMortiseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JackRafterCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LongitudinalCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BirdsMouthType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SimpleScarfType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GlueAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PenContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SawCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MillContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SawContourType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlaningAreaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RidgeValleyCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarkingType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TextType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ScarfJointType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DoubleCutType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SlotType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LapType))]
    public abstract class ProcessingBaseType {

        private ProcessingBaseTypeUserAttributes userAttributesField;

        private string nameField;

        private BooleanType processField;

        private ProcessingQualityType processingQualityField;

        private RecessType recessField;

        private int priorityField;

        private uint processIDField;

        private string commentField;

        public ProcessingBaseType() {
            this.userAttributesField = new ProcessingBaseTypeUserAttributes();
            this.processField = BooleanType.yes;
            this.priorityField = 0;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public ProcessingBaseTypeUserAttributes UserAttributes {
            get {
                return this.userAttributesField;
            }
            set {
                this.userAttributesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessingQualityType ProcessingQuality {
            get {
                return this.processingQualityField;
            }
            set {
                this.processingQualityField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RecessType Recess {
            get {
                return this.recessField;
            }
            set {
                this.recessField = value;
            }
        }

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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ProcessID {
            get {
                return this.processIDField;
            }
            set {
                this.processIDField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ICut ProcessedCut { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VoidOperation { get; set; }
    }
}
