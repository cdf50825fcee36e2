/*
 * Wraps one parsed layer of a framed host for CNC export and turns its parsed beams or sheets into
 * MemberM objects. AnalyzeMembers must run first: it fills Members, ordered by each member's
 * bottom-left corner in frame coordinates. The later steps all read Members. They compute
 * sheathing nail curves, siding nail points over the nearest nailer layer, plate position
 * markings, and opening subframes. ParsedHostLayer and ParentHost must be set before most members
 * run. CalculateNailsForSidings also reads Members of sibling layers through ParentHost.Layers, so
 * those layers need analyzing too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CncUtils = ZenveFen.CncUtils;
using RED = ZenveFen.ElementUtils;
using ACG = ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Config = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.CncWood.Utils;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.Enums;
using System.Windows.Interop;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.InsertExtensions.Insertion;
using ZenveFen.Revit.InsertExtensions.Intersections;
using ZenveFen.Revit.InsertExtensions.Model;
using ZenveFen.Utilities;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ACE = ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Holds per-layer results in Members, SidingNails, SubFrames and NailCurves. Most geometry is
    /// read from the first sublayer, ParsedHostLayer.Layers[0], so that list must not be empty.
    /// </summary>
    public class LayerM
    {
        /// <summary>
        /// Document holder. It is passed to every MemberM this layer creates and used for element,
        /// material and layout lookups in the document.
        /// </summary>
        public ACE.DocumentContainer DocH { get; set; }
        /// <summary>
        /// A missing parsed layer counts as virtual (true). An exception while reading the flags
        /// gives false.
        /// </summary>
        public bool IsVirtualLayer
        {
            get
            {
                try
                {
                    if (ParsedHostLayer != null)
                        return ParsedHostLayer.IsVirtualByCompoundLayerStructureInfo ||
                               ParsedHostLayer.IsVirtual;
                    else
                        return true;
                }
                catch { }
                return false;
            }
        }
        /// <summary>
        /// Source of all geometry and classification. Almost every member dereferences it without a
        /// null check.
        /// </summary>
        public IParsedLayer ParsedHostLayer { get; set; }
        /// <summary>
        /// True when any sublayer is flagged main and actually holds elements. A main sublayer with
        /// an empty element list does not count. Throws if ParsedHostLayer is null.
        /// </summary>
        public bool IsMain
        {
            get
            {
                return ParsedHostLayer.Layers.Any(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerElements));
            }
        }
        /// <summary>
        /// Interior (PI) and exterior (PE) face planes, both taken from the first sublayer only.
        /// </summary>
        public Plane PI { get { return ParsedHostLayer.Layers[0].PI; } }
        public Plane PE { get { return ParsedHostLayer.Layers[0].PE; } }

        /// <summary>
        /// Compound structure info of the first sublayer. Its Layer supplies the material function,
        /// thickness and material id used below.
        /// </summary>
        public CompoundStructureExtensions.Classes.CompoundStructureLayerInfo CompoundLayerInfo { get { return ParsedHostLayer.Layers[0].CompoundLayerStructureInfo; } }
        /// <summary>
        /// Stays -1 until assigned. It feeds the "Layer {n}" fallback name and the index-distance
        /// search for the nearest nailer layer.
        /// </summary>
        public int LayerIndex = -1;
        /// <summary>
        /// The next three are set together by CalculateNailCurves, and only when it produces at
        /// least one nail curve.
        /// </summary>
        public CurrentCncNailingConfiguration CurrentLayerConfig { get; set; }
        public SheatingNailingConfig CurrentSheatingNailingConfigLayerConfig { get; set; }
        public List<Curve> NailCurves { get; set; }
        /// <summary>
        /// Owning host. It supplies the frame vectors, the host element, the export configuration,
        /// the bounding planes and the sibling layers.
        /// </summary>
        public LayeredHostM ParentHost { get; set; }

        /// <summary>
        /// Bounding planes of the parent's framed host, or null without a parent.
        /// ExtractOpeningsFrames uses its Left, Bottom and Back planes to convert corners to frame
        /// coordinates.
        /// </summary>
        internal BoundingPlanes ParentBP
        {
            get
            {
                if (ParentHost != null)
                {
                    return ParentHost.FramedHost.BP;
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Null until AnalyzeFraming or AnalyzeSheathing finds at least one member.
        /// ExtractOpeningsFrames moves opening beams out of this list.
        /// </summary>
        public List<MemberM> Members { get; set; }
        /// <summary>
        /// Each entry holds a nail point on the siding face plane, the same point projected onto
        /// the facing plane of the nailer, and the siding member it belongs to.
        /// </summary>
        public List<Tuple<XYZ, XYZ, MemberM>> SidingNails = new List<Tuple<XYZ, XYZ, MemberM>>();

        /// <summary>
        /// Opening frames split off from Members by ExtractOpeningsFrames, later sorted by distance
        /// from the parent's Left plane.
        /// </summary>
        public List<SubFrameM> SubFrames = new List<SubFrameM>();

        public LayerM()
        {

        }

        /// <summary>
        /// Delegates to the parsed layer and throws if ParsedHostLayer is null.
        /// </summary>
        public override string ToString()
        {
            return ParsedHostLayer.ToString();
        }

        /// <summary>
        /// Builds a readable name through a chain of fallbacks, each tried only while the name is
        /// still blank. The order is: explicit layer designation, frames configuration type, layer
        /// type from configuration, compound layer function name, then "Layer {LayerIndex}". Any
        /// exception gives an empty string.
        /// </summary>
        public string GetLayerComment()
        {
            try
            {
                var pl = "";

                // First choice is the explicit designation of the first sublayer. Sheathing and
                // Panel share the label "Sheathing".
                switch (this.ParsedHostLayer.Layers[0].LayerDesignation)
                {
                    case LayerDesignationType.MainFrame:
                        pl = "Main Frame";
                        break;
                    case LayerDesignationType.SecondaryFrame:
                        pl = "Secondary Frame";
                        break;
                    case LayerDesignationType.NailersMarking:
                        pl = "Marking of Nailers";
                        break;
                    case LayerDesignationType.HorizontalNailer:
                        pl = "Horizontal Nailers";
                        break;
                    case LayerDesignationType.VerticalNailer:
                        pl = "Vertical Nailers";
                        break;
                    case LayerDesignationType.HorizontalSiding:
                        pl = "Horizontal Sidings";
                        break;
                    case LayerDesignationType.VerticalSiding:
                        pl = "Vertical Sidings";
                        break;
                    case LayerDesignationType.Membrane:
                        pl = "Membrane";
                        break;
                    case LayerDesignationType.Insulation:
                        pl = "Insulation";
                        break;
                    case LayerDesignationType.Sheathing:
                    case LayerDesignationType.Panel:
                        pl = "Sheathing";
                        break;
                }

                // Example: a designation outside the cases above leaves pl blank. A
                // FramesConfigType of Wood then yields "Main Frame".
                if (string.IsNullOrWhiteSpace(pl))
                {
                    switch (this.ParsedHostLayer.Layers[0].FramesConfigType)
                    {
                        case Config.ConfigurationType.SecondaryFrame:
                            pl = "Secondary Frame";
                            break;
                        case Config.ConfigurationType.Wood:
                            pl = "Main Frame";
                            break;
                        case Config.ConfigurationType.HorizontalNailer:
                            pl = "Horizontal Nailers";
                            break;
                        case Config.ConfigurationType.WoodNailer:
                            pl = "Vertical Nailers";
                            break;
                        case Config.ConfigurationType.Siding:
                            pl = "Horizontal Sidings";
                            break;
                        case Config.ConfigurationType.VerticalSiding:
                            pl = "Vertical Sidings";
                            break;

                    }
                }
                // Third fallback uses the configured frame layer type. Both the Sheating and
                // Sheathing spellings map to "Sheathing".
                if (string.IsNullOrWhiteSpace(pl))
                {
                    switch (this.ParsedHostLayer.Layers[0].LayerTypeFromConfig)
                    {
                        case FrameLayerType.Sheating:
                        case FrameLayerType.Sheathing:
                            pl = "Sheathing";
                            break;
                        case FrameLayerType.Paneling:
                            pl = "Paneling";
                            break;
                        case FrameLayerType.SecondaryFrame:
                            pl = "Secondary Frame";
                            break;
                        case FrameLayerType.Frame:
                            pl = "Main Frame";
                            break;
                        case FrameLayerType.HorizontalNailer:
                            pl = "Horizontal Nailers";
                            break;
                        case FrameLayerType.Nailer:
                            pl = "Vertical Nailers";
                            break;
                        case FrameLayerType.Siding:
                            pl = "Horizontal Sidings";
                            break;
                        case FrameLayerType.VerticalSiding:
                            pl = "Vertical Sidings";
                            break;
                    }
                }
                // Fourth fallback is the Revit material function enum name of the compound layer,
                // such as "Structure" or "Finish1".
                if (string.IsNullOrWhiteSpace(pl))
                {
                    if (CompoundLayerInfo != null && CompoundLayerInfo.Layer != null)
                    {
                        pl = CompoundLayerInfo.Layer.Function.ToString();
                    }
                }


                // Last resort: with LayerIndex still -1 this produces "Layer -1".
                if (string.IsNullOrWhiteSpace(pl))
                {
                    pl = string.Format("Layer {0}", LayerIndex);
                }
                return pl;
            }
            catch { }
            return "";
        }
        /// <summary>
        /// Derives the designation rather than reading it, so the order differs from
        /// GetLayerComment. A Membrane or Insulation compound layer function wins over every
        /// configuration value. Next comes FramesConfigType, which is skipped when onlyByConfig is
        /// true. Then LayerTypeFromConfig is checked, and Invalid is returned when nothing matches.
        /// Only the function check is guarded; the switches throw if ParsedHostLayer is null.
        /// </summary>
        public LayerDesignationType DefineLayerType(bool onlyByConfig = false)
        {
            try
            {
                if (CompoundLayerInfo != null && CompoundLayerInfo.Layer != null)
                {
                    if (CompoundLayerInfo.Layer.Function == MaterialFunctionAssignment.Membrane)
                    {
                        return LayerDesignationType.Membrane;
                    }
                    if (CompoundLayerInfo.Layer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        return LayerDesignationType.Insulation;
                    }
                }
            }
            catch { }

            // Example: FramesConfigType Siding returns HorizontalSiding here. With onlyByConfig
            // set, the same layer is classified by LayerTypeFromConfig alone.
            if (!onlyByConfig)
            {
                switch (this.ParsedHostLayer.Layers[0].FramesConfigType)
                {
                    case Config.ConfigurationType.SecondaryFrame:
                        return LayerDesignationType.SecondaryFrame;
                    case Config.ConfigurationType.Wood:
                        return LayerDesignationType.MainFrame;
                    case Config.ConfigurationType.HorizontalNailer:
                        return LayerDesignationType.HorizontalNailer;
                    case Config.ConfigurationType.WoodNailer:
                        return LayerDesignationType.VerticalNailer;
                    case Config.ConfigurationType.Siding:
                        return LayerDesignationType.HorizontalSiding;
                    case Config.ConfigurationType.VerticalSiding:
                        return LayerDesignationType.VerticalSiding;
                }
            }

            switch (this.ParsedHostLayer.Layers[0].LayerTypeFromConfig)
            {
                case FrameLayerType.Sheating:
                case FrameLayerType.Sheathing:
                    return LayerDesignationType.Sheathing;
                case FrameLayerType.Paneling:
                    return LayerDesignationType.Panel;
                case FrameLayerType.SecondaryFrame:
                    return LayerDesignationType.SecondaryFrame;
                case FrameLayerType.Frame:
                    return LayerDesignationType.MainFrame;
                case FrameLayerType.HorizontalNailer:
                    return LayerDesignationType.HorizontalNailer;
                case FrameLayerType.Nailer:
                    return LayerDesignationType.VerticalNailer;
                case FrameLayerType.Siding:
                    return LayerDesignationType.HorizontalSiding;
                case FrameLayerType.VerticalSiding:
                    return LayerDesignationType.VerticalSiding;
            }

            return LayerDesignationType.Invalid;
        }

        /// <summary>
        /// Builds a plane whose normal is the frame normal, passing through the midpoint of the
        /// compound layer's interior or exterior boundary curve. Any other LayerType, a missing
        /// curve or an exception gives null.
        /// </summary>
        private Plane CalculatePlane(LayerType layerPosition)
        {
            try
            {
                Curve c = null;
                switch (layerPosition)
                {
                    case LayerType.Interior:
                        c = CompoundLayerInfo.GetInteriorCurve(this.ParentHost.FramedHost.Frame.FrameVectors.Normal);
                        break;
                    case LayerType.Exterior:
                        c = CompoundLayerInfo.GetExteriorCurve(this.ParentHost.FramedHost.Frame.FrameVectors.Normal);
                        break;
                }
                if (c != null)
                {
                    return PlaneUtils.NewPlane(this.ParentHost.FramedHost.Frame.FrameVectors.Normal, CurveUtils.GetMiddlePointOfCurve(c));
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Dispatches on the parsed layer's runtime type. A parsed layer that is neither frame nor
        /// paneling leaves Members untouched.
        /// </summary>
        internal void AnalyzeMembers()
        {
            if (this.ParsedHostLayer is ParsedLayerFrame)
            {
                AnalyzeFraming();
            }
            else if (this.ParsedHostLayer is ParsedLayerPaneling)
            {
                AnalyzeSheathing();
            }
        }
        /// <summary>
        /// Creates a MemberM for every parsed beam that has cuts. It then normalises bottom and top
        /// plates, sorts by frame-relative X then Y, and on main layers moves the plates to the
        /// front. An empty result leaves Members as it was.
        /// </summary>
        private void AnalyzeFraming()
        {
            List<MemberM> Lst = new List<MemberM>();
            var parserLayer = this.ParsedHostLayer as ParsedLayerFrame;
            for (int pp = 0; pp < parserLayer.ParsedBeams.Count; pp++)
            {
                var pb = parserLayer.ParsedBeams[pp];

                // Beams without cut data are not exported as members.
                if (!CollectionUtils.IsNullOrEmptyIList(pb.Cuts))
                {
                    // The component type is classified from the beam, the host element, all total
                    // frames of every sublayer, the frame vectors and the host's rotation flag.
                    // Length, width and height come from the parsed beam.
                    var mm = new MemberM()
                    {
                        DocHolder = DocH,
                        MemberGeometryParser = pb,
                        ParentLayer = this,
                        MemberType = HelperUtils.DefineComponentType(pb.ParsedBeam,
                                                                        ParentHost.FramedHost.Frame.HostElement,
                                                                        parserLayer.Layers.SelectMany(x => x.LayerTotalFrames).ToList(),
                                                                        ParentHost.FramedHost.Frame.FrameVectors,
                                                                        ParentHost.Rotated90Clockwise),
                        Length = pb.ParsedBeam.L_by_Solids,
                        Width = pb.ParsedBeam.b(),
                        Height = pb.ParsedBeam.h(),
                        CornerPoints = pb.ParsedBeam.CornerPoints
                    };



                    Lst.Add(mm);
                }
            }

            if (!CollectionUtils.IsNullOrEmptyIList(Lst))
            {
                // Bottom plates are normalised before top plates. Surplus plates become
                // HorizontalStud, so they take part in the general ordering below.
                Lst = LeaveOnlyOneMemberAsBottomOrTopStud(Lst, ComponentType.BottomStud, ParentHost.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportOnlyOneBottomPlate);
                Lst = LeaveOnlyOneMemberAsBottomOrTopStud(Lst, ComponentType.TopStud, ParentHost.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportOnlyOneTopPlate);


                // Orders left to right by the bottom-left corner in frame coordinates, with ties
                // broken bottom to top.
                Lst = Lst.OrderBy(x => x.CornerPoints.BLPbyFrameBP.X)
                    .ThenBy(x => x.CornerPoints.BLPbyFrameBP.Y)
                    .ToList(); ;

                // On a main layer, the final order is bottom plates, then top plates, then all
                // remaining members. Each group keeps its X-then-Y order.
                if (this.IsMain)
                {
                    var bottomStuds = Lst.FindAll(x => x.MemberType == ComponentType.BottomStud);
                    var topStuds = Lst.FindAll(x => x.MemberType == ComponentType.TopStud);

                    Lst.RemoveAll(x => x.MemberType == ComponentType.BottomStud || x.MemberType == ComponentType.TopStud);

                    if (!CollectionUtils.IsNullOrEmptyIList(bottomStuds))
                    {
                        bottomStuds = bottomStuds.OrderBy(x => x.CornerPoints.BLPbyFrameBP.X)
                        .ThenBy(x => x.CornerPoints.BLPbyFrameBP.Y)
                        .ToList(); ;
                        Lst.InsertRange(0, bottomStuds);

                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(topStuds))
                    {
                        topStuds = topStuds.OrderBy(x => x.CornerPoints.BLPbyFrameBP.X)
                        .ThenBy(x => x.CornerPoints.BLPbyFrameBP.Y)
                        .ToList(); ;

                        // Top plates go right after the bottom plates. Example: with 2 bottom
                        // plates, 1 top plate and 5 others, the indices are bottom 0–1, top 2,
                        // others 3–7.
                        Lst.InsertRange(!CollectionUtils.IsNullOrEmptyIList(bottomStuds) ? bottomStuds.Count : 0, topStuds);

                    }
                }

                this.Members = Lst;
            }
        }
        /// <summary>
        /// On a non-main layer, every member of studType becomes HorizontalStud. On a main layer,
        /// the plates are pulled out, sorted and appended to the end of the list. The first one
        /// keeps its type. Each later plate keeps its type only when leaveOnlyOne is false and its
        /// Y equals the first plate's Y; otherwise it becomes HorizontalStud. The same list
        /// instance is returned.
        /// </summary>
        List<MemberM> LeaveOnlyOneMemberAsBottomOrTopStud(List<MemberM> layerMembers, ComponentType studType, bool leaveOnlyOne)
        {
            try
            {
                if (layerMembers.Any(x => x.MemberType == studType))
                {
                    if (!this.IsMain)
                        foreach (var x in layerMembers)
                        {
                            if (x.MemberType == studType)
                            {
                                x.MemberType = ComponentType.HorizontalStud;
                            }
                        }
                    else
                    {
                        var studs = layerMembers.FindAll(x => x.MemberType == studType);
                        layerMembers.RemoveAll(x => x.MemberType == studType);


                        // Plates are sorted by X. Among plates at equal X, top plates run highest
                        // Y first and bottom plates lowest Y first, so studs[0] is the leftmost
                        // plate nearest the frame edge.
                        if (studType == ComponentType.TopStud)
                            studs = studs.OrderBy(x => x.CornerPoints.BLPbyFrameBP.X)
                                .ThenByDescending(x => x.CornerPoints.BLPbyFrameBP.Y).ToList();
                        else
                            studs = studs.OrderBy(x => x.CornerPoints.BLPbyFrameBP.X)
                                .ThenBy(x => x.CornerPoints.BLPbyFrameBP.Y).ToList();


                        // studs cannot be empty here, because the Any check above found at least
                        // one. Every later plate is compared with this first Y value.
                        double yPlPrev = studs[0].CornerPoints.BLPbyFrameBP.Y;
                        layerMembers.Add(studs[0]);
                        for (int i = 1; i < studs.Count; i++)
                        {
                            // Example with leaveOnlyOne false: bottom plates at Y 0, 0 and 0.5
                            // keep types Bottom, Bottom and HorizontalStud. With leaveOnlyOne
                            // true, only the first keeps BottomStud.
                            if (leaveOnlyOne || !yPlPrev.IsDoublesEqual(studs[i].CornerPoints.BLPbyFrameBP.Y))
                            {
                                studs[i].MemberType = ComponentType.HorizontalStud;
                            }

                            layerMembers.Add(studs[i]);
                        }
                    }
                }

            }
            catch (Exception)
            {

            }
            return layerMembers;
        }
        /// <summary>
        /// Creates one MemberM per sheet of a paneling layer and sorts them like framing members.
        /// An exception anywhere, including a sheet that is not a ParsedSheat, aborts the whole
        /// pass and leaves Members unchanged.
        /// </summary>
        private void AnalyzeSheathing()
        {
            try
            {
                var parserLayer = this.ParsedHostLayer as ParsedLayerPaneling;
                if (!CollectionUtils.IsNullOrEmptyIList(parserLayer.Sheets))
                {
                    List<MemberM> Lst = new List<MemberM>();
                    // partsList is built from every sublayer's parts.
                    var partsList = parserLayer.Layers.SelectMany(x => x.LayerParts).ToList();
                    foreach (var p in parserLayer.Sheets)
                    {
                        var x = p as ParsedSheat;

                        MemberM mm = new MemberM()
                        {
                            DocHolder = DocH,
                            PartE = x.E,
                            ParentLayer = this,
                            MemberType = HelperUtils.DefineComponentType(parserLayer.Layers[0].LayerDesignation),
                            ParserLayer = parserLayer,
                            ParsedSheat = p,
                            CornerPoints = x.CornerPoints,

                        };

                        // Length runs along the bottom edge (BLP to BRP) and width along the left
                        // edge (BLP to TLP). Height is the compound layer thickness, not a sheet
                        // measurement.
                        mm.Length = x.CornerPoints.BLP.DistanceTo(x.CornerPoints.BRP);
                        mm.Width = x.CornerPoints.BLP.DistanceTo(x.CornerPoints.TLP);
                        mm.Height = CompoundLayerInfo.Layer.Width;

                        // Reads the integer "Material Index" parameter from the compound layer's
                        // material. When the parameter is missing, MaterialIndex keeps its
                        // default.
                        var pr = ParameterUtils.GetParameter(CollectorUtils.GetElement(DocH.Doc, CompoundLayerInfo.Layer.MaterialId) as Material, "Material Index");
                        if (pr != null)
                            mm.MaterialIndex = pr.AsInteger();

                        Lst.Add(mm);
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(Lst))
                    {
                        Lst = Lst.OrderBy(x => x.CornerPoints.BLPbyFrameBP.X)
                        .ThenBy(x => x.CornerPoints.BLPbyFrameBP.Y)
                        .ToList(); ;



                        this.Members = Lst;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves the current CNC nailing configuration for this layer's compound structure
        /// within the host element. It then asks the nailer provider for a lines provider and lets
        /// that produce nail lines for this paneling layer. The three nailing properties are set
        /// only when at least one nail curve comes back; otherwise they keep earlier values.
        /// Exceptions are swallowed.
        /// </summary>
        internal void CalculateNailCurves(SheatingNailingConfig cncNailingConfig, ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines.INailerProvider nailerProvider)
        {
            try
            {


                var cncConfigLayer = new ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines.CurrentCncNailingConfigurationProvider(new ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost(ParentHost.FramedHost.Frame.HostElement))
                    .GetCurrentCncNailingConfiguration(ParsedHostLayer.Layers[0].CompoundLayerStructureInfo, cncNailingConfig.GetAsCncNailingConfig());
                if (cncConfigLayer != null)
                {
                    // The null-conditional chain gives null when nailerProvider is null or returns
                    // no lines provider, and nothing is stored in that case. The sheathing layer
                    // number selects the provider, and the resolved layer configuration goes in
                    // through the args.
                    var calculatedNails = nailerProvider?.Provide(new NailerProviderArgs(cncConfigLayer.SheathingLayerNumber, cncNailingConfig))?.Provide(new NailingLinesProviderArgs(this.ParentHost.FramedHost, ParsedHostLayer as ParsedLayerPaneling, cncNailingConfig, cncNailingConfig.NailingElementsFiltering)
                    {
                        CurrentLayerConfig = cncConfigLayer
                    });
                    if (calculatedNails != null && !CollectionUtils.IsNullOrEmptyIList(calculatedNails.NailCurves))
                    {
                        this.CurrentSheatingNailingConfigLayerConfig = cncNailingConfig;
                        this.CurrentLayerConfig = calculatedNails.AppliedConfig;
                        // Only the curve of each nailing line is kept. The applied configuration
                        // is stored separately in CurrentLayerConfig.
                        this.NailCurves = calculatedNails.NailCurves.Select(x => x.C).ToList();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Places siding nails where each siding board crosses a beam of the nearest nailer layer
        /// running the other way. Points come from the detail layout rule along that crossing and
        /// are shifted by side or end offsets. Points inside nailing-free zones, or whose shifted
        /// position leaves the nailer or the board, are dropped. Results are appended to
        /// SidingNails, which is not cleared first.
        /// </summary>
        internal void CalculateNailsForSidings(IFilter<Element> nailingElementsFiltering, XAxisSettings layoutSettings, List<BoundingPlanes> nailingFreeZoneBP)
        {

            // pp is the siding face plane used for all projections. It is the exterior face when
            // the layer lies outside the core and the interior face otherwise.
            var pp = this.CompoundLayerInfo.IsExteriorFromCore ? this.PE : this.PI;
            // Vertical sidings are nailed onto horizontal nailers. Every other designation
            // searches for vertical nailers.
            LayerDesignationType searchType = this.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.VerticalSiding ?
                LayerDesignationType.HorizontalNailer : LayerDesignationType.VerticalNailer;

            if (!CollectionUtils.IsNullOrEmptyIList(this.Members))
            {
                // Work starts only if at least one siding member has beam geometry, so sheet-based
                // layers are skipped.
                if (this.Members.Any(x => x.MemberGeometryParser != null &&
                                          x.MemberGeometryParser.ParsedBeam != null &&
                                          x.MemberGeometryParser.ParsedBeam != null))
                {
                    // Picks the sibling layer of the wanted designation closest by LayerIndex.
                    // Example: this layer is 5 and nailer layers are 2 and 4, so layer 4 is
                    // chosen. Ties keep ParentHost.Layers order.
                    var nailerLayer = this.ParentHost.Layers.FindAll(x =>
                    {
                        var px = x.ParsedHostLayer;
                        if (px == null)
                            return false;
                        return (px.Layers[0].LayerDesignation == searchType);
                    }).OrderBy(x => Math.Abs(this.LayerIndex - x.LayerIndex)).FirstOrDefault();

                    if (nailerLayer != null)
                    {
                        // ppNailer is the nailer face toward the siding, on the side opposite pp.
                        // An exterior siding uses the nailer's interior plane, so stored nail tips
                        // land on the nailer's touching face.
                        var ppNailer = this.CompoundLayerInfo.IsExteriorFromCore ? nailerLayer.PI : nailerLayer.PE;



                        if (nailerLayer != null && nailerLayer.Members != null)
                        {
                            List<Tuple<Line, IParsedBeam>> projectedNailerLines = null;
                            if (nailerLayer.Members.Any(x => x.MemberGeometryParser != null &&
                                         x.MemberGeometryParser.ParsedBeam != null &&
                                         x.MemberGeometryParser.ParsedBeam != null))
                            {
                                projectedNailerLines = new List<Tuple<Line, IParsedBeam>>();


                                // A null filter accepts every nailer beam. Nailers without an
                                // element are left out.
                                var members = nailerLayer.Members.FindAll(c => c.MemberGeometryParser != null &&
                                                                               c.MemberGeometryParser.ParsedBeam != null &&
                                                                               c.MemberGeometryParser.ParsedBeam.E != null &&
                                                                               c.MemberGeometryParser.ParsedBeam != null &&
                                                                               (nailingElementsFiltering?.Belongs(c.MemberGeometryParser.ParsedBeam.E) ?? true));
                                if (!CollectionUtils.IsNullOrEmptyIList(members))
                                {
                                    members.ForEach(x =>

                                    {
                                        // Each nailer centre line is projected onto the siding
                                        // plane, so crossings with siding lines are computed in
                                        // one plane.
                                        projectedNailerLines.Add(Tuple.Create(
                                            ProjectionUtils.LineProjectationOnPlane(pp, x.MemberGeometryParser.ParsedBeam.LC_by_Solids as Line),
                                            x.MemberGeometryParser.ParsedBeam
                                            ));
                                    });
                                    // The default offset direction runs along the siding axis
                                    // across the nailers. It is replaced by a beam end normal
                                    // only for nails that fall at a beam end.
                                    var basePoint = this.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.VerticalSiding ?
                                        this.ParentHost.FramedHost.Frame.FrameVectors.BottomToTop : this.ParentHost.FramedHost.Frame.FrameVectors.LeftToRight;


                                    if (!CollectionUtils.IsNullOrEmptyIList(projectedNailerLines))
                                    {
                                        projectedNailerLines.RemoveAll(x => x == null);
                                        if (!CollectionUtils.IsNullOrEmptyIList(projectedNailerLines))
                                        {
                                            // The three offsets are read before SideOffset is
                                            // zeroed, because the layouter would otherwise apply
                                            // it. This method adds the side offset itself further
                                            // down. The caller's layoutSettings object keeps
                                            // SideOffset at 0 after the call.
                                            var sideOffset = layoutSettings.SideOffset;
                                            var freeEndOffset = layoutSettings.FreeEndOffset;
                                            var splitEndOffset = layoutSettings.SplitEndOffset;

                                            layoutSettings.SideOffset = 0;

                                            SDRule rule = new SDRule()
                                            {
                                                XAxis = layoutSettings
                                            };

                                            var connector = new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(true);


                                            // All siding beams in this layer. It is used to find
                                            // boards lying on the same line as the board being
                                            // processed.
                                            var bpl = this.Members.Where(x => x.MemberGeometryParser?.ParsedBeam != null)
                                                                  .Select(x => x.MemberGeometryParser.ParsedBeam);
                                            List<IParsedBeam> allBeams = null;
                                            if (bpl != null)
                                                allBeams = bpl.ToList();

                                            // Each siding member is handled in its own try block,
                                            // so a failure on one board does not stop the rest.
                                            foreach (var c in this.Members)
                                            {
                                                try
                                                {
                                                    // Boards whose build-in-place parameter is true get
                                                    // no nails.
                                                    if (c.MemberGeometryParser != null &&
                                                        c.MemberGeometryParser.ParsedBeam != null &&
                                                        c.MemberGeometryParser.ParsedBeam.E != null &&
                                                        c.MemberGeometryParser.ParsedBeam != null &&
                                                       !ParameterUtils.GetParameterValueAsBooleanNotNullable(c.MemberGeometryParser.ParsedBeam.E, CncUtils.CNC_Constanst.Parameter_Build_in_Place))
                                                    {
                                                        var lx = ProjectionUtils.LineProjectationOnPlane(pp, c.MemberGeometryParser.ParsedBeam.LC_by_Solids as Line);



                                                        // Both ends start as free. An end becomes Split when
                                                        // another siding board lies on this board's extended
                                                        // axis and the connector reports a connection at
                                                        // that end. Split ends later use SplitEndOffset
                                                        // instead of FreeEndOffset.
                                                        var edgeType = BeamEndType.Free;
                                                        var edgeType2 = BeamEndType.Free;
                                                        // An unbound copy of the projected axis lets boards
                                                        // lying beyond this board's ends, on the same line,
                                                        // count as collinear within a 0.001 tolerance.
                                                        var cOnPlaneUnbound = (lx as Curve).Clone();
                                                        cOnPlaneUnbound.MakeUnbound();
                                                        var collidedBeams = allBeams.FindAll(x => x.E.UniqueId != c.MemberGeometryParser.ParsedBeam.E.UniqueId &&
                                                            PlaneExtensions.Project(pp, x.LC_by_Solids)
                                                            .IsOnCurve(cOnPlaneUnbound, 0.001));
                                                        if (collidedBeams != null && collidedBeams.Count > 0)
                                                        {
                                                            var connectedBeamInfoLst = connector.CollectConnectedBeams(c.MemberGeometryParser.ParsedBeam, collidedBeams);
                                                            if (connectedBeamInfoLst?.Any(x => x.Position == GeometryAnalyzer.Enums.CutPosition.Start) == true)
                                                            {
                                                                edgeType = BeamEndType.Split;
                                                            }
                                                            if (connectedBeamInfoLst?.Any(x => x.Position == GeometryAnalyzer.Enums.CutPosition.End) == true)
                                                            {
                                                                edgeType2 = BeamEndType.Split;
                                                            }
                                                        }

                                                        // Each filtered nailer is tested against the current
                                                        // board independently. A board can receive nails
                                                        // from several nailers.
                                                        foreach (var pl in projectedNailerLines)
                                                        {
                                                            bool byConflicPoint = false;
                                                            Plane leftPlaneOfVerticalNailer = null,
                                                                rightPlaneOfVerticalNailer = null;

                                                            // Side planes of the nailer, seen from the siding
                                                            // plane. They bound the strip of the board that lies
                                                            // over the nailer's width.
                                                            pl.Item2.BP.FindLeftRightSidePlanesForCutPossition(pp, out leftPlaneOfVerticalNailer, out rightPlaneOfVerticalNailer);
                                                            var xp = IntersectionUtils.FindLineIntersectionsReal(lx, new List<Line>() { pl.Item1 }, null);
                                                            // No real crossing with the nailer centre line can
                                                            // still mean an overlap, for example a board end
                                                            // stopping within the nailer's width. The nailer's
                                                            // side planes are then tried, and byConflicPoint
                                                            // marks that the hit came from a side plane.
                                                            if (CollectionUtils.IsNullOrEmptyIList(xp))
                                                            {
                                                                var xp2 = PlaneExtensions.Intersect(leftPlaneOfVerticalNailer, lx, false);
                                                                if (xp2 != null)
                                                                {
                                                                    byConflicPoint = true;
                                                                    xp = new List<XYZ>() { xp2 };
                                                                }

                                                                if (xp2 == null)
                                                                {
                                                                    var xp3 = PlaneExtensions.Intersect(rightPlaneOfVerticalNailer, lx, false);
                                                                    if (xp3 != null)
                                                                    {
                                                                        byConflicPoint = true;
                                                                        xp = new List<XYZ>() { xp3 };
                                                                    }
                                                                }
                                                            }
                                                            if (!CollectionUtils.IsNullOrEmptyIList(xp))
                                                            {
                                                                Plane leftPlane = null,
                                                                rightPlane = null;
                                                                // The board's own side planes. Both are needed to
                                                                // cut the nailer line across the board's width.
                                                                c.MemberGeometryParser.ParsedBeam.BP.FindLeftRightSidePlanesForCutPossition(pp, out leftPlane, out rightPlane);
                                                                if (leftPlane != null && rightPlane != null)
                                                                {
                                                                    try
                                                                    {
                                                                        // shortLine is the piece of the nailer centre line
                                                                        // between the board's two side planes. This is the
                                                                        // segment the nails are laid out along.
                                                                        var p1 = PlaneExtensions.Intersect(leftPlane, pl.Item1, true);
                                                                        var p2 = PlaneExtensions.Intersect(rightPlane, pl.Item1, true);
                                                                        var shortLine = PointExtensions.NewLine(p1, p2, true) as Line;

                                                                        // hShortLine is the piece of the board axis lying
                                                                        // between the nailer's side planes, which is the
                                                                        // footprint of the nailer on the board.
                                                                        var p3 = PlaneExtensions.Intersect(leftPlaneOfVerticalNailer, lx, true);
                                                                        var p4 = PlaneExtensions.Intersect(rightPlaneOfVerticalNailer, lx, true);

                                                                        var hShortLine = PointExtensions.NewLine(p3, p4, true) as Line;

                                                                        // A hit found only through a nailer side plane is
                                                                        // kept only if one of the board's ends lies over the
                                                                        // nailer. Otherwise the board merely grazes the
                                                                        // nailer and this nailer is skipped.
                                                                        if (byConflicPoint && !hShortLine.IsOnCurve(lx.GetEndPoint(0), 0.001)
                                                                            && !hShortLine.IsOnCurve(lx.GetEndPoint(1), 0.001))
                                                                            continue;
                                                                        else
                                                                        if (hShortLine.IsOnCurve(lx.GetEndPoint(0), 0.001) ||
                                                                            hShortLine.IsOnCurve(lx.GetEndPoint(1), 0.001))
                                                                        {
                                                                            // When a board end lies over the nailer, the layout
                                                                            // line is rebuilt through that end, parallel to the
                                                                            // nailer, so nails follow the board end rather than
                                                                            // the nailer centre. If both ends qualify, the end
                                                                            // at GetEndPoint(1) wins.
                                                                            Curve newAxis = PointExtensions.NewLine(lx.GetEndPoint(0), shortLine.Direction, false);
                                                                            if (hShortLine.IsOnCurve(lx.GetEndPoint(1), 0.001))
                                                                            {
                                                                                newAxis = PointExtensions.NewLine(lx.GetEndPoint(1), shortLine.Direction, false);
                                                                            }


                                                                            p1 = PlaneExtensions.Intersect(leftPlane, newAxis, true);
                                                                            p2 = PlaneExtensions.Intersect(rightPlane, newAxis, true);
                                                                            shortLine = PointExtensions.NewLine(p1, p2, true) as Line;
                                                                        }


                                                                        // Start or End is set when that board end lies on
                                                                        // either short segment. A crossing in the middle of
                                                                        // the board leaves the enum's default value.
                                                                        GeometryAnalyzer.Enums.CutPosition cutType = default(GeometryAnalyzer.Enums.CutPosition);
                                                                        if (shortLine.IsOnCurve(lx.GetEndPoint(0), 0.001) ||
                                                                            hShortLine.IsOnCurve(lx.GetEndPoint(0), 0.001))
                                                                        {
                                                                            cutType = GeometryAnalyzer.Enums.CutPosition.Start;
                                                                        }
                                                                        else
                                                                        if (shortLine.IsOnCurve(lx.GetEndPoint(1), 0.001) ||
                                                                                hShortLine.IsOnCurve(lx.GetEndPoint(1), 0.001))
                                                                        {
                                                                            cutType = GeometryAnalyzer.Enums.CutPosition.End;
                                                                        }

                                                                        // The layouter applies the rule's X-axis settings,
                                                                        // with side offset zeroed, to shortLine to produce
                                                                        // nail positions.
                                                                        var dv = new DetailsLayouter(null, rule, DocH.Doc, null, null);

                                                                        var layouts = dv.GetDetailLayouts(shortLine);
                                                                        foreach (var l in layouts)
                                                                        {
                                                                            foreach (PointDetailInsertion layoutP in l.LayoutPoints())
                                                                            {
                                                                                // Points within 0.017 of any nailing-free zone are
                                                                                // skipped. A null zone list skips nothing.
                                                                                if (nailingFreeZoneBP == null ||
                                                                                    !nailingFreeZoneBP.Any(nfz => nfz.IsPointInside(layoutP.LayoutLocation, true, 0.017)))
                                                                                {
                                                                                    // At a mid-board crossing, the point is shifted by
                                                                                    // SideOffset along the siding axis direction set
                                                                                    // above. At a board end, it is shifted along the
                                                                                    // board's Right plane normal at Start or its Left
                                                                                    // plane normal at End. The distance is
                                                                                    // SplitEndOffset for a split end and FreeEndOffset
                                                                                    // for a free end.
                                                                                    var offst = sideOffset;
                                                                                    var offsetDir = basePoint;

                                                                                    if (cutType == GeometryAnalyzer.Enums.CutPosition.Start || cutType == GeometryAnalyzer.Enums.CutPosition.End)
                                                                                    {
                                                                                        if (cutType == GeometryAnalyzer.Enums.CutPosition.Start)
                                                                                            offsetDir = c.MemberGeometryParser.ParsedBeam.BP.Right.Normal;
                                                                                        else
                                                                                            offsetDir = c.MemberGeometryParser.ParsedBeam.BP.Left.Normal;
                                                                                        if (cutType == GeometryAnalyzer.Enums.CutPosition.Start && edgeType == BeamEndType.Split)
                                                                                        {
                                                                                            offst = splitEndOffset;
                                                                                        }
                                                                                        else if (cutType == GeometryAnalyzer.Enums.CutPosition.End && edgeType2 == BeamEndType.Split)
                                                                                        {
                                                                                            offst = splitEndOffset;
                                                                                        }
                                                                                        else if (cutType == GeometryAnalyzer.Enums.CutPosition.Start || cutType == GeometryAnalyzer.Enums.CutPosition.End)
                                                                                        {
                                                                                            offst = freeEndOffset;
                                                                                        }
                                                                                    }

                                                                                    // Example: a free start end with FreeEndOffset 0.1
                                                                                    // moves the layout point 0.1 along the board's Right
                                                                                    // normal.
                                                                                    var layoutLocation = layoutP.LayoutLocation + offsetDir * offst;
                                                                                    try
                                                                                    {
                                                                                        // The shifted point is dropped unless it still falls
                                                                                        // within the nailer's bounds (0.017 tolerance). It
                                                                                        // is tested by running a line along the siding
                                                                                        // normal to the nailer face parallel to pp.
                                                                                        var pln1 = pl.Item2.BP.FindPlaneByNormal(pp.Normal, false);

                                                                                        if (pln1 != null)
                                                                                        {
                                                                                            var lnx1 = PointExtensions.NewLine(layoutLocation, pp.Normal, false);
                                                                                            var ft1 = PlaneExtensions.Intersect(pln1, lnx1, true);
                                                                                            if (ft1 != null && !pl.Item2.BP.IsPointInside(ft1, true, 0.017))
                                                                                                continue;
                                                                                        }
                                                                                        // The same test against the siding board itself. A
                                                                                        // nail pushed off the board by the offset is
                                                                                        // dropped. An exception in either test is swallowed,
                                                                                        // and the point is still added.
                                                                                        var pln = c.MemberGeometryParser.ParsedBeam.BP.FindPlaneByNormal(pp.Normal, false);

                                                                                        if (pln != null)
                                                                                        {
                                                                                            var lnx = PointExtensions.NewLine(layoutLocation, pp.Normal, false);
                                                                                            var ft = PlaneExtensions.Intersect(pln, lnx, true);
                                                                                            if (ft != null && !c.MemberGeometryParser.ParsedBeam.BP.IsPointInside(ft, true, 0.017))
                                                                                                continue;
                                                                                        }
                                                                                    }
                                                                                    catch
                                                                                    {


                                                                                    }
                                                                                    // Stores the nail point on the siding plane with its
                                                                                    // projection onto the nailer's facing plane, giving
                                                                                    // a start and end for each nail.
                                                                                    SidingNails.Add(new Tuple<XYZ, XYZ, MemberM>(layoutLocation,
                                                                                       ProjectionUtils.PointProjectionOnPlane(ppNailer, layoutLocation), c));
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    catch { }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Limits marking to bottom and top plates whose parsed beam carries at least one marking.
        /// CalculateMarkingPositions does the rest. Members must be framing members, because
        /// MemberGeometryParser is dereferenced directly.
        /// </summary>
        internal void CalculateStudPositionMarkingsForTopAndBottomStuds(MarkingConfigVM markingConfig)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(this.Members))
            {
                var studs = this.Members.FindAll(x => (x.MemberType == ComponentType.BottomStud || x.MemberType == ComponentType.TopStud) &&
                                                       x.MemberGeometryParser.ParsedBeam != null &&
                                                       !CollectionUtils.IsNullOrEmptyIList(x.MemberGeometryParser.ParsedBeam.BeamMarkings()));
                this.CalculateMarkingPositions(studs, markingConfig);
            }
        }

        /// <summary>
        /// For every plate, each of its beam markings is matched by unique id to a member of this
        /// layer. Matched markings are collected into StudMarkings. A plate with no matches keeps
        /// its previous StudMarkings.
        /// </summary>
        private void CalculateMarkingPositions(List<MemberM> studs, MarkingConfigVM markingConfig)
        {

            if (!CollectionUtils.IsNullOrEmptyIList(studs))
            {
                foreach (var m in studs)
                {
                    var lst = new List<PositionMarking>();
                    foreach (var mi in m.MemberGeometryParser.ParsedBeam.BeamMarkings())
                    {

                        // The && binds before the ||. When the plate rule prints positions, every
                        // marking is taken. Otherwise only markings on beams that count as studs
                        // by usage are taken, and only if the stud rule prints positions.
                        if (TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(mi.Beam.E) && markingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions ||
                            markingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                        {
                            // Markings for beams no longer in Members, such as beams already moved
                            // into SubFrames, find no member and are dropped.
                            var mx = this.Members.Find(x => x.MemberGeometryParser != null &&
                                    x.MemberGeometryParser.ParsedBeam != null &&
                                    x.MemberGeometryParser.ParsedBeam.E != null &&
                                    x.MemberGeometryParser.ParsedBeam.E.UniqueId == mi.MarkedUID);

                            if (mx != null)
                                lst.Add(new PositionMarking()
                                {
                                    MarkedMember = mx,
                                    Marking = mi,
                                });
                        }

                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(lst))
                    {
                        m.StudMarkings = lst;
                    }
                }
            }

        }

        /// <summary>
        /// For each opening of every total frame, the opening's beams are collected and their
        /// bounding planes built between PI and PE. Corner points are taken where those planes meet
        /// the parent's Back plane. A SubFrameM is created with those corners in model and frame
        /// coordinates, and the opening's members are moved out of Members into it. Exceptions are
        /// swallowed, and subframes added before the failure stay.
        /// </summary>
        internal void ExtractOpeningsFrames()
        {
            try
            {
                if (this.ParsedHostLayer is ParsedLayerFrame)
                {
                    var layers = (this.ParsedHostLayer as ParsedLayerFrame).Layers.SelectMany(x => x.LayerTotalFrames).ToList();
                    if (!CollectionUtils.IsNullOrEmptyIList(layers))
                    {
                        foreach (var l in layers)
                        {

                            if (!CollectionUtils.IsNullOrEmptyIList(l.FrameOpenings))
                            {


                                foreach (var op in l.FrameOpenings)
                                {
                                    IEnumerable<FamilyInstance> frameBeams = op.GetAllBeams(DocH.Doc, false, false);
                                    if (frameBeams != null && frameBeams.Count() > 0)
                                    {
                                        // The opening's bounding planes use this layer's interior
                                        // and exterior faces as depth limits and the host frame
                                        // vectors for orientation.
                                        var bp = ModelParsingUtils.DefineBoundingPlanesByMainFrame(frameBeams.Cast<Element>().ToList(), PI, PE, this.ParentHost.FramedHost.Frame.FrameVectors, true);

                                        if (bp != null)
                                        {
                                            var crnrl = bp.GetCornerPointsOfPlanesIntersectingPlane(this.ParentHost.FramedHost.BP.Back);
                                            if (!CollectionUtils.IsNullOrEmptyIList(crnrl))
                                            {
                                                // Corner indices 0 to 3 are read as bottom-left,
                                                // top-left, top-right and bottom-right. Each corner
                                                // is recalculated against the parent's Left, Bottom
                                                // and Back planes to get frame coordinates.
                                                var fr = new SubFrameM()
                                                {
                                                    BP = bp,
                                                    BLP = crnrl[0],
                                                    BLPbyFrameBP = ZenveFen.CncWood.Utils.ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, crnrl[0], ParentBP.Left, ParentBP.Bottom, ParentBP.Back),
                                                    TLP = crnrl[1],
                                                    TLPbyFrameBP = ZenveFen.CncWood.Utils.ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, crnrl[1], ParentBP.Left, ParentBP.Bottom, ParentBP.Back),
                                                    TRP = crnrl[2],
                                                    TRPbyFrameBP = ZenveFen.CncWood.Utils.ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, crnrl[2], ParentBP.Left, ParentBP.Bottom, ParentBP.Back),
                                                    BRP = crnrl[3],
                                                    BRPbyFrameBP = ZenveFen.CncWood.Utils.ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, crnrl[3], ParentBP.Left, ParentBP.Bottom, ParentBP.Back),
                                                    SubFrame = op,
                                                    Members = this.Members.FindAll(x => frameBeams.Any(f => f.UniqueId == x.MemberGeometryParser.ParsedBeam.E.UniqueId))
                                                };

                                                // Moving the beams out keeps each one in exactly one
                                                // list. A beam shared by two openings ends up only
                                                // in the first subframe processed.
                                                this.Members.RemoveAll(x => frameBeams.Any(f => f.UniqueId == x.MemberGeometryParser.ParsedBeam.E.UniqueId));


                                                this.SubFrames.Add(fr);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(this.SubFrames))
                    {
                        // Subframes are ordered by the distance between their frame-coordinate
                        // bottom-left corner and that point's projection onto the parent's Left
                        // plane.
                        this.SubFrames = this.SubFrames.OrderBy(x => x.BLPbyFrameBP.DistanceTo(ProjectionUtils.PointProjectionOnPlane(ParentBP.Left, x.BLPbyFrameBP))).ToList();
                    }
                }
            }
            catch
            { }
        }
    }
}
