/*
 * Builds an XML-serializable free-contour machining operation from a parsed free contour cut on a
 * sheet. CreateOperationByDetail converts the cut depth to millimetres with nine decimals. It
 * applies the same thickness rule as drilling to choose between an infinite and a value depth,
 * then hands the cut's curve loop to CreateContour. CreateContour walks the curves as a chain,
 * reversing any that point backwards, and maps each end point into sheet coordinates. It emits a
 * start point, one line item per straight curve and two arc items per arc. The list can optionally
 * be closed by repeating the start point.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Freeform : OperationBaseBvx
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
        [XmlAttribute]
        public FreeformDepthUsing DepthUsing { get; set; }
        [XmlAttribute]
        public double Depth { get; set; }
        [XmlAttribute]
        public FreeformToolUsage ToolUsage { get; set; }
        [XmlAttribute]
        public AlignmentType Align { get; set; }
        [XmlAttribute]
        public string Tool { get; set; }
        [XmlAttribute]
        public string Produced { get; set; }
        [XmlAttribute]
        public SplinterFreeEnum SplinterFree { get; set; }
        [XmlAttribute]
        public int ProductionPriority { get; set; }
        [XmlAttribute]
        public bool IsInternalOperation { get; set; }
        [XmlAttribute]
        public string DoNotSubtractFromPart { get; set; }
        [XmlAttribute]
        public ProductionStateEnum ProductionState { get; set; }
        [XmlAttribute]
        public string StrategyKey { get; set; }
        [XmlAttribute]
        public string AllowMachiningCollision { get; set; }
        [XmlAttribute]
        public string AutomaticOffcut { get; set; }
        /// <summary>
        /// The element name follows the runtime type, so Items may only contain PointBvx,
        /// LineBvx or ArcBvx; any other type makes serialization fail.
        /// </summary>
        [XmlElement("ContourPoint", typeof(Outline.PointBvx))]
        [XmlElement("ContourLine", typeof(Outline.LineBvx))]
        [XmlElement("ContourArc", typeof(Outline.ArcBvx))]
        public List<Object> Items { get; set; }

        public Freeform()
        {
            // Set in the constructor, so each Freeform, whether built here or directly, carries
            // this Version unless a caller changes it.
            this.Version = "2.1.1";
        }

        /// <summary>
        /// Any exception, including a null cI or a missing opposite plane, is caught and turns into
        /// a null result.
        /// </summary>
        public static Freeform CreateOperationByDetail(Autodesk.Revit.DB.Document doc, IParsedSheat parsedSheat, FreeContourCut cI, bool makeInfinite)
        {
            try
            {
                Freeform operation = new Freeform
                {
                    FrameId = OperationsBvx.GetRederenceSide(cI.Position),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 9),
                };

                var bp = parsedSheat.BP.GetBoundingPlaneByPosition(cI.Position);
                var inverseBp = parsedSheat.BP.FindPlaneByNormal(bp.Normal.Negate());
                double plThick = bp.DistanceTo(inverseBp);
                // Same rule as drilling, applied to CutDepth in API units. Depth 0 is always
                // Infinite; depth at or above the panel thickness is Infinite only when
                // makeInfinite is true.
                operation.DepthUsing = ((makeInfinite && DoubleUtilities.IsMoreOrEqual(cI.CutDepth, plThick)) || DoubleUtilities.IsDoublesEqual(cI.CutDepth, 0)) ? FreeformDepthUsing.Infinite : FreeformDepthUsing.Value;

                XYZ center = cI.ProfileContour.ContourLoop.GetCenter();
                BvxCltPanelsFormat.RecalculatePointBySheat(doc, parsedSheat.BP, center);
                
                // closeLoop is false, so the item list ends at the last curve's end point and does
                // not repeat the start.
                operation.Items = CreateContour(doc, parsedSheat.BP, cI.ProfileContour.ContourLoop, false);
                return operation;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// contourCurves must hold at least one curve, or indexing element 0 throws. The curves are
        /// expected in chain order, each touching the one before it. The result holds PointBvx,
        /// LineBvx and ArcBvx objects in the order they should be cut.
        /// </summary>
        public static List<object> CreateContour(Autodesk.Revit.DB.Document doc, BoundingPlanes parsedElementBp, List<Curve> contourCurves, bool closeLoop = false)
        {
            var contour = new List<object>();
            var startXyz = contourCurves[0].EndPoint(0);
            // If the first curve's start touches the second curve but its end does not, the first
            // curve is stored backwards, so the path starts from its end. Example: A stored as P1
            // to P0 and B as P1 to P2; A's start P1 touches B and P0 does not, so the start is P0.
            if (contourCurves.Count > 1
                && TouchesCurve(contourCurves[0].EndPoint(0), contourCurves[1])
                && !TouchesCurve(contourCurves[0].EndPoint(1), contourCurves[1]))
            {
                startXyz = contourCurves[0].EndPoint(1);
            }
            var x0 = BvxCltPanelsFormat.RecalculatePointBySheat(doc, parsedElementBp, startXyz);
            var ptStart = new Outline.PointBvx
            {
                X = x0.X,
                Y = x0.Y,
                CuttingCreationState = CuttingCreationState.Automatic,
            };
            contour.Add(ptStart);
            var v0Prev = startXyz;
            for (int i = 0; i < contourCurves.Count; i++)
            {
                var curve = contourCurves[i];
                
                // Reversing makes each curve run away from the previous point. If neither end
                // matches v0Prev, the curve is used as stored, and its end becomes the next
                // reference point.
                if(curve.EndPoint(1).AreEqual(v0Prev))
                {
                    curve = curve.CreateReversed();
                }
                v0Prev = curve.EndPoint(1);

                if (curve is Arc)
                {
                    var arc = curve as Arc;
                    var dir = arc.Direction();
                    // CCW when the vector from the arc centre to its midpoint lies on the left of
                    // the arc's Direction() relative to the sheet's top side, otherwise CW.
                    var settedDirection = arc.Center.GetVector(arc.MiddlePoint()).IsOnLeft(dir, parsedElementBp.TopSide)
                        ? ContourArcDirection.CCW
                        : ContourArcDirection.CW;

                    // Each arc becomes two ArcBvx items with the same radius and direction: the
                    // first ends at the arc's midpoint, the second at its end. A half circle is
                    // thus written as two quarter arcs.
                    var p0 = BvxCltPanelsFormat.RecalculatePointBySheat(doc, parsedElementBp, arc.MiddlePoint());

                    var contourArc0 = new Outline.ArcBvx()
                    {
                        Direction = settedDirection,
                        Radius = MyUnit.ConvertFromApiWithRounding(arc.Radius, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true),
                        X = p0.X,
                        Y = p0.Y,
                        CuttingCreationState = CuttingCreationState.Automatic,
                    };
                    contour.Add(contourArc0);

                    var contourArc = new Outline.ArcBvx()
                    {
                        Direction = settedDirection,
                        Radius = MyUnit.ConvertFromApiWithRounding(arc.Radius, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true),
                    };
                    var p = BvxCltPanelsFormat.RecalculatePointBySheat(doc, parsedElementBp, arc.EndPoint(1));
                    contourArc.X = p.X;
                    contourArc.Y = p.Y;
                    contourArc.CuttingCreationState = CuttingCreationState.Automatic;
                    contour.Add(contourArc);
                }
                else
                {
                    // A straight curve contributes only its end point; its start is the previous
                    // item's point.
                    var p = BvxCltPanelsFormat.RecalculatePointBySheat(doc, parsedElementBp, curve.EndPoint(1));
                    var contourLine = new Outline.LineBvx()
                    {
                        X = p.X,
                        Y = p.Y,
                        CuttingCreationState = CuttingCreationState.Automatic,
                    };
                    contour.Add(contourLine);
                }
            }
            if (closeLoop)
            {
                // The same PointBvx instance is appended a second time, so the list begins and
                // ends with one shared object.
                contour.Add(ptStart);
            }
            return contour;
        }

        private static bool TouchesCurve(XYZ point, Curve curve)
        {
            // True when the point matches either end of the curve under AreEqual.
            return point.AreEqual(curve.EndPoint(0)) || point.AreEqual(curve.EndPoint(1));
        }

    }


}
