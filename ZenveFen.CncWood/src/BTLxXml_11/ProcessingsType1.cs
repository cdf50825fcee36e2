using System.Xml.Serialization;

namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("ProcessingsType", Namespace="http://www.design2machine.com", IsNullable=true)]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ProcessingsType", Namespace="http://www.design2machine.com")]
    public class ProcessingsType1
    {
        
        private System.Collections.Generic.List<ProcessingBaseType> _items;
        
        public ProcessingsType1()
        {
            this._items = new System.Collections.Generic.List<ProcessingBaseType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Tenon", typeof(TenonType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TriangleCut", typeof(TriangleCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProfileHead", typeof(ProfileHeadType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Text", typeof(TextType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Variant", typeof(VariantType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Lap", typeof(LapType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LockoutArea", typeof(LockoutAreaType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LogHouseHalfLap", typeof(LogHouseHalfLapType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LogHouseJoint", typeof(LogHouseJointType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("RidgeValleyCut", typeof(RidgeValleyCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("SawCut", typeof(SawCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("SawContour", typeof(SawContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PlasterArea", typeof(PlasterAreaType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ScarfJoint", typeof(ScarfJointType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProfileFront", typeof(ProfileFrontType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Pocket", typeof(PocketType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("RoundArch", typeof(RoundArchType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Slot", typeof(SlotType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TyroleanDovetail", typeof(TyroleanDovetailType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LogHouseFront", typeof(LogHouseFrontType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("House", typeof(HouseType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("HouseMortise", typeof(HouseMortiseType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("FreeContour", typeof(FreeContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DoubleCut", typeof(DoubleCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Drilling", typeof(DrillingType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("HipValleyRafterNotch", typeof(HipValleyRafterNotchType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("FrenchRidgeLap", typeof(FrenchRidgeLapType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("StepJointNotch", typeof(StepJointNotchType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(SphereType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("SimpleScarf", typeof(SimpleScarfType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GlueArea", typeof(GlueAreaType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PlaningArea", typeof(PlaningAreaType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("StepJoint", typeof(StepJointType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Mortise", typeof(MortiseType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LongitudinalCut", typeof(LongitudinalCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Marking", typeof(MarkingType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NailContour", typeof(NailContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PenContour", typeof(PenContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Planing", typeof(PlaningType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("MillContour", typeof(MillContourType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DovetailTenon", typeof(DovetailTenonType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("BirdsMouth", typeof(BirdsMouthType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Chamfer", typeof(ChamferType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("JackRafterCut", typeof(JackRafterCutType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Dovetail", typeof(DovetailType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("DovetailMortise", typeof(DovetailMortiseType), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProfileCambered", typeof(ProfileCamberedType), Order=0)]
        public System.Collections.Generic.List<ProcessingBaseType> Items
        {
            get => this._items;
            set => this._items = value;
        }
    }
}
