/*
 * Turns the sheathing trim curves of a frame's layers into protected-area outlines and appends
 * them to each layer's operation list. The collector supplies trimming curves per layer. For each
 * one, the blocked-area offset of every trimming type is read, Convert groups the curves, and each
 * group goes to one of three shape builders: a square around a drill hole, an offset bounding
 * rectangle around a loop, or an offset band along each separate curve. Each builder returns a
 * protected-area operation followed by point operations that close the outline on its first point.
 * Builders swallow their own exceptions, so a result holding only that header means no outline,
 * and the caller discards it.
 */
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities;
using ZenveFen.ElementExtentions;
using Arc = Autodesk.Revit.DB.Arc;
using Line = Autodesk.Revit.DB.Line;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Geometry.Extensions;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// Holds the document and the curve collector shared by the per-layer driver and the three
    /// shape builders; it keeps no other state between calls.
    /// </summary>
    public class BlockedAreaCreator
    {
        /// <summary>
        /// The document passed, together with each point and frame.BP, whenever a point operation
        /// is computed.
        /// </summary>
        DocumentContainer _docH;
        /// <summary>
        /// Supplies the per-layer trimming curves that CreateBlockedAreasForLayers walks.
        /// </summary>
        SheatingLayersProfileCurvesCollector _sheatingLayersProfileCurvesCollector;

        public BlockedAreaCreator(DocumentContainer docH, SheatingLayersProfileCurvesCollector sheatingLayersProfileCurvesCollector)
        {
            _docH = docH;
            _sheatingLayersProfileCurvesCollector = sheatingLayersProfileCurvesCollector;
        }

        /// <summary>
        /// Adds blocked-area outlines to the Operations list of each trimming curve's layer.
        /// Nothing is returned, and any failure yields fewer outlines rather than an exception.
        /// </summary>
        public void CreateBlockedAreasForLayers(FrameAnalyzerConfiguration frameAnalyzerConfig, IParsedHost frame, List<HostLayer> layers, LayerType layerType)
        {
            try
            {
                // The layer number picks the per-layer offset from every trimming setting below.
                // An exception while handling one layer gives that layer no zones; the other
                // layers keep theirs.
                CurrentCncNailingConfigurationProvider currentCncNailingConfigurationProvider = new CurrentCncNailingConfigurationProvider(new FramingHost(frame.Frame.HostElement));

                // Gathers the trimming curves for the requested layer type; a null or empty result
                // leaves every layer untouched.
                List<SheetLayerTrimmingCurve> profileTrimCurves = _sheatingLayersProfileCurvesCollector.CollectTrimCurvesForAllLAyers(frameAnalyzerConfig, frame, layers, layerType);


                if (profileTrimCurves.IsNullOrEmptyIList() == false)
                {
                    foreach (SheetLayerTrimmingCurve trimmingCurve in profileTrimCurves)
                    {
                        try
                        {
                        // Each setting is looked up by its trimming type. If a type is absent,
                        // Find returns null and the first offset call below throws, so the catch
                        // at the end of the loop body skips this curve.
                        SheetingTrimmingConfigItem innerLoopsTrimmingSetting = trimmingCurve.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerLoops);
                        SheetingTrimmingConfigItem uDTrimmingSetting = trimmingCurve.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.UpperLowerSides);
                        SheetingTrimmingConfigItem lRTrimmingSetting = trimmingCurve.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.LeftRightSides);
                        SheetingTrimmingConfigItem roundLoopsTrimmingSetting = trimmingCurve.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.RoundLoops);
                        SheetingTrimmingConfigItem innerSideCurvesTrimmingSetting = trimmingCurve.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerSideCurves);
                        SheetingTrimmingConfigItem internalTrimmingSetting = trimmingCurve.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Internal);

                        // The layer number comes from the compound structure of the first
                        // sub-layer only.
                        int layerNumber = currentCncNailingConfigurationProvider.GetLayerNumber(trimmingCurve.PanelingLayer.Layers[0].CompoundLayerStructureInfo);

                        // When all six offsets are zero within the tolerance of IsDoublesEqual, no
                        // outline could be built, so the curve is skipped before any grouping
                        // work.
                        if (DoubleUtilities.IsDoublesEqual(innerLoopsTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0)
                            && DoubleUtilities.IsDoublesEqual(uDTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0)
                            && DoubleUtilities.IsDoublesEqual(lRTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0)
                            && DoubleUtilities.IsDoublesEqual(roundLoopsTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0)
                            && DoubleUtilities.IsDoublesEqual(innerSideCurvesTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0)
                            && DoubleUtilities.IsDoublesEqual(internalTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0))
                        {
                            continue;
                        }

                        // Type and plane are set before Convert fills the grouped curve lists read
                        // below; the plane is where every outline point is placed.
                        SheetLayersCombinedTrimmingInfo combinedL = new SheetLayersCombinedTrimmingInfo();
                        combinedL.LayerType = trimmingCurve.LayerType;
                        combinedL.LayerPlane = trimmingCurve.LayerPlane;
                        combinedL.Convert(trimmingCurve);

                        // Collects outlines from all groups so they reach the layer in one step,
                        // in this order: inner loops, round loops, inner-side loops, bottom, top,
                        // left, right and internal.
                        List<ComponentOperation> ops = new List<ComponentOperation>();

                        if (combinedL.InnerLoopsCurves.IsNullOrEmptyIList() == false)
                        {
                            foreach (List<CurveAndLayers> innerLoop in combinedL.InnerLoopsCurves)
                            {
                                // A loop made only of arcs uses the round-loop offset. If that
                                // offset is zero, the loop falls through to the inner-loop offset,
                                // so an all-arc loop is still blocked when only the inner-loop
                                // offset is set.
                                if (innerLoop.All(c => c.TrimCurve is Arc) && DoubleUtilities.IsDoublesEqual(roundLoopsTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0) == false) 
                                {
                                    List<ComponentOperation> innerArcOps = CreateBlockedAreaForInnerLoop(trimmingCurve.LayerConfiguration, combinedL, innerLoop, frame, roundLoopsTrimmingSetting.GetBlockedAreaOffset(layerNumber));

                                    // A count above one means at least one point followed the
                                    // protected-area header; a bare header is dropped.
                                    if (innerArcOps.IsNullOrEmptyIList() == false && innerArcOps.Count > 1)
                                    {
                                        ops.AddRange(innerArcOps);
                                    }
                                }

                                else if (DoubleUtilities.IsDoublesEqual(innerLoopsTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0) == false)
                                {
                                    List<ComponentOperation> innerLoopOps = CreateBlockedAreaForInnerLoop(trimmingCurve.LayerConfiguration, combinedL, innerLoop, frame, innerLoopsTrimmingSetting.GetBlockedAreaOffset(layerNumber));

                                    if (innerLoopOps.IsNullOrEmptyIList() == false && innerLoopOps.Count > 1)
                                    {
                                        ops.AddRange(innerLoopOps);
                                    }
                                }                              
                            }
                        }

                        if (combinedL.RoundLoopsCurves.IsNullOrEmptyIList() == false && DoubleUtilities.IsDoublesEqual(roundLoopsTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0) == false)
                        {
                            foreach (List<CurveAndLayers> roundLoop in combinedL.RoundLoopsCurves)
                            {
                                // When every arc shares the first arc's centre within 0.0001, the
                                // loop is treated as one hole and covered by a square built from
                                // the first arc alone. Arcs with different centres get the
                                // bounding-rectangle outline instead.
                                Arc firstArc = roundLoop[0].TrimCurve as Arc;

                                if (roundLoop.All(arc => (arc.TrimCurve as Arc).Center.ArePointsEqual(firstArc.Center, 0.0001)))
                                {
                                    List<ComponentOperation> drillArcOps = CreateBlockedAreaForDrillHole(trimmingCurve.LayerConfiguration, combinedL, roundLoop[0], frame, roundLoopsTrimmingSetting.GetBlockedAreaOffset(layerNumber));

                                    if (drillArcOps.IsNullOrEmptyIList() == false && drillArcOps.Count > 1)
                                    {
                                        ops.AddRange(drillArcOps);
                                    }
                                }

                                else
                                {
                                    List<ComponentOperation> roundLoopOps = CreateBlockedAreaForInnerLoop(trimmingCurve.LayerConfiguration, combinedL, roundLoop, frame, roundLoopsTrimmingSetting.GetBlockedAreaOffset(layerNumber));

                                    if (roundLoopOps.IsNullOrEmptyIList() == false && roundLoopOps.Count > 1)
                                    {
                                        ops.AddRange(roundLoopOps);
                                    }
                                }
                            }
                        }

                        // Each inner-side loop is outlined curve by curve, so one loop can add
                        // several closed outlines.
                        if (combinedL.InnerSideLoopsCurves.IsNullOrEmptyIList() == false && DoubleUtilities.IsDoublesEqual(innerSideCurvesTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0) == false)
                        {
                            foreach (List<CurveAndLayers> innerSideLoop in combinedL.InnerSideLoopsCurves)
                            {
                                List<ComponentOperation> innerSideArcOps = CreateBlockedAreasForSeparateCurves(trimmingCurve.LayerConfiguration, combinedL, innerSideLoop, frame, innerSideCurvesTrimmingSetting.GetBlockedAreaOffset(layerNumber));

                                if (innerSideArcOps.IsNullOrEmptyIList() == false && innerSideArcOps.Count > 1)
                                {
                                    ops.AddRange(innerSideArcOps);
                                }                             
                            }
                        }

                        // Bottom and top share one try, so an exception while outlining the bottom
                        // also skips the top. Outlines already in ops are kept.
                        try
                        {
                            if (combinedL.BottomSideCurves.IsNullOrEmptyIList() == false && DoubleUtilities.IsDoublesEqual(uDTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0) == false)
                            {
                                // Only the first group of bottom curves is outlined; the same
                                // holds for top, left, right and internal below.
                                List<ComponentOperation> bottomSideOps = CreateBlockedAreasForSeparateCurves(trimmingCurve.LayerConfiguration, combinedL, combinedL.BottomSideCurves[0], frame, uDTrimmingSetting.GetBlockedAreaOffset(layerNumber));

                                if (bottomSideOps.IsNullOrEmptyIList() == false && bottomSideOps.Count > 1)
                                {
                                    ops.AddRange(bottomSideOps);
                                }
                            }

                            if (combinedL.TopSideCurves.IsNullOrEmptyIList() == false && DoubleUtilities.IsDoublesEqual(uDTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0) == false)
                            {
                                List<ComponentOperation> topSideOps = CreateBlockedAreasForSeparateCurves(trimmingCurve.LayerConfiguration, combinedL, combinedL.TopSideCurves[0], frame, uDTrimmingSetting.GetBlockedAreaOffset(layerNumber));

                                if (topSideOps.IsNullOrEmptyIList() == false && topSideOps.Count > 1)
                                {
                                    ops.AddRange(topSideOps);
                                }
                            }
                        }
                        catch
                        {

                        }

                        try
                        {
                            // Left and right have their own try, and internal has another, so a
                            // failure in one of these groups does not remove outlines from the
                            // others.
                            if (combinedL.LeftSidesCurves.IsNullOrEmptyIList() == false && DoubleUtilities.IsDoublesEqual(lRTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0) == false)
                            {
                                List<ComponentOperation> leftSideOps = CreateBlockedAreasForSeparateCurves(trimmingCurve.LayerConfiguration, combinedL, combinedL.LeftSidesCurves[0], frame, lRTrimmingSetting.GetBlockedAreaOffset(layerNumber));

                                if (leftSideOps.IsNullOrEmptyIList() == false && leftSideOps.Count > 1)
                                {
                                    ops.AddRange(leftSideOps);
                                }
                            }

                            if (combinedL.RightSidesCurves.IsNullOrEmptyIList() == false && DoubleUtilities.IsDoublesEqual(lRTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0) == false)
                            {
                                List<ComponentOperation> rightSideOps = CreateBlockedAreasForSeparateCurves(trimmingCurve.LayerConfiguration, combinedL, combinedL.RightSidesCurves[0], frame, lRTrimmingSetting.GetBlockedAreaOffset(layerNumber));

                                if (rightSideOps.IsNullOrEmptyIList() == false && rightSideOps.Count > 1)
                                {
                                    ops.AddRange(rightSideOps);
                                }
                            }
                        }
                        catch
                        {

                        }

                        try
                        {
                            if (combinedL.InternalCurves.IsNullOrEmptyIList() == false && DoubleUtilities.IsDoublesEqual(internalTrimmingSetting.GetBlockedAreaOffset(layerNumber), 0) == false)
                            {
                                List<ComponentOperation> internalOps = CreateBlockedAreasForSeparateCurves(trimmingCurve.LayerConfiguration, combinedL, combinedL.InternalCurves[0], frame, internalTrimmingSetting.GetBlockedAreaOffset(layerNumber));

                                if (internalOps.IsNullOrEmptyIList() == false && internalOps.Count > 1)
                                {
                                    ops.AddRange(internalOps);
                                }
                            }
                        }
                        catch
                        {

                        }

                        // ops is never null here; the check only avoids touching Operations when
                        // no group produced an outline.
                        if (ops.IsNullOrEmptyIList() == false)
                        {
                            trimmingCurve.Layer.Operations.AddRange(ops);
                        }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns a protected-area header plus a closed square of five points around the hole:
        /// left-bottom, left-top, right-top, right-bottom and left-bottom again. If anything
        /// throws, only the header is returned.
        /// </summary>
        public List<ComponentOperation> CreateBlockedAreaForDrillHole(FrameAnalyzerConfiguration frameAnalyzerConfig, SheetLayersCombinedTrimmingInfo combinedL, CurveAndLayers drillArc, IParsedHost frame, double blockedAreaOffset)
        {
            List<ComponentOperation> operations = new List<ComponentOperation>();
            operations.Add(ComponentOperation.CreateProtectedAreaOperation());

            try
            {
                // The depth sign is +1 only when export is flipped and the layer is not OSB;
                // otherwise it is -1. For example, a depth of 12 in an unflipped export is written
                // as -12.
                int frameFlippingSignMultiplier = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped && combinedL.LayerType != LayerType.OSB ? 1 : -1;
                int layerSideSignMultiplier = combinedL.LayerType == LayerType.OSB ? -1 : 1;

                if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
                {
                    layerSideSignMultiplier *= -1;
                }                       

                Arc arc = drillArc.TrimCurve as Arc;

                double arcRadius = arc.Radius + blockedAreaOffset;

                // The hole is covered by an axis-aligned square rather than a circle. Its
                // half-side is radius plus offset, so radius 10 with offset 5 gives a 30 by 30
                // square centred on the arc centre.
                XYZ bottomPoint = arc.Center + frame.Frame.FrameVectors.BottomToTop.Negate() * arcRadius;
                XYZ topPoint = arc.Center + frame.Frame.FrameVectors.BottomToTop * arcRadius;
                // Corners step sideways from the bottom and top points by the same half-side along
                // the frame's left-to-right vector.
                XYZ leftBottomPoint = bottomPoint + frame.Frame.FrameVectors.LeftToRight.Negate() * arcRadius;
                XYZ leftTopPoint = topPoint + frame.Frame.FrameVectors.LeftToRight.Negate() * arcRadius;
                XYZ rightTopPoint = topPoint + frame.Frame.FrameVectors.LeftToRight * arcRadius;
                XYZ rightBottomPoint = bottomPoint + frame.Frame.FrameVectors.LeftToRight * arcRadius;

                // All corners carry the drill arc's signed depth, and the fifth call repeats the
                // first corner to close the outline.
                operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, leftBottomPoint, frame.BP, frameFlippingSignMultiplier * drillArc.Depth));
                operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, leftTopPoint, frame.BP, frameFlippingSignMultiplier * drillArc.Depth));
                operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, rightTopPoint, frame.BP, frameFlippingSignMultiplier * drillArc.Depth));
                operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, rightBottomPoint, frame.BP, frameFlippingSignMultiplier * drillArc.Depth));
                operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, leftBottomPoint, frame.BP, frameFlippingSignMultiplier * drillArc.Depth));
            }
            catch
            {

            }

            return operations;
        }

        /// <summary>
        /// Outlines a loop with the rectangle of its bounding planes in frame directions, each
        /// plane pushed by the offset along its own normal. Returns the header plus four corners
        /// and a repeat of the first corner.
        /// </summary>
        public List<ComponentOperation> CreateBlockedAreaForInnerLoop(FrameAnalyzerConfiguration frameAnalyzerConfig, SheetLayersCombinedTrimmingInfo combinedL, List<CurveAndLayers> innerLoop, IParsedHost frame, double blockedAreaOffset)
        {
            List<ComponentOperation> operations = new List<ComponentOperation>();
            operations.Add(ComponentOperation.CreateProtectedAreaOperation());

            try
            {
                // Points of all the loop's curves feed the bounding planes; a null or empty result
                // leaves only the header, which the caller drops.
                BoundingPlanes boundingPlanes = BoundingPlanes.Create(CurveUtils.GetAllPointsOfCurves(innerLoop.Select(x => x.TrimCurve).ToList(), true), frame.FrameVectors);

                if (boundingPlanes != null && boundingPlanes.NotEmpty)
                {
                    int frameFlippingSignMultiplier = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped && combinedL.LayerType != LayerType.OSB ? 1 : -1;
                    int layerSideSignMultiplier = combinedL.LayerType == LayerType.OSB ? -1 : 1;

                    if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
                    {
                        layerSideSignMultiplier *= -1;
                    }                    
                    
                    // Each plane is rebuilt with the same normal and its origin moved by the
                    // offset along that normal, so an offset of 5 moves every side 5 units along
                    // that side's own normal.
                    boundingPlanes.Top = PlaneUtils.NewPlane(boundingPlanes.Top.Normal, boundingPlanes.Top.Origin + boundingPlanes.Top.Normal.Multiply(blockedAreaOffset));
                    boundingPlanes.Bottom = PlaneUtils.NewPlane(boundingPlanes.Bottom.Normal, boundingPlanes.Bottom.Origin + boundingPlanes.Bottom.Normal.Multiply(blockedAreaOffset));
                    boundingPlanes.Left = PlaneUtils.NewPlane(boundingPlanes.Left.Normal, boundingPlanes.Left.Origin + boundingPlanes.Left.Normal.Multiply(blockedAreaOffset));
                    boundingPlanes.Right = PlaneUtils.NewPlane(boundingPlanes.Right.Normal, boundingPlanes.Right.Origin + boundingPlanes.Right.Normal.Multiply(blockedAreaOffset));

                    // Corners are where the shifted planes meet the layer plane, so the outline
                    // lies in the layer.
                    List<XYZ> pointsOfIntersection = boundingPlanes.GetCornerPointsOfPlanesIntersectingPlane(combinedL.LayerPlane);

                    if (pointsOfIntersection.IsNullOrEmptyIList() == false)
                    {
                        // Four points are read by index. A non-empty list with fewer than four
                        // throws here, is caught, and leaves only the header.
                        XYZ firstPoint = pointsOfIntersection[0];
                        XYZ secondPoint = pointsOfIntersection[1];
                        XYZ thirdPoint = pointsOfIntersection[2];
                        XYZ fourthPoint = pointsOfIntersection[3];

                        // The depth of every corner comes from the loop's first curve.
                        operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, firstPoint, frame.BP, frameFlippingSignMultiplier * innerLoop[0].Depth));
                        operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, secondPoint, frame.BP, frameFlippingSignMultiplier * innerLoop[0].Depth));
                        operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, thirdPoint, frame.BP, frameFlippingSignMultiplier * innerLoop[0].Depth));
                        operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, fourthPoint, frame.BP, frameFlippingSignMultiplier * innerLoop[0].Depth));
                        operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, firstPoint, frame.BP, frameFlippingSignMultiplier * innerLoop[0].Depth));
                    }                  
                }                
            }
            catch
            {

            }

            return operations;
        }

        /// <summary>
        /// Builds a band around each curve: the curve is lengthened, copied to both sides at the
        /// offset distance, and the two copies are joined into a closed outline. Each curve adds
        /// its own header and points to one flat list, so several outlines follow each other in the
        /// result.
        /// </summary>
        public List<ComponentOperation> CreateBlockedAreasForSeparateCurves(FrameAnalyzerConfiguration frameAnalyzerConfig, SheetLayersCombinedTrimmingInfo combinedL, List<CurveAndLayers> curves, IParsedHost frame, double blockedAreaOffset)
        {
            List<ComponentOperation> ops = new List<ComponentOperation>();

            try
            {
                foreach (CurveAndLayers curveInfo in curves)
                {
                    List<ComponentOperation> operations = new List<ComponentOperation>();
                    operations.Add(ComponentOperation.CreateProtectedAreaOperation());

                    int frameFlippingSignMultiplier = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped && combinedL.LayerType != LayerType.OSB ? 1 : -1;
                    int layerSideSignMultiplier = combinedL.LayerType == LayerType.OSB ? -1 : 1;

                    if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
                    {
                        layerSideSignMultiplier *= -1;
                    }

                    // Working on a clone leaves the stored trim curve unchanged; the same offset
                    // is passed for both ends, so the band reaches past the curve's ends.
                    Curve lengthenedCopy = curveInfo.TrimCurve.Clone().LenthenCurve(blockedAreaOffset, blockedAreaOffset);
                    XYZ curveDirection = lengthenedCopy.Direction();
                    // A quarter turn of the curve direction about the frame normal gives the side
                    // direction. Shifting both ways by the offset makes the band twice the offset
                    // wide, so an offset of 5 gives a band 10 wide.
                    XYZ sideDirection = Transform.CreateRotation(frame.FrameVectors.Normal, Math.PI / 2).OfVector(curveDirection);
                    Transform translacja = Transform.CreateTranslation(sideDirection * blockedAreaOffset);
                    Transform translacja2 = Transform.CreateTranslation(sideDirection.Negate() * blockedAreaOffset);

                    Curve cloned = lengthenedCopy.CreateTransformed(translacja);
                    Curve cloned2 = lengthenedCopy.CreateTransformed(translacja2);

                    // Start, middle and end points of both copies are moved onto the layer plane
                    // before conversion.
                    XYZ startPoint1 = cloned.EndPoint(0).GetOnPlane(combinedL.LayerPlane);
                    XYZ middlePoint1 = cloned.MiddlePoint().GetOnPlane(combinedL.LayerPlane);
                    XYZ endPoint1 = cloned.EndPoint(1).GetOnPlane(combinedL.LayerPlane);

                    XYZ startPoint2 = cloned2.EndPoint(0).GetOnPlane(combinedL.LayerPlane);
                    XYZ middlePoint2 = cloned2.MiddlePoint().GetOnPlane(combinedL.LayerPlane);
                    XYZ endPoint2 = cloned2.EndPoint(1).GetOnPlane(combinedL.LayerPlane);

                    // The outline order is start1, end1, end2, start2, start1. It walks one side
                    // forward and the other back, so the shape closes without crossing. For arcs,
                    // each copy's midpoint is added so the curved side keeps a middle vertex.
                    operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, startPoint1, frame.BP, frameFlippingSignMultiplier * curveInfo.Depth));

                    if (lengthenedCopy is Arc)
                    {
                        operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, middlePoint1, frame.BP, frameFlippingSignMultiplier * curveInfo.Depth));
                    }

                    operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, endPoint1, frame.BP, frameFlippingSignMultiplier * curveInfo.Depth));
                    operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, endPoint2, frame.BP, frameFlippingSignMultiplier * curveInfo.Depth));

                    if (lengthenedCopy is Arc)
                    {
                        operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, middlePoint2, frame.BP, frameFlippingSignMultiplier * curveInfo.Depth));
                    }

                    operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, startPoint2, frame.BP, frameFlippingSignMultiplier * curveInfo.Depth));
                    operations.Add(ComponentOperation.CalculatePPXYDepthOperationForPoint(_docH.Doc, startPoint1, frame.BP, frameFlippingSignMultiplier * curveInfo.Depth));

                    // A curve's operations join the result only after its outline is complete. If
                    // a later curve throws, earlier outlines are returned, but that curve's
                    // partial points are not.
                    ops.AddRange(operations);
                }
            }

            catch
            {

            }

            // An empty curves list returns an empty list, which the caller also ignores because
            // its count is not above one.
            return ops;
        }
    }
}
