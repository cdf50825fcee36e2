/*
 * Builds straight reference curves for Revit elements (structural framing, walls, curtain panels,
 * parts, ducts) that detail rules measure from, choosing the source curve by element kind and by
 * the rule's X-axis location. GetElementCurve is the entry point: it picks a horizontal source
 * curve (a beam centerline, a panel line or a recalculated location curve), may turn it into a
 * vertical segment at one end through GetStartEndCurve, and finally orients wall curves with
 * SetElementCurveByExteriorSide. The beam helpers move a point on the location line onto a face of
 * the cross-section, using justification coefficients, the bend angle and the Y/Z offset
 * parameters. All members are static and keep no state between calls, and many of them swallow
 * exceptions and return null or their unchanged input.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using WorkShop = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.InsertExtensions
{
    public class Curves
    {
        /// <summary>
        /// Private so the class cannot be instantiated; it is used only through its static members.
        /// </summary>
        private Curves()
        {

        }

        /// <summary>
        /// Shifts the element's recalculated location line by half the beam height along
        /// GetVectorByZ and keeps its direction and length. Example: start (0,0,0), direction
        /// (1,0,0), length 10, H = 1, vector (0,0,1) gives the line (0,0,0.5)–(10,0,0.5). Any
        /// failure, such as a missing location curve or a location curve that is not a Line,
        /// returns null.
        /// </summary>
        public static Curve GetCenterline(Element e)
        {

            try
            {
                var oXYZ = ZenveFen.Geometry.LocationUtils.GetVectorOfElementLocationLine(e);
                Curve eCurveOld = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);
                double sizeCoef = ZenveFen.ElementUtils.BeamUtils.GetH(e) / 2;
                double eCurveLength = eCurveOld.GetLength();
                // The `as Line` cast yields null for arcs and other curves, so reading Direction
                // throws and the method falls through to the null return.
                XYZ dir = (eCurveOld as Line).Direction;
                XYZ start = eCurveOld.GetEndPoint(0);
                XYZ vector = GetVectorByZ(e);
                XYZ insPoint = start + vector * sizeCoef;
                // The end is rebuilt from the shifted start rather than shifted separately, so the
                // result is parallel to the original and exactly as long.
                XYZ endPoint = insPoint + dir * eCurveLength;
                return LineUtils.NewLineBound(insPoint, endPoint);
            }
            catch { }

            return null;
        }

        /// <summary>
        /// For a curtain panel hosted in a wall, returns a horizontal line centred on the panel's
        /// transform origin, running along the host wall, with the panel width as its length.
        /// Non-panels, unhosted panels and panels whose host is not a Wall return null. Example:
        /// origin (5,0,3), wall direction (1,0,0), width 4 gives (3,0,3)–(7,0,3).
        /// </summary>
        public static Curve GetPanelLocationCurve(Element element)
        {
            Curve curveResult = null;

            if (element is Panel)
            {
                try
                {
                    Panel panel = element as Panel;

                    if (panel.Host != null)
                    {
                        Element host = panel.Host;
                        if (host is Wall)
                        {

                            // A failure in this block is caught and leaves the value assigned so
                            // far.
                            curveResult = LocationExtensionUtils.GetLocationCurveCurveRecalculated(host);

                            // Stays 0 when the offset parameter is absent or cannot be read, so a
                            // missing parameter shifts nothing.
                            double offset = 0;

                            Parameter thicknessParam = ParameterUtils.GetParameter_InstanceOrType(element, BuiltInParameter.CURTAIN_WALL_SYSPANEL_OFFSET);

                            if (thicknessParam != null)
                            {
                                try
                                {
                                    offset = thicknessParam.GetParameterValueAsDoubleNotNullable();
                                }
                                catch
                                {
                                }
                            }

                            // The panel's transform origin supplies the centre of the final line,
                            // including its elevation.
                            var wallTransform = panel.Transform;
                            var wallStartPoint = curveResult.GetEndPoint(0);
                            var wallEndPoint = curveResult.GetEndPoint(1);

                            var start = new XYZ(wallStartPoint.X, wallStartPoint.Y, wallTransform.Origin.Z) + panel.FacingOrientation * offset;
                            var end = new XYZ(wallEndPoint.X, wallEndPoint.Y, wallTransform.Origin.Z) + panel.FacingOrientation * offset;

                            var wallCurve = LineUtils.NewLineBound(start, end);
                            var wallLine = curveResult as Line;
                            // A straight host gives its direction directly; for any other host
                            // curve, the tangent at the point nearest the panel origin (raw
                            // parameter, not normalized) is used, made unit length.
                            XYZ wallDirection = wallLine != null ? wallLine.Direction : curveResult.ComputeDerivatives(curveResult.Project(wallTransform.Origin).Parameter, false).BasisX.Normalize();
                            // The host curve's full length is the fallback when no width parameter
                            // is found or it cannot be read.
                            double panelLength = curveResult.Length;

                            Parameter panelLengthParam = ParameterUtils.GetParameter_InstanceOrType(element, BuiltInParameter.CURTAIN_WALL_PANELS_WIDTH);
                            if (panelLengthParam != null)
                            {
                                try
                                {
                                    panelLength = panelLengthParam.GetParameterValueAsDoubleNotNullable();
                                }
                                catch
                                {
                                }
                            }

                            // Stepping back half the width from the origin centres the line on the
                            // panel.
                            var insPoint = wallTransform.Origin + wallDirection.Negate() * (panelLength / 2);

                            curveResult = LineUtils.NewLineBound(insPoint, insPoint + wallDirection * panelLength);
                        }
                    }
                }
                catch { }
            }

            return curveResult;
        }

        /// <summary>
        /// Gives the element's local "up" as a cross product of its facing and hand orientations,
        /// or world Z for anything that is not a FamilyInstance. Cross products are
        /// anti-commutative, so swapping the operands when exactly one orientation is flipped
        /// reverses the sign. Example: facing (0,1,0) and hand (1,0,0), unflipped, give (0,0,-1),
        /// while a single flip gives (0,0,1).
        /// </summary>
        public static XYZ GetVectorByZ(Element element)
        {
            XYZ result = null;

            if (element is FamilyInstance)
            {
                var fi = element as FamilyInstance;

                if ((fi.FacingFlipped && fi.HandFlipped))
                {
                    result = fi.FacingOrientation.CrossProduct(fi.HandOrientation);
                }
                else if ((!fi.HandFlipped && !fi.FacingFlipped))
                {
                    result = fi.FacingOrientation.CrossProduct(fi.HandOrientation);
                }
                else
                {
                    result = fi.HandOrientation.CrossProduct(fi.FacingOrientation);
                }
            }
            else
            {
                result = XYZ.BasisZ;
            }

            return result;
        }



        /// <summary>
        /// Picks the reference curve for a rule by its X-axis location: Top, Bottom,
        /// StartInverted/EndInverted, and all other locations, which become vertical segments at
        /// the start or end. `top` is set to true only in the Top branch; in every other branch the
        /// caller's value is left as it was. Whatever the branch, the result passes through
        /// SetElementCurveByExteriorSide, which only changes walls.
        /// </summary>
        public static Curve GetElementCurve(Element e, SDRule rule, ref bool top)
        {
            Curve resultCurve = null;

            if (rule.XAxis.Location == WorkShop.Location.Top)
            {
                top = true;

                // With a ±90° bend angle, a panel takes the plain location curve instead of
                // GetPanelLocationCurve; structural framing gets the centerline whatever the
                // angle.
                if (IsEquals90Degrees(e))
                {
                    if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                    {
                        resultCurve = GetCenterline(e);
                    }
                    else
                    {
                        resultCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);
                    }
                }
                else if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                {
                    resultCurve = GetCenterline(e);
                }
                else if (e is Panel)
                {
                    resultCurve = GetPanelLocationCurve(e);
                }
                else
                {
                    resultCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);
                }

            }
            else if (rule.XAxis.Location == WorkShop.Location.Bottom)
            {
                // Bottom variants use the location curve recalculated to the bottom; the
                // bend-angle test only decides whether a panel gets that curve or its panel line.
                if (IsEquals90Degrees(e))
                {
                    resultCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculatedToBottom(e);
                }
                else if (e is Panel)
                {
                    resultCurve = GetPanelLocationCurve(e);
                }
                else
                {
                    resultCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculatedToBottom(e);
                }

                // Runs after the chain above, so in the Bottom branch structural framing always
                // ends up with the centerline rather than a bottom curve.
                if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                    resultCurve = GetCenterline(e);
            }
            else if (rule.XAxis.Location == WorkShop.Location.StartInverted || rule.XAxis.Location == WorkShop.Location.EndInverted)
            {
                // Every rule other than LineVerticalSideFaces keeps the horizontal reference curve
                // for the inverted locations. Only that rule turns it into a vertical segment at
                // the start point (StartInverted) or the end point (EndInverted).
                if (rule.RuleName != "LineVerticalSideFaces")
                {
                    // The ±90° test and its else-chain pick the same source for each kind of
                    // element: centerline for framing, panel line for panels, recalculated
                    // location curve for everything else.
                    if (IsEquals90Degrees(e))
                    {
                        if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                        {
                            resultCurve = GetCenterline(e);
                        }
                        else if (e is Panel)
                        {
                            resultCurve = GetPanelLocationCurve(e);
                        }
                        else
                        {
                            resultCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);
                        }
                    }
                    else if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                    {
                        resultCurve = GetCenterline(e);
                    }
                    else if (e is Panel)
                    {
                        resultCurve = GetPanelLocationCurve(e);
                    }
                    else
                    {
                        resultCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);
                    }
                }
                else
                {
                    if (e.Category.Id.IntegerValue != (int)BuiltInCategory.OST_StructuralFraming)
                    {
                        // With a ±90° bend angle even a panel takes the location curve here, so
                        // the host-wall reversal below is skipped.
                        if (IsEquals90Degrees(e))
                        {
                            resultCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);
                        }
                        else if (e is Panel)
                        {
                            resultCurve = GetPanelLocationCurve(e);

                            if (rule.RuleName == "LineVerticalSideFaces")
                            {
                                var hostObj = (e as Panel).Host;
                                if (hostObj != null)
                                {
                                    if (hostObj is Wall)
                                    {
                                        // For an unflipped host wall the panel line is reversed.
                                        // This happens before GetStartEndCurve takes its endpoint,
                                        // so it changes which end the vertical segment is built
                                        // at.
                                        if ((!(hostObj as Wall).Flipped))
                                        {
                                            resultCurve = LineUtils.NewLineBound(resultCurve.GetEndPoint(1), resultCurve.GetEndPoint(0));
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            resultCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);
                        }

                        // StartInverted takes endpoint 0 and EndInverted endpoint 1.
                        resultCurve = GetStartEndCurve(e, resultCurve, rule.XAxis.Location == WorkShop.Location.EndInverted ? 1 : 0, rule);
                    }
                    else
                    {
                        // Framing starts from the centerline, so the vertical segment built at the
                        // chosen end is centred on the half-height line.
                        resultCurve = GetCenterline(e);
                        resultCurve = GetStartEndCurve(e, resultCurve, rule.XAxis.Location == WorkShop.Location.EndInverted ? 1 : 0, rule);
                    }
                }
            }
            else
            {
                // Covers the remaining locations, such as StartHeight and EndHeight. Later
                // assignments win: framing is replaced by its centerline, then panels by their
                // panel line.
                resultCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculatedToBottom(e);

                if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                    resultCurve = GetCenterline(e);

                if (e is Panel)
                {
                    resultCurve = GetPanelLocationCurve(e);
                }

                // Only StartHeight uses endpoint 0; every other location reaching this branch uses
                // endpoint 1.
                if (rule.XAxis.Location == WorkShop.Location.StartHeight)
                {
                    resultCurve = GetStartEndCurve(e, resultCurve, 0, rule);
                }
                else
                {
                    resultCurve = GetStartEndCurve(e, resultCurve, 1, rule);
                }

            }

            // Applied last, so for walls the direction of the returned curve follows the exterior
            // side whichever branch built it.
            resultCurve = SetElementCurveByExteriorSide(e, resultCurve);

            return resultCurve;
        }

        /// <summary>
        /// Replaces a curve with a segment at one of its endpoints (0 or 1), sized by element kind.
        /// Walls, curtain panels and other elements rise from the point along world Z, framing and
        /// ducts are centred on it along their own height vector, and parts use their layer's
        /// centre curve.
        /// </summary>
        public static Curve GetStartEndCurve(Element e, Curve oCurve, int endpoint, SDRule rule = null)
        {
            if (e is Wall)
            {
                double wallBaseOffset = (double)ParameterUtils.GetParameterValue(e, BuiltInParameter.WALL_BASE_OFFSET);
                // Orienting first means the endpoint index refers to the exterior-side direction,
                // not the raw location direction.
                oCurve = SetElementCurveByExteriorSide(e, oCurve);

                var point = oCurve.GetEndPoint(endpoint);
                var eHB = GetElementBAndH(e);
                XYZ vectorZ = XYZ.BasisZ;
                // Subtracting the negated Z vector raises the point by the base offset. Example:
                // point at Z 0, base offset 1 and width 0.5 give a segment from Z 1 to Z 1.5.
                XYZ endpoint1 = point - vectorZ.Negate() * wallBaseOffset;
                // For a wall, GetElementBAndH returns the WALL_ATTR_WIDTH_PARAM value, which sets
                // the segment length.
                XYZ endpoint2 = endpoint1 + vectorZ * eHB;

                oCurve = LineUtils.NewLine(endpoint1, endpoint2, true);
            }
            else if (e is Part)
            {
                Part part = e as Part;

                var host = part.GetPartsHost();

                if (rule != null)
                {
                    // For height rules the host's own vertical segment is built first, through
                    // this same method, so that its elevation can be reused below.
                    if (rule.XAxis.Location == WorkShop.Location.StartHeight || rule.XAxis.Location == WorkShop.Location.EndHeight)
                    {
                        oCurve = host.GetLocationCurveCurveRecalculatedToBottom();
                        if (rule.XAxis.Location == WorkShop.Location.StartHeight)
                            oCurve = GetStartEndCurve(host, oCurve, 0, rule);
                        else
                            oCurve = GetStartEndCurve(host, oCurve, 1, rule);
                    }
                }
                if (host is HostObject)
                {
                    var hostObj = host as HostObject;

                    List<Part> partList = new List<Part>();
                    partList.Add(part);

                    // The list holds only this part, so the first layer whose bound part list is
                    // non-empty is the layer containing it.
                    var result = HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(hostObj), partList, XYZ.BasisZ).Find(x => x.Item2.Count > 0);

                    if (result != null)
                    {

                        var curveLine = result.Item1.CenterCurve as Line;

                        XYZ start = null;

                        // The part's segment takes its plan position from the layer centre curve's
                        // origin and its elevation from the incoming curve's origin; the incoming
                        // curve is read as a Line.
                        if (!(oCurve is null))
                        {
                            var ocurveline = oCurve as Line;
                            start = new XYZ(curveLine.Origin.X, curveLine.Origin.Y, ocurveline.Origin.Z);
                        }
                        else
                        {
                            // Without an incoming curve, the layer centre curve's chosen endpoint
                            // is used, elevation included.
                            start = result.Item1.CenterCurve.GetEndPoint(endpoint);
                        }

                        // When no layer matches, oCurve is returned as it came in, or as the host
                        // segment built above.
                        var height = part.GetPartHeight();
                        var vectorX = ZenveFen.Geometry.LocationUtils.GetVectorOfElementLocationLine(host);
                        var vectorY = ZenveFen.Geometry.VectorUtils.GetVectorOfCurveByToPositiveDirection(result.Item1.CenterCurve);
                        XYZ vectorZ = XYZ.BasisZ;
                        var end = start + vectorZ * height;
                        oCurve = LineUtils.NewLine(start, end, true);
                    }
                }
            }
            else if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_CurtainWallPanels)
            {

                // The panel segment starts at the endpoint and rises by the value GetElementBAndH
                // returns, rather than being centred.
                var point = oCurve.GetEndPoint(endpoint);
                var panelHeight = GetElementBAndH(e);

                var vectorX = ZenveFen.Geometry.LocationUtils.GetVectorOfElementLocationLine(e);
                var vectorY = ZenveFen.Geometry.VectorUtils.GetVectorOfCurveByToPositiveDirection(oCurve);

                XYZ vectorZ = XYZ.BasisZ;
                XYZ topPoint = point + vectorZ * panelHeight;

                oCurve = LineUtils.NewLine(point, topPoint, true);
            }
            else if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
            {
                var point = oCurve.GetEndPoint(endpoint);
                double beamheight = ZenveFen.ElementUtils.BeamUtils.GetH(e);

                var vectorX = ZenveFen.Geometry.LocationUtils.GetVectorOfElementLocationLine(e);
                var vectorY = ZenveFen.Geometry.VectorUtils.GetVectorOfCurveByToPositiveDirection(oCurve);

                XYZ vectorZ = XYZ.BasisZ;
                // The operand order is the reverse of GetVectorByZ's, so this vector points the
                // opposite way; because the segment is centred on the point, the sign only decides
                // which end comes first.
                if (e is FamilyInstance)
                {
                    FamilyInstance inst = e as FamilyInstance;
                    if ((inst.FacingFlipped && inst.HandFlipped))
                    {
                        vectorZ = inst.HandOrientation.CrossProduct(inst.FacingOrientation);
                    }
                    else if ((!inst.HandFlipped && !inst.FacingFlipped))
                    {
                        vectorZ = inst.HandOrientation.CrossProduct(inst.FacingOrientation);
                    }
                    else
                    {
                        vectorZ = inst.FacingOrientation.CrossProduct(inst.HandOrientation);
                    }
                }

                // Example: H = 2, point at Z 5 and vectorZ (0,0,1) give a segment from Z 4 to Z 6.
                XYZ endpoint1 = point + vectorZ.Negate() * beamheight / 2;
                XYZ endpoint2 = endpoint1 + vectorZ * beamheight;

                oCurve = LineUtils.NewLine(endpoint1, endpoint2, true);
            }
            else if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctCurves)
            {
                var point = oCurve.GetEndPoint(endpoint);
                double eHB = GetElementBAndH(e);

                XYZ vectorX = ZenveFen.Geometry.LocationUtils.GetVectorOfElementLocationLine(e);
                XYZ vectorY = ZenveFen.Geometry.VectorUtils.GetVectorOfCurveByToPositiveDirection(oCurve);

                // Ducts take their height direction from the connectors and centre a diameter-long
                // segment on the endpoint.
                XYZ vectorZ = Points.GetWHFromConnectors(e).HeigthVector;

                XYZ startnew = point + vectorZ.Negate() * eHB / 2;
                XYZ endnew = startnew + vectorZ * eHB;
                oCurve = Line.CreateBound(startnew, endnew);
            }
            else
            {
                // Any other element rises from the endpoint along world Z by GetElementBAndH's
                // value.
                var point = oCurve.GetEndPoint(endpoint);
                double eHB = GetElementBAndH(e);
                XYZ vectorX = ZenveFen.Geometry.LocationUtils.GetVectorOfElementLocationLine(e);
                XYZ vectorY = ZenveFen.Geometry.VectorUtils.GetVectorOfCurveByToPositiveDirection(oCurve);
                XYZ vectorZ = XYZ.BasisZ;

                XYZ topPoint = point + vectorZ * eHB;

                oCurve = LineUtils.NewLine(point, topPoint, true);
            }

            return oCurve;
        }

        /// <summary>
        /// Reverses a wall's line when its direction matches Orientation × Z; other elements, and
        /// curves that cannot be read as a Line (the catch), are returned unchanged. Example:
        /// orientation (0,-1,0) gives (-1,0,0), so a wall line running toward -X is flipped to run
        /// toward +X.
        /// </summary>
        public static Curve SetElementCurveByExteriorSide(Element e, Curve oCurve)
        {
            try
            {
                if (e is Wall)
                {
                    var curveLine = oCurve as Line;
                    if (((e as Wall).Orientation.CrossProduct(XYZ.BasisZ)).IsAlmostEqualTo(curveLine.Direction))
                    {
                        oCurve = LineUtils.NewLineBound(oCurve.GetEndPoint(1), oCurve.GetEndPoint(0));
                        return oCurve;
                    }
                    else
                    {
                        return oCurve;
                    }
                }
                else
                {
                    return oCurve;
                }
            }
            catch
            {
                return oCurve;
            }
        }

        /// <summary>
        /// Returns the centre curve of the host layer that contains the part, reversed when it does
        /// not point the same way as the host's own curve for the same rule. Without a matching
        /// layer the result is null.
        /// </summary>
        public static Curve GetPartCurve(Document doc, Part part, HostObject hostobj, SDRule rule)
        {
            List<Part> partList = new List<Part>();
            partList.Add(part);

            var result = HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(hostobj), partList, XYZ.BasisZ).Find(x => x.Item2.Count > 0);

            Curve partCurve = null;

            if (result != null)
            {
                var curveLine = result.Item1.CenterCurve as Line;
                partCurve = result.Item1.CenterCurve;

                bool top1 = false;

                // top1 is a local throwaway, so computing the host curve does not touch any
                // caller's flag.
                Curve hostCurveX = GetElementCurve(part.GetPartsHost(), rule, ref top1);

                if (!(hostCurveX is null))
                {
                    // Any direction that is not almost equal triggers the reversal, not only the
                    // exactly opposite one.
                    if (!(hostCurveX as Line).Direction.IsAlmostEqualTo(curveLine.Direction))
                    {
                        return LineUtils.NewLineBound(curveLine.GetEndPoint(1), curveLine.GetEndPoint(0));
                    }
                }
            }

            return partCurve;

        }

        /// <summary>
        /// Returns the element's recalculated location line raised along world Z by x: half the
        /// width plus the base offset for walls, half the diameter for ducts, 0 otherwise. Example:
        /// width 0.6 and base offset 1 raise the wall line by 1.3. The incoming hostCurve is
        /// overwritten, so only the returned curve carries the result.
        /// </summary>
        public static Curve SetLeftOrRightCurve(Element e, Curve hostCurve)
        {
            var host = e as HostObject;

            double x = 0;
            if (e is Wall)
            {
                double wallWithMaxJoinKoeff = (double)ParameterUtils.GetParameterValue(host, BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
                double wallWithJoinKoeff = (double)ParameterUtils.GetParameterValue(host, BuiltInParameter.WALL_BASE_OFFSET);
                double wallWithJoinKoeff1 = (double)ParameterUtils.GetParameterValue(host, BuiltInParameter.WALL_TOP_OFFSET);
                x = wallWithMaxJoinKoeff / 2 + wallWithJoinKoeff;
            }
            else if (e is Duct)
            {
                x = (double)ParameterUtils.GetParameterValue(host, BuiltInParameter.RBS_DUCT_DIAMETER_PARAM) / 2;
            }

            XYZ locationLineVector = ZenveFen.Geometry.LocationUtils.GetVectorOfElementLocationLine(e);


            hostCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);

            XYZ z = new XYZ(0, 0, 1);

            XYZ start = hostCurve.GetEndPoint(0) + z * x;
            XYZ end = hostCurve.GetEndPoint(1);
            end = end + z * x;

            hostCurve = LineUtils.NewLine(start, end, true);

            hostCurve = SetElementCurveByExteriorSide(e, hostCurve);

            return hostCurve;
        }

        /// <summary>
        /// True when the bend-direction angle, read in radians, matches +π/2 or -π/2 under
        /// IsDoublesEqual. A missing parameter or any read failure gives false.
        /// </summary>
        public static bool IsEquals90Degrees(Element e)
        {
            try
            {
                Parameter param = ParameterUtils.GetParameter_InstanceOrType(e, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
                if (!(param is null))
                {
                    double angle = param.GetParameterValueAsDoubleNotNullable();

                    return angle.IsDoublesEqual(Math.PI / 2) ||
                        angle.IsDoublesEqual(-Math.PI / 2);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Builds the vertical segment from the passed oCurve: endpoint 0 for StartHeight and
        /// endpoint 1 for every other location.
        /// </summary>
        public static Curve GetCurveToFindMinMaxFaces(Element e, SDRule rule, Curve oCurve)
        {
            Curve oCurve1 = null;

            oCurve1 = LocationExtensionUtils.GetLocationCurveCurveRecalculatedToBottom(e);

            if (rule.XAxis.Location == WorkShop.Location.StartHeight)
            {
                oCurve1 = Curves.GetStartEndCurve(e, oCurve, 0, rule);
            }
            else
            {
                oCurve1 = Curves.GetStartEndCurve(e, oCurve, 1, rule);
            }
            return oCurve1;
        }


        /// <summary>
        /// Returns the section size used as segment length: wall width, panel thickness, duct
        /// diameter, or for other elements B when the bend angle is ±90° and H otherwise. A result
        /// of exactly 0, for example when the bend-angle parameter is missing, falls back to the
        /// family type's H for family instances.
        /// </summary>
        public static double GetElementBAndH(Element e)
        {

            double eHB = 0;

            if (e is Wall)
            {
                Wall wallE = e as HostObject as Wall;
                eHB = (double)ParameterUtils.GetParameterValue(wallE, BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
                double wallTopOffset = (double)ParameterUtils.GetParameterValue(wallE, BuiltInParameter.WALL_TOP_OFFSET);
            }
            else if (e is Panel)
            {
                eHB = e.GetParameterValueAsDoubleNotNullable(BuiltInParameter.CURTAIN_WALL_SYSPANEL_THICKNESS);
            }
            else if (e is Duct)
            {
                eHB = e.GetParameterValueAsDoubleNotNullable(BuiltInParameter.RBS_DUCT_DIAMETER_PARAM);
            }
            else
            {
                try
                {
                    Parameter param = ParameterUtils.GetParameter_InstanceOrType(e, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
                    if (param != null)
                    {
                        // Degrees are rounded to two decimals before comparing, so 1.5708 rad
                        // (90.00°) counts as 90. A NaN or infinite angle makes the decimal cast
                        // throw, and the catch falls back to H.
                        decimal bendAngle = Math.Round((decimal)(param.GetParameterValueAsDoubleNotNullable() * (180 / Math.PI)), 2);
                        if (bendAngle == 90m || bendAngle == -90m)
                        {
                            eHB = e.GetB();
                        }
                        else
                        {
                            eHB = e.GetH();
                        }
                    }
                }
                catch
                {
                    eHB = e.GetH();
                }
            }

            if (eHB == 0)
            {
                if (e is FamilyInstance)
                {
                    eHB = (e as FamilyInstance).Symbol.GetH();
                }
            }

            return eHB;
        }

        /// <summary>
        /// Moves a point on the beam's location line toward its top, using the top Z-justification
        /// coefficient and the side coefficient. The point comes back unchanged when the
        /// cross-section vectors are missing or either section size is below 0.001; any exception
        /// returns null.
        /// </summary>
        public static XYZ RecalculateBeamPoint(Element element, XYZ point)
        {
            try
            {
                XYZ vectorX = null;
                XYZ vectorY = null;

                ZenveFen.Geometry.VectorUtils.GetVectorsOfElementCrossSection(element, ref vectorX, ref vectorY);
                if (vectorX == null || vectorY == null)
                {
                    return point;
                }

                double beamHeigth = element.GetH();
                double beamWidth = element.GetB();

                if (beamWidth < 0.001 || beamHeigth < 0.001)
                {
                    return point;
                }

                double coefficientTopOffset = GetBeamTopZDirectionMoveCoef(element);
                double coeffSideOffset = element.GetBeamSideMoveCoef();

                return RecalculatePointForBeamLocation(element, point, vectorX, vectorY, beamHeigth, beamWidth, coefficientTopOffset, coeffSideOffset);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Maps the Z-justification value to a fraction of the height: 0.5 for 1 or 2, 0 for 0, and
        /// 1 for anything else.
        /// </summary>
        private static double GetBeamTopZDirectionMoveCoef(Element e)
        {
            double coefficientTopOffset = 0;

            int type = e.GetParameterValueAsInteger(BuiltInParameter.Z_JUSTIFICATION, 0);

            if (type == 1 || type == 2)
            {
                coefficientTopOffset = 0.5;
            }
            else if (type == 0)
            {
                coefficientTopOffset = 0;
            }
            else
            {
                coefficientTopOffset = 1;
            }
            return coefficientTopOffset;
        }

        /// <summary>
        /// Same as RecalculateBeamPoint, but uses the bottom coefficient so the point lands toward
        /// the bottom face.
        /// </summary>
        public static XYZ RecalculateBeamPointToBottomFace(Element element, XYZ point)
        {
            try
            {
                XYZ vectorX = null;
                XYZ vectorY = null;

                ZenveFen.Geometry.VectorUtils.GetVectorsOfElementCrossSection(element, ref vectorX, ref vectorY);

                if (vectorX is null || vectorY is null)
                {
                    return point;
                }

                double beamHeigth = element.GetH();
                double beamWidth = element.GetB();

                if (beamWidth < 0.001 ||
                    beamHeigth < 0.001)
                {
                    return point;
                }

                double coefficientBottomOffset = GetBeamBottomZDirectionMoveCoef(element);
                double coeffSideOffset = element.GetBeamSideMoveCoef();

                return RecalculatePointForBeamLocation(element, point, vectorX, vectorY, beamHeigth, beamWidth, coefficientBottomOffset, coeffSideOffset);
            }
            catch (Exception)
            {
            }

            return null;
        }


        /// <summary>
        /// Each value is the matching top coefficient minus one (0.5→-0.5, 0→-1, 1→0), which shifts
        /// the result downward by a full height factor compared with the top version.
        /// </summary>
        private static double GetBeamBottomZDirectionMoveCoef(Element e)
        {
            double coefficientBottomOffset = 0;

            int cutOffSetType = e.GetParameterValueAsInteger(BuiltInParameter.Z_JUSTIFICATION, 0);

            if (cutOffSetType == 1 || cutOffSetType == 2)
            {
                coefficientBottomOffset = -0.5;
            }
            else if (cutOffSetType == 0)
            {
                coefficientBottomOffset = -1;
            }
            else
            {
                coefficientBottomOffset = 0;
            }
            return coefficientBottomOffset;
        }

        /// <summary>
        /// Offsets the point by sidejog along vectorX and topjog along vectorY: the height and
        /// width shares are rotated by the negated bend angle, and the Y offset is taken off the
        /// width share. Example: horizontal beam, angle 0, h 2, b 1, coeffh 0.5, coeffb 0 and no
        /// offsets give topjog 1, so the point moves one unit along vectorY.
        /// </summary>
        private static XYZ RecalculatePointForBeamLocation(Element element, XYZ point, XYZ vectorX, XYZ vectorY, double h, double b, double coeffh, double coeffb)
        {
            var radAngle = element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE) * -1;

            try
            {
                // A ±90° bend angle is treated as no rotation; a NaN angle makes the decimal cast
                // throw, and the catch leaves the angle as read.
                var angle = Math.Round((decimal)(radAngle * (180 / Math.PI)), 2);
                if (angle == 90m || angle == -90m)
                {
                    radAngle = 0;
                }
            }
            catch
            {
            }

            double additionalOffsetZ = element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.Z_OFFSET_VALUE);
            double additionalOffsetZBot = element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.Y_OFFSET_VALUE);
            int type = element.GetParameterValueAsInteger(BuiltInParameter.Z_JUSTIFICATION, 0);

            double sidejog = (b * coeffb - additionalOffsetZBot) * Math.Cos(radAngle) + h * coeffh * Math.Sin(radAngle);
            double topjog = h * coeffh * Math.Cos(radAngle) - (b * coeffb - additionalOffsetZBot) * Math.Sin(radAngle);

            var eXYZ = ZenveFen.Geometry.LocationUtils.GetVectorOfElementLocationLine(element);

            if (eXYZ.IsVertical())
            {
                // For vertical members both arms give sidejog = h·coeffh and topjog = b·coeffb,
                // which swaps the roles of height and width compared with horizontal members.
                if ((radAngle == 0))
                {
                    sidejog = h * coeffh * Math.Cos(radAngle) + b * coeffb * Math.Sin(radAngle);
                    topjog = b * coeffb * Math.Cos(radAngle) - (h * coeffh + additionalOffsetZBot) * Math.Sin(radAngle);
                }
                else if ((radAngle != 0))
                {
                    sidejog = h * coeffh;
                    topjog = b * coeffb;
                }
            }


            // A non-zero Z offset is added straight to sidejog for vertical members; for others it
            // is split by the angle. Example: angle 0 and Z offset 0.25 add 0.25 to topjog.
            if ((!additionalOffsetZ.IsDoublesEqual(0)))
            {
                if (eXYZ.IsVertical())
                {
                    sidejog = sidejog + additionalOffsetZ;
                    topjog = topjog - additionalOffsetZBot;
                }
                else
                {
                    sidejog = sidejog + additionalOffsetZ * Math.Sin(radAngle);
                    topjog = topjog + additionalOffsetZ * Math.Cos(radAngle);
                }
            }


            return point + vectorX * sidejog + vectorY * topjog;
        }


        /// <summary>
        /// Returns null when the element has no category. Generic models get their location line
        /// raised by the free-host offset, falling through if that fails. Other non-framing
        /// elements get the raw location curve, and framing gets both ends moved with this class's
        /// RecalculateBeamPoint. Any exception returns null.
        /// </summary>
        public static Curve GetLocationCurve90DegreesRecalculated(Element element)
        {
            try
            {
                if (element.Category is Category == false) { return null; }

                Curve curveOriginal = element.GetLocationCurveCurve();

                if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
                {
                    try
                    {
                        var drct = element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM);
                        XYZ startdirct = ZenveFen.Geometry.CurveUtils.GetEndPoint(curveOriginal, 0);
                        XYZ enddirct = ZenveFen.Geometry.CurveUtils.GetEndPoint(curveOriginal, 1);
                        return LineUtils.NewLineBound(ZenveFen.Geometry.PointUtils.GetXYZWithZ(startdirct, startdirct.Z + drct), ZenveFen.Geometry.PointUtils.GetXYZWithZ(enddirct, enddirct.Z + drct));
                    }
                    catch { }
                }

                if (element.Category.Id.IntegerValue != ZenveFen.ElementUtils.GlobalConstantsCategories.StructuralFraming)
                {
                    return curveOriginal;
                }

                XYZ pt1recalculate = RecalculateBeamPoint(element, ZenveFen.Geometry.CurveUtils.GetEndPoint(curveOriginal, 0));
                XYZ pt2recalculate = RecalculateBeamPoint(element, ZenveFen.Geometry.CurveUtils.GetEndPoint(curveOriginal, 1));
                return LineUtils.NewLineBound(pt1recalculate, pt2recalculate);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Same selection as above, but it also rejects a null element, and framing endpoints go
        /// through BeamUtils.RecalculateBeamPoint.
        /// </summary>
        public static Curve GetLocationCurveCurveRecalculated(Element element)
        {
            try
            {
                if (element == null || element.Category == null) { return null; }

                Curve curveOriginal = element.GetLocationCurveCurve();

                if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
                {
                    try
                    {
                        var drct = element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM);
                        XYZ startdirct = ZenveFen.Geometry.CurveUtils.GetEndPoint(curveOriginal, 0);
                        XYZ enddirct = ZenveFen.Geometry.CurveUtils.GetEndPoint(curveOriginal, 1);
                        return LineUtils.NewLineBound(ZenveFen.Geometry.PointUtils.GetXYZWithZ(startdirct, startdirct.Z + drct), ZenveFen.Geometry.PointUtils.GetXYZWithZ(enddirct, enddirct.Z + drct));
                    }
                    catch
                    {
                    }
                }

                if (element.Category.Id.IntegerValue != ZenveFen.ElementUtils.GlobalConstantsCategories.StructuralFraming)
                {
                    return curveOriginal;
                }
                XYZ pt1recalculate = ZenveFen.ElementUtils.BeamUtils.RecalculateBeamPoint(element, ZenveFen.Geometry.CurveUtils.GetEndPoint(curveOriginal, 0));
                XYZ pt2recalculate = ZenveFen.ElementUtils.BeamUtils.RecalculateBeamPoint(element, ZenveFen.Geometry.CurveUtils.GetEndPoint(curveOriginal, 1));

                return LineUtils.NewLineBound(pt1recalculate, pt2recalculate);
            }
            catch (Exception)
            {
            }


            return null;
        }


        /// <summary>
        /// Like RecalculateBeamPoint, but it uses this class's cross-section vectors and BeamUtils
        /// coefficients. When no vectors are found it falls back to a zero X vector and world Z, so
        /// only the vertical shift applies.
        /// </summary>
        public static XYZ RecalculatePoint(Element element, XYZ point)
        {
            try
            {
                XYZ vectorX = null;
                XYZ vectorY = null;

                GetVectorsOfElementCrossSection(element, out vectorX, out vectorY);
                if (vectorX == null || vectorY == null)
                {
                    vectorY = XYZ.BasisZ;
                    vectorX = new XYZ();
                }
                if (vectorX == null || vectorY == null) { return point; }

                double beamHeigth = ZenveFen.ElementUtils.BeamUtils.GetH(element);
                double beamWidth = ZenveFen.ElementUtils.BeamUtils.GetB(element);

                if (beamHeigth < 0.001 || beamWidth < 0.001)
                {
                    return point;
                }

                double coefficientTopOffset = ZenveFen.ElementUtils.BeamUtils.GetBeamTopZDirectionMoveCoef(element);
                double coeffSideOffset = ZenveFen.ElementUtils.BeamUtils.GetBeamSideMoveCoef(element);

                return RecalculatePointForBeamLocation(element, point, vectorX, vectorY, beamHeigth, beamWidth, coefficientTopOffset, coeffSideOffset);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// For a horizontal member, X is direction × Z and Y is X × direction. Example: direction
        /// (1,0,0) gives X (0,-1,0) and Y (0,0,1). Vertical members derive their frame from
        /// GetVectorByZ crossed with Z, then swap and negate the two vectors. On any exception both
        /// outputs stay null.
        /// </summary>
        public static void GetVectorsOfElementCrossSection(Element element, out XYZ vectorX, out XYZ vectorY)
        {
            vectorX = vectorY = null;

            try
            {
                XYZ eXYZ = ZenveFen.Geometry.LocationUtils.GetVectorOfElementLocationLine(element);
                var zNormal = XYZ.BasisZ;

                if (eXYZ.IsVertical())
                {
                    zNormal = Curves.GetVectorByZ(element);
                    zNormal = zNormal.CrossProduct(XYZ.BasisZ);
                }


                if (eXYZ.IsVertical())
                {
                    vectorX = eXYZ.CrossProduct(zNormal);
                    // When eXYZ has unit length and zNormal is horizontal, this double cross
                    // product equals -zNormal.
                    vectorX = eXYZ.CrossProduct(vectorX);
                    vectorY = vectorX.CrossProduct(eXYZ);
                    XYZ previousX = vectorX;
                    XYZ previousY = vectorY;
                    vectorX = previousY.Negate();
                    vectorY = previousX.Negate();
                }
                else
                {
                    vectorX = eXYZ.CrossProduct(XYZ.BasisZ);
                    vectorY = vectorX.CrossProduct(eXYZ);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
