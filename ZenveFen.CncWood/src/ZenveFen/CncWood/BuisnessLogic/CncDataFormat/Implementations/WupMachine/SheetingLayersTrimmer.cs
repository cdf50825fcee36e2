using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Utilities;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.ElementExtentions;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Geometry.Extensions;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.Geometry.Comparers;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// Keeps the document and the collector for all calls. CombineTrimingOperationsBetweenLayers is
    /// the only public member, and it writes its results into the Operations list of each layer it
    /// handles.
    /// </summary>
    public class SheetingLayersTrimmer
    {
        /// <summary>
        /// Supplies the Revit document used for every unit conversion and point recalculation, and
        /// for the short-curve tolerance.
        /// </summary>
        DocumentContainer _docH;

        /// <summary>
        /// Supplies the per-layer trimming curves. The lists it returns are changed in place when
        /// curves are merged between layers.
        /// </summary>
        SheatingLayersProfileCurvesCollector _sheatingLayersProfileCurvesCollector;

        /// <summary>
        /// Tolerance for point equality and loop closure. The only constructor replaces this
        /// initial value with the application's short-curve tolerance, so TrimByCurves works with
        /// the document's value.
        /// </summary>
        double _tolerance = 0.0001;

        public SheetingLayersTrimmer(
            DocumentContainer docH,
            SheatingLayersProfileCurvesCollector sheatingLayersProfileCurvesCollector
            )
        {
            _docH = docH;
            // ShortCurveTolerance is in Revit internal length units, the same units as the curve
            // points compared in TrimByCurves.
            _tolerance = _docH.Doc.Application.ShortCurveTolerance;
            _sheatingLayersProfileCurvesCollector = sheatingLayersProfileCurvesCollector;
        }

        /// <summary>
        /// Combine all layers to one outter line per category(front,back,left,right,bottom,top)
        /// and to a list of compining trimming operations discribtion.
        /// </summary>
        public void CombineTrimingOperationsBetweenLayers(
            FrameAnalyzerConfiguration frameAnalyzerConfig,
            IParsedHost frame,
            List<HostLayer> layers,
            LayerType layerType)
        {
            // An exception in this method is passed on, so the caller is told when a failure part
            // way through leaves some layers with operations and others without.
            try
            {
                // Returns one entry per layer, each carrying ContourCurves keyed by trim category.
                // A null or empty result ends the method without adding any operations.
                List<SheetLayerTrimmingCurve> layersTrimCurves = _sheatingLayersProfileCurvesCollector.CollectTrimCurvesForAllLAyers(
                    frameAnalyzerConfig,
                    frame,
                    layers,
                    layerType
                    );

                if (!CollectionUtils.IsNullOrEmptyIList(layersTrimCurves))
                {
                    // Builds one combined record per non-empty layer. From here on, each record's
                    // Layer is the target whose Operations receive everything built below.
                    List<SheetLayersCombinedTrimmingInfo> layersCombinedTrim = CombineLayersAndCurves(
                        frameAnalyzerConfig,
                        layersTrimCurves
                        );

                    if (!CollectionUtils.IsNullOrEmptyIList(layersCombinedTrim))
                    {
                        foreach (SheetLayersCombinedTrimmingInfo combinedL in layersCombinedTrim)
                        {
                            // Find returns null when a layer configuration lacks an item of that
                            // type. CombineLayersAndCurves has read the Perform of each item
                            // already, so such a configuration has thrown there.
                            SheetingTrimmingConfigItem innerLoopsTrimConfig = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerLoops);
                            SheetingTrimmingConfigItem bottomTrimConfig = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.BottomSide);
                            SheetingTrimmingConfigItem frontTrimConfig = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.FrontSide);
                            SheetingTrimmingConfigItem roundLoopsTrimConfig = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerCounterLoops);
                            SheetingTrimmingConfigItem innerSideLoopsTrimConfig = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerCounterSideLoops);
                            SheetingTrimmingConfigItem internalTrimConfig = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.TableSawCut);

                            // Groups hole and loop operations by the smallest lx among their path
                            // operations, so that after sorting the groups are written along X.
                            // Example: a loop whose least lx is 850 and a hole at lx 120 are
                            // written hole first.
                            Dictionary<double, List<ComponentOperation>> orderedComponentOperation = new Dictionary<double, List<ComponentOperation>>();

                            // Each list in InnerLoopsCurves is one loop. All-arc loops become
                            // circle operations when the overlapping-holes command is
                            // RoundHolePerform, and other loops become a traced path.
                            if (!CollectionUtils.IsNullOrEmptyIList(combinedL.InnerLoopsCurves)
                                && innerLoopsTrimConfig.Perform)
                            {
                                foreach (List<CurveAndLayers> innerLoop in combinedL.InnerLoopsCurves)
                                {
                                    List<ComponentOperation> operations = TrimInnerLoopCurves(combinedL.LayerConfiguration, frame, frame.BP,
                                        combinedL, innerLoop, innerLoopsTrimConfig,
                                        combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.OvelerlappingRoundHolesCommandType);

                                    if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                    {
                                        // The key ignores PSF, PSG, PSGRef and PAFRef operations
                                        // and takes the least lx of the rest. If no operation is
                                        // left after that filter, Min throws and the exception
                                        // leaves the method.
                                        double order = operations.Where(x => x.OperationType != ComponentOperationType.PSF
                                        && x.OperationType != ComponentOperationType.PSG
                                        && x.OperationType != ComponentOperationType.PSGRef
                                        && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                        // Groups with exactly the same key share one entry. Their
                                        // operations are appended to the list stored first, in the
                                        // order the groups are visited.
                                        if (orderedComponentOperation.ContainsKey(order))
                                        {
                                            orderedComponentOperation[order].AddRange(operations);
                                        }
                                        else
                                        {
                                            orderedComponentOperation.Add(order, operations);
                                        }
                                    }
                                }
                            }

                            // Round loops choose a command per loop. Arcs sharing one centre use
                            // the normal or large round-hole command, chosen by diameter; arcs
                            // with several centres use the overlapping command; a loop with any
                            // non-arc curve produces nothing here.
                            if (!CollectionUtils.IsNullOrEmptyIList(combinedL.RoundLoopsCurves)
                                && roundLoopsTrimConfig.Perform)
                            {

                                List<ComponentOperation> operations = new List<ComponentOperation>();

                                foreach (List<CurveAndLayers> loop in combinedL.RoundLoopsCurves)
                                {
                                    if (!CollectionUtils.IsNullOrEmptyIList(loop))
                                    {
                                        if (loop.All(x => x.TrimCurve is Arc))
                                        {
                                            Arc firstArc = loop[0].TrimCurve as Arc;

                                            // ArePointsEqual against the first arc's centre
                                            // decides whether every arc of the loop shares that
                                            // one centre.
                                            if (loop.All(arc => (arc.TrimCurve as Arc).Center.ArePointsEqual(firstArc.Center)))
                                            {
                                                // Example: radius 40 gives diameter 80, and with
                                                // LargeRoundHolesDiameter at 60 the large command
                                                // applies. A diameter exactly equal to 60 is not
                                                // "more and not equal", so it takes
                                                // RoundHolesCommandType.
                                                RoundOvelappingHolesOperationType commandCode = (firstArc.Radius * 2).IsMoreAndNotEqual(combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.LargeRoundHolesDiameter)
                                                    ? combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.LargeRoundHolesCommandType
                                                    : combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.RoundHolesCommandType;

                                                // TrimInnerLoopCurves emits a circle operation per
                                                // centre only when the chosen command is
                                                // RoundHolePerform; otherwise it traces the arcs as
                                                // a path.
                                                List<ComponentOperation> moreOperations = TrimInnerLoopCurves(combinedL.LayerConfiguration, frame, frame.BP,
                                                    combinedL, loop, roundLoopsTrimConfig,
                                                    commandCode);

                                                if (!CollectionUtils.IsNullOrEmptyIList(moreOperations))
                                                {
                                                    double order = moreOperations.Where(x => x.OperationType != ComponentOperationType.PSF
                                                        && x.OperationType != ComponentOperationType.PSG
                                                        && x.OperationType != ComponentOperationType.PSGRef
                                                        && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                                    if (orderedComponentOperation.ContainsKey(order))
                                                    {
                                                        orderedComponentOperation[order].AddRange(moreOperations);
                                                    }
                                                    else
                                                    {
                                                        orderedComponentOperation.Add(order, moreOperations);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Arcs with differing centres are passed with the
                                                // overlapping-holes command instead of a
                                                // diameter-based one.
                                                List<ComponentOperation> moreOperations = TrimInnerLoopCurves(combinedL.LayerConfiguration, frame, frame.BP,
                                                    combinedL, loop, roundLoopsTrimConfig,
                                                    combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.OvelerlappingRoundHolesCommandType);

                                                if (!CollectionUtils.IsNullOrEmptyIList(moreOperations))
                                                {
                                                    double order = moreOperations.Where(x => x.OperationType != ComponentOperationType.PSF
                                                && x.OperationType != ComponentOperationType.PSG
                                                && x.OperationType != ComponentOperationType.PSGRef
                                                && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);


                                                    if (orderedComponentOperation.ContainsKey(order))
                                                    {
                                                        orderedComponentOperation[order].AddRange(moreOperations);
                                                    }
                                                    else
                                                    {
                                                        orderedComponentOperation.Add(order, moreOperations);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                {
                                    double order = operations.Where(x => x.OperationType != ComponentOperationType.PSF
                                                && x.OperationType != ComponentOperationType.PSG
                                                && x.OperationType != ComponentOperationType.PSGRef
                                                && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);


                                    if (orderedComponentOperation.ContainsKey(order))
                                    {
                                        orderedComponentOperation[order].AddRange(operations);
                                    }
                                    else
                                    {
                                        orderedComponentOperation.Add(order, operations);
                                    }
                                }
                            }

                            // Each side loop takes one of two routes. Either one circle operation
                            // per arc centre is written directly below, or the loop is reoriented
                            // if needed and handed to TrimInnerLoopCurves.
                            if (!CollectionUtils.IsNullOrEmptyIList(combinedL.InnerSideLoopsCurves)
                                && innerSideLoopsTrimConfig.Perform)
                            {
                                foreach (List<CurveAndLayers> innerLoop in combinedL.InnerSideLoopsCurves)
                                {
                                    // Starts empty, so a loop whose arc groups all fail reaches
                                    // the empty check below and adds no group.
                                    List<ComponentOperation> operations = new List<ComponentOperation>();

                                    // With TreatRoundEdgeHolesAsInner set, an all-arc side loop is
                                    // written as circles here without consulting the
                                    // overlapping-holes command.
                                    if (combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.TreatRoundEdgeHolesAsInner)
                                    {
                                        if (innerLoop.All(x => x.TrimCurve is Arc))
                                        {
                                            // XYZEqualityComparer puts arcs with equal centres in
                                            // one group, so each centre yields one operation. The
                                            // radius is read from the group's first arc and the
                                            // depth from its first curve.
                                            foreach (IGrouping<XYZ, CurveAndLayers> roundEdgeCurveGroup in innerLoop.GroupBy(
                                                x => 
                                                (x.TrimCurve as Arc).Center,
                                                new XYZEqualityComparer()
                                                )
                                                )
                                            {
                                                // A failing group is skipped, and the next centre is
                                                // still processed.
                                                try
                                                {
                                                    List<CurveAndLayers> curves = roundEdgeCurveGroup.ToList();

                                                    Arc arc = curves[0].TrimCurve as Arc;

                                                    // This branch takes its command code, and below its
                                                    // control code, from the InnerCounterLoops item, not
                                                    // from the side-loop item.
                                                    operations.Add(
                                                    ComponentOperation.CreateStartOperationRef(roundLoopsTrimConfig.CommandCode, 2)
                                                    );

                                                    ComponentOperation op = new ComponentOperation();

                                                    op.OperationType = ComponentOperationType.MP;

                                                    // Converts the radius from internal feet to
                                                    // millimetres with rounding; for example, 0.25 ft is
                                                    // 76.2 mm before rounding.
                                                    op.R = MyUnit.ConvertFromApiWithRounding(arc.Radius,
                                                    DisplayUnitType.DUT_MILLIMETERS,
                                                    UnitType.UT_Length, _docH.Doc, true, true);

                                                    // The centre is re-expressed against the frame's
                                                    // Left, Bottom and Back bounding planes, so lx, ly
                                                    // and lz are relative to those planes rather than to
                                                    // model coordinates.
                                                    XYZ centerP = ModelParsingUtils.RecalculatePointByPlanes(_docH.Doc, arc.Center,
                                                        frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);

                                                    op.lx = MyUnit.ConvertFromApiWithRounding(centerP.X,
                                                    DisplayUnitType.DUT_MILLIMETERS,
                                                    UnitType.UT_Length, _docH.Doc, true, true);

                                                    op.ly = MyUnit.ConvertFromApiWithRounding(centerP.Y,
                                                    DisplayUnitType.DUT_MILLIMETERS,
                                                    UnitType.UT_Length, _docH.Doc, true, true);

                                                    op.lz = MyUnit.ConvertFromApiWithRounding(centerP.Z,
                                                    DisplayUnitType.DUT_MILLIMETERS,
                                                    UnitType.UT_Length, _docH.Doc, true, true);

                                                    // As in TrimInnerLoopCurves, a cavity-wall layer
                                                    // and the ExportFlipped setting each flip the
                                                    // depth sign.
                                                    int trimDepthFactor = combinedL.LayerType == LayerType.CavityWall ? -1 : 1;

                                                    if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
                                                    {
                                                        trimDepthFactor = trimDepthFactor * -1;
                                                    }

                                                    op.ControlIndex = roundLoopsTrimConfig.ControlCode;

                                                    // Example: a non-cavity layer with ExportFlipped set
                                                    // gets factor -1, so a depth of 0.05 ft becomes
                                                    // -15.24 mm before rounding.
                                                    op.tz = MyUnit.ConvertFromApiWithRounding(trimDepthFactor * curves[0].Depth,
                                                    DisplayUnitType.DUT_MILLIMETERS,
                                                    UnitType.UT_Length, _docH.Doc, true, true);

                                                    operations.Add(op);
                                                }
                                                catch
                                                { }
                                            }
                                        }
                                        else
                                        {
                                            // Not every curve is an arc, so the loop takes the
                                            // path route.
                                            List<CurveAndLayers> loopCurves = innerLoop;

                                            // For control codes below 300, the loop direction is
                                            // corrected so its working side matches the code.
                                            // Codes of 300 and above leave the loop as collected.
                                            if (innerSideLoopsTrimConfig.ControlCode < 300)
                                            {
                                                loopCurves = CorrectCurvesByControlCodeRouterBitPosition(
                                                        combinedL.LayerType,
                                                        frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped,
                                                    frame.FrameVectors,
                                                    loopCurves,
                                                    innerSideLoopsTrimConfig.ControlCode,
                                                    BoundingPlanePosition.PlaneNone);
                                            }

                                            // All-arc loops cannot reach this call, so
                                            // TrimInnerLoopCurves traces a path here.
                                            operations = TrimInnerLoopCurves(combinedL.LayerConfiguration, frame, frame.BP,
                                            combinedL, loopCurves, innerSideLoopsTrimConfig,
                                            combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.OvelerlappingRoundHolesCommandType);
                                        }
                                    }
                                    else
                                    {
                                        // With TreatRoundEdgeHolesAsInner off, an all-arc side
                                        // loop also comes here. After any reversal,
                                        // TrimInnerLoopCurves still turns it into circles if the
                                        // overlapping command is RoundHolePerform.
                                        List<CurveAndLayers> loopCurves = innerLoop;

                                        if (innerSideLoopsTrimConfig.ControlCode < 300)
                                        {
                                            loopCurves = CorrectCurvesByControlCodeRouterBitPosition(
                                                combinedL.LayerType,
                                                frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped,
                                            frame.FrameVectors,
                                            loopCurves,
                                            innerSideLoopsTrimConfig.ControlCode,
                                            BoundingPlanePosition.PlaneNone);
                                        }

                                        operations = TrimInnerLoopCurves(combinedL.LayerConfiguration, frame, frame.BP,
                                        combinedL, loopCurves, innerSideLoopsTrimConfig,
                                        combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.OvelerlappingRoundHolesCommandType);
                                    }


                                    if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                    {
                                        double order = operations.Where(x => x.OperationType != ComponentOperationType.PSF
                                                && x.OperationType != ComponentOperationType.PSG
                                                && x.OperationType != ComponentOperationType.PSGRef
                                                && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);


                                        if (orderedComponentOperation.ContainsKey(order))
                                        {
                                            orderedComponentOperation[order].AddRange(operations);
                                        }
                                        else
                                        {
                                            orderedComponentOperation.Add(order, operations);
                                        }
                                    }
                                }
                            }

                            // The groups are reinserted in ascending key order and appended in the
                            // order this dictionary enumerates them. All hole and loop operations
                            // therefore come before the side cuts added below.
                            if (orderedComponentOperation != null && orderedComponentOperation.Count > 0)
                            {
                                orderedComponentOperation = orderedComponentOperation.OrderBy(x => x.Key).ToDictionary(k => k.Key, v => v.Value);

                                foreach (var operations in orderedComponentOperation)
                                {
                                    // Operations are appended after whatever the layer already
                                    // holds; nothing that was there is cleared.
                                    combinedL.Layer.Operations.AddRange(operations.Value);
                                }
                            }

                            // Bottom and top share one try. An exception in the bottom trim skips
                            // this layer's top trim, while the left, right and internal blocks
                            // still run.
                            try
                            {
                                if (!CollectionUtils.IsNullOrEmptyIList(combinedL.BottomSideCurves)
                                    && bottomTrimConfig.Perform)
                                {
                                    // Only the first contour list of the category is cut; any
                                    // further lists in BottomSideCurves are not read.
                                    List<CurveAndLayers> loopCurves = combinedL.BottomSideCurves[0];

                                    // The gate and the correction both use the bottom control
                                    // code.
                                    if (bottomTrimConfig.ControlCode < 300)
                                    {
                                        loopCurves = CorrectCurvesByControlCodeRouterBitPosition(
                                                combinedL.LayerType,
                                                frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped,
                                                frame.FrameVectors,
                                                loopCurves,
                                                bottomTrimConfig.ControlCode,
                                                BoundingPlanePosition.Bottom);
                                    }

                                    // TrimByCurves turns the ordered curves into point and arc
                                    // operations, using the control code, command and tilt angle
                                    // of the same item.
                                    List<ComponentOperation> operations = TrimByCurves(combinedL.LayerConfiguration, frame.BP,
                                    combinedL, loopCurves,
                                    bottomTrimConfig.ControlCode,
                                    bottomTrimConfig.CommandCode,
                                    bottomTrimConfig.TiltAngle);

                                    // The start reference is written only when there is at least
                                    // one operation, so an empty path adds nothing to the layer.
                                    if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                    {
                                        combinedL.Layer.Operations.Add(
                                                ComponentOperation.CreateStartOperationRef(bottomTrimConfig.CommandCode, 2));

                                        combinedL.Layer.Operations.AddRange(operations);
                                    }
                                }

                                // The top side is gated, corrected and coded with the BottomSide
                                // item too; only the plane position passed to the correction
                                // differs.
                                if (!CollectionUtils.IsNullOrEmptyIList(combinedL.TopSideCurves)
                                    && bottomTrimConfig.Perform)
                                {
                                    List<CurveAndLayers> loopCurves = combinedL.TopSideCurves[0];

                                    if (bottomTrimConfig.ControlCode < 300)
                                    {
                                        loopCurves = CorrectCurvesByControlCodeRouterBitPosition(
                                                combinedL.LayerType,
                                                frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped,
                                                frame.FrameVectors,
                                                loopCurves,
                                                bottomTrimConfig.ControlCode,
                                                BoundingPlanePosition.Top);
                                    }

                                    List<ComponentOperation> operations = TrimByCurves(combinedL.LayerConfiguration, frame.BP,
                                    combinedL, loopCurves,
                                    bottomTrimConfig.ControlCode,
                                    bottomTrimConfig.CommandCode,
                                    bottomTrimConfig.TiltAngle);

                                    if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                    {
                                        combinedL.Layer.Operations.Add(
                                                ComponentOperation.CreateStartOperationRef(bottomTrimConfig.CommandCode, 2));

                                        combinedL.Layer.Operations.AddRange(operations);
                                    }
                                }
                            }
                            catch
                            {}

                            // Left and right share the FrontSide item and one try, so a failure on
                            // the left side skips the right side.
                            try
                            {
                                if (!CollectionUtils.IsNullOrEmptyIList(combinedL.LeftSidesCurves)
                                    && frontTrimConfig.Perform)
                                {
                                    List<CurveAndLayers> loopCurves = combinedL.LeftSidesCurves[0];

                                    if (frontTrimConfig.ControlCode < 300)
                                    {
                                        loopCurves = CorrectCurvesByControlCodeRouterBitPosition(
                                                combinedL.LayerType,
                                                frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped,
                                                frame.FrameVectors,
                                                loopCurves,
                                                frontTrimConfig.ControlCode,
                                                BoundingPlanePosition.Left);
                                    }

                                    List<ComponentOperation> operations = TrimByCurves(combinedL.LayerConfiguration, frame.BP,
                                    combinedL, loopCurves,
                                    frontTrimConfig.ControlCode,
                                    frontTrimConfig.CommandCode,
                                    frontTrimConfig.TiltAngle);

                                    if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                    {
                                        combinedL.Layer.Operations.Add(
                                                ComponentOperation.CreateStartOperationRef(frontTrimConfig.CommandCode, 2));

                                        // Left-side operations are sorted by ly according to the
                                        // control-code band, which replaces the curve order
                                        // TrimByCurves produced. Example: codes 150 and 350 sort
                                        // ascending and code 250 sorts descending; codes exactly
                                        // 200 and 300 also fall in the descending band.
                                        if (frontTrimConfig.ControlCode < 200
                                            || frontTrimConfig.ControlCode > 300)
                                        {
                                            combinedL.Layer.Operations.AddRange(operations.OrderBy(x => x.ly).ToList());
                                        }
                                        else
                                        {
                                            combinedL.Layer.Operations.AddRange(operations.OrderByDescending(x => x.ly).ToList());
                                        }
                                    }
                                }

                                if (!CollectionUtils.IsNullOrEmptyIList(combinedL.RightSidesCurves)
                                    && frontTrimConfig.Perform)
                                {
                                    List<CurveAndLayers> loopCurves = combinedL.RightSidesCurves[0];

                                    if (frontTrimConfig.ControlCode < 300)
                                    {
                                        loopCurves = CorrectCurvesByControlCodeRouterBitPosition(
                                                combinedL.LayerType,
                                                frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped,
                                                frame.FrameVectors,
                                                loopCurves,
                                                frontTrimConfig.ControlCode,
                                                BoundingPlanePosition.Right);
                                    }

                                    List<ComponentOperation> operations = TrimByCurves(combinedL.LayerConfiguration, frame.BP,
                                    combinedL, loopCurves,
                                    frontTrimConfig.ControlCode,
                                    frontTrimConfig.CommandCode,
                                    frontTrimConfig.TiltAngle);

                                    if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                    {
                                        combinedL.Layer.Operations.Add(
                                                ComponentOperation.CreateStartOperationRef(frontTrimConfig.CommandCode, 2));

                                        // The right side splits the bands differently: codes above
                                        // 200 sort ascending by ly, and codes up to 200 sort
                                        // descending. With code 150, the left side runs up in ly
                                        // and the right side down; with 250, the reverse holds.
                                        if (frontTrimConfig.ControlCode > 200)
                                        {
                                            combinedL.Layer.Operations.AddRange(operations.OrderBy(x => x.ly).ToList());
                                        }
                                        else
                                        {
                                            combinedL.Layer.Operations.AddRange(operations.OrderByDescending(x => x.ly).ToList());
                                        }
                                    }
                                }
                            }
                            catch
                            {}

                            try
                            {
                                if (!CollectionUtils.IsNullOrEmptyIList(combinedL.InternalCurves)
                                && internalTrimConfig.Perform)
                                {
                                    // Each curve of the first internal list is cut as its own
                                    // one-curve path with its own start reference, and its closure
                                    // is tested on that curve alone.
                                    foreach (CurveAndLayers inCurve in combinedL.InternalCurves[0])
                                    {
                                        List<ComponentOperation> operations = TrimByCurves(combinedL.LayerConfiguration, frame.BP,
                                        combinedL, new List<CurveAndLayers>() { inCurve },
                                        frontTrimConfig.ControlCode,
                                        frontTrimConfig.CommandCode,
                                        frontTrimConfig.TiltAngle);

                                        if (!CollectionUtils.IsNullOrEmptyIList(operations))
                                        {
                                            combinedL.Layer.Operations.Add(
                                                ComponentOperation.CreateStartOperationRef(frontTrimConfig.CommandCode, 2));

                                            combinedL.Layer.Operations.AddRange(operations);
                                        }
                                    }
                                }
                            }
                            catch
                            {}
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the loop either as given or reversed by ReverseCurves, so that the side selected
        /// by the control code matches where a reference vector lies relative to the first curve's
        /// direction. Any exception, such as from an empty list, returns the input unchanged.
        /// </summary>
        List<CurveAndLayers> CorrectCurvesByControlCodeRouterBitPosition (
            LayerType layerType,
            bool exportFlipped,
            FrameVectors frameVectors,
            List<CurveAndLayers> curvesToTrim,
            int controlCode,
            BoundingPlanePosition trimmedSide)
        {
            // Example: control code 150 selects Left and 250 selects Right. Every call in this
            // class is made only for codes below 300.
            BoundingPlanePosition worckingSide = controlCode < 200
                ? BoundingPlanePosition.Left
                : BoundingPlanePosition.Right;

            // The frame normal is the axis IsOnLeft uses to tell left from right.
            XYZ normal = frameVectors.Normal;

            try
            {
                XYZ workingSideVector = null;

                // Inner side loops have no bounding plane, so the reference vector runs from the
                // first curve's start towards the middle point of the loop's distinct end points.
                if (trimmedSide == BoundingPlanePosition.PlaneNone)
                {
                    XYZ pathMiddlePoint = curvesToTrim
                        .Select(x => x.TrimCurve)
                        .ToList()
                        .GetEndPoints()
                        .GetDistinctPoints()
                        .GetMiddlePoint();

                    workingSideVector = curvesToTrim[0].TrimCurve.EndPoint(0).GetVector(pathMiddlePoint);
                }
                else
                {
                    XYZ planeDirection = null;

                    // For a frame side, the reference points outward from that side: Left negates
                    // LeftToRight, Bottom negates BottomToTop, and Right and Top use those vectors
                    // as they are.
                    switch (trimmedSide)
                    {
                        case BoundingPlanePosition.Left:
                            planeDirection = frameVectors.LeftToRight.Negate();
                            break;
                        case BoundingPlanePosition.Right:
                            planeDirection = frameVectors.LeftToRight;
                            break;
                        case BoundingPlanePosition.Bottom:
                            planeDirection = frameVectors.BottomToTop.Negate();
                            break;
                        case BoundingPlanePosition.Top:
                            planeDirection = frameVectors.BottomToTop;
                            break;
                    }

                    // Only the direction from the start point to this offset point is used below,
                    // through GetVector.
                    XYZ pathMiddlePoint = curvesToTrim[0].TrimCurve.EndPoint(0) + planeDirection * 100;

                    workingSideVector = curvesToTrim[0].TrimCurve.EndPoint(0).
                        GetVector(pathMiddlePoint);
                }

                // Only the first curve's direction is tested, and the whole loop is reversed as
                // one when the result disagrees with the working side. Example: code 150 with the
                // reference found not on the left reverses the loop.
                bool isOnLeftSide = curvesToTrim[0].TrimCurve.Direction().IsOnLeft(workingSideVector, normal);

                if (worckingSide == BoundingPlanePosition.Left
                    && !isOnLeftSide)
                {
                    curvesToTrim = ReverseCurves(curvesToTrim);
                }

                else if (worckingSide == BoundingPlanePosition.Right
                    && isOnLeftSide)
                {
                    curvesToTrim = ReverseCurves(curvesToTrim);
                }
            }
            catch (Exception)
            {
            }

            return curvesToTrim;
        }

        /// <summary>
        /// Returns a new list in reverse order whose items are the same CurveAndLayers objects,
        /// each with TrimCurve replaced by its reversed curve, so the items in the caller's list
        /// change too. Example: A→B, B→C becomes C→B, B→A.
        /// </summary>
        List<CurveAndLayers> ReverseCurves(List<CurveAndLayers> combineCurves)
        {
            try
            {
                List<CurveAndLayers> copyCurves = combineCurves.Select(x => x).ToList();

                copyCurves.Reverse();

                foreach (CurveAndLayers cl in copyCurves)
                {
                    cl.TrimCurve = cl.TrimCurve.CreateReversed();
                }

                return copyCurves;
            }
            catch (Exception)
            {
            }

            // Reached only after an exception. Items already given reversed curves stay reversed.
            return combineCurves;
        }

        /// <summary>
        /// Builds one SheetLayersCombinedTrimmingInfo per non-empty layer, in index order. Each
        /// category is merged only when its item's Perform is set, and a missing config item or
        /// category key makes the exception leave the method.
        /// </summary>
        List<SheetLayersCombinedTrimmingInfo> CombineLayersAndCurves(
            FrameAnalyzerConfiguration frameAnalyzerConfig,
            List<SheetLayerTrimmingCurve> layersTrimCurves)
        {
            List<SheetLayersCombinedTrimmingInfo> layersCombinedTrim = new List<SheetLayersCombinedTrimmingInfo>();

            try
            {
                for (int i = 0; i < layersTrimCurves.Count; i++)
                {
                    // Empty layers get no record, so no operations are added to them.
                    if (layersTrimCurves[i].IsEmpty)
                    {
                        continue;
                    }

                    SheetingTrimmingConfigItem innerLoopsTrimConfig = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerLoops);
                    SheetingTrimmingConfigItem bottomTrimConfig = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.BottomSide);
                    SheetingTrimmingConfigItem frontTrimConfig = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.FrontSide);
                    SheetingTrimmingConfigItem roundLoopsTrimConfig = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerCounterLoops);
                    SheetingTrimmingConfigItem innerSideLoopsTrimConfig = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerCounterSideLoops);
                    SheetingTrimmingConfigItem internalTrimConfig = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.TableSawCut);

                    SheetLayersCombinedTrimmingInfo layerCombinedTrim = new SheetLayersCombinedTrimmingInfo();

                    layerCombinedTrim.LayerType = layersTrimCurves[i].LayerType;
                    layerCombinedTrim.LayerPlane = layersTrimCurves[i].LayerPlane;
                    layerCombinedTrim.Layer = layersTrimCurves[i].Layer;
                    layerCombinedTrim.PanelingLayer = layersTrimCurves[i].PanelingLayer;
                    layerCombinedTrim.LayerConfiguration = layersTrimCurves[i].LayerConfiguration;

                    // Only the first contour list of each side category is tested for emptiness.
                    // If index 0 is missing or the category key is absent, the exception is
                    // passed on.
                    if (frontTrimConfig.Perform
                        && !CollectionUtils.IsNullOrEmptyIList(layersTrimCurves[i].ContourCurves[TrimCategoryEnum.Left][0]))
                    {
                        // Merging works layer by layer, and the curves it attaches here are
                        // removed from later layers' lists. When a later index is reached, its own
                        // checks see only the curves no earlier layer took.
                        layerCombinedTrim.LeftSidesCurves = CombineCurvesByTrimCateogryBetweenLayers(frontTrimConfig, TrimCategoryEnum.Left, layersTrimCurves, i); ;
                    }

                    if (frontTrimConfig.Perform
                        && !CollectionUtils.IsNullOrEmptyIList(layersTrimCurves[i].ContourCurves[TrimCategoryEnum.Right][0]))
                    {
                        layerCombinedTrim.RightSidesCurves = CombineCurvesByTrimCateogryBetweenLayers(frontTrimConfig, TrimCategoryEnum.Right, layersTrimCurves, i); ;
                    }

                    if (bottomTrimConfig.Perform
                        && !CollectionUtils.IsNullOrEmptyIList(layersTrimCurves[i].ContourCurves[TrimCategoryEnum.Bottom][0]))
                    {
                        layerCombinedTrim.BottomSideCurves = CombineCurvesByTrimCateogryBetweenLayers(bottomTrimConfig, TrimCategoryEnum.Bottom, layersTrimCurves, i); ;
                    }

                    if (bottomTrimConfig.Perform
                        && !CollectionUtils.IsNullOrEmptyIList(layersTrimCurves[i].ContourCurves[TrimCategoryEnum.Top][0]))
                    {
                        layerCombinedTrim.TopSideCurves = CombineCurvesByTrimCateogryBetweenLayers(bottomTrimConfig, TrimCategoryEnum.Top, layersTrimCurves, i); ;
                    }

                    // Loop categories test every list, not just the first; one non-empty loop is
                    // enough to merge the category.
                    if (innerSideLoopsTrimConfig.Perform)
                    {
                        if (layersTrimCurves[i].ContourCurves[TrimCategoryEnum.InnerSideLoop].Any(loop => !CollectionUtils.IsNullOrEmptyIList(loop)))
                        {
                            layerCombinedTrim.InnerSideLoopsCurves = CombineCurvesByTrimCateogryBetweenLayers(innerSideLoopsTrimConfig, TrimCategoryEnum.InnerSideLoop, layersTrimCurves, i); ;
                        }
                    }

                    if (innerLoopsTrimConfig.Perform)
                    {
                        if (layersTrimCurves[i].ContourCurves[TrimCategoryEnum.InnerLoop].Any(loop => !CollectionUtils.IsNullOrEmptyIList(loop)))
                        {
                            layerCombinedTrim.InnerLoopsCurves = CombineCurvesByTrimCateogryBetweenLayers(innerLoopsTrimConfig, TrimCategoryEnum.InnerLoop, layersTrimCurves, i); ;
                        }
                    }

                    if (roundLoopsTrimConfig.Perform)
                    {
                        if (layersTrimCurves[i].ContourCurves[TrimCategoryEnum.RoundLoop].Any(loop => !CollectionUtils.IsNullOrEmptyIList(loop)))
                        {
                            layerCombinedTrim.RoundLoopsCurves = CombineCurvesByTrimCateogryBetweenLayers(roundLoopsTrimConfig, TrimCategoryEnum.RoundLoop, layersTrimCurves, i); ;
                        }
                    }

                    if (internalTrimConfig.Perform
                        && !CollectionUtils.IsNullOrEmptyIList(layersTrimCurves[i].ContourCurves[TrimCategoryEnum.InternalPartCurves][0]))
                    {
                        layerCombinedTrim.InternalCurves = CombineCurvesByTrimCateogryBetweenLayers(internalTrimConfig, TrimCategoryEnum.InternalPartCurves, layersTrimCurves, i); ;
                    }

                    // A record is added even when no category was filled; the caller's
                    // null-or-empty checks then skip it.
                    layersCombinedTrim.Add(layerCombinedTrim);
                }
            }
            catch
            { throw; }


            return layersCombinedTrim;
        }

        /// <summary>
        /// Wraps each curve of one layer's category in a CurveAndLayers. When
        /// CombineTrimmingBetweenLayers is set, it also attaches matching curves of the following
        /// layers and removes them from those layers' lists. Returns one list per non-empty input
        /// list; an exception returns what was built so far.
        /// </summary>
        List<List<CurveAndLayers>> CombineCurvesByTrimCateogryBetweenLayers(
            SheetingTrimmingConfigItem sheetingTrimmingConfigItem,
            TrimCategoryEnum trimCurvesCat,
            List<SheetLayerTrimmingCurve> layersTrimCurves,
            int startFromLayerIndex)
        {
            List<List<CurveAndLayers>> combinedL = new List<List<CurveAndLayers>>();

            try
            {
                // Curves of all layers are compared after projection onto this start layer's
                // plane.
                Plane projectPlane = layersTrimCurves[startFromLayerIndex].LayerPlane;

                foreach (List<Curve> layerCurves in layersTrimCurves[startFromLayerIndex].ContourCurves[trimCurvesCat])
                {
                    if (!CollectionUtils.IsNullOrEmptyIList(layerCurves))
                    {
                        List<CurveAndLayers> fl = new List<CurveAndLayers>();

                        foreach (Curve layerCurve in layerCurves)
                        {
                            CurveAndLayers calC = new CurveAndLayers();

                            // The start layer is always first in Layers and PanelingLayers, and
                            // layers that contribute matches follow in index order.
                            calC.Layers.Add(layersTrimCurves[startFromLayerIndex].Layer);
                            calC.PanelingLayers.Add(layersTrimCurves[startFromLayerIndex].PanelingLayer);
                            calC.TrimCurve = layerCurve;

                            Curve calCOriginProjected = projectPlane.Project(layerCurve.Clone());

                            if (sheetingTrimmingConfigItem.CombineTrimmingBetweenLayers)
                            {
                                // Example with layers 0, 1 and 2: if a curve of layer 0 matches in
                                // layer 1, layer 2 is scanned as well. If layer 1 yields no match,
                                // the scan stops before layer 2.
                                for (int i = startFromLayerIndex + 1; i < layersTrimCurves.Count; i++)
                                {
                                    foreach (List<Curve> layerProfileCurve in layersTrimCurves[i].ContourCurves[trimCurvesCat])
                                    {
                                        if (CollectionUtils.IsNullOrEmptyIList(layerProfileCurve))
                                        {
                                            continue;
                                        }

                                        // Each following layer is read with its own item for the
                                        // category, which CombineCurvesForSide picks from that
                                        // layer's settings.
                                        SheetingTrimmingConfigItem layerSheetingTrimmingConfigItem = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.CombineCurvesForSide(trimCurvesCat);

                                        // A layer whose item disables combining, or differs from
                                        // the start item, ends the search in that layer's lists.
                                        // The check after the loop decides whether later layers
                                        // are scanned.
                                        if (!layerSheetingTrimmingConfigItem.CombineTrimmingBetweenLayers
                                            || !sheetingTrimmingConfigItem.AreConfigItemEqual(layerSheetingTrimmingConfigItem))
                                        {
                                            break;
                                        }

                                        foreach (Curve profileCurve in layerProfileCurve)
                                        {
                                            // Both curves are compared after projection, so a
                                            // curve of another layer matches when its outline on
                                            // the start plane is the same.
                                            if (calCOriginProjected.AreEqual(projectPlane.Project(profileCurve.Clone()), true))
                                            {
                                                calC.Layers.Add(layersTrimCurves[i].Layer);
                                                calC.PanelingLayers.Add(layersTrimCurves[i].PanelingLayer);
                                                calC.CombinedCurves.Add(profileCurve);
                                            }
                                        }

                                        if (!CollectionUtils.IsNullOrEmptyIList(calC.CombinedCurves))
                                        {
                                            // Matched curves are removed from every list of this
                                            // layer's category, comparing the unprojected curves.
                                            // They are therefore not turned into operations again
                                            // when that layer's own index is processed.
                                            layersTrimCurves[i].ContourCurves[trimCurvesCat].ForEach(
                                                x => x.RemoveAll(next => calC.CombinedCurves.Any(c => c.AreEqual(next, true)))
                                                );
                                        }
                                    }

                                    // CombinedCurves keeps the matches of every layer seen so far,
                                    // so this stop fires only while no following layer has
                                    // matched. After the first match, all remaining layers are
                                    // scanned.
                                    if (CollectionUtils.IsNullOrEmptyIList(calC.CombinedCurves))
                                    {
                                        break;
                                    }
                                }
                            }

                            // The curve is kept even with no matches, standing for the start layer
                            // alone.
                            fl.Add(calC);
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(fl))
                        {
                            combinedL.Add(fl);
                        }
                    }
                }
            }
            catch
            {}

            return combinedL;
        }

        /// <summary>
        /// Emits the operations for one loop. When every curve is an arc and the command is
        /// RoundHolePerform, it writes a start reference plus one MP circle per distinct centre.
        /// Otherwise, if TrimByCurves returns a path, it writes a start reference, that path, a
        /// protected-area operation and a second TrimByCurves path.
        /// </summary>
        List<ComponentOperation> TrimInnerLoopCurves(
            FrameAnalyzerConfiguration frameAnalyzerConfig,
            IParsedHost frame,
            BoundingPlanes bp,
            SheetLayersCombinedTrimmingInfo combinedL,
            List<CurveAndLayers> curves, SheetingTrimmingConfigItem trimmingConfig,
            RoundOvelappingHolesOperationType roundHolesCommand)
        {
            List<ComponentOperation> operations = new List<ComponentOperation>();

            // As in the side-loop hole branch, the hole depth here is also inverted when
            // ExportFlipped is set.
            if (curves.All(c => c.TrimCurve is Arc) && roundHolesCommand == RoundOvelappingHolesOperationType.RoundHolePerform)
            {
                // Example: four quarter arcs around one centre form one group, giving one start
                // reference and one MP operation; two arcs with different centres give two such
                // pairs.
                foreach (IGrouping<XYZ, CurveAndLayers> roundEdgeCurveGroup in curves.GroupBy(
                                                x =>
                                                (x.TrimCurve as Arc).Center,
                                                new XYZEqualityComparer()
                                                )
                                                )
                {
                    try
                    {
                        List<CurveAndLayers> sameCentercurves = roundEdgeCurveGroup.ToList();

                        Arc arc = sameCentercurves[0].TrimCurve as Arc;

                        operations.Add(
                        ComponentOperation.CreateStartOperationRef(trimmingConfig.CommandCode, 2)
                        );

                        ComponentOperation operation = new ComponentOperation();

                        operation.OperationType = ComponentOperationType.MP;

                        operation.R = MyUnit.ConvertFromApiWithRounding(arc.Radius,
                        DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, _docH.Doc, true, true);

                        XYZ centerP = ModelParsingUtils.RecalculatePointByPlanes(_docH.Doc, arc.Center,
                            frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);

                        operation.lx = MyUnit.ConvertFromApiWithRounding(centerP.X,
                        DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, _docH.Doc, true, true);

                        operation.ly = MyUnit.ConvertFromApiWithRounding(centerP.Y,
                        DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, _docH.Doc, true, true);

                        operation.lz = MyUnit.ConvertFromApiWithRounding(centerP.Z,
                        DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, _docH.Doc, true, true);

                        int trimDepthFactor = combinedL.LayerType == LayerType.CavityWall ? -1 : 1;

                        if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
                        {
                            trimDepthFactor = trimDepthFactor * -1;
                        }

                        operation.ControlIndex = trimmingConfig.ControlCode;

                        operation.tz = MyUnit.ConvertFromApiWithRounding(trimDepthFactor * sameCentercurves[0].Depth,
                        DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, _docH.Doc, true, true);

                        operations.Add(operation);                        
                    }
                    catch
                    { }
                }
            }
            else
            {
                // A loop that is not handled as a hole is traced by TrimByCurves with the item's
                // control code, command and tilt.
                List<ComponentOperation> moreOperations = TrimByCurves(frameAnalyzerConfig, bp,
                    combinedL, curves, trimmingConfig.ControlCode, trimmingConfig.CommandCode,
                    trimmingConfig.TiltAngle);

                // An empty path adds nothing, not even the start reference.
                if (!CollectionUtils.IsNullOrEmptyIList(moreOperations))
                {
                    operations.Add(
                    ComponentOperation.CreateStartOperationRef(trimmingConfig.CommandCode, 2)
                    );

                    operations.AddRange(moreOperations);


                    // The protected-area operation follows the first path and comes before the
                    // second path, which is built from the same curves and codes.
                    operations.Add(
                            ComponentOperation.CreateProtectedAreaOperation());

                    List<ComponentOperation> oppositeOperations = TrimByCurves(frameAnalyzerConfig, bp,
                    combinedL, curves, trimmingConfig.ControlCode, trimmingConfig.CommandCode,
                    trimmingConfig.TiltAngle);

                    operations.AddRange(oppositeOperations);
                }
            }

            return operations;
        }






        /// <summary>
        /// Turns an ordered run of curves into CalculatePPOperationForPoint and arc operations.
        /// Each start point is written once, each arc is followed through its middle point to its
        /// other end, each straight end is written once, and a closing point returns to the first
        /// point when the run is closed. Exceptions are swallowed, and the operations built so far
        /// are returned.
        /// </summary>
        List<ComponentOperation> TrimByCurves(
            FrameAnalyzerConfiguration frameAnalyzerConfig,
            BoundingPlanes bp,
            SheetLayersCombinedTrimmingInfo combinedL,
            List<CurveAndLayers> curves, int controlCode,
            TrimmingOperationType commandCode,
            double tiltAngle)
        {
            List<ComponentOperation> operations = new List<ComponentOperation>();

            try
            {
                // Each operation receives two depth signs. Not flipped and non-cavity gives loop
                // -1 and trim 1; flipped and non-cavity gives loop 1 and trim -1; a cavity wall
                // gives loop -1 in both cases, with trim -1 unflipped and 1 flipped.
                int loopDepthFactor = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped
                        && combinedL.LayerType != LayerType.CavityWall
                    ? 1
                    : -1;

                int trimDepthFactor = combinedL.LayerType == LayerType.CavityWall ? -1 : 1;

                if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
                {
                    trimDepthFactor = trimDepthFactor * -1;
                }

                // Closure is tested on all trim curves with the short-curve tolerance before any
                // operation is built.
                bool isLoopClosed = CurveUtils.CheckIfLoopIsClosed(
                    curves.Select(c => c.TrimCurve).ToList(), null, _tolerance);
                // Holds the points already written, in order. It drops repeats within _tolerance,
                // and its first item is the target of the closing move.
                List<XYZ> insertedPoints = new List<XYZ>();

                // Converts internal radians to decimal degrees; for example, 0.7854 rad gives
                // about 45.
                double toolTiltAngle = MyUnit.ConvertFromApiWithRounding(tiltAngle,
                        DisplayUnitType.DUT_DECIMAL_DEGREES,
                        UnitType.UT_Angle, _docH.Doc, true, true);

                foreach (CurveAndLayers trimCurveL in curves)
                {
                    // A curve's start is written only if no written point lies within _tolerance
                    // of it, so the chain A→B, B→C writes B once.
                    if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(CurveUtils.GetEndPoint(trimCurveL.TrimCurve, 0), _tolerance)))
                    {
                        operations.Add(
                        ComponentOperation.CalculatePPOperationForPoint(_docH.Doc, bp,
                        CurveUtils.GetEndPoint(trimCurveL.TrimCurve, 0), combinedL.LayerPlane,
                        loopDepthFactor * trimCurveL.Depth, trimDepthFactor * trimCurveL.Depth,
                        controlCode,
                        toolTiltAngle)
                        );

                        insertedPoints.Add(CurveUtils.GetEndPoint(trimCurveL.TrimCurve, 0));
                    }

                    // An arc gets two arc operations: this one built with its middle point, and
                    // the next one with its far end.
                    if (trimCurveL.TrimCurve is Arc)
                    {
                        XYZ middlePoint = trimCurveL.TrimCurve.MiddlePoint();

                        operations.Add(
                            ComponentOperation.CreateArcOperation(_docH.Doc, bp, trimCurveL.TrimCurve, middlePoint,
                            combinedL.LayerPlane,
                        loopDepthFactor * trimCurveL.Depth, trimDepthFactor * trimCurveL.Depth,
                        controlCode,
                        toolTiltAngle,
                        WUPArcType.Invalid)
                            );
                    }

                    if (trimCurveL.TrimCurve is Arc)
                    {
                        // The far end is the first point from GetCurvePoints that differs from the
                        // last written point, so the arc is followed away from where the path
                        // stands. That point is recorded even if it was written before.
                        XYZ endPoint = trimCurveL.TrimCurve.
                            GetCurvePoints(false, false).
                            Find(x => !x.IsTwoPointsEqualByDoubleComparison(insertedPoints.Last(), _tolerance));

                        operations.Add(
                        ComponentOperation.CreateArcOperation(_docH.Doc, bp, trimCurveL.TrimCurve, endPoint,
                        combinedL.LayerPlane,
                        loopDepthFactor * trimCurveL.Depth, trimDepthFactor * trimCurveL.Depth,
                        controlCode,
                        toolTiltAngle,
                        WUPArcType.Invalid)
                        );

                        insertedPoints.Add(endPoint);
                    }
                    else if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(CurveUtils.GetEndPoint(trimCurveL.TrimCurve, 1), _tolerance)))
                    {
                        operations.Add(
                        ComponentOperation.CalculatePPOperationForPoint(_docH.Doc, bp,
                        CurveUtils.GetEndPoint(trimCurveL.TrimCurve, 1), combinedL.LayerPlane,
                        loopDepthFactor * trimCurveL.Depth, trimDepthFactor * trimCurveL.Depth,
                        controlCode,
                        toolTiltAngle)
                        );

                        insertedPoints.Add(CurveUtils.GetEndPoint(trimCurveL.TrimCurve, 1));
                    }
                }

                // Example: the rectangle A→B, B→C, C→D, D→A writes A, B, C and D, then this
                // closing operation returns to A, five point operations in all. The open run A→B,
                // B→C writes only A, B and C.
                if (isLoopClosed)
                {
                    operations.Add(
                        ComponentOperation.CalculatePPOperationForPoint(_docH.Doc, bp,
                        insertedPoints[0], combinedL.LayerPlane,
                        loopDepthFactor * curves[0].Depth, trimDepthFactor * curves[0].Depth,
                        controlCode,
                        toolTiltAngle)
                        );
                }
            }
            catch
            { }

            // After an exception this holds only the operations added before the failure.
            return operations;
        }
    }
}
