/*
 * Turns the paneling and CLT layers of parsed frames into polygonal-part jobs, then writes each
 * job to its own XML file. FormatDataForPersistance walks each frame's non-virtual layers. For
 * every sheet, AnalyzeSheathing runs three steps in a fixed order: ConvertCutsToContourProfile,
 * then CreateSheatingPart, then CreateSheatingCuts. The first two steps change the sheet's Cuts
 * list and inner loops in place, and the third reads the result. Finished jobs pile up in
 * JobsForPersistance with their file names until PersistData serializes them. All exported
 * coordinates pass through RecalculatePointBySheat, which gives millimetres measured from the
 * sheet's Left and FenceSideOp planes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.Outline;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using ZenveFen.Utilities.FileUtils;
using Autodesk.Revit.DB;
using ElementUtils = ZenveFen.ElementUtils;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels
{
    /// <summary>
    /// An ICncFormat that builds the jobs in one call and writes them in a later one. The only
    /// state shared between the two calls is JobsForPersistance and the cached name/folder
    /// provider.
    /// </summary>
    public class BvxCltPanelsFormat : ICncFormat
    {
        #region Fields and properties

        /// <summary>
        /// Resolved again from each frame's FrameAnalyzerConfig every time it is used. It gives the
        /// file name generator, the file extension and the output folder for that config.
        /// </summary>
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;

        /// <summary>
        /// Three parts of it are used: UiApp supplies the job's CAD vendor, version and operator;
        /// Doc is used for material lookups and point conversion; CurrentProjectDocument drives
        /// every millimetre conversion.
        /// </summary>
        public DocumentContainer DocH { get; set; }

        /// <summary>
        /// Each tuple pairs a file name (extension included) with its job. PersistData writes them
        /// in list order.
        /// </summary>
        public List<Tuple<string, Job>> JobsForPersistance { get; set; } = new List<Tuple<string, Job>>();
        #endregion Fields and properties

        #region Constructors

        public BvxCltPanelsFormat(DocumentContainer docH
            , FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            // Neither argument is checked here. A null container or provider only fails later,
            // when a job is built or written.
            DocH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Jobs add up across calls, because JobsForPersistance is never cleared. Any exception
        /// ends the loop and gives false, so the jobs added before it are not reported as the
        /// export; otherwise the result is whether any job exists.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {
				// Spans every frame in this call, so two layers that end up with the same base
				// name get a numeric suffix. Names from earlier calls are not remembered.
				List<string> fileNamesUsed = new List<string>();
                foreach (var pf in parsedFrames)
                {
                    // The part id counter restarts at 1 for each frame and is passed by ref. Ids
                    // therefore keep counting across that frame's layers: a first layer with 3
                    // parts uses 1 to 3, and the next layer starts at 4.
                    var i = 1;
                    foreach (var parsedLayer in pf.ParsedLayers)
                    {
                        // A layer marked virtual by either flag adds no parts and no job.
                        if (!parsedLayer.IsVirtualByCompoundLayerStructureInfo && !parsedLayer.IsVirtual)
                        {
                            var partsBvx = new List<PolygonalPart>();

                            // Only paneling and CLT layers produce parts. Any other layer type
                            // leaves partsBvx empty, so no job is created for it.
                            if (parsedLayer is ParsedLayerPaneling)
                            {
                                partsBvx.AddRange(AnalyzeSheathing(pf, parsedLayer
                                    , ((parsedLayer as ParsedLayerPaneling)).Sheets, ref i));
                            }else if (parsedLayer is ParsedLayerCLT)
                            {
                                partsBvx.AddRange(AnalyzeSheathing(pf, parsedLayer
                                    , ((parsedLayer as ParsedLayerCLT)).Sheets, ref i));
                            }

                            // Each layer that has parts becomes its own job and file, so a frame
                            // with two sheet layers gives two files.
                            if (partsBvx.Count > 0)
                            {
                                var job = new Job();
                                job.ParsedFrame = pf;
                                job.CADVendor = DocH.UiApp.Application.VersionName;
                                job.CADVersion = DocH.UiApp.Application.VersionNumber;
                                job.Operator = DocH.UiApp.Application.Username;
                                job.Parts.Items = new List<object>(partsBvx);

                                // The generated name already includes the extension. The next line
                                // removes it with Replace, which strips every occurrence of the
                                // extension text in the name, not only the trailing one.
                                var fileFinalName =
                                    _fileNameAndFolderCachedProvider.Provide(pf.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(new List<IParsedHost>() { pf });
                                var fileName = fileFinalName.Replace(_fileNameAndFolderCachedProvider.Provide(pf.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention, "");
                                
                                // The suffix uses the first layer's type and the material of the
                                // first part that has one. For example, base name A, layer type T
                                // and material M give A_T_M; with no material on any part the
                                // result is A_T.
                                if (partsBvx.Any(fp => !string.IsNullOrWhiteSpace(fp.Material)))
                                {
                                    fileName += $"_{parsedLayer.Layers[0].LayerTypeFromConfig}_{partsBvx.Find(fp => !string.IsNullOrWhiteSpace(fp.Material))
                                        .Material}";
                                }
                                else
                                {
                                    fileName += $"_{parsedLayer.Layers[0].LayerTypeFromConfig}";
                                }
                                // Invalid characters are fixed only after the suffix is added,
                                // because the layer type or material name may be the source of
                                // them.
                                if (!FileNameUtils.IsFileNameValid(fileName))
                                {
                                    fileName = FileNameUtils.FixFileNameValid(fileName);
                                }
								// The base name is stored before counting, so the first use counts
								// 1 and gets no suffix. The second use of A_T_M becomes A_T_M(2),
								// the third A_T_M(3). The suffixed names themselves are never
								// stored.
								fileNamesUsed.Add(fileName);
								var findCount = fileNamesUsed.FindAll(x => x == fileName).Count;
								if (findCount > 1)
								{
									fileName = $"{fileName}({findCount})";
									fileFinalName = fileName + _fileNameAndFolderCachedProvider.Provide(pf.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention;
								}
								else
								{
									fileFinalName = fileName + _fileNameAndFolderCachedProvider.Provide(pf.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention;
								}
                                // The job is stored at once. Jobs added before a later exception
                                // stay in the list, even though the method then returns false.
                                JobsForPersistance.Add(Tuple.Create(fileFinalName, job));
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Returns an empty list for a null or empty sheet list. A sheet whose part comes back null
        /// is dropped completely, and partId only advances inside CreateSheatingPart when a part is
        /// actually made.
        /// </summary>
        private List<PolygonalPart> AnalyzeSheathing(IParsedHost frame, IParsedLayer layer, List<IParsedSheat> sheats, ref int partId)
        {
            var parts = new List<PolygonalPart>();

            if (!CollectionUtils.IsNullOrEmptyIList(sheats))
            {
                foreach (var sheat in sheats)
                {
                    // This must run before the part is built. It adds through-drill circles to the
                    // profile contour so they can become inlines, and it removes those drills from
                    // Cuts so they are not exported a second time as drilling operations.
                    ConvertCutsToContourProfile(frame, layer, sheat);

                    var part = CreateSheatingPart(frame, layer, sheat, ref partId);
                    if (part != null)
                    {
                        // Operations is set only when at least one operation was created.
                        // Otherwise the part keeps whatever default Operations it was constructed
                        // with.
                        var ops = CreateSheatingCuts(frame, layer, sheat, part);
                        if (!CollectionUtils.IsNullOrEmptyIList(ops?.Items))
                        {
                            part.Operations = ops;
                        }

                        parts.Add(part);
                    }
                }
            }

            return parts;
        }

        /// <summary>
        /// Changes the sheet's Cuts list and ProfileContour in place. Drill-like cuts below the
        /// configured minimal diameter are deleted, and through drills whose configured command is
        /// Contour become two-arc inner loops. Any failure is swallowed, and changes already made
        /// stay.
        /// </summary>
        private void ConvertCutsToContourProfile(IParsedHost frame, IParsedLayer layer, IParsedSheat parsedSheat)
        {
            try
            {
                var minDiameter = frame.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.MinimalDrillOperationDiameter;
                if (!CollectionUtils.IsNullOrEmptyIList(parsedSheat.Cuts))
                {
                    // An index loop is used because items are removed while iterating. After
                    // RemoveAt the index is stepped back, so the item that shifts into the slot is
                    // not skipped. Removing index 2 of 5 moves the old index 3 to 2, and the
                    // decrement plus the loop increment visits 2 again.
                    for (var cutI = 0; cutI < parsedSheat.Cuts.Count; cutI++)
                    {
                        var cut = parsedSheat.Cuts[cutI];
                        // Only the three drill-like types are looked at. Every other cut type is
                        // left in Cuts unchanged.
                        switch (cut.Type)
                        {
                            case CutType.Drill:
                            case CutType.FixingSpline:
                            case CutType.UnknownHole:
                                // If the cut is not a DrillCut, reading Diameter through the null
                                // cast throws and is caught here. Control then reaches the
                                // conversion, which returns an empty loop for a null cut, so such
                                // a cut stays in Cuts.
                                try
                                {
                                    // Only a diameter strictly below the minimum is removed. A
                                    // diameter equal to the minimum is kept.
                                    if ((cut as DrillCut).Diameter.IsLessAndNotEqual(minDiameter))
                                    {
                                        parsedSheat.Cuts.RemoveAt(cutI);
                                        cutI--;
                                        continue;
                                    }
                                }
                                catch
                                {
                                }

                                // The returned loop is either empty or one full circle made of two
                                // half arcs. An empty loop leaves the drill in Cuts, where it
                                // later becomes a drilling operation.
                                var contourPart = ConvertDrillAsContourIfNeeded(frame, layer, parsedSheat, cut as DrillCut);
                                if (!CollectionUtils.IsNullOrEmptyIList(contourPart))
                                {
                                    // The loop goes into the contour's additional inner loops, and
                                    // the drill is removed from Cuts at the same index, so the
                                    // hole is described only once.
                                    parsedSheat.ProfileContour.AdditionalInnerClosedLoops.Add(contourPart);

                                    parsedSheat.Cuts.RemoveAt(cutI);
                                    cutI--;
                                }

                                break;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gives a non-empty loop only when all of these hold. The drill is on a side face (neither
        /// Top nor Bottom). Its depth reaches the opposite face, or the depth is zero. The
        /// configured command for its size is Contour. In every other case, including errors, the
        /// list stays empty.
        /// </summary>
        private List<Curve> ConvertDrillAsContourIfNeeded(IParsedHost frame, IParsedLayer layer, IParsedSheat parsedSheat
            , DrillCut ci)
        {
            var newLoop = new List<Curve>();
            try
            {
                if (ci != null)
                {
                    if (ci.Position != CutPosition.Top
                        && ci.Position != CutPosition.Bottom)
                    {
                        var boundingPlaneFromCutPosition = parsedSheat.BP.GetBoundingPlaneByPosition(ci.Position);
                        var oppositeBoundingPlane = parsedSheat.BP.FindPlaneByNormal(boundingPlaneFromCutPosition.Normal.Negate());
                        var distanceToOppositePlane = boundingPlaneFromCutPosition.DistanceTo(oppositeBoundingPlane);
                        // The reach is measured as the distance between the bounding plane at the
                        // drill's position and the plane whose normal is the opposite of that
                        // plane's normal. A depth of zero counts the same as a through hole.
                        if (ci.Depth.IsMoreOrEqual(distanceToOppositePlane)
                            || ci.Depth.IsDoublesEqual(0)
                            )
                        {
                            // Size selection example: a command diameter of 20 gives maxRadius 10.
                            // A drill of diameter 24 gives deltaRadius 2, so the Larger command
                            // setting applies. A drill of diameter 20 gives deltaRadius 0, so the
                            // Smaller setting applies.
                            var maxRadius = frame.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.DrillOperationBvxCltCommandDiameter / 2;
                            var deltaRadius = ci.Diameter / 2 - maxRadius;
                            if ((deltaRadius > 0 ?
                                frame.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.DrillOperationBvxCltLargerCommand :
                                frame.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.DrillOperationBvxCltSmallerCommand) == DrillingOperationTypeBvxClt.Contour)
                            {
                                // The circle is built as two half arcs, 0 to π and π to 2π, around
                                // the insertion point, in the plane spanned by the contour's
                                // PV.Right and PV.Top axes.
                                var arcLeft = CurveUtils.NewArc(ci.InsertionPoint, ci.Diameter / 2, 0
                                    , Math.PI, parsedSheat.ProfileContour.PV.Right, parsedSheat.ProfileContour.PV.Top);
                                var arcRigth = CurveUtils.NewArc(ci.InsertionPoint, ci.Diameter / 2, Math.PI
                                    , Math.PI * 2, parsedSheat.ProfileContour.PV.Right, parsedSheat.ProfileContour.PV.Top);
                                newLoop.Add(arcLeft);
                                newLoop.Add(arcRigth);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return newLoop;
        }

        /// <summary>
        /// Returns null when the sheet is not a ParsedSheat or has no contour loop, and partId does
        /// not move in that case. If an exception happens after the part is created, the part is
        /// returned as filled so far.
        /// </summary>
        private PolygonalPart CreateSheatingPart(IParsedHost parsedHost, IParsedLayer layer, IParsedSheat parsedSheat, ref int partId)
        {
            PolygonalPart part = null;
            try
            {
                var ph = parsedSheat as ParsedSheat;
                if (!CollectionUtils.IsNullOrEmptyIList(ph?.ProfileContour?.ContourLoop))
                {
                    part = new PolygonalPart();
                    part.PartId = partId;
                    partId++;
                    // PartNo comes from BeamCNCPartNumberOrIdInteger and is stored as text.
                    part.PartNo = ph.BeamCNCPartNumberOrIdInteger().ToString();

                    //FM_Material
                    var materialEl = ElementUtils.CollectorUtils.GetElement(DocH.Doc,
                        ElementUtils.ParameterUtils.GetParameterValueAsElementId(ph.E, BuiltInParameter.STRUCTURAL_MATERIAL_PARAM));
                    // If the element has no structural material, the material of the first layer's
                    // compound structure is tried next.
                    if (materialEl == null)
                    {
                        materialEl = ElementUtils.CollectorUtils.GetElement(DocH.Doc,
                            layer?.Layers[0]?.CompoundLayerStructureInfo?.Layer?.MaterialId) as Material;
                    }

                    // When neither material is found, Material is null. FormatDataForPersistance
                    // then treats the part as having no material when it builds the file name.
                    part.Material = materialEl?.Name;
                    //FM_SortMark
                    var fm_SortMark = CNCElementCollection.GetFM_SortMark(ph.E);
                    // Name falls back first to the material name and then to the layer function
                    // text. That fallback reads layer.Layers[0] without null checks.
                    if (string.IsNullOrWhiteSpace(fm_SortMark))
                    {
                        fm_SortMark = materialEl != null ? materialEl.Name :
                                   layer.Layers[0].CompoundLayerStructureInfo.Layer.Function.ToString();
                    }

                    part.Name = fm_SortMark;

                    //FrameBox
                    part.FrameBox = new FrameBox();
                    var length = parsedSheat.L_by_Solids_PV;
                    var width = parsedSheat.W_by_Solids_PV;
                    var height = parsedSheat.H_by_Solids_PV;
                    // Thickness and DimensionZ both come from the H value. All three box sizes are
                    // converted from API length units to rounded millimetres.
                    part.Thickness = MyUnit.ConvertFromApiWithRounding(height, DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, DocH.CurrentProjectDocument);
                    part.FrameBox.DimensionX = MyUnit.ConvertFromApiWithRounding(length, DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, DocH.CurrentProjectDocument);
                    part.FrameBox.DimensionY = MyUnit.ConvertFromApiWithRounding(width, DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, DocH.CurrentProjectDocument);
                    part.FrameBox.DimensionZ = MyUnit.ConvertFromApiWithRounding(height, DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, DocH.CurrentProjectDocument);

                    //Outline
                    part.Outline = new OutlineBvx();
                    part.Outline.Items = new List<object>();
                    // The outer outline starts on the left side and runs counterclockwise. It is
                    // built without closeLoop, so the start point is not repeated at the end.
                    var profileContour_cwl = ph.ProfileContour.ContourLoopStartingFromLeftSideCounterclockwise;
                    var profileContourBvx = CreateContour(ph.BP, profileContour_cwl);
                    if (!CollectionUtils.IsNullOrEmptyIList(profileContourBvx))
                    {
                        part.Outline.Items.AddRange(profileContourBvx);
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(ph.ProfileContour.AllInnerClosedLoops))
                    {
                        List<InlineBvx> inlines = new List<InlineBvx>();
                        List<List<Curve>> drillCommands = new List<List<Curve>>();
                        
                        // The configured minimal and command diameters are halved so they can be
                        // compared directly with arc radii.
                        var minRadius = parsedHost.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.MinimalDrillOperationDiameter / 2;
                        var maxRadius = parsedHost.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.DrillOperationBvxCltCommandDiameter / 2;
                        foreach (var innerClosedLoop in ph.ProfileContour.AllInnerClosedLoops)
                        {
                            bool anyPartOfLoopAreShouldConvertToDrillCommands = false;

                            // Only a closed loop made entirely of arcs with one common radius
                            // counts as a round hole. Any other loop skips the drill logic and
                            // becomes a plain inline.
                            if (innerClosedLoop.All(x => x is Arc) &&
                                innerClosedLoop.CheckIfLoopIsClosed() &&
                                innerClosedLoop.All(x => (x as Arc).Radius.IsDoublesEqual((innerClosedLoop[0] as Arc).Radius)))
                            {
                                // A round hole below the minimal radius is dropped completely: it
                                // becomes neither an inline nor a drill.
                                if (((innerClosedLoop[0] as Arc).Radius).IsLessAndNotEqual(minRadius))
                                {
                                    continue;
                                }

                                // The same Larger/Smaller choice as for drills, based on radius.
                                // Command means the hole is exported as DrillCuts added to Cuts
                                // instead of as an inline.
                                if (((innerClosedLoop[0] as Arc).Radius > maxRadius ?
                                parsedHost.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.DrillOperationBvxCltLargerCommand :
                                parsedHost.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.DrillOperationBvxCltSmallerCommand) == DrillingOperationTypeBvxClt.Command)
                                {
                                    // This helper always returns a list and never null, so in the
                                    // Command case the loop always ends at the continue below and
                                    // never becomes an inline.
                                    var drills = AddDrillCommandToSheatCutsByInnerContour(parsedHost, layer, parsedSheat, innerClosedLoop);
                                    if (drills != null)
                                    {
                                        if (parsedSheat.Cuts == null)
                                        {
                                            parsedSheat.Cuts = new List<ICut>();
                                        }

                                        foreach (var d in drills)
                                        {
                                            // This skips a drill that matches an existing one by
                                            // diameter and by position, either the position itself
                                            // or its projection onto the opposite face. An
                                            // existing side drill is therefore not duplicated.
                                            if (!AnySameDrill(parsedSheat, d))
                                            {
                                                parsedSheat.Cuts.Add(d);
                                            }
                                        }

                                        continue;
                                    }
                                }

                                //create full drills for 'half' arcs
                                var axisLine = (innerClosedLoop[0] as Arc).Center.NewLine(parsedSheat.ProfileContour.PV.N);
                                if (drillCommands.Any(x => ((innerClosedLoop[0] as Arc).Radius).IsDoublesEqual((x[0] as Arc).Radius) &&
                                                           axisLine.IsOnCurve((x[0] as Arc).Center)))
                                {
                                    continue;
                                }

                                // This flag marks the loop so that it is recorded in drillCommands
                                // once its contour has been built, which is what the duplicate
                                // check above searches.
                                anyPartOfLoopAreShouldConvertToDrillCommands = true;
                            }

                            // CreateContour reads the first curve of the loop, so an empty loop
                            // throws here. The outer catch would then stop all further inline
                            // collection and leave Inlines unset.
                            var innerContourBvx = CreateContour(ph.BP, innerClosedLoop);
                            if (!CollectionUtils.IsNullOrEmptyIList(innerContourBvx))
                            {
                                if (anyPartOfLoopAreShouldConvertToDrillCommands)
                                {
                                    drillCommands.Add(innerClosedLoop);
                                }

                                var inline = new InlineBvx();
                                inline.Items = new List<object>();
                                inline.Items.AddRange(innerContourBvx);
                                inlines.Add(inline);
                            }
                        }

                        // Inlines is assigned only when at least one inner contour was built.
                        if (!CollectionUtils.IsNullOrEmptyIList(inlines))
                        {
                            part.Inlines = new InlinesBvx();
                            part.Inlines.Items.AddRange(inlines);
                        }
                    }
                }
            }
            catch
            {
            }

            return part;
        }

        /// <summary>
        /// Compares the new drill with every DrillCut already in Cuts. A match needs the same
        /// diameter and an insertion point equal either to the new point or to that point projected
        /// onto the face opposite the new drill's face. Any exception gives false, so the drill is
        /// then added.
        /// </summary>
        private bool AnySameDrill(IParsedSheat parsedSheat, DrillCut drillOperation)
        {
            try
            {
                var planeTest = parsedSheat.BP.FindPlaneByNormal(drillOperation.CutPositionPlane.Normal.Negate());
                var opInsertionPoint = drillOperation.InsertionPoint.GetOnPlane(planeTest);
                if (parsedSheat.Cuts.Any(ci => ci is DrillCut && (ci as DrillCut).Diameter.IsDoublesEqual(drillOperation.Diameter)
                                                                  && ((ci as DrillCut).InsertionPoint.ArePointsEqual(drillOperation.InsertionPoint) || (ci as DrillCut).InsertionPoint.ArePointsEqual(opInsertionPoint))
                                                                  ))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        private List<DrillCut> AddDrillCommandToSheatCutsByInnerContour(IParsedHost parsedHost, IParsedLayer layer, IParsedSheat parsedSheat, List<Curve> innerClosedLoop)
        {
            var drills = new List<DrillCut>();
            try
            {
                // Arcs are grouped by centre using XYZEqualityComparer, so the two half arcs of
                // one circle produce a single drill. A loop whose arcs have two distinct centres
                // would produce two drills.
                var pls = innerClosedLoop.GroupBy(x => (x as Arc).Center, new XYZEqualityComparer());
                foreach (var plsGrups in pls)
                {
                    var point = (plsGrups.ToList()[0] as Arc).Center;
                    {
                        // The drill face is the bounding plane nearest the centre. A centre for
                        // which no plane is found produces no drill for that group.
                        var nearestPlane = parsedSheat.BP.FindNearestPlaneToPoint(point);
                        if (nearestPlane != null)
                        {
                            Plane left = null;
                            Plane rigth = null;
                            parsedSheat.BP.FindLeftRightSidePlanesForCutPossition(nearestPlane, out left, out rigth);
                            
                            var drill = new DrillCut();
                            drill.Type = CutType.Drill;
                            // The diameter is twice the radius of the group's first arc: radius 6
                            // gives diameter 12.
                            drill.Diameter = ((plsGrups.ToList()[0] as Arc).Radius) * 2;
                            drill.CutPositionPlane = nearestPlane;
                            drill.Position = parsedSheat.BP.FindPositionByNormal(nearestPlane.Normal);
                            drill.InsertionPoint = point;
                            drill.Angle = 0;
                            drill.Bevel = 0;
                            drill.crossMeasPlane1 = rigth;
                            // DistanceFromStart1 is the key CreateSheatingCuts later sorts by, so
                            // it fixes this drill's operation number. CrossMeas1 is the distance
                            // from the centre to its projection on the right-side plane.
                            drill.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(point, parsedSheat.BP.StartPlaneForDistance);
                            drill.CrossMeas1 = point.DistanceTo(ProjectionUtils.PointProjectionOnPlane(rigth, point));

                            drills.Add(drill);
                        }
                    }
                }
            }
            catch
            {
            }

            return drills;
        }

        /// <summary>
        /// Emits a start point, then one entry per line end or several arc points per arc, all as
        /// millimetre XY positions relative to the sheet. An empty curve list throws on the first
        /// index. With closeLoop set, the same start point object is appended again at the end.
        /// </summary>
        public List<BaseOutlineType> CreateContour(BoundingPlanes parsedElementBp, List<Curve> contourCurves, bool closeLoop = false)
        {
            var bvxContourCurves = new List<BaseOutlineType>();

            var startPoint = RecalculatePointBySheat(DocH.Doc, parsedElementBp, contourCurves[0].EndPoint(0));
            var startPointBvx = new PointBvx();
            startPointBvx.X = startPoint.X;
            startPointBvx.Y = startPoint.Y;
            startPointBvx.CuttingCreationState = CuttingCreationState.Automatic;
            bvxContourCurves.Add(startPointBvx);
            
            // The running start tracks where the previous curve ended, so every curve is walked in
            // the direction that continues the chain.
            var localStart = contourCurves[0].EndPoint(0);
            for (var i = 0; i < contourCurves.Count; i++)
            {
                var curve = contourCurves[i];
                // A curve whose end, rather than its start, touches the running point is reversed.
                // This lets loops stored with mixed curve directions come out as one continuous
                // path.
                if (curve.EndPoint(1).AreEqual(localStart))
                {
                    curve = curve.CreateReversed();
                }
                localStart = curve.EndPoint(1);
                if (curve is Arc arc)
                {
                    var normalDirection = arc.Direction();

                    // The full circumference. For radius 10 it is about 62.8, so arcs longer than
                    // 31.4 (more than a half circle) are split.
                    var circumference = 2 * Math.PI * arc.Radius;
                    // Top or Bottom depends on which side of the arc normal, seen against the
                    // BoundingPlanes TopSide, the vector from the centre to the arc midpoint falls
                    // on.
                    var arcDirection = arc.Center.GetVector(arc.MiddlePoint()).IsOnLeft(normalDirection, parsedElementBp.TopSide) ? ContourArcDirection.Top : ContourArcDirection.Bottom;

                    // A longer arc gets three inner points at normalized parameters 0.25, 0.5 and
                    // 0.75 instead of one midpoint. For a 270° arc these lie 67.5° apart, so each
                    // emitted segment spans less than half a circle.
                    if (arc.ApproximateLength > circumference / 2)
                    {
                        for (var j = 1; j < 4; j++)
                        {
                            // Evaluate runs on the possibly reversed curve with a normalized
                            // parameter, so the points follow the walking direction.
                            var point = RecalculatePointBySheat(DocH.Doc, parsedElementBp, curve.Evaluate(0.25 * j, true));
                            var bvx = new ArcBvx();
                            bvx.Direction = arcDirection;
                            bvx.Radius = MyUnit.ConvertFromApiWithRounding(arc.Radius, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument);
                            bvx.X = point.X;
                            bvx.Y = point.Y;
                            bvx.CuttingCreationState = CuttingCreationState.Automatic;
                            bvxContourCurves.Add(bvx);
                        }
                    }
                    else
                    {
                        var point = RecalculatePointBySheat(DocH.Doc, parsedElementBp, arc.MiddlePoint());
                        var bvx = new ArcBvx();
                        bvx.Direction = arcDirection;
                        bvx.Radius = MyUnit.ConvertFromApiWithRounding(arc.Radius, DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, DocH.CurrentProjectDocument);
                        bvx.X = point.X;
                        bvx.Y = point.Y;
                        bvx.CuttingCreationState = CuttingCreationState.Automatic;
                        bvxContourCurves.Add(bvx);
                    }

                    // Every arc ends with its end point, carrying the same direction and the
                    // radius converted to millimetres.
                    var bvx2 = new ArcBvx();
                    bvx2.Direction = arcDirection;
                    bvx2.Radius = MyUnit.ConvertFromApiWithRounding(arc.Radius, DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, DocH.CurrentProjectDocument);
                    var point2 = RecalculatePointBySheat(DocH.Doc, parsedElementBp, arc.EndPoint(1));
                    bvx2.X = point2.X;
                    bvx2.Y = point2.Y;
                    bvx2.CuttingCreationState = CuttingCreationState.Automatic;
                    bvxContourCurves.Add(bvx2);
                }
                else
                {
                    // A line is written only as its end point. Its start is implied by the entry
                    // before it.
                    var point = RecalculatePointBySheat(DocH.Doc, parsedElementBp, curve.EndPoint(1));
                    var bvx = new LineBvx();
                    bvx.X = point.X;
                    bvx.Y = point.Y;
                    bvx.CuttingCreationState = CuttingCreationState.Automatic;
                    bvxContourCurves.Add(bvx);
                }
            }
            
            if (closeLoop)
            {
                bvxContourCurves.Add(startPointBvx);
            }

            return bvxContourCurves;
        }

        /// <summary>
        /// Returns null when the sheet has no cuts or no operation could be made. Operations are
        /// numbered 1, 2, 3 and so on in cut order, and a cut that fails or yields null uses no
        /// number. The text operation is added only when there are cuts.
        /// </summary>
        private OperationsBvx CreateSheatingCuts(IParsedHost parsedHost, IParsedLayer layer, IParsedSheat parsedSheat
            , PolygonalPart part)
        {
            OperationsBvx operations = null;

            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parsedSheat.Cuts))
                {
                    var ops = new List<Object>();
                    // The sorted list is written back to the sheet, so Cuts keeps this order
                    // afterwards. OrderBy is stable, so cuts with equal distances keep their
                    // earlier order.
                    parsedSheat.Cuts = parsedSheat.Cuts.OrderBy(x => x.DistanceFromStart1).ToList();
                    var i = 0;
                    foreach (var ci in parsedSheat.Cuts)
                    {
                        try
                        {
                        switch (ci.Type)
                        {
                            case CutType.Cut:
                                var sawCut = SawCut212.CreateOperation(DocH.Doc, ci as MachineOperation);
                                if (sawCut != null)
                                {
                                    sawCut.OperationNumber = ++i;
                                    ops.Add(sawCut);
                                }

                                break;
                            case CutType.Slot:
                            case CutType.FractionalSeat:
                                var slot = Slot.CreateOperation(DocH.Doc, ci as SeatCut);
                                if (slot != null)
                                {
                                    slot.OperationNumber = ++i;
                                    ops.Add(slot);
                                }

                                break;
                            case CutType.Drill:
                            case CutType.FixingSpline:
                            case CutType.UnknownHole:
                                var drilling = Drilling.CreateOperation(DocH.Doc, parsedSheat, ci as DrillCut, parsedHost.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.MakeInfiniteCuts);
                                if (drilling != null)
                                {
                                    drilling.OperationNumber = ++i;
                                    ops.Add(drilling);
                                }

                                break;
                            case CutType.UnknownHolePocket:
                            case CutType.RoundHole:
                                // For these two types a pocket is made only when the cut is a
                                // HousingCut. Any other class produces no operation.
                                if (ci is HousingCut)
                                {
                                    var hPocket = Pocket.CreateOperation(DocH.Doc, parsedSheat, ci as HousingCut, parsedHost.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.MakeInfiniteCuts);
                                    if (hPocket != null)
                                    {
                                        hPocket.OperationNumber = ++i;
                                        ops.Add(hPocket);
                                    }
                                }

                                break;
                            case CutType.RectangularHole:

                                var pocket = Pocket.CreateOperation(DocH.Doc, parsedSheat, ci as RectHoleCut);
                                if (pocket != null)
                                {
                                    pocket.OperationNumber = ++i;
                                    ops.Add(pocket);
                                }

                                break;
                            case CutType.Mortise:
                            case CutType.MortiseAndTenon:
                                var mortiseBvx = MortiseBvx.CreateOperation(DocH.Doc, parsedSheat, ci as MortiseCut, parsedHost.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.MakeInfiniteCuts);
                                if (mortiseBvx != null)
                                {
                                    mortiseBvx.OperationNumber = ++i;
                                    ops.Add(mortiseBvx);
                                }

                                break;
                            case CutType.DovetailMortiseSingled:
                            case CutType.DovetailMortiseDouble:
                                var dovetailBvx = DovetailMortiseBvx.CreateOperationAlongSideByDetail(DocH.Doc, parsedSheat, ci as DovetailMortise);
                                if (dovetailBvx != null)
                                {
                                    dovetailBvx.OperationNumber = ++i;
                                    ops.Add(dovetailBvx);
                                }

                                break;
                            case CutType.FreeForm:
                                var freeform = Freeform.CreateOperationByDetail(DocH.Doc, parsedSheat, ci as FreeContourCut, parsedHost.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.MakeInfiniteCuts);
                                if (freeform != null)
                                {
                                    freeform.OperationNumber = ++i;
                                    ops.Add(freeform);
                                }

                                break;
                            case CutType.Marking:
                            case CutType.Sand:
                            case CutType.Text:
                            case CutType.FacetSaw:
                            case CutType.BirdsMouth:
                            case CutType.BirdsMouthByReference:
                            case CutType.SimpleLap:
                            case CutType.HalfLap:
                            case CutType.Symbol:
                            case CutType.FixingCircle:
                            case CutType.Screw:
                            // The listed types and any unlisted type produce no operation and use
                            // no number.
                            default:
                                //other not used cuts
                                break;
                        }
                        }
                        catch
                        {
                        }
                    }
                    // The text operation always comes last, so with three cut operations it gets
                    // number 4. It is added even when no cut produced an operation.
                    var text = TextOutput.CreateOperation(parsedSheat, parsedHost.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E));
                    if (text != null)
                    {
                        text.OperationNumber = ++i;
                        ops.Add(text);
                    };

                    if (!CollectionUtils.IsNullOrEmptyIList(ops))
                    {
                        operations = new OperationsBvx();
                        operations.Items = ops;
                    }
                }
            }
            catch
            {

            }

            return operations;
        }

        public static XYZ RecalculatePointBySheat(Document doc, BoundingPlanes sheatBp, XYZ p)
        {
            // The point is expressed in the XY frame set by the sheet's Left and FenceSideOp
            // planes. Each coordinate is then converted from API length units to rounded
            // millimetres.
            var newPoint = ModelParsingUtils.RecalculatePointByPlanesXY(doc, p, sheatBp.Left, sheatBp.FenceSideOp);

            return new XYZ(MyUnit.ConvertFromApiWithRounding(newPoint.X, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc)
                , MyUnit.ConvertFromApiWithRounding(newPoint.Y, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc)
                , MyUnit.ConvertFromApiWithRounding(newPoint.Z, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc));
        }

        public bool PersistData()
        {
            // Returns true if at least one file exists after writing. Jobs whose folder is missing
            // or whose path is too long are skipped silently; a job whose writing fails gives false.
            Logger.Init(false);
            try
            {
                var res = false;
                foreach (var s in JobsForPersistance)
                {
                    try
                    {
                    // The folder comes from the job's own frame config, so jobs from different
                    // configs can go to different folders.
                    var folderPath = _fileNameAndFolderCachedProvider.Provide(s.Item2.ParsedFrame.Frame.FrameAnalyzerConfig).FolderCreator
                        .Create();
                    if (!string.IsNullOrWhiteSpace(folderPath)
                        && Directory.Exists(folderPath))
                    {
                        var in_project_path = Path.Combine(folderPath, s.Item1);
                        if (InputOutputUtilities.CheckFilePathLength(in_project_path))
                        {
                            // The whole job object is written as XML. Success is judged only by
                            // the file existing afterwards.
                            SerializationUtils.Serializer.SerializeXml(s.Item2, in_project_path);
                            if (InputOutputUtilities.FileExists(in_project_path))
                            {
                                res = true;
                                Logger.WriteLine(in_project_path);
                            }
                        }
                    }
                    }
                    catch (Exception)
                    {
                        // This returns at once, so jobs later in the list are not attempted, and
                        // files already written stay on disk.
                        return false;
                    }
                }

                // JobsForPersistance is not cleared, so calling this again writes the same jobs
                // again.
                return res;
            }
            catch (Exception)
            {
            }

            return false;
        }

        #endregion Public methods
    }
}
