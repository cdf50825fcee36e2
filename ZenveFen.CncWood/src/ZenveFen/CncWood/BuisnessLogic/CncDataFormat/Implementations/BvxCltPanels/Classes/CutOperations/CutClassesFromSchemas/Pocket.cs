/*
 * Describes a rectangular pocket operation as XML attributes and builds one from cut geometry
 * parsed out of a Revit document. Each CreateOperation overload reads a parsed cut, converts its
 * lengths from Revit internal units to millimetres and its angles to decimal degrees through
 * MyUnit, and sets position, size, depth and rotations. The HousingCut overload also measures the
 * element's thickness at the cut face to decide whether the pocket goes through. Both overloads
 * return null when a required input is missing or when any step throws, so callers must check the
 * result.
 */
using System;
using System.Xml.Serialization;

using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using DisplayUnitType = Autodesk.Revit.DB.DisplayUnitType;
using UnitType = Autodesk.Revit.DB.UnitType;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Pocket : OperationBaseBvx
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Y { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RotationX { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RotationY { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RotationZ { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ShearAngleXY { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ShearAngleYX { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DimensionX { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DimensionY { get; set; }

        /// <summary>
        /// The initializer runs on every construction, including objects XmlSerializer creates, so
        /// AlignX is Center unless set otherwise. AlignY has no initializer and starts at the zero
        /// value of AlignmentType.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AlignmentType AlignX { get; set; } = AlignmentType.Center;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AlignmentType AlignY { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Infinite { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Depth { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PlungeType { get; set; }

        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr { get; set; }

        /// <summary>
        /// Sets the inherited Version on every instance, including those made by the factory
        /// methods and those XmlSerializer creates before it applies the input's attribute values.
        /// </summary>
        public Pocket()
        {
            Version = "2.1.0";
        }

        /// <summary>
        /// Создает карман на основе гнезда
        /// </summary>
        /// <param name="ci">Гнездо</param>
        public static Pocket CreateOperation(Autodesk.Revit.DB.Document doc, IParsedElement parsedElement, HousingCut ci, bool makeInfinite)
        {
            try
            {
                // The cut is read through SeatCut. The null check on ci comes first, so no member
                // is touched when there is no cut.
                SeatCut seat = ci;
                if (ci != null &&
                    seat.CutPositionPlane != null &&
                    seat.AngleDir != null)
                {
                    // Lengths are converted to millimetres with a rounding argument of 2. X comes
                    // from the distance to the start and Y from the distance to the reference
                    // side, and both alignments are set to Center.
                    var box = new Pocket()
                    {
                        FrameId = OperationsBvx.GetRederenceSide(seat.Position),
                        X = MyUnit.ConvertFromApiWithRoundingSpecified(seat.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        Y = MyUnit.ConvertFromApiWithRoundingSpecified(seat.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        DimensionX = MyUnit.ConvertFromApiWithRoundingSpecified(seat.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        AlignX = AlignmentType.Center,
                        DimensionY = MyUnit.ConvertFromApiWithRoundingSpecified(seat.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        AlignY = AlignmentType.Center,
                        Depth = MyUnit.ConvertFromApiWithRoundingSpecified(seat.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2)
                    };
                    // Takes the bounding face the pocket is cut into and the face whose normal
                    // points the opposite way; together they bound the element's thickness at the
                    // cut.
                    var footPrint = parsedElement.BP.GetBoundingPlaneByPosition(seat.Position);
                    var opposite = parsedElement.BP.FindPlaneByNormal(footPrint.Normal.Negate(), false);

                    // Feeds the through-cut test below. With makeInfinite true, a depth of at
                    // least dist marks the pocket Infinite: for a 200 mm thick panel, a cut 200 mm
                    // or deeper qualifies. A depth equal to zero marks it Infinite whatever
                    // makeInfinite says. Depth and dist are both compared in internal units,
                    // before any millimetre conversion.
                    var dist = footPrint.DistanceTo(opposite);

                    //Is infinite?
                    box.Infinite = (makeInfinite && DoubleUtilities.IsMoreOrEqual(seat.CutDepth, dist)) || DoubleUtilities.IsDoublesEqual(seat.CutDepth, 0);

                    // Measures, on the cut's position plane, the angle between the cut's AngleDir
                    // and the normal of the element's Right bounding plane.
                    var angle = VectorExtentions.GetAngleOnPlane(seat.AngleDir, parsedElement.BP.Right.Normal, seat.CutPositionPlane, false, true, true);

                    // RotationZ takes that angle, RotationY the bevel and RotationX the cut's own
                    // rotation angle, each converted from internal angle units to decimal degrees
                    // with a rounding argument of 2.
                    box.RotationZ = MyUnit.ConvertFromApiWithRoundingSpecified(angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);
                    box.RotationY = MyUnit.ConvertFromApiWithRoundingSpecified(seat.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);
                    box.RotationX = MyUnit.ConvertFromApiWithRoundingSpecified(seat.RotationAngle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);
                    return box;
                }
            }
            catch
            {
                // ignored
            }

            // Reached when ci, its position plane or its angle direction is null, or after a
            // swallowed exception.
            return null;
        }

        /// <summary>
        /// Создает карман со слепым дном из гнезда прямоугольного
        /// </summary>
        public static Pocket CreateOperation(
            Autodesk.Revit.DB.Document doc, IParsedElement parsedElement, RectHoleCut ci)
        {
            try
            {
                // Uses the same guard as the HousingCut overload. Here parsedElement supplies only
                // its Right plane normal, so no thickness is measured.
                if (ci != null &&
                    ci.CutPositionPlane != null &&
                    ci.AngleDir != null)
                {
                    // Infinite is fixed to false, so a pocket from a rectangular hole always keeps
                    // a bottom at Depth, even when that depth reaches through the element.
                    var box = new Pocket()
                    {
                        FrameId = OperationsBvx.GetRederenceSide(ci.Position),
                        X = MyUnit.ConvertFromApiWithRoundingSpecified(ci.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        Y = MyUnit.ConvertFromApiWithRoundingSpecified(ci.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        DimensionX = MyUnit.ConvertFromApiWithRoundingSpecified(ci.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        AlignX = AlignmentType.Center,
                        DimensionY = MyUnit.ConvertFromApiWithRoundingSpecified(ci.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        AlignY = AlignmentType.Center,
                        Depth = MyUnit.ConvertFromApiWithRoundingSpecified(ci.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                        Infinite = false
                    };


                    var angle = VectorExtentions.GetAngleOnPlane(ci.AngleDir, parsedElement.BP.Right.Normal, ci.CutPositionPlane, false, true, true);

                    box.RotationZ = MyUnit.ConvertFromApiWithRoundingSpecified(angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);
                    // A RectHoleCut contributes no bevel or tilt: only RotationZ follows the cut
                    // direction.
                    box.RotationY = 0;
                    box.RotationX = 0;
                    return box;
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

    }
}
