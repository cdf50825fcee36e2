/*
 * Builds machine operations for framed elements and prints each one as a command line ending in a
 * semicolon, through ToString, which switches on OperationType. Static factories turn Revit
 * geometry (points, arcs, cut analyses, drill data, nailing curves) into instances. They pass
 * positions through ModelParsingUtils.RecalculatePointByPlanes against pairs or triples of planes,
 * convert feet to millimetres and radians to decimal degrees with rounding, and fill only the
 * fields that the matching ToString case prints. Multi-step cuts return lists that open with a PSG
 * or PAF header carrying a reference side, followed by PP or MP points.
 * CreatePMLOperationForNailers instead edits a Wup's FrameLayers in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.GeometryAnalyzer;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.SplitExtentions.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities;
using ZenveFen.CncWood.Utils;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using Component = ZenveFen.CncWood.Service.CncDataFormat.Component;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// One instance is one machine command. Callers fill it through the static factories below, and
    /// ToString reads only the fields that belong to its OperationType.
    /// </summary>
    public class ComponentOperation
    {
        /// <summary>
        /// Leaves every field at its default: numbers at 0, S at 1 and NailingToolIndex at 20.
        /// </summary>
        public ComponentOperation()
        {
        }

        /// <summary>
        /// Picks the ToString case and so decides which fields are printed. Types with no case,
        /// such as TXT and None, print an empty string.
        /// </summary>
        public ComponentOperationType OperationType;
        /// <summary>
        /// ToString prints this as its integer value, and only for KB. CreateArcOperation sets it,
        /// working it out from the arc angle when the caller passes Invalid.
        /// </summary>
        public WUPArcType ArcType;
        /// <summary>
        /// Printed only by the SZ case, after lx.
        /// </summary>
        public double Lenght { get; set; }
        /// <summary>
        /// lx, ly and lz are filled by the factories with millimetre values, usually X, Y and Z of
        /// a recalculated point. CreatePadNailingOperation is an exception: it stores the point's Z
        /// in ly and its Y in lz.
        /// </summary>
        public double lx { get; set; }
        public double ly { get; set; }
        public double lz { get; set; }
        /// <summary>
        /// lx1 and ly1 hold the second end of the two-point commands NR, NRYA and MPL. CreateMPL
        /// swaps the ends so that ly is never greater than ly1.
        /// </summary>
        public double lx1 { get; set; }
        public double ly1 { get; set; }
        public double lz1 { get; set; }
        /// <summary>
        /// Printed as the third value of PP and PPXYDepth. NRYA prints it last, and
        /// CreatePadNailingOperation fills it from the incremental nailing spacing.
        /// </summary>
        public double t { get; set; }
        /// <summary>
        /// Printed by KN, PSGRef, PAFRef, SG and MPL. Several factories set 2. A -1 from
        /// Wup.DefineReferenceSide makes the factories return null before this is ever assigned.
        /// </summary>
        public int ReferenceSide { get; set; }
        /// <summary>
        /// Decimal degrees, printed only by SG. CreateCut mirrors it to 180 minus the value for
        /// swapped beams whose right side faces along LeftToRight.
        /// </summary>
        public double AlphaAngle { get; set; }
        /// <summary>
        /// Decimal degrees, printed by PP, SG and KB.
        /// </summary>
        public double TiltAngle { get; set; }
        /// <summary>
        /// Printed as the ninth SG value. In this class only CreateSlotCutoutOnEndCut sets it.
        /// </summary>
        public double RotationAngle { get; set; }
        /// <summary>
        /// KN prints this as its third value. CreateTXTOperation stores a whole "TXT ...;" line
        /// here, because ToString has no TXT case.
        /// </summary>
        public string Txt { get; set; }

        /// <summary>
        /// Printed by KN and SG. For SG the factories store 1, 2 or 3, or the cut's Order.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Printed by PP, MPL, MP and KB. The PAF and PSG point loops store 10 * 20 + 11, which is
        /// 211, and CreateMPL stores 12 unless the caller passes another value.
        /// </summary>
        public int ControlIndex { get; set; }

        /// <summary>
        /// Initialised to 20, so NR, NRYA and NRSingle print 20 whenever no configuration item
        /// overrides it.
        /// </summary>
        private int _nailingToolIndex = 20;
        public int NailingToolIndex
        {
            get { return _nailingToolIndex; }
            set { _nailingToolIndex = value; }
        }
        /// <summary>
        /// Spacing printed by NR and NRYA. NRSingle prints a literal 0 in this slot instead.
        /// </summary>
        public double Interval { get; set; }

        /// <summary>
        /// Defaults to 1 and is printed as the last SG value.
        /// </summary>
        public double S { get; set; } = 1;
        /// <summary>
        /// Second value of FRY and FRZ; the seat factories fill it from CutLenght.
        /// </summary>
        public double xb { get; set; }
        /// <summary>
        /// ty and tz are the third and fourth FRY/FRZ values. tz is also printed by BO, SG, MP and
        /// KB.
        /// </summary>
        public double ty { get; set; }
        public double tz { get; set; }
        /// <summary>
        /// Printed as the third value of every BO command; CreateDrillCut fills it from the drill
        /// Diameter.
        /// </summary>
        public double D { get; set; }
        /// <summary>
        /// Printed as the third value of MP and KB; filled from an arc radius or a drill Radius.
        /// </summary>
        public double R { get; set; }


        /// <summary>
        /// Numbers are formatted with string.Format under the current thread culture, so the
        /// decimal separator written follows that culture. Each case emits the command keyword, the
        /// fields joined by commas, and a closing semicolon.
        /// </summary>
        public override string ToString()
        {
            switch (OperationType)
            {
                case ComponentOperationType.SZ:
                    // For example, lx 0 and Lenght 2400 print "SZ 0,2400;".
                    return string.Format("SZ {0},{1};", lx, Lenght);
                case ComponentOperationType.KN:
                    return string.Format("KN {0},{1},{2},{3},{4},{5};", lx, ReferenceSide, Txt, ly, lz, Index);
                case ComponentOperationType.PP:
                    // Field order is X, Y, depth, control code, tilt, then lz. lz therefore comes
                    // last even though it is the third coordinate.
                    return string.Format("PP {0},{1},{2},{3},{4},{5};", lx, ly, t, ControlIndex, TiltAngle, lz);
                case ComponentOperationType.PPXYDepth:
                    // Uses the PP keyword but prints only the first three values, so it differs
                    // from the full PP form only in length.
                    return string.Format("PP {0},{1},{2};", lx, ly, t);
                case ComponentOperationType.PSF:
                    return "PSF;";
                case ComponentOperationType.PSG:
                    return "PSG;";
                case ComponentOperationType.PSGRef:
                    // For example, ReferenceSide 4 prints "PSG 4;". The PSG case above prints no
                    // side at all.
                    return string.Format("PSG {0};", ReferenceSide);
                case ComponentOperationType.PAF:
                    return "PAF;";
                case ComponentOperationType.PAFRef:
                    return string.Format("PAF {0};", ReferenceSide);
                case ComponentOperationType.PML:
                    return "PML;";
                case ComponentOperationType.NR:
                    // Start point, end point, spacing, then tool index; lz and t are not printed.
                    return string.Format("NR {0},{1},{2},{3},{4},{5};", lx,ly,lx1,ly1,Interval,NailingToolIndex);
                case ComponentOperationType.NRYA:
                    // Like NR but with lz and t appended after the tool index.
                    // CreatePadNailingOperation sets them to the start point's Y and the
                    // incremental spacing.
                    return string.Format("NRYA {0},{1},{2},{3},{4},{5},{6},{7};", lx, ly, lx1, ly1, Interval, NailingToolIndex, lz,t);
                case ComponentOperationType.NRSingle:

                    // Repeats the start point as the end point and prints 0 spacing, so the line
                    // has zero length. For example, lx 100, ly 50 and tool 20 print "NR
                    // 100,50,100,50,0,20;".
                    return string.Format("NR {0},{1},{2},{3},{4},{5};", lx, ly, lx, ly, 0, NailingToolIndex);
                case ComponentOperationType.FRY:
                case ComponentOperationType.FRZ:
                    // FRY and FRZ share one format, and only the axis letter after FR differs.
                    return string.Format("FR{0} {1},{2},{3},{4};",
                        OperationType == ComponentOperationType.FRY ? "Y" : "Z", lx, xb, ty, tz);
                case ComponentOperationType.BOX:
                case ComponentOperationType.BOXMin:
                case ComponentOperationType.BOY:
                case ComponentOperationType.BOZ:
                case ComponentOperationType.BOZMin:
                case ComponentOperationType.BOYMin:
                    // BOZ and BOZMin print Z, BOY and BOYMin print Y, and the rest print X. A Min
                    // variant prints the same letter as its plain form, and the two differ only in
                    // the sign CreateDrillCut gives tz.
                    return string.Format("BO{0} {1},{2},{3},{4};",
                        OperationType == ComponentOperationType.BOZ || OperationType == ComponentOperationType.BOZMin
                            ? "Z"
                            : OperationType == ComponentOperationType.BOY || OperationType == ComponentOperationType.BOYMin
                                ? "Y"
                                : "X", lx, ly, D, tz);
                case ComponentOperationType.SG:
                    // Ten values in the order lx, ly, lz, AlphaAngle, TiltAngle, tz,
                    // ReferenceSide, Index, RotationAngle, S.
                    return string.Format("SG {0},{1},{2},{3},{4},{5},{6},{7},{8},{9};", lx, ly, lz, AlphaAngle, TiltAngle,
                    tz, ReferenceSide, Index,RotationAngle,S);
                case ComponentOperationType.MPL:
                    return string.Format("MPL {0},{1},{2},{3},{4},{5};", lx, ly, lx1, ly1, ControlIndex, ReferenceSide);
                case ComponentOperationType.MP:   //"MP  X,Y,DIAMETRO,PROFONDITA',7[contro-relieve},Zpenetrationepunta"  
                    // The third value comes from R, which CreateDrillCutByPAF fills from the
                    // drill's Radius; the fourth is tz, which that factory makes negative.
                    return string.Format("MP {0},{1},{2},{3},{4},{5};", lx, ly, R, tz, ControlIndex, lz);
                case ComponentOperationType.KB:  //"KB  X,Y,DIAMETRO,tipoarco(metodo di lavorazione),PROFONDITA',7[contro-relieve},inclinazione, Zpenetrationepunta"
                    // ArcType is cast to int, so the enum's underlying number is written.
                    return string.Format("KB {0},{1},{2},{3},{4},{5},{6},{7};", lx, ly, R, (int)ArcType, tz, ControlIndex, TiltAngle, lz);
                default:
                    // Reached by TXT, whose text lives in Txt, and by any other type without a
                    // case.
                    return "";
            }
        }

        /// <summary>
        /// Any command type other than PAF (the counter cut) falls back to the PSG start cut.
        /// </summary>
        internal static ComponentOperation CreateStartOperationRef(TrimmingOperationType commandType, int referenceSide=2)
        {
            switch (commandType)
            {
                case TrimmingOperationType.PSG:
                    return CreateStartCutOperation(referenceSide);
                case TrimmingOperationType.PAF:
                    return CreateCountersingCutOperation(referenceSide);
            }
            return CreateStartCutOperation(referenceSide);
        }
        /// <summary>
        /// A PSG header that names the reference side; the PSGRef case prints it as "PSG n;".
        /// </summary>
        internal static ComponentOperation CreateStartCutOperation(int referenceSide = 2)
        {
            return new ComponentOperation
            {
                OperationType = ComponentOperationType.PSGRef,
                ReferenceSide = referenceSide
            };
        }
        /// <summary>
        /// A PAF header that names the reference side; the PAFRef case prints it as "PAF n;".
        /// </summary>
        internal static ComponentOperation CreateCountersingCutOperation(int referenceSide = 2)
        {
            return new ComponentOperation
            {
                OperationType = ComponentOperationType.PAFRef,
                ReferenceSide = referenceSide
            };
        }
        /// <summary>
        /// PSF is printed as plain "PSF;", so the ReferenceSide set here does not reach the output.
        /// </summary>
        internal static ComponentOperation CreateProtectedAreaOperation()
        {
            return new ComponentOperation
            {
                OperationType = ComponentOperationType.PSF,
                ReferenceSide = 2
            };
        }
        /// <summary>
        /// Builds a full PP point. The point is projected onto layerPlane, recalculated against the
        /// bounding planes' Left, Bottom and Back, and converted to millimetres. Depth comes from
        /// cutDepth, or from layerWidth when cutDepth is zero. controlCode and tiltAngle pass
        /// through unchanged.
        /// </summary>
        internal static ComponentOperation CalculatePPOperationForPoint(Document doc, BoundingPlanes boundingPlanes, XYZ point, Plane layerPlane, double layerWidth, double cutDepth,int controlCode=0,double tiltAngle=0)
        {
            var operation = new ComponentOperation();
            operation.OperationType = ComponentOperationType.PP;
            operation.ReferenceSide = 2;

            // The projection comes first, so a point lying off the layer is read at its foot on
            // the layer plane.
            XYZ ONPlane = ProjectionUtils.PointProjectionOnPlane(layerPlane, point);
            XYZ recalcPOP = ModelParsingUtils.RecalculatePointByPlanes(doc, ONPlane, boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back);
            operation.lx = recalcPOP.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
            operation.ly = recalcPOP.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);

            operation.lz = recalcPOP.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                doc, true, true);
            // lz is increased only when it is positive. For example, an lz of 30 with a layer
            // width of 45 mm becomes 75, while an lz of 0 or a negative lz stays as it is.
            if (operation.lz > 0)
            {
                operation.lz += Math.Abs(layerWidth).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length, doc);
            }
            // t is set from the signed layerWidth, while the lz offset above uses its absolute
            // value.
            operation.t = layerWidth.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                    doc);
            // A zero cutDepth keeps the layer width as depth. For example, width 45 mm with
            // cutDepth 0 gives t 45, and with cutDepth 10 mm gives t 10.
            if (!cutDepth.IsDoublesEqual(0))
            {
                operation.t = cutDepth.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                doc);
            }
            
             operation.ControlIndex = controlCode;
             operation.TiltAngle = tiltAngle;
            
            return operation;
        }
        /// <summary>
        /// Builds a KB arc command at endP with the arc's radius. arc must be a Revit Arc, because
        /// the as-cast gives null for other curves and the Radius and angle reads then throw;
        /// nothing here catches that.
        /// </summary>
        internal static ComponentOperation CreateArcOperation(Document doc,
            BoundingPlanes boundingPlanes, Curve arc,XYZ endP,Plane layerPlane,double layerWidth,double cutDepth, int controlCode = 0, double tiltAngle = 0,
            WUPArcType type=WUPArcType.Invalid)
        {
            var operation = new ComponentOperation();
            var arcObj = arc as Arc;
            operation.OperationType = ComponentOperationType.KB;
            // Invalid asks for the type to be derived from the arc's sweep angle; any other value
            // passed is kept.
            if (type == WUPArcType.Invalid)
            {
                // The comparison includes π, so a half circle gives ArcSmallerThanPI and a sweep
                // of 1.5π gives ArcLargerThanPI.
                type = arcObj.GetArcAngle().IsLessOrEqual(Math.PI)
                    ? WUPArcType.ArcSmallerThanPI
                    : WUPArcType.ArcLargerThanPI;
            }
            operation.R =  arcObj.Radius.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
            
            // Unlike CalculatePPOperationForPoint, endP is recalculated without first being
            // projected onto layerPlane.
            XYZ recalcPOP = ModelParsingUtils.RecalculatePointByPlanes(doc, endP, boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back);
            operation.lx = recalcPOP.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
            operation.ly = recalcPOP.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
            operation.lz = recalcPOP.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                doc, true, true);

            // Same positive-lz rule as the PP builder: a positive lz gets the absolute layer width
            // added.
            if (operation.lz > 0)
            {
                operation.lz += Math.Abs(layerWidth).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length, doc);
            }
            // Depth goes into tz rather than t, because KB prints tz. A nonzero cutDepth replaces
            // the layer width, as in the PP builder.
            operation.tz = layerWidth.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                    doc);
            if (!cutDepth.IsDoublesEqual(0))
            {
                operation.tz = cutDepth.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                doc);
            }

            operation.ArcType = type;
            operation.ControlIndex = controlCode;
            operation.TiltAngle = tiltAngle;
            return operation;
        }
        /// <summary>
        /// PP variant printing only X, Y and depth. Depth is always the given value, with no
        /// fallback to the layer width.
        /// </summary>
        /// <summary>As the overload below, for a point of the frame's own layer (no layer depth added).</summary>
        public static ComponentOperation CalculatePPXYDepthOperationForPoint(Document doc, XYZ point, BoundingPlanes boundingPlanes, double depth) =>
            CalculatePPXYDepthOperationForPoint(doc, point, boundingPlanes, 0, depth);

        /// <summary>
        /// Same coordinate steps as CalculatePPOperationForPoint, except that the point is not
        /// projected onto a layer plane first, layerDepth plays the part of the layer width in the
        /// lz offset, and the control code and tilt stay 0.
        /// </summary>
        public static ComponentOperation CalculatePPXYDepthOperationForPoint(Document doc, XYZ point, BoundingPlanes boundingPlanes, double layerDepth, double depth)
        {
            var operation = new ComponentOperation();
            operation.OperationType = ComponentOperationType.PPXYDepth;
            operation.ReferenceSide = 2;
            
            XYZ recalcPOP = ModelParsingUtils.RecalculatePointByPlanes(doc, point, boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back);
            operation.lx = recalcPOP.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
            operation.ly = recalcPOP.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
            operation.lz = recalcPOP.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true);
            // With layerDepth 0, as the short overload passes, a positive lz is left unchanged.
            if (operation.lz > 0)
            {
                operation.lz += Math.Abs(layerDepth).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length, doc);
            }
            operation.t = depth.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length, doc);
            return operation;
        }
        /// <summary>
        /// Inserts one NailersMarking layer into wup.FrameLayers just before the first nailer
        /// layer, filled with PML marking outlines for the nailer components. This happens only
        /// when the wup has nailer layers with parsed beams and a config item asks for marking. The
        /// list is changed in place and nothing is returned.
        /// </summary>
        internal static void CreatePMLOperationForNailers(Wup wup ,
            NailersMarkingConfig nailersMarkingConfig)
        {

            if (!wup.FrameLayers.IsNullOrEmptyIList())
            {
                // Leaves the layers untouched unless at least one vertical or horizontal nailer
                // layer exists.
                if (wup.FrameLayers.Any(x=>x.LayerType==LayerDesignationType.VerticalNailer|| x.LayerType == LayerDesignationType.HorizontalNailer))
                {
                    // Nothing is inserted when no config item has Perform set, even if nailer
                    // layers exist.
                    if (nailersMarkingConfig.ConfigItems.Any(x=>x.Perform))
                    {
                        int insertIndex = -1;
                        var verticalNC = nailersMarkingConfig.ConfigItems.Find(x =>
                            x.LayerType == MarkingLayerType.VerticalNailers);
                        var horizontalNC = nailersMarkingConfig.ConfigItems.Find(x =>
                            x.LayerType == MarkingLayerType.HorizontalNailers);
                        // FindIndex and FirstOrDefault both stop at the first match, so each index
                        // and layer pair refers to the same layer.
                        int verticalNailersLayerIndex = wup.FrameLayers.FindIndex(x => x.LayerType == LayerDesignationType.VerticalNailer);
                        var verticalNailerLayer = wup.FrameLayers.FirstOrDefault(x => x.LayerType == LayerDesignationType.VerticalNailer);
                        int horizontalNailersLayerIndex = wup.FrameLayers.FindIndex(x => x.LayerType == LayerDesignationType.HorizontalNailer);
                        var horizontalNailerLayer = wup.FrameLayers.FirstOrDefault(x => x.LayerType == LayerDesignationType.HorizontalNailer);

                        // Requires at least one nailer layer that has a component with a parsed
                        // beam. Such a layer was found by the lookups above, so insertIndex below
                        // ends up 0 or more.
                        if ((horizontalNailerLayer != null && !horizontalNailerLayer.Components.IsNullOrEmptyIList() &&
                            horizontalNailerLayer.Components.Any(x => x.ParsedBeamI != null && x.ParsedBeamI.ParsedBeam != null))
               || (verticalNailerLayer != null && !verticalNailerLayer.Components.IsNullOrEmptyIList() &&
                            verticalNailerLayer.Components.Any(x => x.ParsedBeamI != null && x.ParsedBeamI.ParsedBeam != null)))
                        {
                            // With both layer kinds present, the earlier one wins. For example,
                            // vertical at 3 and horizontal at 5 give insertIndex 3.
                            if (horizontalNailersLayerIndex != -1 && verticalNailersLayerIndex != -1)
                            {
                                insertIndex = Math.Min(horizontalNailersLayerIndex, verticalNailersLayerIndex);
                            }
                            else
                            {
                                if (horizontalNailersLayerIndex != -1)
                                {
                                    insertIndex = horizontalNailersLayerIndex;
                                }
                                else
                                {
                                    if (verticalNailersLayerIndex != -1)
                                    {
                                        insertIndex = verticalNailersLayerIndex;
                                    }
                                }
                            }
                            
                            // Read before the insertion, so the marking layer takes the numbering
                            // of the nailer layer it is placed in front of.
                            int markingLayerNumberIndex = wup.FrameLayers[insertIndex].RecalculatedLayerIndex;
                            // A nailer layer at position 0 gets no marking layer, because only a
                            // positive insertIndex continues.
                            if (insertIndex > 0)
                            {

                                // The new layer is built from the wup's bounding planes and the
                                // nailer layer's plane PI; it then borrows that layer's
                                // ParsedLayer and its recalculated index.
                                var cL = HostLayer.CreateLayerWithPanelComponentByBoundingPlanes(
                            wup.DocH.Doc, wup.BP, wup.FrameLayers[insertIndex].PI,"35", wup.lx, wup.ly,180);
                                cL.ParsedLayer = wup.FrameLayers[insertIndex].ParsedLayer;
                                cL.LayerTypeFromConfig = FrameLayerType.InteriorBattens;
                                cL.LayerType = LayerDesignationType.NailersMarking;
                                cL.RecalculatedLayerIndex = markingLayerNumberIndex;

                                // Vertical nailer outlines are added first and horizontal ones
                                // after, which fixes their order in the marking layer's
                                // operations.
                                if (verticalNC != null && verticalNC.Perform && verticalNailerLayer != null && !verticalNailerLayer.Components.IsNullOrEmptyIList())
                                {
                                    var operations = CreateMarkingOperationsByComponents(wup, verticalNailerLayer, verticalNC);
                                    if (!operations.IsNullOrEmptyIList())
                                    {
                                        cL.Operations.AddRange(operations);
                                    }
                                }
                                if (horizontalNC != null && horizontalNC.Perform && horizontalNailerLayer != null && !horizontalNailerLayer.Components.IsNullOrEmptyIList())
                                {
                                    var operations = CreateMarkingOperationsByComponents(wup, horizontalNailerLayer, horizontalNC);
                                    if (!operations.IsNullOrEmptyIList())
                                    {
                                        cL.Operations.AddRange(operations);
                                    }
                                }
                              
                                // The marking layer takes insertIndex, so every later layer,
                                // nailer layers included, moves one place down.
                                wup.FrameLayers.Insert(insertIndex, cL);
                                // Only exterior panel layers after the marking layer are
                                // renumbered. For example, after inserting at 3, an exterior panel
                                // at list position 6 whose RecalculatedLayerIndex was 4 becomes 5.
                                for (int i = insertIndex+1; i < wup.FrameLayers.Count; i++)
                                {
                                    if (wup.FrameLayers[i].IsExteriorFromCore && wup.FrameLayers[i].IsPanel())
                                    {
                                        wup.FrameLayers[i].RecalculatedLayerIndex += 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives six operations per component that has a parsed beam: PML, two PP corner points,
        /// PML, two more PP points. Together they trace the two long edges of the component's
        /// outline; components without a parsed beam add nothing.
        /// </summary>
        private static List<ComponentOperation> CreateMarkingOperationsByComponents(Wup wup, HostLayer hL, NailersMarkingConfigItem config)
        {
            List<ComponentOperation> retVals = new List<ComponentOperation>();
            if (!hL.Components.IsNullOrEmptyIList())
            {
                foreach (var c in hL.Components)
                {
                    if (c.ParsedBeamI != null && c.ParsedBeamI.ParsedBeam != null)
                    {
                        retVals.Add(CreatePMLOperation());
                        // Direction is compared in both senses, so beams running up or down are
                        // both treated as vertical.
                        if (c.ParsedBeamI.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(wup.ParsedHost.Frame.FrameVectors.BottomToTop) ||
                                c.ParsedBeamI.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(wup.ParsedHost.Frame.FrameVectors.BottomToTop.Negate()))
                        {
                            // For a vertical beam, the first line runs from the bottom-left to the
                            // top-left corner. Passing width and depth as 0 makes t 0 and leaves
                            // lz without an offset.
                            retVals.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, c.CornerPoints.BLP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                            retVals.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, c.CornerPoints.TLP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));

                        }
                        else
                        {
                            // For any other direction, the first line runs from the bottom-left to
                            // the bottom-right corner.
                            retVals.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, c.CornerPoints.BLP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                            retVals.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, c.CornerPoints.BRP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));

                        }
                        // Each PML starts a new marking line, so the second pair of PP points
                        // forms a separate stroke.
                        retVals.Add(CreatePMLOperation());
                        if (c.ParsedBeamI.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(wup.ParsedHost.Frame.FrameVectors.BottomToTop) ||
                                c.ParsedBeamI.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(wup.ParsedHost.Frame.FrameVectors.BottomToTop.Negate()))
                        {
                            // The second line of a vertical beam runs along its right side, from
                            // the bottom-right to the top-right corner.
                            retVals.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, c.CornerPoints.BRP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                            retVals.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, c.CornerPoints.TRP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));

                        }
                        else
                        {
                            // The second line of a non-vertical beam runs along its top, from the
                            // top-left to the top-right corner.
                            retVals.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, c.CornerPoints.TLP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                            retVals.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, c.CornerPoints.TRP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));

                        }
                    }
                }
            }
            return retVals;
        }
        
        internal static ComponentOperation CreatePMLOperation()
        {
            return new ComponentOperation
            {
                OperationType = ComponentOperationType.PML,
                ReferenceSide = 2
            };
        }
        /// <summary>
        /// ToString has no TXT case and returns an empty string for this operation; the printable
        /// line is kept in Txt. For example, comment "ABC" gives "TXT ABC;".
        /// </summary>
        internal static ComponentOperation CreateTXTOperation(string comment)
        {
            return new ComponentOperation
            {
                Txt = string.Format("TXT {0};", comment),
                OperationType = ComponentOperationType.TXT
            };
        }

        /// <summary>
        /// Turns a cut with exactly one face into one SG saw command. Any other face count, or a
        /// null frameVectors, parsedBeam or cI, returns null. Exceptions from the conversions are
        /// swallowed and also give null.
        /// </summary>
        internal static ComponentOperation CreateCut(Plane layerPlane, BoundingPlanes bp,
            FrameVectors frameVectors, IParsedBeamWithCuts parsedBeam, MachineOperation cI, bool swaped)
        {
            try
            {
                if (frameVectors != null && 
                    parsedBeam != null &&
                    cI != null && !cI.CutFaces.IsNullOrEmptyIList() && (cI.CutFaces.Count == 1))
                {
                    var doc = parsedBeam.ParsedBeam.E.Document;
                    ComponentOperation operation = new ComponentOperation {OperationType = ComponentOperationType.SG};
                    // Angles become decimal degrees and lengths become millimetres; the later
                    // branches overwrite ly and tz depending on swaped.
                    operation.AlphaAngle = cI.Angle.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES,UnitType.UT_Angle,parsedBeam.ParsedBeam.E.Document, true, true);
                    operation.TiltAngle = cI.Bevel.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document, true, true);
                    operation.ly = cI.CutDepth.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                    operation.tz = cI.CutWidth.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);


                    // For a swapped beam, position and depth are measured from the opposite side
                    // and the reference side becomes 4.
                    if (swaped)
                    {
                        operation.lx = cI.DistanceFromStartOnOposideSide.ConvertFromApiWithRoundingSpecified(
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, 2);
                        operation.tz = cI.CutDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, 2);
                        // The right side normal is compared in either direction with tolerance
                        // 0.0001. When it lies along LeftToRight, the angle is mirrored, so 60
                        // becomes 120, and ly comes from the opposite-side width.
                        if (parsedBeam.ParsedBeam.BP.Right.Normal.IsVectorsEqualAnySideByPointCompare(frameVectors.LeftToRight,
                            0.0001))
                        {
                            operation.AlphaAngle = 180 - operation.AlphaAngle;
                            operation.ly = cI.CutWidthByOppositeSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, 2);
                        }
                        else
                        {
                            operation.ly = cI.CutWidth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, 2);
                        }
                        operation.ReferenceSide = 4;
                    }
                    else
                    {
                        // The normal case measures from the start and uses reference side 1,
                        // keeping the ly and tz set above.
                        operation.lx = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document,2);

                        operation.ReferenceSide = 1;
                    }

                    // Down maps to Index 2, Up to 1, and every other position, including Unknown,
                    // to 3.
                    switch (cI.Position)
                    {
                        case CutPosition.Down:
                            operation.Index = 2;
                            break;
                        case CutPosition.Up:
                            operation.Index = 1;
                            break;
                        default:
                            operation.Index = 3;
                            break;
                    }
                    
                  return operation;

                }
               
            }
            catch (Exception)
            {
                
            }
            return null;
        }

        /// <summary>
        /// Turns a nailing line into one NRYA command. Start and end points come from
        /// RecalculatePointByPlanes with its last argument false. Spacing, tool index and
        /// incremental spacing come from the pads configuration. A null argument gives null, and a
        /// thrown exception is swallowed into null.
        /// </summary>
        internal static ComponentOperation CreatePadNailingOperation(Plane layerPlane, BoundingPlanes bp,
            FrameVectors frameVectors, IParsedBeamWithCuts parsedBeam, NailingLineCut cI, PadsNailingConfiguration padsNalingConfig)
        {
            try
            {
                if (padsNalingConfig != null &&
                    frameVectors != null &&
                    parsedBeam != null && cI != null)
                {

                    var document = parsedBeam.ParsedBeam.E.Document;
                    ComponentOperation operation = new ComponentOperation
                    {
                        OperationType = ComponentOperationType.NRYA
                    };


                    #region Nailline jcoord & xcoord
                    //x
                    XYZ startPoint = ModelParsingUtils.RecalculatePointByPlanes(document, cI.StartP, bp.Left, bp.Bottom, bp.Back,false);
                    // The recalculated X goes into lx but Z goes into ly, so the printed second
                    // coordinate is the point's Z.
                    operation.lx = startPoint.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document, true);
                    operation.ly = startPoint.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);

                    //y
                    operation.lz = startPoint.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);

                    //lx1
                    XYZ endPoint = ModelParsingUtils.RecalculatePointByPlanes(document, 
                        cI.EndP,
                        bp.Left,
                        bp.Bottom,
                        bp.Back, false);

                    // The end point's X and Z fill lx1 and ly1 in the same crossed order as the
                    // start.
                    operation.lx1 = endPoint.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document,true);
                    //ly1
                    operation.ly1 = endPoint.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);

                    #endregion
                    //NR section  "NR Xinizio,yinizio,Xfinale,yfinale,Interasse"
                    operation.Interval = padsNalingConfig.NailingSpacing.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);
                    // Overrides the default tool index 20 with the configured device index.
                    operation.NailingToolIndex = padsNalingConfig.NailingDeviceIndex;
                    // NRYA prints t last, after lz.
                    operation.t = padsNalingConfig.IncrementalNailingSpacing.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);
                    return operation;
                    
                }

            }
            catch (Exception)
            {
                
            }
            return null;
        }

        /// <summary>
        /// Turns a two-face V cut into two SG commands, one per face, each with its own reference
        /// side. Null is returned when the face count is not 2, when either reference side cannot
        /// be resolved, or when an exception occurs.
        /// </summary>
        internal static List<ComponentOperation> CreateVCutsOperations(Plane layerPlane, BoundingPlanes bp,
            FrameVectors frameVectors, IParsedBeamWithCuts parsedBeam, VCutOperation cI, bool swaped)
        {
            try
            {
                if (frameVectors != null &&
                    parsedBeam != null &&
                    cI != null && !cI.CutFaces.IsNullOrEmptyIList() && (cI.CutFaces.Count == 2))
                {
                    var document = parsedBeam.ParsedBeam.E.Document;
                    // Both sides must resolve (a side other than -1 and both out planes non-null);
                    // if one fails, neither operation is built.
                    int referenceSide1 = Wup.DefineReferenceSide(null, frameVectors, cI.ReferenceSide1, parsedBeam.ParsedBeam.BP, out Plane innInterfacePlane1, out Plane rightsideplane1);
                    int referenceSide2 = Wup.DefineReferenceSide(null, frameVectors, cI.ReferenceSide2, parsedBeam.ParsedBeam.BP, out Plane innInterfacePlane2, out Plane rightsideplane2);

                    if (referenceSide1 != -1 && innInterfacePlane1 != null && rightsideplane1 != null &&
                        referenceSide2 != -1 && innInterfacePlane2 != null && rightsideplane2 != null)
                    {
                        ComponentOperation operation1 = new ComponentOperation { OperationType = ComponentOperationType.SG };
                        operation1.AlphaAngle = cI.Angle1.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation1.TiltAngle = cI.Bevel1.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation1.lx = cI.DistanceFromStart1.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation1.ly = cI.CrossMeas1.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation1.lz = 0;
                        // The first cut takes tz from the centre's distance to the left side; the
                        // second, below, uses the right side. lz is 0 and Index is 2 for both.
                        operation1.tz = cI.CutCenterDistanceFromLeftSide.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation1.ReferenceSide = referenceSide1;
                        operation1.Index = 2;


                        ComponentOperation operation2 = new ComponentOperation { OperationType = ComponentOperationType.SG };
                        operation2.AlphaAngle = cI.Angle2.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation2.TiltAngle = cI.Bevel2.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation2.lx = cI.DistanceFromStart2.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation2.ly = cI.CrossMeas2.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation2.lz = 0;
                        operation2.tz = cI.CutCenterDistanceFromRightSide.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation2.ReferenceSide = referenceSide2;
                        operation2.Index = 2;
                        // The list always holds the two operations in face order 1 then 2.
                        return new List<ComponentOperation>() { operation1, operation2 };
                    }

                }

            }
            catch (Exception)
            {

            }
            return null;
        }

        #region ALon Side Cut
        /// <summary>
        /// Builds one SG command for a cut along the side of a beam, positioned from the beam end.
        /// Null comes back for a null cut, an Unknown position, an unresolved reference side, or
        /// any exception.
        /// </summary>
        internal static ComponentOperation CreateAlongSideCut(Plane layerPlane, BoundingPlanes bp,
            FrameVectors frameVectors, IParsedBeamWithCuts parsedBeam, MachineOperation cI)
        {
            try
            {
                // The document is read before cI is checked, so a null parsedBeam throws here and
                // ends in the catch.
                var doc = parsedBeam.ParsedBeam.E.Document;
                if (cI != null)
                {
                    if (cI.Position != CutPosition.Unknown)
                    {
                        int referenceSide = Wup.DefineReferenceSide(null, frameVectors, cI.Position, parsedBeam.ParsedBeam.BP,
                            out Plane ipInterfacePlane, out Plane rightsideplane);
                        if (referenceSide != -1 && ipInterfacePlane != null && rightsideplane != null)
                        {
                            // lx is taken from DistanceFromEnd1, measured from the end rather than
                            // the start used by the other SG builders.
                            ComponentOperation operation = new ComponentOperation
                            {
                                OperationType = ComponentOperationType.SG,
                                lx = cI.DistanceFromEnd1.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                    UnitType.UT_Length, doc)
                            };
                            // The insertion point is recalculated against Left, FenceSideOp and
                            // TableSide, and only its Z is used.
                            XYZ recalPoint = ModelParsingUtils.RecalculatePointByPlanes(doc, cI.InsertionPoint, bp.Left,bp.FenceSideOp, bp.TableSide);
                            operation.lz = recalPoint.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, doc); 
                            operation.ly = cI.CrossMeas2.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, doc);
                            operation.tz = cI.DepthV.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, doc);
                            // The cut's Angle becomes the tilt, while AlphaAngle is set to 0
                            // converted to degrees, which is 0.
                            operation.TiltAngle = cI.Angle.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES,
                                UnitType.UT_Angle, doc);
                            operation.AlphaAngle = 0d.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES,
                                UnitType.UT_Angle, doc);
                            operation.ReferenceSide = referenceSide;
                            // Index carries the cut's Order directly.
                            operation.Index = cI.Order;
                            return operation;
                        }
                    }
                }

            }
            catch (Exception)
            {

            }
            return null;
        }
        #endregion

        #region seat

        /// <summary>
        /// Turns a seat cut into either a PAF contour list or a single FRY/FRZ command. The guard
        /// requires the centre face normal, or the left side plane normal, to lie along a frame
        /// axis in either direction with tolerance 0.0001. A zero cut width returns null.
        /// </summary>
        internal static List<ComponentOperation> CreateSeatCut(SeatCutOperationType seatCutOperationCommand,
            IParsedHost cncFrame, ParsedLayerFrame layer,
            IParsedBeamWithCuts btlCutAnalyzer, SeatCut cI)
        {
            if (cncFrame?.Frame?.FrameVectors != null &&
                btlCutAnalyzer != null && cI != null &&
                cI.CenterFace != null && (cI.CenterFace.N.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.FrameVectors.Normal, 0.0001) ||
                                          cI.CenterFace.N.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.FrameVectors.LeftToRight, 0.0001) ||
                                          cI.CenterFace.N.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.FrameVectors.BottomToTop, 0.0001) ||
                                          cI.LeftSidePlane.Normal.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.FrameVectors.Normal, 0.0001) ||
                                          cI.LeftSidePlane.Normal.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.FrameVectors.LeftToRight, 0.0001) ||
                                          cI.LeftSidePlane.Normal.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.FrameVectors.BottomToTop, 0.0001)))
            {
                if (!cI.CutWidth.IsDoublesEqual(0))
                {
                    var doc = btlCutAnalyzer.ParsedBeam.E.Document;
                    // The PAF contour is tried first. It is produced when the command is PAF or
                    // the seat angle is not a right angle, so a slanted seat leaves the FR path
                    // even under FRY_FRZ.
                    var marking = CreateSeatCutByPAF(seatCutOperationCommand, cncFrame, layer, btlCutAnalyzer, cI);
                    // The FR command is built only when the contour gave nothing and the command
                    // is FRY_FRZ. In every other case the contour result, possibly null, is
                    // returned.
                    if (marking == null && seatCutOperationCommand == SeatCutOperationType.FRY_FRZ)
                    {
                        ComponentOperation operation = new ComponentOperation
                        {
                            OperationType = (cI.CenterFace.N.IsVectorsEqualAnySideByPointCompare(
                                                 cncFrame.Frame.FrameVectors.Normal, 0.0001)
                                ? ComponentOperationType.FRY
                                : ComponentOperationType.FRZ),
                            lx = cI.DistanceFromStart1.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, doc),
                            xb = cI.CutLenght.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, doc)
                        };
                        // FRY is chosen when the centre face normal lies along the frame normal,
                        // in either direction; every other axis gives FRZ. The left side plane
                        // that may have passed the guard plays no part here.
                        if (operation.OperationType == ComponentOperationType.FRY)
                        {
                            operation.ty = cI.CutWidth.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, doc);
                            // tz is the depth, positive only when the face normal equals the
                            // negated frame normal. For example, a 20 mm depth with a face along
                            // +Normal gives tz -20.
                            int rs = -1;
                            if (cI.CenterFace.N.IsAlmostEqualTo(cncFrame.Frame.FrameVectors.Normal.Negate()))
                            {
                                rs = 1;
                            }
                            operation.tz = (cI.CutDepth * rs).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, doc);
                        }
                        else
                        {
                            // For FRZ, the width is negated into tz and the depth goes into ty,
                            // with its sign set by the rule in the comment below.
                            operation.tz = (-1 * cI.CutWidth).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, doc);
                            int rs = 1;
                            //if normal is same as bottom to top or right to left means direction is negative we need -1
                            if (cI.CenterFace.N.IsAlmostEqualTo(cncFrame.Frame.FrameVectors.BottomToTop) ||
                                cI.CenterFace.N.IsAlmostEqualTo(cncFrame.Frame.FrameVectors.LeftToRight.Negate()))
                            {
                                rs = -1;
                            }
                            operation.ty = (cI.CutDepth * rs).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, doc);
                        }
                        return new List<ComponentOperation>() { operation };
                    }
                    else
                    {
                        return marking;
                    }
                } 
            }
            return null;
        }

        /// <summary>
        /// Builds a PAF header followed by PP points around the seat's centre face, closed back to
        /// its first point. The four side curves are connected and made clockwise, and their
        /// distinct end points are then walked in reverse. It returns null when the gate fails, the
        /// reference side is unresolved, the curve steps fail, or anything throws.
        /// </summary>
        private static List<ComponentOperation> CreateSeatCutByPAF(SeatCutOperationType seatCutOperationCommand,
            IParsedHost cncFrame, ParsedLayerFrame layer,
            IParsedBeamWithCuts parsedBeam, SeatCut cI)
        {
            try
            {
                // The angle is in radians, so Math.PI / 2 is the right angle that lets the FR path
                // run instead.
                if (seatCutOperationCommand == SeatCutOperationType.PAF ||
                    (!cI.Angle.IsDoublesEqual(Math.PI / 2)))
                {
                    int referenceSide = Wup.DefineReferenceSide(null, cncFrame.Frame.FrameVectors, cI.Position, parsedBeam.ParsedBeam.BP,
                        out Plane ipInterfacePlane, out Plane rightsideplane);
                    if (referenceSide != -1 && ipInterfacePlane != null && rightsideplane != null)
                    {
                        var doc = parsedBeam.ParsedBeam.E.Document;
                        var GCodeList = new List<ComponentOperation>();
                        // The header goes first, so GCodeList.Count is one more than the point
                        // count when every point has been added.
                        GCodeList.Add(new ComponentOperation
                        {
                            OperationType = ComponentOperationType.PAFRef,
                            ReferenceSide = referenceSide
                        });

                        // The four centre face edge curves are passed left, top, right, bottom to
                        // the connecting helper.
                        var allcurves = CurveArrayUtils.ConnectecConnectedParallelCurves(new List<Curve>()
                        {
                            cI.LeftSideCenterFaceCurve,
                            cI.TopSideCenterFaceCurve,
                            cI.RightSideCenterFaceCurve,
                            cI.BottomSideCenterFaceCurve
                        });
                        if (!allcurves.IsNullOrEmptyIList())
                        {
                            
                            // The clockwise ordering uses the beam's right normal and the cut's
                            // right side normal, with tolerance 0.0001.
                            var clockwiseCurves =
                                CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(doc,
                                    allcurves, parsedBeam.ParsedBeam.BP.Right.Normal, cI.RightSidePlane.Normal, 0.0001,
                                    false);
                            //Sperated stretches of curves must go clockwise
                            if (clockwiseCurves.Count == allcurves.Count)
                            {
                                // Each end point is added once, found by double comparison, so
                                // corners shared by neighbouring curves appear a single time in
                                // traversal order.
                                List<XYZ> allConnectedPoints = new List<XYZ>();
                                foreach (var cur in clockwiseCurves)
                                {
                                    if (!allConnectedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(cur.GetEndPoint(0))))
                                    {
                                        allConnectedPoints.Add(cur.GetEndPoint(0));
                                    }
                                    if (!allConnectedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(cur.GetEndPoint(1))))
                                    {
                                        allConnectedPoints.Add(cur.GetEndPoint(1));
                                    }
                                }
                                // The first point is appended again to close the loop, and the
                                // list is then reversed. For example, corners A, B, C, D become A,
                                // B, C, D, A and then A, D, C, B, A, which walks the loop
                                // backwards.
                                allConnectedPoints.Add(allConnectedPoints[0]);
                                allConnectedPoints.Reverse();

                                foreach (var point in allConnectedPoints)
                                {
                                    ComponentOperation operation = new ComponentOperation();
                                    // Every point is first projected onto the cut position plane,
                                    // so all PP points lie at the cut's level.
                                    var POPPlane3 = ProjectionUtils.PointProjectionOnPlane(cI.CutPositionPlane, point);
                                    operation.OperationType = ComponentOperationType.PP;
                                    operation.ControlIndex = 10 * 20 + 11;

                                    // Coordinates are taken against the beam's left plane, the
                                    // cut's right side plane and the cut position plane, rather
                                    // than against the frame's bounding planes.
                                    var recalcPOP = ModelParsingUtils.RecalculatePointByPlanes(doc, POPPlane3,
                                        parsedBeam.ParsedBeam.BP.Left, cI.RightSidePlane, cI.CutPositionPlane);
                                    operation.lx = recalcPOP.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                        UnitType.UT_Length, doc);
                                    operation.ly = recalcPOP.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                        UnitType.UT_Length, doc);

                                    operation.lz = recalcPOP.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                        UnitType.UT_Length, doc);
                                    // The depth is written negated, so a 15 mm seat prints t -15.
                                    operation.t = (-1 * cI.CutDepth).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                                        UnitType.UT_Length, doc);
                                    GCodeList.Add(operation);
                                }

                                // Returns the list only if every point produced a PP entry,
                                // counting the header separately.
                                if (GCodeList.Count - 1 == allConnectedPoints.Count)
                                {
                                    return GCodeList;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return null;
        }
        #endregion
        #region Drill
        /// <summary>
        /// Builds one BO drill command, or null. The drill face normal must lie along a frame axis
        /// and DefineDrillType must give a type other than None. Coordinates come from the
        /// insertion point for certain layer types, and from the cut's measurements otherwise. Any
        /// exception gives null.
        /// </summary>
        internal static ComponentOperation CreateDrillCut(BoundingPlanes bp,
              FrameVectors frameVectors, IParsedBeamWithCuts parsedBeam, DrillCut cI, FrameLayerType layerTypeConfig)
        {
            try
            {
                if (frameVectors != null &&
                   parsedBeam != null && cI != null)
                {
                    var document = parsedBeam.ParsedBeam.E.Document;
                    // The main face normal is used when a main face exists; otherwise the normal
                    // of the cut position plane is used.
                    XYZ normalOfDrillFace = cI.CutData.MainFace != null ? cI.CutData.MainFace.N : cI.CutPositionPlane.Normal;
                    if (normalOfDrillFace != null)
                    {
                        // The six comparisons accept a normal along any frame axis in either
                        // direction; other normals return null.
                        if (normalOfDrillFace.AreEqual(frameVectors.Normal)
                            || normalOfDrillFace.AreEqual(frameVectors.Normal.Negate())
                            || normalOfDrillFace.AreEqual(frameVectors.LeftToRight)
                            || normalOfDrillFace.AreEqual(frameVectors.LeftToRight.Negate())
                            || normalOfDrillFace.AreEqual(frameVectors.BottomToTop)
                            || normalOfDrillFace.AreEqual(frameVectors.BottomToTop.Negate()))
                        {
                            ComponentOperationType type = DefineDrillType(frameVectors, normalOfDrillFace, parsedBeam.ParsedBeam.LoctionLineDirection());
                            if (type != ComponentOperationType.None)
                            {

                                ComponentOperation operation = new ComponentOperation();
                                // D stores the diameter in millimetres, not the radius.
                                operation.D = cI.Diameter.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);
                                operation.OperationType = type;
                                #region calculate distances
                                // For sheeting, batten, stud wall and HDF panel layers with an
                                // insertion point, coordinates come from the recalculated
                                // insertion point. In those layers only Z drills get an operation.
                                if (cI.InsertionPoint != null
                                    && (layerTypeConfig == FrameLayerType.ExteriorSheeting
                                        || layerTypeConfig == FrameLayerType.Battens
                                        || layerTypeConfig == FrameLayerType.StudWall
                                        || layerTypeConfig == FrameLayerType.ExteriorPanelHDF))
                                {
                                    //only calc the base distance for z\min drills
                                    if (type == ComponentOperationType.BOZ || type == ComponentOperationType.BOZMin)
                                    {
                                        // X and Y of the insertion point, recalculated against
                                        // Left, Bottom and Back, become lx and ly.
                                        XYZ recalcDrillInsersionPoint = ModelParsingUtils.RecalculatePointByPlanes(document,
                                        cI.InsertionPoint, bp.Left, bp.Bottom, bp.Back);
                                        operation.lx = recalcDrillInsersionPoint.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);
                                        operation.ly = recalcDrillInsersionPoint.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);

                                    }
                                    else
                                    {
                                        return null;//cause we can't recalc correct y\x coords
                                    }
                                }
                                else
                                {
                                    // Other layers measure from the beam start, with CrossMeas1 as
                                    // the default cross measure.
                                    operation.lx = cI.DistanceFromStart1.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);
                                    operation.ly = cI.CrossMeas1.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);

                                    // A vertical beam switches to CrossMeas2 only for BOYMin.
                                    if ((parsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(frameVectors.BottomToTop)
                                        || parsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(frameVectors.BottomToTop.Negate()))
                                        && type == ComponentOperationType.BOYMin)
                                    {
                                        operation.ly = cI.CrossMeas2.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);
                                    }
                                    else if (parsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(frameVectors.LeftToRight)
                                        || parsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(frameVectors.LeftToRight.Negate()))
                                    {
                                        // A horizontal beam switches to CrossMeas2 for BOZ, BOZMin
                                        // and BOYMin. A beam along neither axis keeps CrossMeas1.
                                        if (type == ComponentOperationType.BOZ
                                             || type == ComponentOperationType.BOZMin
                                             || type == ComponentOperationType.BOYMin)
                                        {
                                            operation.ly = cI.CrossMeas2.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);
                                        }
                                    }
                                }
                                #endregion
                                // Min types get a negative depth. For example, a 30 mm BOZMin
                                // drill prints tz -30, and a plain BOZ prints 30.
                                int rs = (type == ComponentOperationType.BOZMin ||
                                         type == ComponentOperationType.BOYMin ||
                                         type == ComponentOperationType.BOXMin
                                    ? (-1)
                                    : 1);
                                operation.tz = (rs * cI.Depth).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document);

                                return operation;
                            }
                        }
                    }
                }

            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Builds a PAF header plus one MP command for a drill. SLI and SLA components force the
        /// reference side to 2 or 4 and take their coordinates from the frame bounding planes. Null
        /// is returned when the reference side planes are missing or anything throws, including a
        /// null cncFrame.
        /// </summary>
        internal static List<ComponentOperation> CreateDrillCutByPAF(IParsedHost cncFrame, Component component, BoundingPlanes bp, IParsedBeamWithCuts parsedBeam, DrillCut cI, FrameLayerType layerTypeConfig)
        {
            try
            {
                if (cncFrame.Frame.FrameVectors != null &&
                   parsedBeam != null && cI != null)
                {
                    // DefineReferenceSide still runs for SLI and SLA, because its out planes must
                    // be non-null for the check below even after the side is overridden.
                    int referenceSide = Wup.DefineReferenceSide(null, cncFrame.Frame.FrameVectors, cI.Position, parsedBeam.ParsedBeam.BP,
                            out Plane ipInterfacePlane, out Plane rightsideplane);
                    if (component.ComponentTypeValueWithoutAnyIndex == "SLI" || component.ComponentTypeValueWithoutAnyIndex=="SLA")
                    {
                        // SLI gives side 2 and SLA gives side 4, replacing whatever
                        // DefineReferenceSide returned, -1 included.
                        referenceSide = component.ComponentTypeValueWithoutAnyIndex == "SLI" ? 2 : 4;
                    }
                    if (referenceSide != -1 && ipInterfacePlane != null && rightsideplane != null)
                    {
                        var doc = parsedBeam.ParsedBeam.E.Document;
                        var GCodeList = new List<ComponentOperation>();
                        // Goes through CreateStartOperationRef with PAF, so the header is a PAFRef
                        // carrying the chosen side.
                        GCodeList.Add(CreateStartOperationRef(TrimmingOperationType.PAF,referenceSide));

                        ComponentOperation mp = new ComponentOperation();
                        mp.OperationType = ComponentOperationType.MP;
                        mp.R = (cI.Radius).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true);
                        
                        // The default position is measured against the beam's left plane, the
                        // drill's first cross-measure plane and its cut position plane.
                        var POP3 = ModelParsingUtils.RecalculatePointByPlanes(doc,
          cI.InsertionPoint,
          parsedBeam.ParsedBeam.BP.Left,
          cI.crossMeasPlane1,
          cI.CutPositionPlane);
                        // SLI and SLA replace that position with one recalculated against the
                        // frame's Left, Bottom and Back planes.
                        if (component.ComponentTypeValueWithoutAnyIndex == "SLI" || component.ComponentTypeValueWithoutAnyIndex == "SLA")
                        {
                            POP3 = ModelParsingUtils.RecalculatePointByPlanes(doc,
     cI.InsertionPoint,
     bp.Left,
     bp.Bottom,
     bp.Back);
                        }
                        mp.lx = POP3.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true);
                        mp.ly = POP3.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true);
                        mp.lz = POP3.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true);
                        mp.ControlIndex = 10 * 20 + 11;
                        int rs = -1;


                        // rs is fixed at -1, so the MP depth is always the negated drill depth.
                        mp.tz = (rs * cI.Depth).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true);
                        GCodeList.Add(mp);
                        // The list always has two entries: the header, then the MP.
                        return GCodeList;
                    }
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Builds a PSG header followed by PP points tracing a rectangular opening loop in reverse
        /// clockwise order, closed on its first point. It follows the same steps as
        /// CreateSeatCutByPAF, except for the PSG header, the curves taken from
        /// OpeningLoopOnPositionPlane, and the drawing step. Null is returned on any failed gate or
        /// exception.
        /// </summary>
        internal static List<ComponentOperation> CreateRectangularOpeningCuts(IParsedHost cncFrame, BoundingPlanes bp,
            IParsedBeamWithCuts parsedBeam, RectHoleCut cI, FrameLayerType layerTypeConfig)
        {
            try
            {
                if (cncFrame.Frame.FrameVectors != null &&
                   parsedBeam != null && (cI != null) && !cI.OpeningLoopOnPositionPlane.IsNullOrEmptyIList())
                {
                    int referenceSide = Wup.DefineReferenceSide(null, cncFrame.Frame.FrameVectors, cI.Position, parsedBeam.ParsedBeam.BP,
                            out Plane ipInterfacePlane, out Plane rightsideplane);
                    if (referenceSide != -1 && ipInterfacePlane != null && rightsideplane != null)
                    {
                        var doc = parsedBeam.ParsedBeam.E.Document;
                        var GCodeList = new List<ComponentOperation>();
                        GCodeList.Add(new ComponentOperation
                        {
                            OperationType = ComponentOperationType.PSGRef,
                            ReferenceSide = referenceSide
                        });
                        // The loop curves are connected first; an empty result ends the method
                        // with null.
                        var allcurves = CurveArrayUtils.ConnectecConnectedParallelCurves(cI.OpeningLoopOnPositionPlane);

                        if (!allcurves.IsNullOrEmptyIList())
                        {
                            // The clockwise step uses the same normals and tolerance as in the
                            // seat contour; a change in curve count gives null.
                            var clockwiseCurves = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(doc,
                                allcurves, parsedBeam.ParsedBeam.BP.Right.Normal, cI.RightSidePlane.Normal, 0.0001, false);
                            //Sperated stretches of curves must go clockwise
                            if (clockwiseCurves.Count == allcurves.Count)
                            {

                                // Draws the ordered curves into the document when it is open for modification;
                                // without a transaction nothing is drawn and the opening's cut is still made.
                                if (doc.IsModifiable)
                                {
                                    DrawUtils.DrawCurveArray(doc, clockwiseCurves);
                                }
                                // Distinct end points are collected in traversal order, and shared
                                // corners are kept once.
                                List<XYZ> allConnectedPoints = new List<XYZ>();
                                foreach (var cur in clockwiseCurves)
                                {
                                    if (!allConnectedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(cur.GetEndPoint(0))))
                                    {
                                        allConnectedPoints.Add(cur.GetEndPoint(0));
                                    }
                                    if (!allConnectedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(cur.GetEndPoint(1))))
                                    {
                                        allConnectedPoints.Add(cur.GetEndPoint(1));
                                    }
                                }
                                // The first point is appended and the list reversed, turning A, B,
                                // C, D into A, D, C, B, A.
                                allConnectedPoints.Add(allConnectedPoints[0]);
                                allConnectedPoints.Reverse();

                                foreach(var point in allConnectedPoints)
                                {
                                    ComponentOperation operation = new ComponentOperation();
                                    var POPPlane3 = ProjectionUtils.PointProjectionOnPlane(cI.CutPositionPlane, point);
                                    operation.OperationType = ComponentOperationType.PP;
                                    operation.ControlIndex = 10 * 20 + 11;

                                    // Each projected point is measured against the beam's left
                                    // plane, the opening's right side plane and its cut position
                                    // plane; depth is the negated cut depth.
                                    var recalcPOP = ModelParsingUtils.RecalculatePointByPlanes(doc, POPPlane3, parsedBeam.ParsedBeam.BP.Left, cI.RightSidePlane, cI.CutPositionPlane);
                                    operation.lx = recalcPOP.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                                    operation.ly = recalcPOP.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);

                                    operation.lz = recalcPOP.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                                    operation.t = (-1 * cI.CutDepth).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                                    GCodeList.Add(operation);
                                }
                                // The header accounts for the extra entry, so equal counts mean
                                // every point was emitted.
                                if (GCodeList.Count - 1 == allConnectedPoints.Count)
                                {
                                    return GCodeList;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return null;
        }
        /// <summary>
        /// Makes one MPL line per marking curve that passes the plane test, with the end of lower Y
        /// first. The list is created outside the try, so an exception returns the lines built so
        /// far rather than null. Missing planes, side -1 or no curves return an empty list.
        /// </summary>
        internal static List<ComponentOperation> CreateMPL(Document doc, Plane lxP, Plane lxPOP, Plane lyP, int referenceSide, List<Curve> markingLines,int controlIndex=12)
        {
            List<ComponentOperation> operations = new List<ComponentOperation>();
            try
            {
                if (lxP != null && lyP != null && referenceSide != -1 && !markingLines.IsNullOrEmptyIList())
                {
                    foreach (var l in markingLines)
                    {
                        XYZ P1 = CurveUtils.GetEndPoint(l, 0);

                        XYZ P2 = CurveUtils.GetEndPoint(l, 1);
                        // A curve is kept only if neither end point is in front of lxP or lxPOP,
                        // using tolerance 0.017 and false as the third argument.
                        if (!PlaneUtils.IsPointInFrontOfPlaneByNormal(P1, lxP, false, 0.017) && !PlaneUtils.IsPointInFrontOfPlaneByNormal(P1, lxPOP, false, 0.017) &&
                            !PlaneUtils.IsPointInFrontOfPlaneByNormal(P2, lxP, false, 0.017) && !PlaneUtils.IsPointInFrontOfPlaneByNormal(P2, lxPOP, false, 0.017))
                        {
                            ComponentOperation operation = new ComponentOperation();
                            operation.OperationType = ComponentOperationType.MPL;
                            operation.ReferenceSide = referenceSide;
                            // Both ends are recalculated against lxP and lyP only, so lx and ly
                            // are coordinates against that pair of planes.
                            var x1Y1 = ModelParsingUtils.RecalculatePointByPlanes(doc, P1, lxP, lyP);
                            var x2Y2 = ModelParsingUtils.RecalculatePointByPlanes(doc, P2, lxP, lyP);
                            // The end with the smaller or equal Y goes first. For example, ends
                            // with Y 200 and 50 put the 50 end in lx, ly.
                            if (x1Y1.Y.IsLessOrEqual(x2Y2.Y))
                            {
                                operation.lx = x1Y1.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                                operation.ly = x1Y1.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                                operation.lx1 = x2Y2.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                                operation.ly1 = x2Y2.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                            }
                            else
                            {
                                operation.lx1 = x1Y1.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                                operation.ly1 = x1Y1.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                                operation.lx = x2Y2.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                                operation.ly = x2Y2.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                            }
                            // controlIndex defaults to 12 when the caller does not pass one.
                            operation.ControlIndex = controlIndex;
                            operations.Add(operation);
                        }
                    }

                }
            }
            catch
            {

            }
            return operations;
        }
        /// <summary>
        /// Maps the drill face normal and the beam direction to a BO type. A normal along the frame
        /// normal decides first; then the beam's orientation picks between X and Y forms. A beam
        /// along neither in-plane axis gets None, for which CreateDrillCut returns null.
        /// </summary>
        private static ComponentOperationType DefineDrillType(FrameVectors frameVectors, XYZ drillFaceNormal, XYZ beamDirection)
        {
            var type = ComponentOperationType.None;

            if (drillFaceNormal.AreEqualInAnyDirection(frameVectors.Normal))
            {
                // A normal equal to the frame normal gives BOZ; its opposite gives BOZMin.
                type = drillFaceNormal.AreEqual(frameVectors.Normal) ? ComponentOperationType.BOZ : ComponentOperationType.BOZMin;
            }
            if (type == ComponentOperationType.None)
            {

                // For a vertical beam, a sideways normal gives BOX or BOXMin. Any other normal
                // gives BOY when it equals BottomToTop, and BOYMin otherwise.
                if (beamDirection.AreEqualInAnyDirection(frameVectors.BottomToTop))
                {
                    if (drillFaceNormal.AreEqualInAnyDirection(frameVectors.LeftToRight))
                    {
                        type = drillFaceNormal.AreEqual(frameVectors.LeftToRight) ? ComponentOperationType.BOX : ComponentOperationType.BOXMin;
                    }
                    else
                    {
                        type = drillFaceNormal.AreEqual(frameVectors.BottomToTop) ? ComponentOperationType.BOY : ComponentOperationType.BOYMin;
                    }
                }
                else
                {
                    if (beamDirection.AreEqualInAnyDirection(frameVectors.LeftToRight))
                    {
                        // For a horizontal beam the sign rule is reversed compared with vertical
                        // beams: a face along +BottomToTop gives BOYMin and one along −BottomToTop
                        // gives BOY.
                        if (drillFaceNormal.AreEqual(frameVectors.BottomToTop))
                        {
                            type = ComponentOperationType.BOYMin;
                        }
                        else
                        {
                            if (drillFaceNormal.AreEqual(frameVectors.BottomToTop.Negate()))
                            {
                                type = ComponentOperationType.BOY;
                            }
                            else
                            {
                                // A horizontal beam's face along +LeftToRight also gives BOYMin,
                                // and any remaining normal gives BOY.
                                type = drillFaceNormal.AreEqual(frameVectors.LeftToRight) ? ComponentOperationType.BOYMin : ComponentOperationType.BOY;
                                
                            }
                        }
                        
                    }
                }
            }

            
            return type;
        }
        #endregion

        #region MachineMarks
        /// <summary>
        /// Builds a single-element list holding one SG command for a one-face cut with a known
        /// position. Any other input, or an exception, gives null.
        /// </summary>
        internal static List<ComponentOperation> CreateBirdsMouthCut(Plane layerPlane, BoundingPlanes bp,
            FrameVectors frameVectors, IParsedBeamWithCuts parsedBeam, MachineOperation cI)
        {
            try
            {
                // The document is read before the checks, so a null parsedBeam throws into the
                // catch and gives null.
                var doc = parsedBeam.ParsedBeam.E.Document;
                if (cI != null && !cI.CutFaces.IsNullOrEmptyIList() && (cI.CutFaces.Count == 1) && cI.Position != CutPosition.Unknown)
                {
                    ComponentOperation operation = new ComponentOperation();
                    operation.OperationType = ComponentOperationType.SG;
                    operation.lx = cI.DistanceFromStart1.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                    // Only Z of the insertion point, recalculated against Left, FenceSideOp and
                    // TableSide, is used; ly stays 0.
                    XYZ recalPoint = ModelParsingUtils.RecalculatePointByPlanes(doc, cI.InsertionPoint, bp.Left, bp.FenceSideOp, bp.TableSide);
                    operation.lz = recalPoint.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                    operation.tz = cI.DepthV.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
                    operation.AlphaAngle = cI.Angle.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document);
                    operation.TiltAngle = cI.Bevel.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document);
                    // The reference side is the CutPosition enum's underlying number, cast
                    // directly.
                    operation.ReferenceSide = (int)cI.Position;
                    operation.Index = cI.Order;

                    return new List<ComponentOperation>() { operation };


                }

            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Cuts out a rectangular end notch as a series of SG passes spaced 5 mm apart across the
        /// cut width, at the beam's start or end. Widths of 5 mm or less, and exceptions, return
        /// null.
        /// </summary>
        internal static List<ComponentOperation> CreateCutoutOnEndCut(Plane pI, BoundingPlanes boundingPlanes,
            FrameVectors frameVectors, IParsedBeamWithCuts parsedBeam, RectHoleCut cI)
        {
            try
            {
                var doc = parsedBeam.ParsedBeam.E.Document;

                double D = 5 / 304.8; // 5 mm in feet

                // Because D must be smaller than CutWidth, numOfSteps below is at least 2.
                if (D < cI.CutWidth)
                {
                    List<ComponentOperation> cncOperations = new List<ComponentOperation>();
                    // Two candidate start points lie half the width to either side of the
                    // insertion point; the one nearer the left side plane is kept.
                    var pointCutStep = cI.InsertionPoint + cI.RightSidePlane.Normal * (cI.CutWidth / 2);
                    var pointOnPipei = cI.InsertionPoint + cI.LeftSidePlane.Normal * (cI.CutWidth / 2);
                    var dpo = pointCutStep.DistanceTo(ProjectionUtils.PointProjectionOnPlane(cI.LeftSidePlane, pointCutStep));
                    if (pointOnPipei.DistanceTo(ProjectionUtils.PointProjectionOnPlane(cI.LeftSidePlane, pointOnPipei)) < dpo)
                    {
                        pointCutStep = pointOnPipei;
                    }
                    // A Down end cut sits at length 0; any other position uses the beam's solid
                    // length.
                    double lengthStart = cI.EndCutPosition == CutPosition.Down
                        ? 0
                        : parsedBeam.ParsedBeam.L_by_Solids;
                    double lengthNow = D;
                    // For a width of 12 mm, ceil(12 / 5) gives 3 passes at offsets 0, 5 and 7 mm.
                    // The last pass always starts D short of the full width, so it ends flush with
                    // the far side.
                    var numOfSteps = (int)Math.Ceiling(cI.CutWidth / D);
                    for (int i = 0; i < numOfSteps; i++)
                    {
                        // lz is the current pass point's distance from the left side plane.
                        double d = pointCutStep.DistanceTo(ProjectionUtils.PointProjectionOnPlane(cI.LeftSidePlane, pointCutStep));

                        ComponentOperation operation = new ComponentOperation();
                        operation.OperationType = ComponentOperationType.SG;
                        operation.TiltAngle = cI.Bevel.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation.lx = lengthStart.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation.ly = 0d.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation.lz = d.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);

                        // Every pass uses the full cut length as tz and the same lx.
                        operation.tz = cI.CutLenght.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);


                        // Down end cuts use reference side 5 and all others use 6.
                        operation.ReferenceSide = cI.EndCutPosition == CutPosition.Down ? 5 : 6;
                        operation.Index = 2;

                        cncOperations.Add(operation);



                        lengthNow += D;

                        // On the second-to-last pass, the step is D plus (CutWidth minus
                        // lengthNow). This sizes the last move by the width not yet covered,
                        // instead of a full D.
                        if (i == numOfSteps - 2)
                        {
                            double l = D + (cI.CutWidth - lengthNow);
                            pointCutStep += cI.RightSidePlane.Normal * l;
                        }
                        else
                        {
                            pointCutStep += cI.RightSidePlane.Normal * D;
                        }
                    }

                    return cncOperations;
                }
            }
            catch (Exception)
            {

            }
            return null;
        }
        /// <summary>
        /// Slot version of the end cutout. Passes step along the slot's width curve from the end
        /// nearer the left side, and the last pass is pinned D short of the far end. Each pass
        /// carries its own tz, the distance to the slot's ESP point. Widths not larger than D, and
        /// exceptions, return null.
        /// </summary>
        internal static List<ComponentOperation> CreateSlotCutoutOnEndCut(Plane pI, BoundingPlanes boundingPlanes,
           FrameVectors frameVectors, IParsedBeamWithCuts parsedBeam, EndSlotCut ci)
        {
            try
            {
                var doc = parsedBeam.ParsedBeam.E.Document;

                double D = 5 / 304.8; // 5 mm in feet
                // D is replaced by what DistanceTo returns between the slot's left plane and a
                // copy shifted 5 mm along its normal, with the cut's right side normal as the
                // direction argument.
                D = PlaneUtils.NewPlane(ci.SlotBoundig.LeftPlane.Normal, ci.SlotBoundig.LeftPlane.Origin + ci.SlotBoundig.LeftPlane.Normal * D).DistanceTo(ci.SlotBoundig.LeftPlane, ci.RightSidePlane.Normal);
                if (D < ci.CutWidth)
                {
                    List<ComponentOperation> cncOperations = new List<ComponentOperation>();
                    var pointCutStep = ci.WidthCurve.EndPoint(0);
                    var pointOnPipei =  ci.WidthCurve.EndPoint(1);
                    double dpo = ci.WidthCurve.EndPoint(0).DistanceTo(ci.LeftSidePlane);

                    // The end nearer the left side plane becomes the start, and the other end
                    // becomes the far end that the last pass is placed from.
                    if (ci.WidthCurve.EndPoint(1).DistanceTo(ci.LeftSidePlane) < dpo)
                    {
                        pointCutStep = ci.WidthCurve.EndPoint(1);
                        pointOnPipei = ci.WidthCurve.EndPoint(0);
                    }
                    var dir = ci.WidthCurve.Direction();
                    var rightSideIntersection = LineUtils.NewLineBound(pointCutStep, pointCutStep + dir * 10000).CurvePlaneIntersection(ci.RightSidePlane);
                    if (rightSideIntersection == null)
                    {
                        dir = dir.Negate();
                    }
                    double lengthStart = ci.EndCutPosition == CutPosition.Down
                        ? 0
                        : parsedBeam.ParsedBeam.L_by_Solids;
                    double lengthNow = D;
                    var numOfSteps = (int)Math.Ceiling(ci.CutWidth / D);
                    for (int i = 0; i < numOfSteps; i++)
                    {
                        // lz is measured after moving the pass point onto ESP along the direction
                        // of LfcplToEnd, then taking its distance to the left side plane.
                        double d = pointCutStep.GetOnPlane(ci.SlotBoundig.SlotBoundigMainInfo.ESP, ci.SlotBoundig.FacesPlanesInterectiosnInfo.LfcplToEnd.Direction).DistanceTo(ci.LeftSidePlane);

                        ComponentOperation operation = new ComponentOperation();
                        operation.OperationType = ComponentOperationType.SG;
                        operation.S = 1;
                        operation.AlphaAngle = ci.Angle.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation.TiltAngle = ci.Bevel.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation.RotationAngle = ci.Rotation.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation.lx = lengthStart.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation.ly = 0d.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);
                        operation.lz = d.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);

                        // tz is the straight distance from the pass point to ESP, so it changes
                        // from pass to pass.
                        var d1 = pointCutStep.DistanceTo(ci.SlotBoundig.SlotBoundigMainInfo.ESP);
                        operation.tz = d1.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document, true, true);


                        operation.ReferenceSide = ci.EndCutPosition == CutPosition.Down ? 5 : 6;

                        // An AlphaAngle of 45 gives Index 2, and one of 90 or more gives 1.
                        operation.Index = operation.AlphaAngle < 90 ? 2 : 1;

                        cncOperations.Add(operation);
                        lengthNow += D;
                        pointCutStep += dir * D;
                        // The point first advances by D. On the second-to-last pass it is reset to
                        // D before the far end, so the final pass is always placed there whatever
                        // the width.
                        if (i == numOfSteps - 2)
                        {
                            pointCutStep = pointOnPipei + dir.Negate() * D;
                        }
                    }

                    return cncOperations;
                }
            }
            catch (Exception)
            {

            }
            return null;
        }
        /// <summary>
        /// Builds the NR nailing line for one sheathing curve, and may add a single end nail. The
        /// spacing comes from the configuration item matching the curve's spacing type, falling
        /// back to the curve's length, and the layout may then recalculate it and round it. Without
        /// a usable configuration the interval is the whole curve length.
        /// </summary>
        internal static List<ComponentOperation> AddNailLineForSheating(Document doc, CurrentCncNailingConfiguration nailsConfig,
            SheatNailingLayoutType nailsLayout, RoundingType roundingType, NailingCurve c,
            BoundingPlanes bP, double width)
        {
            List<ComponentOperation> operations = new List<ComponentOperation>();
            ComponentOperation additionalOperation = null;
            XYZ p0 = CurveUtils.GetEndPoint(c.C, 0);
            XYZ p1 = CurveUtils.GetEndPoint(c.C, 1);
            // Both curve ends are recalculated against Left, Bottom and Back with the last
            // argument false; their X and Y become the NR start and end.
            XYZ jic = ModelParsingUtils.RecalculatePointByPlanes(doc, p0, bP.Left, bP.Bottom, bP.Back, false);
            XYZ s1 = ModelParsingUtils.RecalculatePointByPlanes(doc, p1, bP.Left, bP.Bottom, bP.Back, false);
            // lz and lz1 both take the given width; the NR line prints neither.
            ComponentOperation operation = new ComponentOperation()
            {
                OperationType = ComponentOperationType.NR,
                ReferenceSide = 2,
                lx = jic.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true),
                ly = jic.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true),
                lz = width.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true),
                lx1 = s1.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true),
                ly1 = s1.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true),
                lz1 = width.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true)
            };
            if (nailsConfig != null && nailsConfig.NailingConfiguration != null && !nailsConfig.NailingConfiguration.ConfigItems.IsNullOrEmptyIList())
            {
                // The first item whose offset type matches the curve's spacing type supplies the
                // spacing for the sheathing layer number.
                var ncI = nailsConfig.NailingConfiguration.ConfigItems.Find(x =>
                    x.NailingOffsetType == c.NailingSpacingType);

                double spacing = 0;
                if (ncI != null)
                {
                    spacing = ncI.GetValueForLayer(nailsConfig.SheathingLayerNumber);
                }
                else
                {
                    // Without a matching item the spacing equals the curve length, which prints
                    // one interval covering the whole line.
                    spacing = c.C.ApproximateLength;
                }

                if (nailsLayout == SheatNailingLayoutType.KeepMaximumSpacing)
                {
                    try
                    {
                        // If the recalculation throws, the spacing found above is kept.
                        spacing = LayoutSplitUtils.RecalculateStudSpacing(c.C.ApproximateLength, spacing);
                    }
                    catch (Exception)
                    {
                    }
                }

                operation.Interval =
                    spacing.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc,
                        true);

                // Rounding applies only under KeepMaximumSpacing. For example, 149.6 becomes 149
                // with ToNearestSmallest and 150 with ToNearestLargest; other rounding types keep
                // the converted value.
                if (nailsLayout == SheatNailingLayoutType.KeepMaximumSpacing)
                {
                    switch (roundingType)
                    {
                        case RoundingType.ToNearestSmallest:
                            operation.Interval = System.Math.Floor(operation.Interval);
                            break;
                        case RoundingType.ToNearestLargest:
                            operation.Interval = System.Math.Ceiling(operation.Interval);
                            break;
                    }
                }

                // The tool index item is looked up separately. Without it, the default 20 remains.
                var nti = nailsConfig.NailingConfiguration.ConfigItems.Find(x =>
                    x.NailingOffsetType == NailingLineOffsetType.NailingDeviceIndex);
                if (nti != null)
                {
                    try
                    {
                        // Convert.ToInt32 rounds a double to the nearest integer, with halves
                        // going to the even one, so 2.5 gives 2; a failed conversion keeps the
                        // previous index.
                        operation.NailingToolIndex = Convert.ToInt32(nti.GetValueForLayer(nailsConfig.SheathingLayerNumber));
                    }
                    catch 
                    {
                    }
                }
                // AddEndNail recalculates the spacing for the curve length. A result strictly
                // below the configured spacing adds one extra nail at the curve's end point p1,
                // placed after the line.
                if (nailsLayout == SheatNailingLayoutType.AddEndNail)
                {
                    try
                    {
                        //a line whose length is not a multiple of the spacing gets an extra nail at its end
                        if (LayoutSplitUtils.RecalculateStudSpacing(c.C.ApproximateLength, spacing).IsLessAndNotEqual(spacing))
                        {
                            additionalOperation = ComponentNailingHelperUtils.CreateSingleNailOperation(doc, bP, width, p1, operation.NailingToolIndex);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                // No configuration leaves the tool index at 20 and sets one interval spanning the
                // curve.
                operation.Interval =c.C.ApproximateLength.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true);
            }
            // The line is always first in the list, followed by the end nail when one was made.
            operations.Add(operation);
            if (additionalOperation != null)
            {
                operations.Add(additionalOperation);
            }
            return operations;
        }
        /// <summary>
        /// Same FRY/FRZ rules as in CreateSeatCut, but driven by the cut's depth face, with no PAF
        /// attempt. The guard uses IsAlmostEqualTo against each frame axis and its negation. There
        /// is no try block, so exceptions from the calls reach the caller.
        /// </summary>
        internal static ComponentOperation CreateSeatCutByDepthFace(
            FrameVectors frameVectors, IParsedBeamWithCuts btlCutAnalyzer, MachineOperation cI)
        {
            if (frameVectors != null &&
                btlCutAnalyzer != null && cI != null &&
                cI.DepthFace != null && (cI.DepthFace.N.IsAlmostEqualTo(frameVectors.Normal) ||
                                         cI.DepthFace.N.IsAlmostEqualTo(frameVectors.Normal.Negate()) ||
                                         cI.DepthFace.N.IsAlmostEqualTo(frameVectors.LeftToRight) ||
                                         cI.DepthFace.N.IsAlmostEqualTo(frameVectors.LeftToRight.Negate()) ||
                                         cI.DepthFace.N.IsAlmostEqualTo(frameVectors.BottomToTop) ||
                                         cI.DepthFace.N.IsAlmostEqualTo(frameVectors.BottomToTop.Negate())))
            {
                if (!cI.CutWidth.IsDoublesEqual(0))
                {
                    var doc = btlCutAnalyzer.ParsedBeam.E.Document;
                    // FRY is chosen when the depth face normal equals the frame normal or its
                    // negation; the other four accepted directions give FRZ.
                    ComponentOperation operation = new ComponentOperation
                    {
                        OperationType = (cI.DepthFace.N.IsAlmostEqualTo(frameVectors.Normal) ||
                                         cI.DepthFace.N.IsAlmostEqualTo(frameVectors.Normal.Negate())
                            ? ComponentOperationType.FRY
                            : ComponentOperationType.FRZ),
                        lx = cI.DistanceFromStart1.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,UnitType.UT_Length, doc),
                        xb = cI.CutLenght.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,UnitType.UT_Length, doc)
                    };
                    if (operation.OperationType == ComponentOperationType.FRY)
                    {
                        operation.ty = cI.CutWidth.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, doc);
                        // FRY depth is positive only when the normal equals the negated frame
                        // normal. For example, a 20 mm depth with the normal equal to the frame
                        // normal gives tz -20.
                        int rs = -1;
                        if (cI.DepthFace.N.IsAlmostEqualTo(frameVectors.Normal.Negate()))
                        {
                            rs = 1;
                        }
                        operation.tz = (cI.CutDepth * rs).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, doc);
                    }
                    else
                    {
                        // FRZ puts the negated width into tz and the signed depth into ty,
                        // negative when the normal equals BottomToTop or the negated LeftToRight.
                        operation.tz = (-1 * cI.CutWidth).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, doc);
                        int rs = 1;
                        //if normal is same as bottom to top or right to left means direction is negative we need -1
                        if (cI.DepthFace.N.IsAlmostEqualTo(frameVectors.BottomToTop) ||
                            cI.DepthFace.N.IsAlmostEqualTo(frameVectors.LeftToRight.Negate()))
                        {
                            rs = -1;
                        }
                        operation.ty = (cI.CutDepth * rs).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, doc);
                    }
                    // A single operation is returned, whereas CreateSeatCut wraps its FR command
                    // in a list.
                    return operation;
                }
            }
            return null;
        }
        #endregion
    }
}
