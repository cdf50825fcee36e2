/*
 * Defines the root of a BVX operations document: a Version attribute plus an ordered, mixed list
 * of machining operations. Each operation is written as a child element whose name is chosen from
 * its runtime type. Two static helpers convert between CutPosition values and numeric reference
 * sides 1 to 6, and they are close inverses. Each of the six named positions maps to a distinct
 * side and back again. Unmatched input falls to -1 in one direction and to CutPosition.B in the
 * other.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas;
using ZenveFen.GeometryAnalyzer.Enums;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations
{
    /// <summary>
    /// BVX Xml document for object parameters obtained from FramingExtensions. 
    /// Markup for Beams before nesting in working polygons.
    /// </summary>
    public class OperationsBvx
    {
        /// <summary>
        /// A null Version omits the attribute. The text is not validated.
        /// </summary>
        [XmlAttribute("Version")]
        public string Version { get; set; }


        /// <summary>
        /// Each XmlElement attribute pairs one CLR type with an element name, so the serializer
        /// picks the name from each item's runtime type when writing and the type from the element
        /// name when reading. Several names differ from their class: SawCut212 becomes SawCut,
        /// PlaneBvx Plane, MortiseBvx Mortise and DovetailMortiseBvx DovetailMortise. Writing an
        /// item whose type is not listed throws, and list order is kept as element order. A new
        /// operation class needs its own line here before it can appear in Items.
        /// </summary>
        [XmlElement(typeof(Step), ElementName = "Step")]
        [XmlElement(typeof(Pocket), ElementName = "Pocket")]
        [XmlElement(typeof(Slot), ElementName = "Slot")]
        [XmlElement(typeof(PlaneBvx), ElementName = "Plane")]
        [XmlElement(typeof(PartialOpenSlit), ElementName = "PartialOpenSlit")]
        [XmlElement(typeof(KamatsugiTenon), ElementName = "KamatsugiTenon")]
        [XmlElement(typeof(TextOutput), ElementName = "TextOutput")]
        [XmlElement(typeof(ProfileComplex), ElementName = "ProfileComplex")]
        [XmlElement(typeof(SawCut212), ElementName = "SawCut")]
        [XmlElement(typeof(ContourFastener), ElementName = "ContourFastener")]
        [XmlElement(typeof(LowerBoomSingleStepJoint), ElementName = "LowerBoomSingleStepJoint")]
        [XmlElement(typeof(Marking), ElementName = "Marking")]
        [XmlElement(typeof(OutlinedBody), ElementName = "OutlinedBody")]
        [XmlElement(typeof(MortiseBvx), ElementName = "Mortise")]
        [XmlElement(typeof(Klingschrot), ElementName = "Klingschrot")]
        [XmlElement(typeof(Tenon), ElementName = "Tenon")]
        [XmlElement(typeof(LogDovetail), ElementName = "LogDovetail")]
        [XmlElement(typeof(KlingschrotEndTool), ElementName = "KlingschrotEndTool")]
        [XmlElement(typeof(OpenSlit), ElementName = "OpenSlit")]
        [XmlElement(typeof(Layout), ElementName = "Layout")]
        [XmlElement(typeof(LowerBoomDoubleStepJoint), ElementName = "LowerBoomDoubleStepJoint")]
        [XmlElement(typeof(Slit215), ElementName = "Slit215")]
        [XmlElement(typeof(Slit), ElementName = "Slit")]
        [XmlElement(typeof(LogDovetailEndTool), ElementName = "LogDovetailEndTool")]
        [XmlElement(typeof(LogHome210), ElementName = "LogHome210")]
        [XmlElement(typeof(LowerBoomHeelNotch), ElementName = "LowerBoomHeelNotch")]
        [XmlElement(typeof(LogHome2210), ElementName = "LogHome2210")]
        [XmlElement(typeof(KamatsugiMortise), ElementName = "KamatsugiMortise")]
        [XmlElement(typeof(Insulation), ElementName = "Insulation")]
        [XmlElement(typeof(ImageOutput), ElementName = "ImageOutput")]
        [XmlElement(typeof(HousedDovetailTenon), ElementName = "HousedDovetailTenon")]
        [XmlElement(typeof(HousedDovetailMortise), ElementName = "HousedDovetailMortise")]
        [XmlElement(typeof(House), ElementName = "House")]
        [XmlElement(typeof(ArchCut), ElementName = "ArchCut")]
        [XmlElement(typeof(BirdsMouth), ElementName = "BirdsMouth")]
        [XmlElement(typeof(HipRidgeCut), ElementName = "HipRidgeCut")]
        [XmlElement(typeof(BlindConcreteGroove), ElementName = "BlindConcreteGroove")]
        [XmlElement(typeof(BlindBirdsMouth), ElementName = "BlindBirdsMouth")]
        [XmlElement(typeof(HollowCylinder), ElementName = "HollowCylinder")]
        [XmlElement(typeof(BlindSlot), ElementName = "BlindSlot")]
        [XmlElement(typeof(BlindStep), ElementName = "BlindStep")]
        [XmlElement(typeof(BlockingGroove), ElementName = "BlockingGroove")]
        [XmlElement(typeof(Brushing), ElementName = "Brushing")]
        [XmlElement(typeof(HipRafterBirdsMouth), ElementName = "HipRafterBirdsMouth")]
        [XmlElement(typeof(Chamfer), ElementName = "Chamfer")]
        [XmlElement(typeof(DoubleMiter), ElementName = "DoubleMiter")]
        [XmlElement(typeof(ConicChamfer), ElementName = "ConicChamfer")]
        [XmlElement(typeof(DiagonalLapChamfered), ElementName = "DiagonalLapChamfered")]
        [XmlElement(typeof(Contour), ElementName = "Contour")]
        [XmlElement(typeof(ConcreteGroove), ElementName = "ConcreteGroove")]
        [XmlElement(typeof(ContourTacker), ElementName = "ContourTacker")]
        [XmlElement(typeof(DoubleTenon), ElementName = "DoubleTenon")]
        [XmlElement(typeof(DovetailMortiseBvx), ElementName = "DovetailMortise")]
        [XmlElement(typeof(DovetailTenon), ElementName = "DovetailTenon")]
        [XmlElement(typeof(Dowel), ElementName = "Dowel")]
        [XmlElement(typeof(Drilling), ElementName = "Drilling")]
        [XmlElement(typeof(DrillingPattern), ElementName = "DrillingPattern")]
        [XmlElement(typeof(Freeform), ElementName = "Freeform")]
        [XmlElement(typeof(HipJackRafter), ElementName = "HipJackRafter")]

        public List<object> Items { get; set; }


        /// <summary>
        /// Get Reference Side for Contour, Step, Pocket by CutPosition
        /// </summary>
        public static int GetRederenceSide(CutPosition position)
        {
            // Six equality checks map a position to a side number: F to 2, B to 4, Bt to 3, R to
            // 1, Lt to 5 and L to 6. For example, GetRederenceSide(CutPosition.Bt) returns 3.
            if (position == CutPosition.F)
                return 2;

            if (position == CutPosition.B)
                return 4;

            if (position == CutPosition.Bt)
                return 3;

            if (position == CutPosition.R)
                return 1;

            if (position == CutPosition.Lt)
                return 5;

            if (position == CutPosition.L)
                return 6;

            // Any position other than these six yields -1, which is not a side number. Passing it
            // on to GetCutPosition gives B, so such a position round-trips to B and side 4.
            return -1;
        }


        /// <summary>
        /// Get CutPosition by Beam Reference Side
        /// </summary>
        /// <param name="frameId">Frame Side for cut form</param>
        public static CutPosition GetCutPosition(int frameId)
        {
            // This is the reverse of the table in GetRederenceSide, so each side from 1 to 6
            // returns the position that maps back to it. For example, GetCutPosition(3) gives Bt,
            // and GetRederenceSide(Bt) gives 3 again.
            if (frameId == 2)
                return CutPosition.F;

            if (frameId == 4)
                return CutPosition.B;

            if (frameId == 3)
                return CutPosition.Bt;

            if (frameId == 1)
                return CutPosition.R;

            if (frameId == 5)
                return CutPosition.Lt;

            // Any other frameId, such as 0, 7 or the -1 from GetRederenceSide, reaches this line.
            // It then looks the same as side 4, which also yields B.
            if (frameId == 6)
                return CutPosition.L;

            // Rear by default
            return CutPosition.B;
        }
    }
}
