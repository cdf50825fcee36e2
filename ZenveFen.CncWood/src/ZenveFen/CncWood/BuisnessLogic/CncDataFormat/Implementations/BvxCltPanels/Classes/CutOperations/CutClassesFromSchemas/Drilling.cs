/*
 * Builds an XML-serializable drilling operation for the CLT panel export from a parsed drill cut.
 * CreateOperation converts Revit internal lengths to millimetres and angles to decimal degrees,
 * all rounded to two places. It chooses the frame id from the cut's position. It measures panel
 * thickness between the cut's bounding plane and the plane facing the opposite way, and uses that
 * thickness to decide whether the depth is written as infinite. A null cut or any exception during
 * the build yields null.
 */
using Autodesk.Revit.DB;
using System;
using System.Xml;
using System.Xml.Serialization;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Utilities;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.Revit.UnitUtilities;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Drilling : OperationBaseBvx
    {
        [XmlAttribute]
        public string Description { get; set; }
        [XmlAttribute]
        public double X { get; set; }
        [XmlAttribute]
        public double Y { get; set; }
        [XmlAttribute]
        public double Z { get; set; }
        [XmlAttribute]
        public double RotationX { get; set; }
        [XmlAttribute]
        public double RotationY { get; set; }
        [XmlAttribute]
        public double RotationZ { get; set; }
        /// <summary>
        /// This default applies only to instances built directly; CreateOperation always overwrites
        /// it with its own decision.
        /// </summary>
        [XmlAttribute]
        public DrillingDepthUsing DepthUsing { get; set; } = DrillingDepthUsing.Infinite;
        [XmlAttribute]
        public double DrillDiam { get; set; }
        [XmlAttribute]
        public double HoleDepth { get; set; }
        [XmlAttribute]
        public double CountersinkDiam { get; set; }
        [XmlAttribute]
        public double CountersinkDepth { get; set; }
        [XmlAttribute]
        public DrillingPilotHoleCreation PilotHoleCreation { get; set; }
        /// <summary>
        /// XmlSerializer writes PilotHoleCreation only when this is true. CreateOperation never
        /// sets it, so drillings made there omit that attribute.
        /// </summary>
        [XmlIgnore]
        public bool PilotHoleCreationSpecified { get; set; }
        [XmlAttribute]
        public string Produced { get; set; }
        [XmlAttribute]
        public SplinterFreeEnum SplinterFree { get; set; }
        [XmlAttribute]
        public ProductionStateEnum ProductionPriority { get; set; }
        [XmlAttribute]
        public string IsInternalOperation { get; set; }
        [XmlAttribute]
        public string DoNotSubtractFromPart { get; set; }
        [XmlAttribute]
        public string ProductionState { get; set; }
        [XmlAttribute]
        public string StrategyKey { get; set; }
        [XmlAttribute]
        public string AllowMachiningCollision { get; set; }
        [XmlAttribute]
        public string AutomaticOffcut { get; set; }

        /// <summary>
        /// With makeInfinite set, a hole at least as deep as the panel is written as through-going
        /// instead of as a value. Returns null when cI is null or when any conversion or plane
        /// lookup throws.
        /// </summary>
        public static Drilling CreateOperation(Autodesk.Revit.DB.Document doc, IParsedSheat parsedSheat, DrillCut cI, bool makeInfinite)
        {
            Drilling operation = null;
            try
            {
                if (cI != null)
                {
                    operation = new Drilling();
                    operation.FrameId = OperationsBvx.GetRederenceSide(cI.Position);
                    operation.X = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                    operation.Y = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CrossMeas1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                    operation.DrillDiam = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Diameter, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                    operation.CountersinkDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CountersinkDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                    operation.CountersinkDiam = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CountersinkDiam, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                    operation.HoleDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                    // Panel thickness is the distance from the cut's own bounding plane to the
                    // plane whose normal is its exact negation.
                    var bp = parsedSheat.BP.GetBoundingPlaneByPosition(cI.Position);
                    var inverseBp = parsedSheat.BP.FindPlaneByNormal(bp.Normal.Negate());
                    double plThick = bp.DistanceTo(inverseBp);
                    // The comparison uses raw API values, not the converted millimetres. Example:
                    // with thickness 0.33 and makeInfinite true, depth 0.35 gives Infinite and
                    // depth 0.2 gives Value. Depth 0 gives Infinite even when makeInfinite is
                    // false.
                    operation.DepthUsing = ((makeInfinite && DoubleUtilities.IsMoreOrEqual(cI.Depth, plThick)) || DoubleUtilities.IsDoublesEqual(cI.Depth, 0)) ? DrillingDepthUsing.Infinite : DrillingDepthUsing.Value;
                    operation.RotationX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);
                    operation.RotationY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);
                    // Null, blank or any casing of "no" maps to _0; every other text, including
                    // unexpected words, maps to _1.
                    operation.SplinterFree = string.IsNullOrWhiteSpace(cI.SplinterFree) || cI.SplinterFree.ToLower() == "no" ? SplinterFreeEnum._0 : SplinterFreeEnum._1;
                }
            }
            catch (Exception)
            {
                // Failures are swallowed here, so callers see only a null result and no exception
                // detail.
                operation = null;

            }
            return operation;
        }
    }

}
