/*
 * Builds a Slot machining operation for XML export from a SeatCut taken from a Revit document.
 * CreateOperation passes the cut's lengths and angles through MyUnit conversions against the
 * document. It then derives RotationZ from the cut direction, measured on the cut position plane
 * after that direction has been turned toward the front of the left side plane. When geometry is
 * missing or any step throws, it returns null instead of throwing, so callers must check the
 * result.
 */
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Slot : OperationBaseBvx {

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
        [XmlAttribute]
        public double DimensionX { get; set; }
        [XmlAttribute]
        public bool Infinite { get; set; }
        [XmlAttribute]
        public double Depth { get; set; }
        /// <summary>
        /// CreateOperation never assigns AlignX, so every slot it builds keeps Center.
        /// </summary>
        [XmlAttribute]
        public AlignmentType AlignX { get; set; } = AlignmentType.Center;

        /// <summary>
        /// Every new Slot starts with Version 2.1.0, including one that XmlSerializer creates
        /// through this parameterless constructor.
        /// </summary>
        public Slot() {
            Version = "2.1.0";
        }

        public static Slot CreateOperation(Document doc, 
            SeatCut ci) {
            try {
                // All five geometry values are needed by the RotationZ steps below. If any of them
                // is null, no Slot is built and control falls through to return null.
                if (ci.InsertionPoint != null && ci.AngleDir != null && ci.CutPositionPlane != null && ci.LeftSidePlane != null && ci.RightSidePlane != null) {
                    // X is passed 1 as the last conversion argument and the other lengths and
                    // angles 2. Z is fixed at 0 and Infinite at false, whatever the cut says.
                    Slot slot = new Slot {
                        Infinite = false,
                        FrameId = OperationsBvx.GetRederenceSide(ci.Position),
                        DimensionX = MyUnit.ConvertFromApiWithRoundingSpecified(ci.CutLenght,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        Depth = MyUnit.ConvertFromApiWithRoundingSpecified(ci.CutDepth,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        X = MyUnit.ConvertFromApiWithRoundingSpecified(ci.DistanceFromStart1,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 1),
                        Y = MyUnit.ConvertFromApiWithRoundingSpecified(ci.DistanceFromReferenceSide,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        Z = 0,
                        RotationX = MyUnit.ConvertFromApiWithRoundingSpecified(ci.RotationAngle,
                            DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2),
                        RotationY = MyUnit.ConvertFromApiWithRoundingSpecified(ci.Bevel,
                            DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2)
                    };
                    // Tests a point 1e+06 units along AngleDir from InsertionPoint. If that point
                    // is not in front of LeftSidePlane by its normal (tolerance 0.017), AngleDir
                    // is negated and stored back in ci. The angle below is then measured from a
                    // direction on the normal's side.
                    if (!PlaneUtils.IsPointInFrontOfPlaneByNormal(ci.InsertionPoint + ci.AngleDir * 1e+06, ci.LeftSidePlane, false, 0.017))
                    {
                        ci.AngleDir = ci.AngleDir.Negate();
                    }

                    var angleOnPlane = ci.AngleDir.GetAngleOnPlane(ci.LeftSidePlane.Normal, ci.CutPositionPlane, false, true, true);
                    // Angles above 3π/2 are shifted down by 2π. For example, 5.0 becomes about
                    // -1.283 while 4.0 stays as it is, so near-full turns are reported as small
                    // negative rotations.
                    if (angleOnPlane > 4.71238898038469)
                    {
                        angleOnPlane = angleOnPlane - 6.283185307179586;
                    }
                    // The wrapped angle is converted with the same angle settings and 2 as the
                    // last argument, like RotationX and RotationY.
                    slot.RotationZ = MyUnit.ConvertFromApiWithRoundingSpecified(angleOnPlane,
                    DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);

                    return slot;
                }
            }
            catch {
            }
            // Reached when the null guard fails or when an exception from a conversion or geometry
            // helper has been discarded by the empty catch.
            return null;
        }
    }
}
