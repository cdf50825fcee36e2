/*
 * Defines the XML data object for a dovetail mortise and a factory that fills it from a parsed
 * DovetailMortise cut in a Revit document. The factory picks the reference side from the cut
 * position and lets two orientations override it. It converts lengths from Revit internal units to
 * millimetres and angles to decimal degrees. When the cut reports no flank angle, it derives one
 * from a "CNC Width" parameter on the cutting element. Values are typed as double, bool, int and
 * enums, and the constructor fixes Version. The factory returns null for a null cut or when any
 * step throws.
 */
using System;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// Only WidthCorrection and OffsetCorrection are optional through Specified flags. Every other
    /// value, including false bools and zero numbers, is written as an attribute.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class DovetailMortiseBvx : OperationBaseBvx {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Y {
            get;
            set;
        }

        /// <summary>
        /// CreateOperationAlongSideByDetail never assigns Z, RotationX, RotationY, MiddlePlane,
        /// Offset or RotationAngle, so its output writes 0 for each.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RotationX {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RotationY {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RotationZ {
            get;
            set;
        }

        /// <summary>
        /// The factory leaves this false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool MortiseLengthInfinite {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Length {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Width {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Depth {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MiddlePlane {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double FlankAngle {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cone {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Offset {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RotationAngle {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool RoundEnd {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WidthCorrection {
            get;
            set;
        }

        /// <summary>
        /// XmlSerializer writes WidthCorrection only while this is true and sets it when the
        /// attribute is read. The factory leaves it false, so the correction is omitted from its
        /// output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WidthCorrectionSpecified {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double OffsetCorrection {
            get;
            set;
        }

        /// <summary>
        /// Governs OffsetCorrection the same way and is likewise left false by the factory.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OffsetCorrectionSpecified {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Produced {
            get;
            set;
        }

        /// <summary>
        /// Enum attributes are written using the enum's member names. The factory leaves
        /// SplinterFree and ProductionState at their zero values.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SplinterFreeEnum SplinterFree
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ProductionPriority {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsInternalOperation {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DoNotSubtractFromPart
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProductionStateEnum ProductionState
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AllowMachiningCollision {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AutomaticOffcut
        {
            get;
            set;
        }

        /// <summary>
        /// XmlSerializer calls this parameterless constructor before reading attributes, so Version
        /// stays "2.1.0" unless the input supplies another value.
        /// </summary>
        public DovetailMortiseBvx()
        {
            Version="2.1.0";
        }

        /// <summary>
        /// Builds the operation from a parsed cut. It returns null when cI is null or when any
        /// conversion or parameter lookup throws, never a partly filled object.
        /// </summary>
        public static DovetailMortiseBvx CreateOperationAlongSideByDetail(Document doc, IParsedSheat parsedSheat, DovetailMortise cI)
        {
            DovetailMortiseBvx resultChopping = null;
            try
            {
                if (cI != null)
                {
                    resultChopping = new DovetailMortiseBvx();
                    // The reference side follows cI.Position by default. The two checks below
                    // replace it for orientations XMinOrYMin and YMinOrXMax; any other orientation
                    // keeps this value.
                    resultChopping.FrameId = OperationsBvx.GetRederenceSide(cI.Position);
                    if (cI.Orientation == ZenveFen.Geometry.VectorDirection.XMinOrYMin)
                    {
                        // An XMinOrYMin orientation maps to the XMinOrYMax side whatever
                        // cI.Position is.
                        resultChopping.FrameId = OperationsBvx.GetRederenceSide(CutPosition.XMinOrYMax);
                    }
                    else
                    {
                        if (cI.Orientation == ZenveFen.Geometry.VectorDirection.YMinOrXMax)
                        {
                            // A YMinOrXMax orientation maps to the XMaxOrYMin side.
                            resultChopping.FrameId = OperationsBvx.GetRederenceSide(CutPosition.XMaxOrYMin);
                        }
                    }
                    // Lengths go from Revit internal units to millimetres with 9 passed as the
                    // rounding argument. Angles further down use decimal degrees with 2.
                    resultChopping.X = Revit.UnitUtilities.MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 9);
                    resultChopping.Y = Revit.UnitUtilities.MyUnit.ConvertFromApiWithRoundingSpecified(cI.CrossMeas, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 9);
                    resultChopping.Length = Revit.UnitUtilities.MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLength, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 9);
                    resultChopping.Depth = Revit.UnitUtilities.MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 9);
                    resultChopping.Width = Revit.UnitUtilities.MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 9);
                    resultChopping.RotationZ = Revit.UnitUtilities.MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);
                    // For the start-rotation-90° cut type the measured angle is discarded and
                    // RotationZ is written as 0.
                    if (cI.Type == CutType.DovetailMortiseStartRotation90Deg)
                    {
                        resultChopping.RotationZ = 0;
                    }
                    resultChopping.Cone = 0;

                    // The parsed flank angle is taken first; the block below replaces it only when
                    // that angle equals zero.
                    resultChopping.FlankAngle = Revit.UnitUtilities.MyUnit.ConvertFromApiWithRoundingSpecified(cI.FlankAngle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);
                    if (DoubleUtilities.IsDoublesEqual(cI.FlankAngle, 0))
                    {
                        if (cI.CutData?.CuttingElement != null)
                        {
                            // The derived angle is used only when the cutting element has no "CNC
                            // Flank Angle" parameter on its instance or type. When CutData or its
                            // element is null, the parsed zero stays.
                            if (ElementUtils.ParameterUtils.GetParameter_InstanceOrType(cI.CutData.CuttingElement, "CNC Flank Angle") == null)
                            {
                                // cncWidth is not converted, so it is compared and combined with
                                // cI.CutWidth and cI.CutDepth in the same internal units. A width
                                // equal to 0 skips the derivation.
                                var cncWidth = ElementUtils.ParameterUtils.GetParameterValueAsDoubleNotNullable(ElementUtils.ParameterUtils.GetParameter_InstanceOrType(cI.CutData?.CuttingElement, "CNC Width"));
                                if (!DoubleUtilities.IsDoublesEqual(cncWidth, 0))
                                {
                                    if (cncWidth > cI.CutWidth)
                                    {
                                        // Worked example: cncWidth 0.3, CutWidth 0.1 and CutDepth
                                        // 0.1 give b = 0.1 and a ratio of 1. Math.Atan returns π/4
                                        // radians, which converts to 45 degrees, so FlankAngle =
                                        // 90 − 45 = 45. A cncWidth not above CutWidth keeps the
                                        // zero angle.
                                        var b = (cncWidth - cI.CutWidth) / 2;
                                        var sin = cI.CutDepth / b;
                                        resultChopping.FlankAngle = 90 - Revit.UnitUtilities.MyUnit.ConvertFromApiWithRoundingSpecified(Math.Atan(sin), DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2);
                                    }
                                }

                            }
                        }
                    }

                    // Factory output always carries RoundEnd false.
                    resultChopping.RoundEnd = false;
                    return resultChopping;
                }

            }
            catch (Exception )
            {
                // Any exception, for example from a unit conversion or parameter read, is
                // swallowed and reaches the caller only as a null result.
                resultChopping = null;
            }

            // Reached when cI is null or after an exception; the successful path returns inside
            // the try block.
            return resultChopping;
        }
    }
}
