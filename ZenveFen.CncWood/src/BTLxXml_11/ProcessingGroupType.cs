namespace BTLxXml_11 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public abstract class ProcessingGroupType : ProcessingType {

        private ProcessingBaseType[] processingsField;

        [System.Xml.Serialization.XmlArrayItemAttribute("StepJoint", typeof(StepJointType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Dovetail", typeof(DovetailType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("GlueArea", typeof(GlueAreaType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SawContour", typeof(SawContourType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("RoundArch", typeof(RoundArchType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SawCut", typeof(SawCutType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ScarfJoint", typeof(ScarfJointType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("HouseMortise", typeof(HouseMortiseType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("HipValleyRafterNotch", typeof(HipValleyRafterNotchType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("FrenchRidgeLap", typeof(FrenchRidgeLapType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("FreeContour", typeof(FreeContourType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DoubleCut", typeof(DoubleCutType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Pocket", typeof(PocketType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PlasterArea", typeof(PlasterAreaType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PlaningArea", typeof(PlaningAreaType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("House", typeof(HouseType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Planing", typeof(PlaningType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Lap", typeof(LapType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Text", typeof(TextType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LongitudinalCut", typeof(LongitudinalCutType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProfileHead", typeof(ProfileHeadType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("MillContour", typeof(MillContourType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PenContour", typeof(PenContourType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("JackRafterCut", typeof(JackRafterCutType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Mortise", typeof(MortiseType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProfileCambered", typeof(ProfileCamberedType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("RidgeValleyCut", typeof(RidgeValleyCutType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("NailContour", typeof(NailContourType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProfileFront", typeof(ProfileFrontType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SimpleScarf", typeof(SimpleScarfType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Variant", typeof(VariantType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DovetailTenon", typeof(DovetailTenonType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("TriangleCut", typeof(TriangleCutType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("BirdsMouth", typeof(BirdsMouthType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Marking", typeof(MarkingType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Chamfer", typeof(ChamferType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("StepJointNotch", typeof(StepJointNotchType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Tenon", typeof(TenonType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DovetailMortise", typeof(DovetailMortiseType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Sphere", typeof(SphereType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LogHouseJoint", typeof(LogHouseJointType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Slot", typeof(SlotType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("TyroleanDovetail", typeof(TyroleanDovetailType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LogHouseHalfLap", typeof(LogHouseHalfLapType), IsNullable = false)]
        [System.Xml.Serialization.XmlArray(Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Drilling", typeof(DrillingType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LogHouseFront", typeof(LogHouseFrontType), IsNullable = false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LockoutArea", typeof(LockoutAreaType), IsNullable = false)]
        public ProcessingBaseType[] Processings {
            get {
                return this.processingsField;
            }
            set {
                this.processingsField = value;
            }
        }
    }
}
