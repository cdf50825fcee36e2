/*
 * Defines a mortise operation for the machining file and builds it from a parsed mortise cut of a
 * Revit model. CreateOperation picks the shape and converts the cut's lengths and angle using
 * millimetre and decimal-degree display units with 2 as the rounding argument. It measures the
 * distance from the cut's face to the opposite bounding plane to decide DepthInfinite, then
 * returns the filled object, or null if any step throws. XmlSerializer then writes the
 * auto-properties as attributes, and the Specified flags decide whether Shape, CornerRadius,
 * ChamferDepth and ChamferOffset appear.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using Plane = Autodesk.Revit.DB.Plane;
using Vector = Autodesk.Revit.DB.XYZ;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [XmlRootAttribute(Namespace = "", IsNullable = false), Serializable]
    public class MortiseBvx : OperationBaseBvx
    {
        #region Object
        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        [XmlAttribute()]
        public double Z { get; set; }

        [XmlAttribute()]
        public double RotationX { get; set; }

        [XmlAttribute()]
        public double RotationY { get; set; }

        [XmlAttribute()]
        public double RotationZ { get; set; }

        [XmlAttribute()]
        public double Length { get; set; }

        [XmlAttribute()]
        public double Width { get; set; }

        [XmlAttribute]
        public bool DepthInfinite { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        [XmlAttribute()]
        public double Offset { get; set; }

        [XmlAttribute]
        public MortiseShape Shape { get; set; } = MortiseShape.Radius;

        [XmlAttribute]
        public bool Chamfer { get; set; }

        /// <summary>
        /// ChamferDepth and ChamferOffset are written only when their Specified flags are true;
        /// nothing in this class sets those flags, so both stay out of the file unless a caller
        /// sets them.
        /// </summary>
        [XmlAttribute()]
        public double ChamferDepth { get; set; }

        [XmlIgnore]
        public bool ChamferDepthSpecified { get; set; }

        [XmlAttribute()]
        public double ChamferOffset { get; set; }

        [XmlIgnore]
        public bool ChamferOffsetSpecified { get; set; }

        /// <summary>
        /// While false, Shape is left out of the file; CreateOperation sets it.
        /// </summary>
        [XmlIgnore]
        public bool ShapeSpecified { get; set; }

        [XmlAttribute()]
        public double CornerRadius { get; set; }

        /// <summary>
        /// While false, CornerRadius is left out; CreateOperation sets it for a nonzero radius.
        /// </summary>
        [XmlIgnore]
        public bool CornerRadiusSpecified { get; set; }

        [XmlAttribute]
        public AlignmentType AlignWidth { get; set; } = AlignmentType.Center;

        [XmlAttribute()]
        public string Produced { get; set; }

        [XmlAttribute()]
        public SplinterFreeEnum SplinterFree { get; set; }

        [XmlAttribute()]
        public int ProductionPriority { get; set; }

        [XmlAttribute()]
        public bool IsInternalOperation { get; set; }

        [XmlAttribute()]
        public bool DoNotSubtractFromPart { get; set; }

        [XmlAttribute()]
        public ProductionStateEnum ProductionState { get; set; }

        [XmlAttribute()]
        public string StrategyKey { get; set; }

        [XmlAttribute()]
        public string AllowMachiningCollision { get; set; }

        [XmlAttribute()]
        public string AutomaticOffcut { get; set; }
        #endregion

        public MortiseBvx()
        {
            // Stamps the inherited Version on every instance, including those built by
            // CreateOperation, before any property is filled.
            Version = "2.1.0";
        }

        public static MortiseBvx CreateOperation(Document doc, IParsedSheat parsedElement, MortiseCut cI, bool makeInfinite)
        {
            // Any exception thrown during the build is swallowed and the method returns null, so a
            // caller must test the result for null.
            try
            {
                var bvxOp = new MortiseBvx();

                bvxOp.FrameId = OperationsBvx.GetRederenceSide(cI.Position);
                // A specific cut shape takes priority, and only a NoType shape falls back to the
                // cut type: NoType with SquaredMortise gives Square, and NoType with any other
                // type gives Round.
                if (cI.Shape != ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.TenonShape.NoType)
                {
                    bvxOp.Shape = ConvertToTenonShape(cI.Shape);
                }
                else
                {
                    bvxOp.Shape = cI.Type == ZenveFen.GeometryAnalyzer.Enums.CutType.SquaredMortise ? MortiseShape.Square : MortiseShape.Round;
                }
                // Because this flag is set unconditionally, every created operation writes Shape,
                // even when it equals the Radius default.
                bvxOp.ShapeSpecified = true;
                bvxOp.X = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                bvxOp.Y = cI.DistanceFromReferenceSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                // The zero test runs on the rounded value, so a radius that rounds to 0.00 mm
                // counts as no radius and is omitted.
                bvxOp.CornerRadius = cI.CornerRadius.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                bvxOp.CornerRadiusSpecified = bvxOp.CornerRadius != 0;


                // Length, Width and Depth are only converted; Z, RotationX, RotationY and Offset
                // are never set here and are written as 0.
                bvxOp.Length = cI.CutLenght.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                bvxOp.Width = cI.CutWidth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);
                bvxOp.Depth = cI.CutDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2);

                // The distance is taken between the bounding plane on the cut's side and the plane
                // with the opposite normal, in internal units, so it compares directly with the
                // unconverted CutDepth.
                var boundigPlane = parsedElement.BP.GetBoundingPlaneByPosition(cI.Position);
                var oppBoundingPlane = parsedElement.BP.FindPlaneByNormal(boundigPlane.Normal.Negate(), false);
                var distance = boundigPlane.DistanceTo(oppBoundingPlane);
                // && binds tighter than ||, so this reads (makeInfinite && depth reaches distance)
                // || depth is 0: a zero-depth cut is infinite even when makeInfinite is false, and
                // a depth of at least the plane distance is infinite only when makeInfinite is
                // true.
                bvxOp.DepthInfinite = makeInfinite && cI.CutDepth.IsMoreOrEqual(distance) || cI.CutDepth.IsDoublesEqual(0);

                bvxOp.AlignWidth = AlignmentType.Center;

                var angleDir = cI.AngleDir;
                // The cut's AngleDir is measured on CutPositionPlane against the normal of the
                // right bounding plane, then converted to decimal degrees with 2 as the rounding
                // argument to give RotationZ.
                var angle = angleDir.GetAngleOnPlane(parsedElement.BP.Right.Normal, cI.CutPositionPlane, false, true, true);
                bvxOp.RotationZ = angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);
                return bvxOp;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Maps CircularMortise to Radius and RectangularMortise to Square; every other value,
        /// NoType included, becomes Round.
        /// </summary>
        public static MortiseShape ConvertToTenonShape(TenonShape cIShape)
        {
            switch (cIShape)
            {
                case TenonShape.CircularMortise:
                    return MortiseShape.Radius;

                case TenonShape.RectangularMortise:
                    return MortiseShape.Square;

                default:
                    return MortiseShape.Round;
            }
        }
    }
}
