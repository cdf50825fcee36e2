/*
 * Turns parsed Revit framing members into CNC export records and writes each record as one text
 * line. CreateBeamComponent takes a parsed beam with its cuts, the parsed host frame, the frame's
 * layer and the analyzer configuration. From these it fills a Component with a name and marking
 * label, dimensions in millimetres and a refined component type. It also turns each recognised cut
 * into one or more ComponentOperation entries. AnalyzeBeamComponentsForConnectionMarking later
 * appends marking operations to components that are already built, and
 * ToString(FrameAnalyzerConfiguration) prints one semicolon-terminated record. TypeOfComponent is
 * the shared switch: it decides which cuts become operations, which label and index are printed,
 * and which fields the record carries.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using ComponentType = ZenveFen.CncWood.ComponentType;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;


namespace ZenveFen.CncWood.Service.CncDataFormat
{

    /// <summary>
    /// One exported frame member. It holds the dimensions, the corner points, the naming and
    /// marking data, and the operations list that ToString and the operation builders read.
    /// </summary>
    public class Component
    {
        /// <summary>
        /// Copy of TypeOfComponent taken in CreateBeamComponent after the pad and orientation
        /// corrections and before AnalyzeBTComponent can change the type to BT4 or EBT, so it keeps
        /// the type the member had within the frame.
        /// </summary>
        public ComponentType TypeOfComponentByFrame;
        /// <summary>
        /// Current type of the component. It selects the label in ComponentTypeValue, the index
        /// source in ComponentIndexValue, the field layout in ToString, and which cut kinds
        /// CreateBeamComponent turns into operations.
        /// </summary>
        public ComponentType TypeOfComponent;

        /// <summary>
        /// Backing stores for Length, Width and Height. CreateBeamComponent fills them with values
        /// it has already converted to millimetres, and the swap helpers may exchange them
        /// afterwards.
        /// </summary>
        private double _lx;
        private double _by;
        private double _hz;
        /// <summary>
        /// A value of 0 means "not assigned yet"; MaterialIndex replaces it with the type default
        /// on the next read.
        /// </summary>
        private int _materialIndex;
        /// <summary>
        /// Stored exactly as assigned; only the Name getter rewrites commas.
        /// </summary>
        private string _name;

        #region Public properties

        /// <summary>
        /// Source of RecalculatedLayerIndex, which ComponentTypeValue appends for nailer, siding,
        /// sheathing and panel types. CreateBeamComponent does not assign it, so the caller must
        /// set it before ToString or ComponentTypeValue runs for those types.
        /// </summary>
        public HostLayer ParentLayer { get; set; }

        /// <summary>
        /// Document used by ToString to convert internal corner coordinates to millimetres;
        /// CreateBeamComponent takes it from the beam element.
        /// </summary>
        public Document Doc { get; set; }

        /// <summary>
        /// Parsed beam with its cuts. CreateBeamComponent assigns it after the dimensions are
        /// settled and before the PLx contour step, which reads it back through this property.
        /// </summary>
        public IParsedBeamWithCuts ParsedBeamI { get; set; }

        public IParsedLayer ParsedSheetingLayer { get; set; }

        public IParsedSheat ParsedSheat { get; set; }

        /// <summary>
        /// Prefers the beam's element and falls back to the sheet's element; the result is null
        /// when neither is present.
        /// </summary>
        public Element ComponentElement
        {
            get
            {
                if (ParsedBeamI?.ParsedBeam?.E != null)
                {
                    return ParsedBeamI?.ParsedBeam?.E;
                }

                return ParsedSheat?.E;
            }
        }

        /// <summary>
        /// Taken from the first layer's compound structure info (false when that info is missing).
        /// In the PLx contour step it flips the sign of the offset given to each point and arc
        /// operation.
        /// </summary>
        public bool IsExteriorFromCore { get; set; }

        /// <summary>
        /// Same letters as ComponentTypeValue but without the layer index, and without regard to
        /// the PLx setting. Types that are not listed return "Not recognized".
        /// </summary>
        public string ComponentTypeValueWithoutAnyIndex
        {
            get
            {
                switch (TypeOfComponent)
                {
                    case ComponentType.Invalid:
                        return "Not recognized";
                    case ComponentType.BT4:
                        return "BT4";
                    case ComponentType.BT6:
                        return @"BT6";
                    case ComponentType.BTn:
                        return @"BTn";
                    case ComponentType.BottomStud:
                        return "UG";
                    case ComponentType.TopStud:
                        return "OG";
                    case ComponentType.VerticalStud:
                        return "QS";
                    case ComponentType.HorizontalStud:
                        return "LS";
                    case ComponentType.VerticalNailer:
                    case ComponentType.HorizontalNailer:
                    case ComponentType.VerticalSiding:
                    case ComponentType.HorizontalSiding:
                        string mBeamName = "SLA";
                        // BottomLeft.Z at or above 0 (under DoubleUtilities' comparison) selects
                        // the "I" form, and a negative Z selects the "A" form. For example, Z =
                        // -0.1 gives "SLA" and Z = 0 gives "SLI".
                        if (DoubleUtilities.IsMoreOrEqual(CornerPoints.BottomLeft.Z, 0))
                            mBeamName = "SLI";
                        return mBeamName;
                    case ComponentType.Sheathing:
                    case ComponentType.Panel:
                        string mSheetName = "PLA";
                        if (DoubleUtilities.IsMoreOrEqual(CornerPoints.BottomLeft.Z, 0))
                            mSheetName = "PLI";
                        return mSheetName;
                    case ComponentType.Module:
                        return "MODUL";
                    default:
                        return "Not recognized";
                }
            }
        }

        /// <summary>
        /// Layered and sheet types report MaterialIndex; every other type reports the externally
        /// assigned index.
        /// </summary>
        public int ComponentIndexValue
        {
            get
            {
                switch (TypeOfComponent)
                {
                    case ComponentType.VerticalNailer:
                    case ComponentType.HorizontalNailer:
                    case ComponentType.VerticalSiding:
                    case ComponentType.HorizontalSiding:
                    case ComponentType.Sheathing:
                    case ComponentType.Panel:
                        return MaterialIndex;
                    default:
                        return index;
                }
            }
        }

        /// <summary>
        /// Member length in millimetres. SwapDimmensionsIfNeeded and
        /// SwapLenghtAndWidthIfNeededForEBT may exchange it with Width.
        /// </summary>
        public double Length
        {
            get { return _lx; }
            set { _lx = value; }
        }

        public double Width
        {
            get { return _by; }
            set { _by = value; }
        }

        public double Height
        {
            get { return _hz; }
            set { _hz = value; }
        }

        /// <summary>
        /// Index printed for types that do not use MaterialIndex. It is not assigned in this class.
        /// </summary>
        public int index { get; set; }

        /// <summary>
        /// Lazily defaulted from the type. For example, a HorizontalSiding with nothing assigned
        /// reads 110. Because 0 means "unset", an explicit 0 is replaced on the next read, and stud
        /// types, whose default is 0, recompute on every read.
        /// </summary>
        public int MaterialIndex
        {
            get
            {
                if (_materialIndex == 0)
                    _materialIndex = DefineMaterialIndexByHostLayerType();

                return _materialIndex;
            }
            set { _materialIndex = value; }
        }

        public string Name
        {
            // Commas become dots because ToString separates fields with commas, so a comma inside
            // the name would split it into two fields. A null name stays null.
            get { return _name?.Replace(',', '.'); }
            set { _name = value; }
        }

        /// <summary>
        /// Stays an empty string when neither plate nor stud rules mark members.
        /// </summary>
        public string MarkingLabel { get; set; }

        /// <summary>
        /// Starts as an empty list. AnalyzeBeamComponentsForConnectionMarking appends to it without
        /// a null check, so assigning null here breaks that pass.
        /// </summary>
        public List<ComponentOperation> Operations
        {
            get { return _operations; }
            set { _operations = value; }
        }

        /// <summary>
        /// Six outline points in model coordinates, written by AnalyzeBTComponent in the order
        /// bottom-left, bottom-centre, bottom-right, top-right, top-centre, top-left.
        /// </summary>
        public List<XYZ> PolygonPoints { get; set; }

        /// <summary>
        /// The same six points after RecalculatePointByPlanes against the frame planes, in the same
        /// order as PolygonPoints.
        /// </summary>
        public List<XYZ> PolygonPointsCalulated { get; set; }


        /// <summary>
        /// Starts as an empty point set. CreateBeamComponent assigns the beam's corner points, and
        /// AnalyzeBTComponent or the PLx contour step then overwrite its points; ToString reads
        /// BottomLeft and the other calculated points from it.
        /// </summary>
        public BoundaryPointsByFrame CornerPoints { get; set; } = new BoundaryPointsByFrame();


        #endregion

        #region Public fields
        public bool Export = true;

        public List<Component> ConnectedCommponents = new List<Component>();

        /// <summary>
        /// Side code for annotations. CreateBeamComponent maps the marking side Right→2, Left→4,
        /// Bottom→1 and any other side→3. CheckAndSwapWidthAndHeight later sets 2 whenever it
        /// swaps, overriding the mapped value.
        /// </summary>
        public int AnnotationReferenceSide = 3;

        /// <summary>
        /// Offset used until a marking rule supplies its TextPositionOffset, converted to
        /// millimetres.
        /// </summary>
        public double MarkingLabelOffset = 250.0;

        public Element Part { get; set; }

        /// <summary>
        /// Backing list for Operations; it is never null unless a caller assigns null.
        /// </summary>
        private List<ComponentOperation> _operations = new List<ComponentOperation>();

        #endregion

        #region Public Methods


        #region Export per frame

        /// <summary>
        /// Builds one record: the type label, a space, comma-separated values, and a closing
        /// semicolon. Length, Width and Height are printed as stored, while every corner coordinate
        /// is converted to millimetres with rounding against Doc, which must be set. The label
        /// comes from ComponentTypeValue, so layered types also need ParentLayer.
        /// </summary>
        public string ToString(FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            // Nailers and sidings have two layouts, chosen by the ExportAdditionalLayersAs
            // setting. A null configuration at any level fails the PLx test and selects the
            // six-point layout.
            if (
                TypeOfComponent == ComponentType.HorizontalSiding ||
                TypeOfComponent == ComponentType.VerticalSiding ||
                TypeOfComponent == ComponentType.HorizontalNailer ||
                TypeOfComponent == ComponentType.VerticalNailer)
            {
                // In PLx mode the record carries only the bottom-left corner; the outline is
                // exported as the point and arc operations that
                // ConstructBeamAsPLxWithContourPoints adds to Operations.
                if (frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportAdditionalLayersAs ==
                    AdditionalLayersType.PLx)
                {
                    return ComponentTypeValue(frameAnalyzerConfig) + " " +
                           Length + "," +
                           Width + "," +
                           Height + "," +
                           CornerPoints.BottomLeft.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.BottomLeft.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           ComponentIndexValue + "," +
                           Name + "," +
                           CornerPoints.BottomLeft.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + ";";
                }
                else
                {
                    // The six X/Y pairs follow the outline order bottom-left, bottom-centre,
                    // bottom-right, top-right, top-centre, top-left, and then come the index, Name
                    // and the bottom-left Z.
                    return ComponentTypeValue(frameAnalyzerConfig) + " " +
                           Length + "," +
                           Width + "," +
                           Height + "," +
                           CornerPoints.BottomLeft.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.BottomLeft.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.BottomCenter.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.BottomCenter.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.BottomRight.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.BottomRight.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.TopRight.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.TopRight.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.TopCenter.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.TopCenter.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.TopLeft.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           CornerPoints.TopLeft.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                           ComponentIndexValue + "," +
                           Name + "," +
                           CornerPoints.BottomLeft.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + ";";
                }
            }
            // BT4 prints the four corners without the two centre points.
            if (TypeOfComponent == ComponentType.BT4)
            {
                return ComponentTypeValue(frameAnalyzerConfig) + " " +
                       Length + "," +
                       Width + "," +
                       Height + "," +
                       CornerPoints.BottomLeft.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomLeft.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomRight.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomRight.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.TopRight.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.TopRight.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.TopLeft.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.TopLeft.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       ComponentIndexValue + "," +
                       Name + "," +
                       CornerPoints.BottomLeft.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + ";";
            }
            // BT6 uses the same six-point layout as non-PLx nailers and sidings.
            if (TypeOfComponent == ComponentType.BT6)
            {
                return ComponentTypeValue(frameAnalyzerConfig) + " " +
                       Length + "," +
                       Width + "," +
                       Height + "," +
                       CornerPoints.BottomLeft.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomLeft.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomCenter.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomCenter.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomRight.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomRight.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.TopRight.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.TopRight.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.TopCenter.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.TopCenter.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.TopLeft.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.TopLeft.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       ComponentIndexValue + "," +
                       Name + "," +
                       CornerPoints.BottomLeft.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + ";";
            }
            // BTn places the bottom-left Z before the index and ends with the type label again in
            // the position where the other layouts print Name.
            if (TypeOfComponent == ComponentType.BTn)
            {
                return ComponentTypeValue(frameAnalyzerConfig) + " " +
                       Length + "," +
                       Width + "," +
                       Height + "," +
                       CornerPoints.BottomLeft.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomLeft.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomLeft.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       ComponentIndexValue + "," +
                       ComponentTypeValue(frameAnalyzerConfig) + ";";
            }
            // Module prints no index value.
            if (TypeOfComponent == ComponentType.Module)
            {
                return ComponentTypeValue(frameAnalyzerConfig) + " " +
                       Length + "," +
                       Width + "," +
                       Height + "," +
                       CornerPoints.BottomLeft.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       CornerPoints.BottomLeft.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                       Name + "," +
                       CornerPoints.BottomLeft.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + ";";
            }
            // Fallback layout for every other type, including studs, sheathing, panels and EBT.
            // For example, an HorizontalStud with Length 2400, Width 60, Height 160, bottom-left
            // at (0, 300, 0) mm, index 5 and Name "S1" prints as "LS 2400,60,160,0,300,5,S1,0;".
            return ComponentTypeValue(frameAnalyzerConfig) + " " +
                   Length + "," +
                   Width + "," +
                   Height + "," +
                   CornerPoints.BottomLeft.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                   CornerPoints.BottomLeft.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + "," +
                   ComponentIndexValue + "," +
                   Name + "," +
                   CornerPoints.BottomLeft.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, Doc).ToString() + ";";
        }

        #endregion
        #endregion

        #region Component Creation

        /// <summary>
        /// Builds a Component from one parsed beam, or returns null. The steps run in order:
        /// naming, marking, length, type, pad and orientation corrections, type snapshot, width and
        /// height, geometry analysis or dimension swap, PLx contour, and cut operations. Null comes
        /// back when AnalyzeBTComponent rejects the member, or when any step throws, for example
        /// because the beam element, the configuration sections or layer.Layers[0] are missing.
        /// </summary>
        internal static Component CreateBeamComponent(
            IParsedHost cncFrame,
            ParsedLayerFrame layer,
            IParsedBeamWithCuts parsedBeam,
            FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                Component co = new Component();

                #region Name, CornerPoints and Length

                co.Doc = parsedBeam.ParsedBeam.E.Document;
                // Default name, kept unless the marking rules below produce a non-blank name.
                co.Name = parsedBeam.ParsedBeam.BeamCNCPartNameOrId();
                co.CornerPoints = parsedBeam.ParsedBeam.CornerPoints;

                string configName = "";
                // Plate rules apply to members recognised by IsPlateByContains; every other member
                // uses the stud rules.
                if (parsedBeam.ParsedBeam?.E.IsPlateByContains() == true)
                {
                    configName = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GenerateElementName(parsedBeam.ParsedBeam?.E);
                }
                else
                {
                    configName = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GenerateElementName(parsedBeam.ParsedBeam?.E);
                }

                if (!string.IsNullOrWhiteSpace(configName))
                {
                    co.Name = configName;
                }

                string markLabel = "";
                // Plate rules mark only when the member is a plate and they have MarkMembers on.
                // Otherwise the else-if consults the stud rules, which a plate also reaches when
                // its plate rules do not mark.
                if (parsedBeam.ParsedBeam?.E.IsPlateByContains() == true && frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkMembers)
                {
                    markLabel = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GenerateMarkName(parsedBeam.ParsedBeam?.E);
                    // Example of the side mapping: Right→2, Left→4, Bottom→1, and Top or any other
                    // value→3.
                    if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Right ||
                        frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Left)
                    {
                        co.AnnotationReferenceSide = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Right ? 2 : 4;
                    }
                    else
                    {
                        co.AnnotationReferenceSide = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Bottom ? 1 : 3;
                    }

                    // The offset is converted from internal units to millimetres, like every other
                    // length in this record.
                    co.MarkingLabelOffset = (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.MarkNamingRule.TextPositioningRule.TextPositionOffset).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document);
                }
                else if (frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkMembers)
                {
                    markLabel = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GenerateMarkName(parsedBeam.ParsedBeam?.E);
                    if (frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Right ||
                        frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Left)
                    {
                        co.AnnotationReferenceSide = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Right ? 2 : 4;
                    }
                    else
                    {
                        co.AnnotationReferenceSide = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Bottom ? 1 : 3;
                    }

                    co.MarkingLabelOffset = (frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.MarkNamingRule.TextPositioningRule.TextPositionOffset).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document);
                }

                co.MarkingLabel = markLabel;

                // Length comes from the solid-based measurement L_by_Solids, in millimetres, and
                // may later be swapped with Width.
                co.Length = parsedBeam.ParsedBeam.L_by_Solids.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document);

                #endregion

                // Reads only the first layer entry; an empty Layers list throws, and the outer
                // catch turns that into a null result.
                co.IsExteriorFromCore = layer.Layers[0].CompoundLayerStructureInfo?.IsExteriorFromCore ?? false;

                // The type is derived from the beam, the host element, every frame from the layers
                // that have frames, the frame axes, and the rotated-export flag.
                co.TypeOfComponent = HelperUtils.DefineComponentType(
                    parsedBeam.ParsedBeam,
                    cncFrame.Frame.HostElement,
                    layer.Layers.Where(x => x.LayerTotalFrames != null).SelectMany(x => x.LayerTotalFrames)?.ToList(),
                    cncFrame.Frame.FrameVectors,
                    frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise);

                // Pads keep their UG or OG type only when the pad settings ask for that type. For
                // example, a bottom pad typed BottomStud becomes HorizontalStud unless
                // BottomPadsAs is UG. An exception inside this check leaves the type unchanged.
                if (layer.Layers.Any(l => l.MemberIsPad(parsedBeam.ParsedBeam.E)))
                {
                    try
                    {
                        if (layer.Layers.Any(l => l.MemberIsBottomPad(parsedBeam.ParsedBeam.E)) &&
                            co.TypeOfComponent == ComponentType.BottomStud &&
                            frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.PadsSettings.BottomPadsAs != BottomPadType.UG)
                        {
                            co.TypeOfComponent = ComponentType.HorizontalStud;
                        }
                        if (layer.Layers.Any(l => l.MemberIsTopPad(parsedBeam.ParsedBeam.E)) &&
                           co.TypeOfComponent == ComponentType.TopStud &&
                           frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.PadsSettings.TopPadsAs != TopPadType.OG)
                        {
                            co.TypeOfComponent = ComponentType.HorizontalStud;
                        }
                    }
                    catch { }
                }

                // Horizontal-family types whose location line points bottom-to-top become
                // VerticalStud. IsAlmostEqualTo compares the vectors directly, so a line pointing
                // top-to-bottom does not match.
                if (co.TypeOfComponent == ComponentType.BottomStud ||
                   co.TypeOfComponent == ComponentType.TopStud ||
                   co.TypeOfComponent == ComponentType.HorizontalStud)
                {
                    if (parsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(cncFrame.Frame.FrameVectors.BottomToTop))
                    {
                        co.TypeOfComponent = ComponentType.VerticalStud;
                    }
                }


                // The reverse correction runs second. A member just turned vertical cannot match
                // LeftToRight as well, so the two steps cannot undo each other.
                if (co.TypeOfComponent == ComponentType.VerticalStud)
                {
                    if (parsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(cncFrame.Frame.FrameVectors.LeftToRight))
                    {
                        co.TypeOfComponent = ComponentType.HorizontalStud;
                    }
                }

                // Taken before the geometry analysis below can change the type to BT4 or EBT.
                co.TypeOfComponentByFrame = co.TypeOfComponent;

                // Records whether the dimensions were exchanged, so that CreateCut and
                // CreateVCutsOperations can account for it.
                bool swapped = false;

                // A horizontal siding whose back face is parallel to the frame normal, in either
                // sense, takes its width from the solid height and its height from the solid
                // width.
                if (co.TypeOfComponent == ComponentType.HorizontalSiding &&
                    parsedBeam.ParsedBeam.BP.Back.Normal.IsVectorsEqualAnySide(cncFrame.Frame.FrameVectors.Normal))
                {
                    co.Width = parsedBeam.ParsedBeam.H_by_Solids.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document);
                    co.Height = parsedBeam.ParsedBeam.W_by_Solids.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document);
                }
                else
                {
                    co.Width = parsedBeam.ParsedBeam.W_by_Solids.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document);
                    co.Height = parsedBeam.ParsedBeam.H_by_Solids.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document);
                }

                // Geometry analysis and dimension swapping are skipped when the host is a View or
                // a FamilyInstance.
                if (!(cncFrame.Frame.HostElement is View) && !(cncFrame.Frame.HostElement is FamilyInstance))
                {
                    // Members aligned with neither frame axis get their dimensions and outline
                    // from AnalyzeBTComponent. If that analysis fails, the whole component is
                    // dropped by returning null.
                    if (CheckForBTComponent(parsedBeam, cncFrame.Frame.FrameVectors))
                    {
                        if (!AnalyzeBTComponent(co, parsedBeam, cncFrame.BP, cncFrame.Frame.FrameVectors))
                        {
                            return null;
                        }
                    }
                    else
                    {
                        swapped = co.SwapDimmensionsIfNeeded(cncFrame.BP, parsedBeam.ParsedBeam);
                    }

                }

                // Set here because ConstructBeamAsPLxWithContourPoints reads the beam through
                // co.ParsedBeamI.
                co.ParsedBeamI = parsedBeam;

                if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportAdditionalLayersAs == AdditionalLayersType.PLx)
                {
                    if (co.TypeOfComponent == ComponentType.HorizontalNailer ||
                       co.TypeOfComponent == ComponentType.VerticalNailer ||
                       co.TypeOfComponent == ComponentType.HorizontalSiding ||
                       co.TypeOfComponent == ComponentType.VerticalSiding)
                    {
                        // Replaces the corner points, Length and Width, and may add point and arc
                        // operations to Operations.
                        ConstructBeamAsPLxWithContourPoints(frameAnalyzerConfig, co, layer, cncFrame.BP, cncFrame.Frame.FrameVectors);
                    }
                }

                if (!parsedBeam.Cuts.IsNullOrEmptyIList())
                {
                    // Sorting by DistanceFromStart1 makes the operations follow the cuts along the
                    // member. The sorted list is written back onto the parsed beam.
                    parsedBeam.Cuts = parsedBeam.Cuts.OrderBy(x => x.DistanceFromStart1).ToList();

                    List<ComponentOperation> operations = new List<ComponentOperation>();

                    BoundingPlanes bpFrame = cncFrame.BP;

                    foreach (var cutS in parsedBeam.Cuts)
                    {
                        // The nailer and siding types are excluded from most cut kinds: Cut and
                        // Notching apply only to the four stud types, and NailingLine applies to
                        // every type.
                        switch (cutS.Type)
                        {
                            case CutType.Cut:
                                // A cut whose Angle and Bevel are both π/2 in magnitude (90° each)
                                // yields no operation. Any other cut on a stud type goes to
                                // CreateCut.
                                if (cutS as MachineOperation is MachineOperation cut
                                    && (co.TypeOfComponent == ComponentType.TopStud ||
                                        co.TypeOfComponent == ComponentType.BottomStud ||
                                        co.TypeOfComponent == ComponentType.VerticalStud ||
                                        co.TypeOfComponent == ComponentType.HorizontalStud) &&
                                   !(Math.Abs(cut.Angle).IsDoublesEqual(Math.PI / 2) && Math.Abs(cut.Bevel).IsDoublesEqual(Math.PI / 2)))
                                {
                                    var operationE = ComponentOperation.CreateCut(layer.Layers[0].PI, bpFrame, cncFrame.Frame.FrameVectors, parsedBeam, cut, swapped);

                                    if (operationE != null)
                                    {
                                        operations.Add(operationE);
                                    }
                                }
                                break;

                            case CutType.Notching:
                                if (cutS as MachineOperation is MachineOperation notching && (co.TypeOfComponent == ComponentType.TopStud ||
                                        co.TypeOfComponent == ComponentType.BottomStud ||
                                        co.TypeOfComponent == ComponentType.VerticalStud ||
                                        co.TypeOfComponent == ComponentType.HorizontalStud))
                                {
                                    var operationE = ComponentOperation.CreateAlongSideCut(layer.Layers[0].PI, bpFrame, cncFrame.Frame.FrameVectors, parsedBeam, cutS as MachineOperation);

                                    if (operationE != null)
                                    {
                                        operations.Add(operationE);
                                    }
                                }
                                break;

                            case CutType.Seat:
                                // A cut that is not a SeatCut, or a layered component type, skips
                                // to the next cut; continue and break act alike here because
                                // nothing follows the switch inside the loop.
                                if (!(cutS as SeatCut is SeatCut seatcut) || 
                                    (co.TypeOfComponent == ComponentType.VerticalNailer ||
                                    co.TypeOfComponent == ComponentType.VerticalSiding ||
                                    co.TypeOfComponent == ComponentType.HorizontalSiding ||
                                    co.TypeOfComponent == ComponentType.HorizontalNailer))
                                {
                                    continue;
                                }

                                // The seat-cut operation command comes from configuration, and the
                                // builder may return several operations.
                                var operationsSeat = ComponentOperation.CreateSeatCut(frameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeatCutOperationWupCommand, cncFrame, layer, parsedBeam, seatcut);

                                if (!operationsSeat.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(operationsSeat);
                                }
                                break;

                            case CutType.Drill:
                            case CutType.DrillThrough:
                                if (cutS as DrillCut is DrillCut d)
                                {
                                    List<ComponentOperation> opsDrill = null;

                                    // && binds tighter than ||. PAF is used when the diameter is
                                    // at most the limit and the normal drill command is PAF, or
                                    // when it exceeds the limit and the large-drill command is
                                    // PAF. For example, with a limit of 20 and a normal command of
                                    // PAF, a diameter of 16 takes PAF, while 24 depends only on
                                    // LargeDrillOperationWupCommand.
                                    if (d.Diameter.IsLessOrEqual(frameAnalyzerConfig.ExportConfig.FrameElementsConfig.DrillOperationWupCommandMaxDiameter) && frameAnalyzerConfig.ExportConfig.FrameElementsConfig.DrillOperationWupCommand == DrillingOperationType.PAF ||
                                        d.Diameter.IsMoreAndNotEqual(frameAnalyzerConfig.ExportConfig.FrameElementsConfig.DrillOperationWupCommandMaxDiameter) && frameAnalyzerConfig.ExportConfig.FrameElementsConfig.LargeDrillOperationWupCommand == DrillingOperationType.PAF)
                                    {
                                        opsDrill = ComponentOperation.CreateDrillCutByPAF(cncFrame, co, bpFrame, parsedBeam, cutS as DrillCut, layer.Layers[0].LayerTypeFromConfig);
                                    }

                                    // Only a null PAF result falls back to the single drill
                                    // operation; an empty list from CreateDrillCutByPAF is kept
                                    // and produces no operation.
                                    if (opsDrill == null)
                                    {
                                        var operationdDrill = ComponentOperation.CreateDrillCut(bpFrame, cncFrame.Frame.FrameVectors, parsedBeam, cutS as DrillCut, layer.Layers[0].LayerTypeFromConfig);

                                        if (operationdDrill != null)
                                        {
                                            opsDrill = new List<ComponentOperation> { operationdDrill };
                                        }
                                    }

                                    if (!opsDrill.IsNullOrEmptyIList())
                                    {
                                        foreach (var od in opsDrill)
                                        {
                                            operations.Add(od);
                                        }
                                    }
                                }
                                break;

                            case CutType.Rectangular:
                            case CutType.RectangularThrough:
                                // Rectangular openings, birds-mouth, V and slot cuts are all
                                // skipped for nailer and siding types by the same four-type test.
                                if (co.TypeOfComponent == ComponentType.VerticalNailer ||
                                    co.TypeOfComponent == ComponentType.VerticalSiding ||
                                    co.TypeOfComponent == ComponentType.HorizontalSiding ||
                                    co.TypeOfComponent == ComponentType.HorizontalNailer)
                                {
                                    continue;
                                }

                                var operationsRect = ComponentOperation.CreateRectangularOpeningCuts(cncFrame, bpFrame, parsedBeam, cutS as RectHoleCut, layer.Layers[0].LayerTypeFromConfig);

                                if (!operationsRect.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(operationsRect);
                                }
                                break;

                            case CutType.BirdsMouth:

                                if (co.TypeOfComponent == ComponentType.VerticalNailer ||
                                    co.TypeOfComponent == ComponentType.VerticalSiding ||
                                    co.TypeOfComponent == ComponentType.HorizontalSiding ||
                                    co.TypeOfComponent == ComponentType.HorizontalNailer)
                                {
                                    continue;
                                }

                                var operationsBM = ComponentOperation.CreateBirdsMouthCut(layer.Layers[0].PI, bpFrame, cncFrame.Frame.FrameVectors, parsedBeam, cutS as MachineOperation);

                                if (!operationsBM.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(operationsBM);
                                }
                                break;

                            case CutType.V:

                                if (co.TypeOfComponent == ComponentType.VerticalNailer ||
                                    co.TypeOfComponent == ComponentType.VerticalSiding ||
                                    co.TypeOfComponent == ComponentType.HorizontalSiding ||
                                    co.TypeOfComponent == ComponentType.HorizontalNailer)
                                {
                                    continue;
                                }

                                var operationsV = ComponentOperation.CreateVCutsOperations(layer.Layers[0].PI, bpFrame, cncFrame.Frame.FrameVectors, parsedBeam, cutS as VCutOperation, swapped);

                                if (!operationsV.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(operationsV);
                                }

                                break;

                            case CutType.Slot:

                                if (co.TypeOfComponent == ComponentType.VerticalNailer ||
                                    co.TypeOfComponent == ComponentType.VerticalSiding ||
                                    co.TypeOfComponent == ComponentType.HorizontalSiding ||
                                    co.TypeOfComponent == ComponentType.HorizontalNailer)
                                {
                                    continue;
                                }

                                var operationsSlot = ComponentOperation.CreateCutoutOnEndCut(layer.Layers[0].PI, bpFrame, cncFrame.Frame.FrameVectors, parsedBeam, cutS as RectHoleCut);

                                if (!operationsSlot.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(operationsSlot);
                                }
                                break;

                            case CutType.EndSlot:
                                if (co.TypeOfComponent != ComponentType.VerticalNailer &&
                                   co.TypeOfComponent != ComponentType.VerticalSiding &&
                                   co.TypeOfComponent != ComponentType.HorizontalSiding &&
                                   co.TypeOfComponent != ComponentType.HorizontalNailer)
                                {
                                    var opsSlotCutoputOnEnd = ComponentOperation.CreateSlotCutoutOnEndCut(layer.Layers[0].PI, bpFrame, cncFrame.Frame.FrameVectors, parsedBeam, cutS as EndSlotCut);

                                    if (!opsSlotCutoputOnEnd.IsNullOrEmptyIList())
                                    {
                                        operations.AddRange(opsSlotCutoputOnEnd);
                                    }
                                }
                                break;

                            case CutType.NailingLine:

                                // The pad nailing settings may be null when any configuration
                                // level is missing; the value is passed to
                                // CreatePadNailingOperation as it is.
                                ComponentOperation op = ComponentOperation.CreatePadNailingOperation(layer.Layers[0].PI, bpFrame, cncFrame.Frame.FrameVectors, parsedBeam, cutS as NailingLineCut, frameAnalyzerConfig?.AdvancedConfig?.MainFrameConfig?.PadsNailingSettings);
                                if (op != null)
                                {
                                    operations.Add(op);
                                }

                                break;
                        }
                    }

                    // Operations is replaced only when at least one cut produced an operation;
                    // when none did, the list held before stays.
                    if (!operations.IsNullOrEmptyIList())
                    {
                        co.Operations = operations;
                    }
                }

                return co;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Type label that includes the layer index. For nailer and siding types, PLx mode switches
        /// the prefix to PLA or PLI. For example, an HorizontalNailer with bottom-left Z of -0.1
        /// and RecalculatedLayerIndex 2 gives "PLA2" in PLx mode and "SLA2" otherwise. ParentLayer
        /// must be set for the layered types.
        /// </summary>
        public string ComponentTypeValue(FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            switch (TypeOfComponent)
            {
                case ComponentType.Invalid:
                    return "Not recognized";
                case ComponentType.BT4:
                    return "BT4";
                case ComponentType.BT6:
                    return @"BT6";
                case ComponentType.BTn:
                    return @"BTn";
                case ComponentType.EBT:
                    return @"EBT";
                case ComponentType.BottomStud:
                    return "UG";
                case ComponentType.TopStud:
                    return "OG";
                case ComponentType.VerticalStud:
                    return "QS";
                case ComponentType.HorizontalStud:
                    return "LS";
                case ComponentType.VerticalNailer:
                case ComponentType.HorizontalNailer:
                case ComponentType.VerticalSiding:
                case ComponentType.HorizontalSiding:
                    string mBeamName = "SLA";
                    if (frameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportAdditionalLayersAs == AdditionalLayersType.PLx)
                    {
                        mBeamName = "PLA";
                        if (DoubleUtilities.IsMoreOrEqual(CornerPoints.BottomLeft.Z, 0))
                            mBeamName = "PLI";
                    }
                    else
                    {
                        if (DoubleUtilities.IsMoreOrEqual(CornerPoints.BottomLeft.Z, 0))
                            mBeamName = "SLI";
                    }
                    return mBeamName + ParentLayer.RecalculatedLayerIndex.ToString(); 
                case ComponentType.Sheathing:
                case ComponentType.Panel:
                    string mSheetName = "PLA";
                    if (DoubleUtilities.IsMoreOrEqual(CornerPoints.BottomLeft.Z, 0))
                        mSheetName = "PLI";
                    return mSheetName + ParentLayer.RecalculatedLayerIndex.ToString(); 
                case ComponentType.Module:
                    return "MODUL";
                default:
                    return "Not recognized";
            }
        }

        /// <summary>
        /// Returns true when the beam's left-face normal is parallel, in either sense within a
        /// tolerance of 0.0001, to neither the frame's left-to-right axis nor its bottom-to-top
        /// axis. Such a member is handed to AnalyzeBTComponent.
        /// </summary>
        private static bool CheckForBTComponent(IParsedBeamWithCuts parsedBeam, FrameVectors frameVectors)
        {
            var componentParallelToLocationLine = parsedBeam.ParsedBeam.BP.Left.Normal.IsVectorsEqualAnySideByPointCompare(frameVectors.LeftToRight, 0.0001);

            bool componentParallelToWallNormal = parsedBeam.ParsedBeam.BP.Left.Normal.IsVectorsEqualAnySideByPointCompare(frameVectors.BottomToTop, 0.0001);

            if (!componentParallelToLocationLine && !componentParallelToWallNormal)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Measures a member that is not aligned with the frame axes from its own planes, and
        /// builds its six outline points from the end cuts. Returns true only when both ends have
        /// fewer than three cut groups and all planes were found. A false result, including one
        /// caused by an exception, makes CreateBeamComponent drop the component.
        /// </summary>
        private static bool AnalyzeBTComponent(Component co, IParsedBeamWithCuts parsedBeam, BoundingPlanes bp, FrameVectors frameVectors)
        {
            try
            {
                List<MachineOperation> cutsFrontP = new List<MachineOperation>();
                List<MachineOperation> cutsBackP = new List<MachineOperation>();

                // End cuts are split by position into FrontHe1A and BackHe1B. A Cut-type entry
                // that is not a MachineOperation throws here, and the catch turns that into false.
                List<ICut> frontCutS = parsedBeam.Cuts.FindAll(x => x.Type == CutType.Cut && (x as MachineOperation).Position == CutPosition.FrontHe1A);
                if (!frontCutS.IsNullOrEmptyIList())
                {
                    cutsFrontP = frontCutS.Cast<MachineOperation>().ToList();
                }

                List<ICut> backCutS = parsedBeam.Cuts.FindAll(x => x.Type == CutType.Cut && (x as MachineOperation).Position == CutPosition.BackHe1B);
                if (!backCutS.IsNullOrEmptyIList())
                {
                    cutsBackP = backCutS.Cast<MachineOperation>().ToList();
                }

                XYZ backPbyFrame = frameVectors.Normal;

                CutPosition closestPlanePosAngle = default;
                // FindPlaneByNormal also writes the matched position into closestPlanePosAngle,
                // and that position later chooses the cross planes and the grouping mode.
                var parsedBeamBackPlane = parsedBeam.ParsedBeam.BP.FindPlaneByNormal(backPbyFrame, ref closestPlanePosAngle);

                // Fallbacks when no beam plane faces along the frame normal. If the retry still
                // finds none, the plane with the smallest angle to the normal is taken and looked
                // up again by its own normal to recover its position.
                if (parsedBeamBackPlane == null)
                {
                    parsedBeamBackPlane = (parsedBeamBackPlane = parsedBeam.ParsedBeam.BP.FindPlaneByNormal(backPbyFrame, ref closestPlanePosAngle));
                    if (parsedBeamBackPlane != null)
                    {
                        parsedBeamBackPlane = parsedBeam.ParsedBeam.BP.GetBoundingPlaneByPosition(closestPlanePosAngle);
                    }

                    if (parsedBeamBackPlane == null)
                    {
                        parsedBeamBackPlane = parsedBeam.ParsedBeam.BP.FindPlaneBySmallestAngleToDir(backPbyFrame);

                        parsedBeamBackPlane = parsedBeam.ParsedBeam.BP.FindPlaneByNormal(parsedBeamBackPlane.Normal, ref closestPlanePosAngle);
                    }
                }

                CutPosition frontcloseToFramePlanePos = default;
                // The front plane is the beam plane facing opposite to the chosen back plane.
                var parsedBeamFrontPlane = parsedBeam.ParsedBeam.BP.FindPlaneByNormal(parsedBeamBackPlane.Normal.Negate(), ref frontcloseToFramePlanePos);

                if (parsedBeamFrontPlane == null && parsedBeamBackPlane != null)
                {
                    // Second attempt for the front plane: a face is searched against the negated
                    // frame normal, and the plane at that face's position is then read from BP.
                    parsedBeamFrontPlane = parsedBeam.ParsedBeam.BF.FindPlaneByNormal(backPbyFrame.Negate(), ref frontcloseToFramePlanePos);
                    if (parsedBeamFrontPlane != null)
                    {
                        parsedBeamFrontPlane = parsedBeam.ParsedBeam.BP.GetBoundingPlaneByPosition(frontcloseToFramePlanePos);
                    }
                }

                Plane oYzBeamPlane = null;
                Plane oXzBeamPlane = null;
                // The two cross planes are selected from the back plane's position. They measure
                // Width and are also where the end-cut planes are intersected to find the outline
                // points.
                parsedBeam.ParsedBeam.BP.GetCrossMessPlanes(closestPlanePosAngle, ref oYzBeamPlane, ref oXzBeamPlane);



                if (parsedBeamBackPlane != null && oYzBeamPlane != null && oXzBeamPlane != null)
                {
                    // Width is the distance between the solid start point projected onto each
                    // cross plane. Height below is measured the same way between the back and
                    // front planes. Both are converted to millimetres.
                    co.Width = ProjectionUtils.PointProjectionOnPlane(oYzBeamPlane, parsedBeam.ParsedBeam.Start_P_by_Solids()).DistanceTo(ProjectionUtils.PointProjectionOnPlane(oXzBeamPlane, parsedBeam.ParsedBeam.Start_P_by_Solids()));

                    co.Width = co.Width.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document);
                    co.Height = ProjectionUtils.PointProjectionOnPlane(parsedBeamBackPlane, parsedBeam.ParsedBeam.Start_P_by_Solids()).DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedBeamFrontPlane, parsedBeam.ParsedBeam.Start_P_by_Solids()));

                    co.Height = co.Height.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, parsedBeam.ParsedBeam.E.Document);

                    // Cuts are grouped by Angle when the back plane sits at Front or Back, and by
                    // Bevel otherwise.
                    bool groupByAngle = closestPlanePosAngle == CutPosition.Front || closestPlanePosAngle == CutPosition.Back;

                    var groupedCutsByAngle = groupByAngle
                        ? MachineOperation.GroupEndCutsByAngle(cutsFrontP)
                        : MachineOperation.GroupEndCutsByBevel(cutsFrontP);

                    var groupedCutsByAngleBack = groupByAngle
                        ? MachineOperation.GroupEndCutsByAngle(cutsBackP)
                        : MachineOperation.GroupEndCutsByBevel(cutsBackP);

                    // Three or more groups at either end ends the analysis with false.
                    if (groupedCutsByAngle.Count < 3 && groupedCutsByAngleBack.Count < 3)
                    {
                        if (!HelperUtils.IsNailer(co.TypeOfComponent) && !HelperUtils.IsSiding(co.TypeOfComponent))
                        {
                            // Example: two groups at the front and one at the back gives EBT, and
                            // one group at each end gives BT4. Nailers and sidings keep their type
                            // but still get the outline points.
                            co.TypeOfComponent = groupedCutsByAngle.Count == 2 || groupedCutsByAngleBack.Count == 2 ? ComponentType.EBT : ComponentType.BT4;
                        }

                        // The start-end points are found along the location direction; the far end
                        // below is found along the negated direction.
                        GetEndCutPointsForBT(
                            parsedBeam.ParsedBeam.E.Document,
                            parsedBeam.ParsedBeam.LoctionLineDirection(),
                            parsedBeamBackPlane,
                            oYzBeamPlane,
                            oXzBeamPlane,
                            groupedCutsByAngle,
                            out XYZ p1PS,
                            out XYZ p2PS,
                            out XYZ centerS);


                        // Both point pairs are ordered against the same back normal and location
                        // direction, so the first and last points of each pair refer to the same
                        // side of the member.
                        List<XYZ> pointsA = new List<XYZ>
                            {
                                p1PS,
                                p2PS
                            }.OrderPointsByCentroid(parsedBeamBackPlane.Normal, parsedBeam.ParsedBeam.LoctionLineDirection());
                        p1PS = pointsA.FirstOrDefault();
                        p2PS = pointsA.LastOrDefault();


                        XYZ p1 = null, p2 = null, center = null;

                        GetEndCutPointsForBT(
                                parsedBeam.ParsedBeam.E.Document,
                                parsedBeam.ParsedBeam.LoctionLineDirection().Negate(),
                                parsedBeamBackPlane,
                                oYzBeamPlane,
                                oXzBeamPlane,
                                groupedCutsByAngleBack,
                                out p1,
                                out p2,
                                out center);

                        List<XYZ> pointsB = new List<XYZ>
                            {
                                p1,
                                p2
                            }.OrderPointsByCentroid(parsedBeamBackPlane.Normal, parsedBeam.ParsedBeam.LoctionLineDirection());
                        p1 = pointsB.FirstOrDefault();
                        p2 = pointsB.LastOrDefault();

                        // All six points are projected onto the front plane so that they lie in
                        // one plane.
                        p2PS = ProjectionUtils.PointProjectionOnPlane(parsedBeamFrontPlane, p2PS);
                        p1PS = ProjectionUtils.PointProjectionOnPlane(parsedBeamFrontPlane, p1PS);
                        centerS = ProjectionUtils.PointProjectionOnPlane(parsedBeamFrontPlane, centerS);

                        p2 = ProjectionUtils.PointProjectionOnPlane(parsedBeamFrontPlane, p2);
                        p1 = ProjectionUtils.PointProjectionOnPlane(parsedBeamFrontPlane, p1);
                        center = ProjectionUtils.PointProjectionOnPlane(parsedBeamFrontPlane, center);

                        // The start-end cut points form the bottom row and the far-end cut points
                        // form the top row.
                        co.CornerPoints.BLP = p2PS;
                        co.CornerPoints.BRP = p1PS;
                        co.CornerPoints.BCP = centerS;

                        co.CornerPoints.TLP = p2;
                        co.CornerPoints.TRP = p1;
                        co.CornerPoints.TCP = center;

                        // These recalculated points, taken against the frame's Left, Bottom and
                        // Back planes, are the values ToString prints for BT4 and BT6.
                        co.CornerPoints.BottomLeft = ModelParsingUtils.RecalculatePointByPlanes(parsedBeam.ParsedBeam.E.Document, p2PS, bp.Left, bp.Bottom, bp.Back);
                        co.CornerPoints.BottomCenter = ModelParsingUtils.RecalculatePointByPlanes(parsedBeam.ParsedBeam.E.Document, centerS, bp.Left, bp.Bottom, bp.Back);
                        co.CornerPoints.BottomRight = ModelParsingUtils.RecalculatePointByPlanes(parsedBeam.ParsedBeam.E.Document, p1PS, bp.Left, bp.Bottom, bp.Back);
                        co.CornerPoints.TopLeft = ModelParsingUtils.RecalculatePointByPlanes(parsedBeam.ParsedBeam.E.Document, p2, bp.Left, bp.Bottom, bp.Back);
                        co.CornerPoints.TopCenter = ModelParsingUtils.RecalculatePointByPlanes(parsedBeam.ParsedBeam.E.Document, center, bp.Left, bp.Bottom, bp.Back);
                        co.CornerPoints.TopRight = ModelParsingUtils.RecalculatePointByPlanes(parsedBeam.ParsedBeam.E.Document, p1, bp.Left, bp.Bottom, bp.Back);

                        co.PolygonPoints = new List<XYZ>
                        {
                            co.CornerPoints.BLP,
                            co.CornerPoints.BCP,
                            co.CornerPoints.BRP,
                            co.CornerPoints.TRP,
                            co.CornerPoints.TCP,
                            co.CornerPoints.TLP
                        };

                        co.PolygonPointsCalulated = new List<XYZ>
                        {
                            co.CornerPoints.BottomLeft,
                            co.CornerPoints.BottomCenter,
                            co.CornerPoints.BottomRight,
                            co.CornerPoints.TopRight,
                            co.CornerPoints.TopCenter,
                            co.CornerPoints.TopLeft
                        };
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }
        #endregion

        #region Component parsing

        /// <summary>
        /// Second pass over built components that appends marking operations. For each beam marking
        /// that passes the print rule, it finds the beam faces at the marking position, derives a
        /// reference side and planes with Wup.DefineReferenceSide, and asks CreateMPL for
        /// operations. Each component's collected operations are sorted by lx and appended after
        /// the existing ones, so Operations must not be null.
        /// </summary>
        internal static void AnalyzeBeamComponentsForConnectionMarking(BoundingPlanes frameBP, FrameVectors frameVectors, List<Component> components, MarkingConfigVM markingConfig, int markingControlCode)
        {
            if (!components.IsNullOrEmptyIList())
            {
                for (int i = 0; i < components.Count; i++)
                {
                    Component comp = components[i];

                    List<ComponentOperation> operationsMPL = new List<ComponentOperation>();

                    if (comp.ParsedBeamI != null)
                    {
                        if (!comp.ParsedBeamI.ParsedBeam.BeamMarkings().IsNullOrEmptyIList())
                        { 
                            BoundingPlanes beamBP = comp.ParsedBeamI.ParsedBeam.BP;
                            BoundingFaces beamBF = comp.ParsedBeamI.ParsedBeam.BF;

                            foreach (MarkingInfo markingInfo in comp.ParsedBeamI.ParsedBeam.BeamMarkings())
                            {
                                // && binds tighter than ||. Stud rules print studs, members with
                                // empty usage and end marks when PrintMembersPositions is on. The
                                // plate rule's PrintMembersPositions alone enables every marking,
                                // whatever the member.
                                if (((markingInfo.Beam?.E).IsStudByContainsOrEmptyUsage() || markingInfo.MarkType == MarkingInfoType.EndMark) && markingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions ||
                                markingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                                {
                                    List<FaceInfo> faces = beamBF.GetFacesByPosition(markingInfo.Position);

                                    // A marking is skipped only when faces exist, both centre
                                    // curves exist, and neither curve lies on any of those faces.
                                    // Missing faces or missing curves let it through.
                                    if (faces.IsNullOrEmptyIList() || markingInfo.CenterCurvePerpedicularToLc == null || markingInfo.CenterParallelCurve == null ||
                                        faces.Any(f => f.F.IsOnFace(markingInfo.CenterCurvePerpedicularToLc)) ||
                                        faces.Any(f => f.F.IsOnFace(markingInfo.CenterParallelCurve)))
                                    {
                                        // A return of -1 signals that no reference side was found;
                                        // the out planes are checked separately.
                                        int wupReferenceSide = Wup.DefineReferenceSide(frameBP, frameVectors, markingInfo.Position, beamBP, out Plane reference_Plane, out Plane plane_of_joining_component);

                                        if (wupReferenceSide != -1 && reference_Plane != null && plane_of_joining_component != null && !markingInfo.PerpedicularCurvesToLc.IsNullOrEmptyIList())
                                        {
                                            // Plane on the beam opposite the reference plane,
                                            // passed to CreateMPL together with the reference
                                            // plane.
                                            Plane plane1 = beamBP.FindPlaneByNormal(reference_Plane.Normal.Negate());

                                            if (plane1 != null)
                                            {
                                                // Exactly two full-width curves take precedence over
                                                // the plain perpendicular curves.
                                                var op = ComponentOperation.CreateMPL(comp.ParsedBeamI.ParsedBeam.E.Document, reference_Plane, plane1, plane_of_joining_component, wupReferenceSide, markingInfo.PerpedicularCurvesToLcFullWidth?.Count == 2 ? markingInfo.PerpedicularCurvesToLcFullWidth : markingInfo.PerpedicularCurvesToLc, markingControlCode);

                                                if (!op.IsNullOrEmptyIList())
                                                {
                                                    operationsMPL.AddRange(op);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (!operationsMPL.IsNullOrEmptyIList())
                    {
                        operationsMPL = operationsMPL.OrderBy(x => x.lx).ToList();
                        comp.Operations.AddRange(operationsMPL);
                    }
                }
            }
        }

        /// <summary>
        /// Computes the two outer points and the centre point where a member's end cut meets
        /// planeForPoints. The first group's first cut plane is intersected with each cross plane,
        /// and each resulting line meets planeForPoints at an outer point; the centre is their
        /// midpoint. The dictionary must hold at least one group, or ElementAt throws.
        /// </summary>
        private static void GetEndCutPointsForBT(
            Document doc,
            XYZ locDir,
            Plane planeForPoints,
            Plane p1,
            Plane p2,
            Dictionary<double, List<MachineOperation>> groupedCutsByAngle,
            out XYZ p1PS,
            out XYZ p2PS,
            out XYZ centerS)
        {
            Line line1 = IntersectionUtils.PlanePlaneIntersection(((MachineOperation)groupedCutsByAngle.ElementAt(0).Value[0]).MainFacePlane, p1);
            Line line2 = IntersectionUtils.PlanePlaneIntersection(((MachineOperation)groupedCutsByAngle.ElementAt(0).Value[0]).MainFacePlane, p2);
            p1PS = IntersectionUtils.CurvePlaneIntersection(line1, planeForPoints);
            p2PS = IntersectionUtils.CurvePlaneIntersection(line2, planeForPoints);
            centerS = p1PS.GetMiddlePoint(p2PS);

            // With two groups, the centre becomes the point where the line shared by both cut
            // planes meets planeForPoints. Each outer point is the Last of itself and the second
            // cut's matching point after SortPointsInDirection along locDir.
            if (groupedCutsByAngle.Count == 2)
            {
                Line line11 = IntersectionUtils.PlanePlaneIntersection(((MachineOperation)groupedCutsByAngle.ElementAt(0).Value[0]).MainFacePlane, ((MachineOperation)groupedCutsByAngle.ElementAt(1).Value[0]).MainFacePlane);
                centerS = IntersectionUtils.CurvePlaneIntersection(line11, planeForPoints);

                Line line1A = IntersectionUtils.PlanePlaneIntersection(((MachineOperation)groupedCutsByAngle.ElementAt(1).Value[0]).MainFacePlane, p1);
                Line line2A = IntersectionUtils.PlanePlaneIntersection(((MachineOperation)groupedCutsByAngle.ElementAt(1).Value[0]).MainFacePlane, p2);

                XYZ middleP1 = IntersectionUtils.CurvePlaneIntersection(line1A, planeForPoints);
                XYZ middleP2 = IntersectionUtils.CurvePlaneIntersection(line2A, planeForPoints);

                var dirOnOuterSide1 = new List<XYZ> { p1PS, middleP1 }.SortPointsInDirection(locDir);
                p1PS = dirOnOuterSide1.Last();

                var dirOnOuterSide2 = new List<XYZ> { p2PS, middleP2 }.SortPointsInDirection(locDir);
                p2PS = dirOnOuterSide2.Last();
            }
        }

        #endregion

        #region EBT

        /// <summary>
        /// Swaps Width and Height and sets AnnotationReferenceSide to 2 when the beam's back
        /// direction is parallel to the layer plane normal in either sense. For example, Width 60
        /// and Height 160 become 160 and 60.
        /// </summary>
        public bool CheckAndSwapWidthAndHeight(XYZ beamBackDir, Plane layerPlane)
        {
            bool swapped = false;

            if (beamBackDir.IsAlmostEqualTo(layerPlane.Normal) || beamBackDir.IsAlmostEqualTo(layerPlane.Normal.Negate()))
            {
                double intS = Width;
                Width = Height;
                Height = intS;
                AnnotationReferenceSide = 2;
                swapped = true;
            }

            return swapped;
        }

        /// <summary>
        /// Stud types compare the beam's back normal with the frame's back plane. Nailer and siding
        /// types exchange Length and Width when the location line runs along the frame's top or
        /// bottom normal. Returns whether any exchange happened.
        /// </summary>
        internal bool SwapDimmensionsIfNeeded(BoundingPlanes boundingPlanes, IParsedBeam beamModel)
        {
            bool swapped = false;

            if (TypeOfComponent == ComponentType.BottomStud || TypeOfComponent == ComponentType.TopStud || TypeOfComponent == ComponentType.HorizontalStud || TypeOfComponent == ComponentType.VerticalStud)
            {
                swapped = CheckAndSwapWidthAndHeight(beamModel.BP.Back.Normal, boundingPlanes.Back);
            }

            else if (TypeOfComponent == ComponentType.VerticalNailer || TypeOfComponent == ComponentType.HorizontalNailer)
            {
                // IsAlmostEqualTo matches one sense only, so the top and bottom normals are both
                // tested to cover a line running either way.
                if (beamModel.LoctionLineDirection().IsAlmostEqualTo(boundingPlanes.Top.Normal) || beamModel.LoctionLineDirection().IsAlmostEqualTo(boundingPlanes.Bottom.Normal))
                {
                    double intS = Length;
                    Length = Width;
                    Width = intS;
                    swapped = true;
                }
            }

            else if (TypeOfComponent == ComponentType.VerticalSiding || TypeOfComponent == ComponentType.HorizontalSiding)
            {
                if (beamModel.LoctionLineDirection().IsAlmostEqualTo(boundingPlanes.Top.Normal) || beamModel.LoctionLineDirection().IsAlmostEqualTo(boundingPlanes.Bottom.Normal))
                {
                    double intS = Length;
                    Length = Width;
                    Width = intS;
                    swapped = true;
                }
            }

            return swapped;
        }

        /// <summary>
        /// Exchanges Length and Width when the beam's left normal lies along the frame's top plane
        /// in either direction. An exception leaves the values unchanged and returns false.
        /// </summary>
        internal bool SwapLenghtAndWidthIfNeededForEBT(BoundingPlanes boundingPlanes, IParsedBeam beamModel)
        {
            bool edited = false;
            try
            {
                if (beamModel.BP.Left.Normal.AreEqualInAnyDirection(boundingPlanes.Top))
                {
                    double intS = Length;
                    Length = Width;
                    Width = intS;
                    edited = true;
                }
            }
            catch { }

            return edited;
        }

        #endregion

        #region DefaultValues

        /// <summary>
        /// Default material indexes: nailers 1, sidings 110, sheathing and panels 100, and every
        /// other type 0, which MaterialIndex treats as still unset.
        /// </summary>
        private int DefineMaterialIndexByHostLayerType()
        {
            switch (TypeOfComponent)
            {
                case ComponentType.VerticalNailer:
                case ComponentType.HorizontalNailer:
                    return 1;
                case ComponentType.VerticalSiding:
                case ComponentType.HorizontalSiding:
                    return 110;
                case ComponentType.Sheathing:
                case ComponentType.Panel:
                    return 100;
            }

            return 0;
        }


        #endregion

        #region component contor points extraction
        /// <summary>
        /// Rebuilds a layered member's corners in the layer plane PI, keeping the original Z
        /// values, and recomputes Length and Width in millimetres. When the member is rotated or
        /// its contour is not rectangular, it also emits point operations and arc operations that
        /// trace the contour. Any exception is swallowed, which can leave the component partly
        /// updated.
        /// </summary>
        private static void ConstructBeamAsPLxWithContourPoints(FrameAnalyzerConfiguration frameAnalyzerConfig, Component co, ParsedLayerFrame layer, BoundingPlanes bp, FrameVectors frameVectors)
        {
            try
            {
                IParsedBeamWithCuts parsedBeamWC = co.ParsedBeamI;
                Document doc = parsedBeamWC.ParsedBeam.Doc;

                var fvPBP = BoundingPlanes.Create(parsedBeamWC.ParsedBeam.CornerPoints.AllPoints, frameVectors);
                Plane planeForProfile = layer.Layers[0].PI;
                // Only the beam faces whose position matches the layer plane's normal supply the
                // contour edges.
                var faces = parsedBeamWC.ParsedBeam.BF.GetFacesByPosition(
                    parsedBeamWC.ParsedBeam.BP.FindPositionByNormal(planeForProfile.Normal));

                if (faces != null)
                {
                    // The four corners come back as bottom-left, top-left, top-right and
                    // bottom-right at indexes 0 to 3; fewer than four points throws.
                    List<XYZ> cornerpts = fvPBP.GetCornerPointsOfPlanesIntersectingPlane(planeForProfile);
                    fvPBP.BLP = cornerpts[0];
                    fvPBP.TLP = cornerpts[1];
                    fvPBP.TRP = cornerpts[2];
                    fvPBP.BRP = cornerpts[3];

                    BoundaryPointsByFrame bpFP = new BoundaryPointsByFrame
                    {
                        BLP = fvPBP.BLP,
                        TLP = fvPBP.TLP,
                        TRP = fvPBP.TRP,
                        BRP = fvPBP.BRP,
                        BCP = fvPBP.BLP.GetMiddlePoint(fvPBP.BRP),
                        TCP = fvPBP.TLP.GetMiddlePoint(fvPBP.TRP),
                        BLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(doc, fvPBP.BLP, bp.Left, bp.Bottom, bp.Back),
                        BRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(doc, fvPBP.BRP, bp.Left, bp.Bottom, bp.Back),
                        BCPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(doc, fvPBP.BLP.GetMiddlePoint(fvPBP.BRP), bp.Left, bp.Bottom, bp.Back),
                        TLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(doc, fvPBP.TLP, bp.Left, bp.Bottom, bp.Back),
                        TRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(doc, fvPBP.TRP, bp.Left, bp.Bottom, bp.Back),
                        TCPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(doc, fvPBP.TLP.GetMiddlePoint(fvPBP.TRP), bp.Left, bp.Bottom, bp.Back)
                    };


                    // X and Y come from the layer-plane corners, while Z is kept from the previous
                    // corner points. The centre points take their Z from the bottom-right and
                    // top-right corners.
                    bpFP.BLP = new XYZ(bpFP.BLP.X, bpFP.BLP.Y, co.CornerPoints.BLP.Z);
                    bpFP.TLP = new XYZ(bpFP.TLP.X, bpFP.TLP.Y, co.CornerPoints.TLP.Z);
                    bpFP.TRP = new XYZ(bpFP.TRP.X, bpFP.TRP.Y, co.CornerPoints.TRP.Z);
                    bpFP.BRP = new XYZ(bpFP.BRP.X, bpFP.BRP.Y, co.CornerPoints.BRP.Z);

                    bpFP.BCP = new XYZ(bpFP.BCP.X, bpFP.BCP.Y, co.CornerPoints.BRP.Z);
                    bpFP.TCP = new XYZ(bpFP.TCP.X, bpFP.TCP.Y, co.CornerPoints.TRP.Z);
                    bpFP.BLPbyFrameBP = new XYZ(bpFP.BLPbyFrameBP.X, bpFP.BLPbyFrameBP.Y, co.CornerPoints.BLPbyFrameBP.Z);
                    bpFP.BRPbyFrameBP = new XYZ(bpFP.BRPbyFrameBP.X, bpFP.BRPbyFrameBP.Y, co.CornerPoints.BRPbyFrameBP.Z);
                    bpFP.BCPbyFrameBP = new XYZ(bpFP.BCPbyFrameBP.X, bpFP.BCPbyFrameBP.Y, co.CornerPoints.BCPbyFrameBP.Z);
                    bpFP.TLPbyFrameBP = new XYZ(bpFP.TLPbyFrameBP.X, bpFP.TLPbyFrameBP.Y, co.CornerPoints.TLPbyFrameBP.Z);
                    bpFP.TRPbyFrameBP = new XYZ(bpFP.TRPbyFrameBP.X, bpFP.TRPbyFrameBP.Y, co.CornerPoints.TRPbyFrameBP.Z);
                    bpFP.TCPbyFrameBP = new XYZ(bpFP.TCPbyFrameBP.X, bpFP.TCPbyFrameBP.Y, co.CornerPoints.TCPbyFrameBP.Z);

                    co.CornerPoints = bpFP;

                    // Length is the bottom-left to bottom-right distance and Width is the
                    // bottom-left to top-left distance, both converted to millimetres.
                    co.Length = co.CornerPoints.BLP.DistanceTo(co.CornerPoints.BRP).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true);
                    co.Width = co.CornerPoints.BLP.DistanceTo(co.CornerPoints.TLP).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, true);


                    List<Curve> curves = new List<Curve>();
                    faces.ForEach(fi => curves.AddRange(fi.EdgesAllAsCurves.ToList()));
                    // The profile is built from every edge of the selected faces, in the layer
                    // plane, using the frame vector that GetPV returns for that plane's normal.
                    var pByV = ProfileByVectorsAnalyzer.GetProfileByVectors(curves, planeForProfile, frameVectors.GetPV(planeForProfile.Normal), true);
                    if (pByV != null)
                    {
                        pByV.MakeCurvesContiguous();
                        // Precedence groups the two alignment tests together: operations are
                        // emitted when the right face is aligned with neither frame axis, or when
                        // the contour is not rectangular. An axis-aligned rectangle adds nothing.
                        if (!parsedBeamWC.ParsedBeam.BP.Right.Normal.AreEqualInAnyDirection(frameVectors.LeftToRight) &&
                            !parsedBeamWC.ParsedBeam.BP.Right.Normal.AreEqualInAnyDirection(frameVectors.BottomToTop)
                            || !pByV.ContourLoopStartingFromLeftSide.IsRectangular())
                        {
                            // Thickness comes from the first layer's compound layer width; a
                            // missing value gives 0, which makes both offsets 0.
                            var elemetnThickness = layer?.Layers[0]?.CompoundLayerStructureInfo?.Layer?.Width ?? 0;

                            var diameter = 30;

                            // Sign table: not flipped and exterior → direction -1, distance -1;
                            // not flipped and interior → -1, 1; flipped and interior → 1, -1;
                            // flipped and exterior → -1, 1. Each sign multiplies the thickness.
                            var direction = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped && !co.IsExteriorFromCore ? 1 : -1;
                            var distance = co.IsExteriorFromCore ? -1 : 1;
                            if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
                            {
                                distance = distance * -1;
                            }

                            // Closure is checked before the loop, because the final point
                            // operation below depends on it.
                            var isClosed = pByV.ContourLoopStartingFromLeftSide.CheckIfLoopIsClosed();

                            List<XYZ> insertedPoints = new List<XYZ>();
                            // π converted from internal radians to decimal degrees, that is 180,
                            // passed to every point and arc operation.
                            Double arcValue = Math.PI.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, true, true);

                            if (co.Operations == null)
                            {
                                co.Operations = new List<ComponentOperation>();
                            }
                            foreach (var curve in pByV.ContourLoopStartingFromLeftSide)
                            {
                                // A curve's start point is emitted only if it matches none of the
                                // points already inserted, so vertices shared by neighbouring
                                // curves appear once.
                                if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(CurveUtils.GetEndPoint(curve, 0))))
                                {
                                    co.Operations.Add(ComponentOperation.CalculatePPOperationForPoint(
                                        doc, bp, CurveUtils.GetEndPoint(curve, 0), planeForProfile, (direction * elemetnThickness), (distance * elemetnThickness), diameter, arcValue));

                                    insertedPoints.Add(CurveUtils.GetEndPoint(curve, 0));
                                }

                                if (curve is Arc)
                                {
                                    // For an arc, the first curve point that differs from the last
                                    // inserted point becomes the arc's point. The arc's end point
                                    // is then left to the next curve's start.
                                    XYZ arcMp = curve.GetCurvePoints(false).Find(x => !x.IsTwoPointsEqualByDoubleComparison(insertedPoints.Last()));

                                    co.Operations.Add(ComponentOperation.CreateArcOperation(
                                                    doc, bp, curve, arcMp, planeForProfile, (direction * elemetnThickness), (distance * elemetnThickness), diameter, arcValue, WUPArcType.Invalid));

                                    insertedPoints.Add(arcMp);
                                }
                                else
                                {
                                    // A line's end point is emitted under the same duplicate check
                                    // as its start point.
                                    if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(CurveUtils.GetEndPoint(curve, 1))))
                                    {
                                        co.Operations.Add(ComponentOperation.CalculatePPOperationForPoint(
                                            doc, bp, CurveUtils.GetEndPoint(curve, 1), planeForProfile, (direction * elemetnThickness), (distance * elemetnThickness), diameter, arcValue));

                                        insertedPoints.Add(CurveUtils.GetEndPoint(curve, 1));
                                    }
                                }
                            }

                            // A closed loop gets one more point operation at the first inserted
                            // point, which returns the path to its start.
                            if (isClosed)
                            {
                                co.Operations.Add(ComponentOperation.CalculatePPOperationForPoint(
                                        doc, bp, insertedPoints[0], planeForProfile, (direction * elemetnThickness), (distance * elemetnThickness), diameter, arcValue));
                            }

                        }
                    }
                }
            }
            catch { }
        }
        #endregion
    }
}
