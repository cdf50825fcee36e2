/*
 * Turns parsed wood-frame layers into XML machine job files in two phases.
 * FormatDataForPersistance walks the beam layers of the frames. It builds a PartType for each beam
 * that converts, through CreatePart and its operation builders. It splits the parts into files by
 * detail status and by a separate-files parameter value, merges matching parts by quantity, and
 * queues each file as a name, configuration and JobType. PersistData must run afterwards; it
 * serializes every queued job into the folder that the cached provider resolves for that job's
 * configuration. The _partId counter and the job queue are instance state that both phases share.
 */
using Autodesk.Revit.DB;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.Common.Grouping;
using ZenveFen.Common.Ordering.Implementations;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using ZenveFen.Utilities.SerializationUtils;
using HundeggerScValueObject;
using PartType = HundeggerScValueObject.PartType;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// The two public phases share one queue: FormatDataForPersistance only appends to
    /// JobsForPersistance and PersistData only reads it. Whatever is queued when PersistData runs
    /// is written, including jobs from every earlier formatting call on the same instance. Every
    /// length written to a part or operation is converted to millimetres and every angle to decimal
    /// degrees against DocH.CurrentProjectDocument, so DocH must point at the project being
    /// exported before either phase runs.
    /// </summary>
    public class HundeggerSc1Format : ICncFormat
    {
        /// <summary>
        /// Read in two ways: ActiveUiDocument supplies the operator user name for each job, and
        /// CurrentProjectDocument is passed to every unit conversion in the builders. A null
        /// container or a missing document makes CreatePart fail, and the affected beam is then
        /// dropped rather than written.
        /// </summary>
        public DocumentContainer DocH { get; set; }
        /// <summary>
        /// Fallback part number for beams whose CNC part number reads as -1. CreatePart hands out
        /// the current value and then increments it. FormatDataForPersistance sets it back to 1 per
        /// joined group or per layer, so within one reset scope the automatic numbers are 1, 2, 3
        /// and so on in beam order.
        /// </summary>
        private int _partId = 1;
        /// <summary>
        /// Each tuple is one output file: Item1 is the file name with its extension, Item2 is the
        /// configuration whose folder provider PersistData asks for the target folder, and Item3 is
        /// the job that gets serialized. Entries are appended in the order the file names are
        /// produced, and PersistData writes them in that same order.
        /// </summary>
        private List<Tuple<string, FrameAnalyzerConfiguration, JobType>> JobsForPersistance { get; set; } = new List<Tuple<string, FrameAnalyzerConfiguration, JobType>>();
        /// <summary>
        /// Looked up by FrameAnalyzerConfiguration in both phases. During formatting it supplies
        /// the file name generator and the file extension, and in PersistData it supplies the
        /// folder creator for the same configuration that was stored with the job.
        /// </summary>
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;
        /// <summary>
        /// Holds the member ordering setups that OrderMemebers searches by Guid. It is built once
        /// per instance for the structural framing category, while its Provide method is called
        /// again for every aggregated file.
        /// </summary>
        private OrderByParameterInfosProvider _membersOrderingCollectionProvider;

        /// <summary>
        /// The member ordering setups are read for the members category. The folder and name
        /// provider is shared and cached per export configuration.
        /// </summary>
        public HundeggerSc1Format(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            DocH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
            // The ordering provider is created eagerly, but the setups themselves are read only
            // when OrderMemebers calls Provide, which happens once for each file that is
            // aggregated.
            _membersOrderingCollectionProvider = new OrderByParameterInfosProvider(docH, Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.MarkingUiCategory.StructuralFraming);
        }

        /// <summary>
        /// Returns true whenever the queue holds any job after this call, including jobs queued by
        /// earlier calls, so a true result does not by itself prove that this call added anything.
        /// A null or empty list adds nothing. The joined branch builds one file set for each group
        /// of frames, and the other branch builds files for each frame and each beam layer
        /// separately.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {
                // Both branches sit behind this check; with no frames the method goes straight to
                // returning whether any earlier jobs are still queued.
                if (parsedFrames.IsNullOrEmptyIList() == false)
                {
                    // Joined mode needs at least one frame asking for it and more than one frame.
                    // A single frame always takes the per-frame branch.
                    if (parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile) && parsedFrames.Count > 1)
                    {
                        // The first frame with a real joined-name parameter wins. The default
                        // combined-marks code is treated as having no custom parameter.
                        ParameterInfoBase joinedFileNameParameter = parsedFrames.Find(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JoinedFileNameParameter != null && x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JoinedFileNameParameter.mlCode != "labelDefaultCombinedFrameMarks")?.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JoinedFileNameParameter;
                        // Separation is switched on for the whole call as soon as any single frame
                        // sets the flag, even if the other frames leave it off.
                        bool separateFramesByValues = parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.SeparateFramesByFileNameParameter == true);

                        // Frames are split into separate joined files by the value of the file
                        // name parameter only when separation is enabled. Otherwise the key comes
                        // from a lookup with no parameter.
                        var groups = parsedFrames.GroupBy(x => ParameterInfoBase.GetParameter(x.Frame.HostElement, separateFramesByValues ? joinedFileNameParameter : null).GetParameterValueString(false));

                        // Each group gets fresh dictionaries for regular and detail parts and a
                        // counter reset to 1, so the automatic part numbers of one joined group
                        // start over in the next group.
                        foreach (var group in groups)
                        {
                            // Auto part numbers restart at 1 for every joined group, so they are
                            // unique only within one output group.
                            _partId = 1;
                            // Keyed by the value of the separate-files parameter. Parts from every
                            // frame and layer of the group that share a value collect in one list,
                            // and each list later becomes one file whose key is spliced into its
                            // name.
                            Dictionary<string, List<PartType>> regularParts = new Dictionary<string, List<PartType>>();
                            // Keyed by the details file name suffix. It is filled only by frames
                            // whose configuration exports wood details to a separate file; other
                            // frames leave their detail parts among the regular parts.
                            Dictionary<string, List<PartType>> woodDetailParts = new Dictionary<string, List<PartType>>();

                            foreach (var frame in group)
                            {
                                // Layers are visited in the order ParsedLayers yields them. Parts
                                // keep this order until AgregatePartsForQuantity and OrderMemebers
                                // re-sort them for each file.
                                foreach (var parsedLayer in frame.ParsedLayers)
                                {
                                    // The joined path skips virtual layers. The per-frame path
                                    // below has no such check.
                                    if (parsedLayer.IsVirtualByCompoundLayerStructureInfo == false && parsedLayer.IsVirtual == false)
                                    {
                                        var parsedLayerByBeams = parsedLayer as ParsedLayerFrame;
                                        // The null-conditional makes the comparison null == false,
                                        // which is false, so a layer that is not a
                                        // ParsedLayerFrame is skipped just like a layer with no
                                        // beams.
                                        if (parsedLayerByBeams?.ParsedBeams.IsNullOrEmptyIList() == false)
                                        {
                                            var tempParts = new List<PartType>();

                                            // The mark is taken from the frame host element, not
                                            // from the beam, so every beam of this frame gets the
                                            // same unit unless the host is a view or the mark is
                                            // blank.
                                            var mark = CNCElementCollection.GetFM_SortMark(frame.Frame.HostElement, true);
                                            // A non-empty override parameter replaces the sort
                                            // mark as the part's unit.
                                            var markOverride = frame.Frame.HostElement.GetParameterValueString((BuiltInParameter)(-1150420));
                                            if (string.IsNullOrWhiteSpace(markOverride) == false)
                                            {
                                                mark = markOverride;
                                            }

                                            foreach (var pb in parsedLayerByBeams.ParsedBeams)
                                            {
                                                // CreatePart catches its own exceptions and returns
                                                // null, so a beam that cannot be converted is simply
                                                // left out of the file while the remaining beams of
                                                // the layer carry on.
                                                var part = CreatePart(pb, frame.Frame.FrameAnalyzerConfig);
                                                if (part != null)
                                                {
                                                    // For a view host the unit is always the beam's own
                                                    // host mark, ignoring frame marks.
                                                    if (frame.Frame.HostElement is Autodesk.Revit.DB.View)
                                                    {
                                                        part.Unit = pb.ParsedBeam.HostMark();
                                                    }
                                                    else
                                                    {
                                                        // Outside views the frame mark takes precedence.
                                                        // Only a null, empty or whitespace frame mark falls
                                                        // back to the beam's own host mark.
                                                        part.Unit = string.IsNullOrWhiteSpace(mark) == false ? mark : pb.ParsedBeam.HostMark();
                                                    }
                                                    tempParts.Add(part);
                                                }
                                            }

                                            // Wood details go into their own dictionary keyed by
                                            // the details file suffix. Details from several frames
                                            // with the same suffix end up in one file.
                                            if (frame.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup.ExportWoodDetailsToSeparateFile == true)
                                            {
                                                // Detail status is decided by the part's source
                                                // element, so the split follows how the element is
                                                // classified, not the part name or its number.
                                                var detailParts = tempParts.FindAll(x => TotalFrameHelperUtils.IsDetail(x.ParsedBeam.ParsedBeam.E));
                                                if (detailParts.IsNullOrEmptyIList() == false)
                                                {
                                                    // RemoveAll uses the same predicate as FindAll
                                                    // above, so every part moved into detailParts leaves
                                                    // tempParts, and no part is written to both a detail
                                                    // file and a regular file.
                                                    tempParts.RemoveAll(x => TotalFrameHelperUtils.IsDetail(x.ParsedBeam.ParsedBeam.E));
                                                    var key = frame.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup.DetailsFileNameSuffix;
                                                    if (woodDetailParts.ContainsKey(key))
                                                    {
                                                        woodDetailParts[key].AddRange(detailParts);
                                                    }
                                                    else
                                                    {
                                                        // The list returned by FindAll is stored as it is,
                                                        // so later frames with the same suffix extend that
                                                        // list through AddRange instead of replacing it.
                                                        woodDetailParts.Add(key, detailParts);
                                                    }
                                                }

                                            }

                                            // The remaining parts are split by the value of the
                                            // separate-files parameter. Each distinct value
                                            // becomes its own file, with the value spliced into
                                            // the name.
                                            foreach (var parse in tempParts.GroupBy(x => ParameterInfoBase.GetParameter(x.ParsedBeam?.ParsedBeam?.E, frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter).GetParameterValueString(false)).ToList())
                                            {
                                                // Each frame reads the separate-files parameter
                                                // named in its own configuration, but all of the
                                                // resulting values land in one shared dictionary, so
                                                // equal values from different frames merge into a
                                                // single file.
                                                if (regularParts.ContainsKey(parse.Key))
                                                {
                                                    regularParts[parse.Key].AddRange(parse.ToList());
                                                }
                                                else
                                                {
                                                    regularParts.Add(parse.Key, parse.ToList());
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Regular files are named before detail files, so on a name clash a
                            // detail file gets the "(n)" suffix.
                            List<Dictionary<string, List<PartType>>> tmpDictionaryList = new List<Dictionary<string, List<PartType>>>
                            {
                                regularParts,
                                woodDetailParts
                            };

                            // This list is created inside the group loop, so the "(n)" numbering
                            // below counts only the names produced for the current group. The
                            // first name of the next group starts from a fresh count, even when it
                            // repeats a name already queued by an earlier group.
                            var namesWithoutExtesion = new List<string>();

                            // Regular and detail dictionaries are walked one after the other, and
                            // each non-empty list in them yields at most one job.
                            foreach (var tmpDictionary in tmpDictionaryList)
                            {
                                foreach (var part in tmpDictionary)
                                {
                                    if (part.Value.IsNullOrEmptyIList() == false)
                                    {
                                        // Every file of a joined group uses the first frame that
                                        // has a host for its panel type. It also takes the export
                                        // configuration of the first frame in the whole input, not
                                        // of the group.
                                        var host = parsedFrames.Find(x => x.Frame.HostElement != null)?.Frame.HostElement;
                                        // AgregatePartsForQuantity writes ReqQuantity onto the
                                        // representative parts, so the PartType objects stored in
                                        // the dictionary are changed in place and also end up in
                                        // the job.
                                        var aggregatedParts = AgregatePartsForQuantity(part.Value, host, parsedFrames.FirstOrDefault().Frame.FrameAnalyzerConfig);
                                        if (aggregatedParts.IsNullOrEmptyIList() == false)
                                        {
                                            JobType job = new JobType();
                                            // The operator is the user name of the running Revit
                                            // application session, and it is the same value for
                                            // every job queued in this call.
                                            job.Operator = DocH.ActiveUiDocument.Application.Application.Username;
                                            // The array takes over the aggregated and ordered list
                                            // as it is, so the order of parts in the file is the
                                            // result of the member ordering setup.
                                            job.Parts = aggregatedParts.ToArray();
                                            // Stays empty when no frame has a host element, and
                                            // the Panel Type attribute is then written with an
                                            // empty hint.
                                            string hostRelatedToElements = "";
                                            if (host != null)
                                            {
                                                // The element name is used only when the host has no
                                                // category; a category name replaces it otherwise.
                                                hostRelatedToElements = host.Name;
                                                if (host.Category != null)
                                                {
                                                    // A single trailing "s" is dropped from the category
                                                    // name, so "Walls" becomes "Wall". A name not ending
                                                    // in "s" is used as is.
                                                    hostRelatedToElements = host.Category.Name.EndsWith("s") ? host.Category.Name.Substring(0, host.Category.Name.Length - 1) : host.Category.Name;
                                                }
                                            }
                                            FillJobProjectInfoAttributes(job, hostRelatedToElements, parsedFrames.FirstOrDefault().Frame.FrameAnalyzerConfig);

                                            // The file name is generated from all input frames,
                                            // not only this group. Groups then differ only by key,
                                            // joined-name value or the "(n)" suffix.
                                            string name = _fileNameAndFolderCachedProvider.Provide(parsedFrames.FirstOrDefault().Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(parsedFrames);
                                            // A null or whitespace key leaves the generated name
                                            // unchanged, so the file without a key keeps the plain
                                            // generated name.
                                            if (string.IsNullOrWhiteSpace(part.Key) == false)
                                            {
                                                var arrayName = name.Split('_').ToList();
                                                // The part key is spliced into the generated name as
                                                // an extra "_" segment. With more than two segments
                                                // it goes in at index 2, with one segment at the
                                                // front, and with exactly two in the middle. With
                                                // key "K": "A_B_C.xml" becomes "A_B_K_C.xml",
                                                // "A.xml" becomes "K_A.xml", and "A_B.xml" becomes
                                                // "A_K_B.xml".
                                                arrayName.Insert(arrayName.Count > 2 ? 2 : arrayName.Count == 1 ? 0 : 1, part.Key);
                                                name = string.Join("_", arrayName);
                                            }
                                            // The extension is taken now so that the joined-name
                                            // branch below can put the generated extension back
                                            // onto a replacement name.
                                            string fileExtextion = Path.GetExtension(name);

                                            // When a frame in the group has a joined-name value,
                                            // that value replaces the generated name. The part key
                                            // is appended after "_" and the generated extension is
                                            // kept, e.g. value "W1", key "K", ".xml" gives
                                            // "W1_K.xml".
                                            if (joinedFileNameParameter != null)
                                            {
                                                // The first frame in group order with a non-blank
                                                // value supplies the name. Values on the other
                                                // frames are ignored, even when they differ from it.
                                                var w = group.ToList().Find(x => string.IsNullOrWhiteSpace(ParameterInfoBase.GetParameter(x.Frame.HostElement, joinedFileNameParameter).GetParameterValueString(false)) == false);
                                                // When no frame in the group has a value, the
                                                // generated name, with any key spliced into it, is
                                                // kept unchanged.
                                                if (w != null)
                                                {
                                                    name = ParameterInfoBase.GetParameter(w.Frame.HostElement, joinedFileNameParameter).GetParameterValueString(false);
                                                    if (string.IsNullOrWhiteSpace(part.Key) == false)
                                                    {
                                                        name = name + "_" + part.Key;
                                                    }
                                                    name = name + fileExtextion;
                                                }
                                            }

                                            //Обеспечиваем уникальность имени файла в пакете файлов
                                            string nameWithoutExt = Path.GetFileNameWithoutExtension(name);
                                            namesWithoutExtesion.Add(nameWithoutExt);
                                            // The count includes the name just added, so the first
                                            // file keeps its plain name. Later duplicates get the
                                            // running count: the second becomes "name(2)" and the
                                            // third "name(3)". The list spans every group of this
                                            // call, so names stay unique across all joined files.
                                            int qty = namesWithoutExtesion.FindAll(x => x == nameWithoutExt).Count;
                                            // Only the plain name is recorded in the list, never
                                            // the numbered form. For example, a third "W1_K.xml"
                                            // in one group gives a count of 3 and becomes
                                            // "W1_K(3).xml", and a later name that really is
                                            // "W1_K(2)" is not counted as a clash with the
                                            // numbered file.
                                            if (qty > 1)
                                            {
                                                nameWithoutExt = $"{nameWithoutExt}({qty})";
                                                name = nameWithoutExt + fileExtextion;
                                            }

                                            // The configuration stored with the job comes from the
                                            // group's first frame. PersistData uses it to choose
                                            // the target folder.
                                            JobsForPersistance.Add(Tuple.Create(name, group.FirstOrDefault().Frame.FrameAnalyzerConfig, job));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // This branch runs when no frame asks for joining or when there is only
                        // one frame. Every non-empty beam layer of every frame yields its own set
                        // of files, named from that frame alone.
                        List<string> namesWithoutExt = new List<string>();

                        foreach (var frame in parsedFrames)
                        {
                            foreach (var parsedLayer in frame.ParsedLayers)
                            {
                                // A layer that is not a ParsedLayerFrame, or that has no beams,
                                // produces no files.
                                ParsedLayerFrame parsedLayerByBeams = parsedLayer as ParsedLayerFrame;
                                if (parsedLayerByBeams?.ParsedBeams.IsNullOrEmptyIList() == false)
                                {
                                    var tempParts = new List<PartType>();
                                    // The mark and its override are read again for each layer but
                                    // come from the same host, so all layers of one frame share
                                    // the same unit value.
                                    var mark = CNCElementCollection.GetFM_SortMark(frame.Frame.HostElement, true);
                                    var markOverride = frame.Frame.HostElement.GetParameterValueString((BuiltInParameter)(-1150420));
                                    if (string.IsNullOrWhiteSpace(markOverride) == false)
                                    {
                                        mark = markOverride;
                                    }
                                    // The part counter restarts for each layer, so auto numbers
                                    // are unique only within one layer's files.
                                    _partId = 1;

                                    foreach (var pb in parsedLayerByBeams.ParsedBeams)
                                    {
                                        // A null result from CreatePart drops only that one beam;
                                        // the counter has still advanced if the beam got an
                                        // automatic number before it failed.
                                        var part = CreatePart(pb, frame.Frame.FrameAnalyzerConfig);
                                        if (part != null)
                                        {
                                            if (frame.Frame.HostElement is Autodesk.Revit.DB.View)
                                            {
                                                part.Unit = pb.ParsedBeam.HostMark();
                                            }
                                            else
                                            {
                                                part.Unit = string.IsNullOrWhiteSpace(mark) == false ? mark : pb.ParsedBeam.HostMark();
                                            }
                                            tempParts.Add(part);
                                        }
                                    }

                                    // Holds the files of this layer in output order: the detail
                                    // group first when one exists, then one group for each
                                    // separate-files value.
                                    List<IGrouping<string, PartType>> groups = new List<IGrouping<string, PartType>>();

                                    // Only this frame's configuration decides here; without the
                                    // flag, detail parts stay among the regular parts and are
                                    // split by the parameter value like any other part.
                                    if (frame.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup.ExportWoodDetailsToSeparateFile == true)
                                    {
                                        var detailParts = tempParts.FindAll(x => TotalFrameHelperUtils.IsDetail(x.ParsedBeam.ParsedBeam.E));
                                        if (detailParts.IsNullOrEmptyIList() == false)
                                        {
                                            tempParts.RemoveAll(x => TotalFrameHelperUtils.IsDetail(x.ParsedBeam.ParsedBeam.E));
                                            // The detail group is added first, so its file is
                                            // numbered before same-named regular files.
                                            groups.Add(new Grouping<string, PartType>(frame.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup.DetailsFileNameSuffix, detailParts));
                                        }
                                    }

                                    // Runs after detail removal, so the regular groups hold only
                                    // non-detail parts. When a part has no parsed beam, the
                                    // null-conditional chain passes a null element to the
                                    // parameter lookup.
                                    var tempGroups = tempParts.GroupBy(x => ParameterInfoBase.GetParameter(x.ParsedBeam?.ParsedBeam?.E, frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter).GetParameterValueString(false));

                                    if (tempGroups.Any())
                                    {
                                        groups.AddRange(tempGroups);
                                    }

                                    // The list is empty when every beam failed CreatePart and no
                                    // details were split off; the layer then adds no job.
                                    if (groups.Any())
                                    {
                                        foreach (var parts in groups)
                                        {
                                            // The host element and configuration of this frame
                                            // drive aggregation and ordering for each file.
                                            var aggregatedParts = AgregatePartsForQuantity(parts.ToList(), frame.Frame.HostElement, frame.Frame.FrameAnalyzerConfig);
                                            if (aggregatedParts.IsNullOrEmptyIList() == false)
                                            {
                                                JobType job = new JobType();
                                                job.Operator = DocH.ActiveUiDocument.Application.Application.Username;
                                                job.Parts = aggregatedParts.ToArray();
                                                // The panel type comes from this frame's own host,
                                                // whereas the joined branch takes it from the first
                                                // frame in the input that has a host.
                                                string host = "";
                                                if (frame.Frame.HostElement != null)
                                                {
                                                    host = frame.Frame.HostElement.Name;
                                                    if (frame.Frame.HostElement.Category != null)
                                                    {
                                                        host = frame.Frame.HostElement.Category.Name.EndsWith("s") ? frame.Frame.HostElement.Category.Name.Substring(0, frame.Frame.HostElement.Category.Name.Length - 1) : frame.Frame.HostElement.Category.Name;
                                                    }
                                                }
                                                FillJobProjectInfoAttributes(job, host, frame.Frame.FrameAnalyzerConfig);

                                                // The generator receives only this frame, and it
                                                // gets that same input for every layer of the frame.
                                                // Files of different layers are then told apart only
                                                // by their key or by the "(n)" suffix.
                                                string name = _fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider
                                                                                                            .GenerateFileName(new List<IParsedHost> { frame });

                                                if (string.IsNullOrWhiteSpace(parts.Key) == false)
                                                {
                                                    var arrayName = name.Split('_').ToList();
                                                    // Same splice rule as in the joined path: index 2
                                                    // when there are more than two "_" segments, index 0
                                                    // for one segment, index 1 for exactly two.
                                                    arrayName.Insert(arrayName.Count > 2 ? 2 : arrayName.Count == 1 ? 0 : 1, parts.Key);
                                                    name = string.Join("_", arrayName);
                                                }

                                                //Обеспечиваем уникальность имени файла в пакете файлов.
                                                string nameWithoutExt = name.Replace(_fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention, "");
                                                namesWithoutExt.Add(nameWithoutExt);
                                                // The first occurrence keeps its name and later ones
                                                // get "(2)", "(3)" and so on. The list is shared by
                                                // all frames and layers in this call, so clashes
                                                // between different frames are also numbered.
                                                int qty = namesWithoutExt.FindAll(x => x == nameWithoutExt).Count;
                                                // For example, a base name "A_B" produced for the
                                                // third time gives a count of 3, and the file
                                                // becomes "A_B(3)" followed by the extension.
                                                if (qty > 1)
                                                {
                                                    nameWithoutExt = $"{nameWithoutExt}({qty})";
                                                    name = nameWithoutExt + _fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention;
                                                }
                                                // This branch stores the frame's own configuration
                                                // with the job, so PersistData resolves the target
                                                // folder separately for each frame.
                                                JobsForPersistance.Add(Tuple.Create(name, frame.Frame.FrameAnalyzerConfig, job));
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            // Any exception stops further processing silently. Jobs already queued stay queued,
            // and the list keeps growing across calls because it is never cleared here.
            return JobsForPersistance.Any();
        }

        #region JobAttributes

        /// <summary>
        /// Replaces any AttDefs already on the job with a new five-entry array. The titles are
        /// fixed English text, and only the hints vary: the exporter text, the software name and
        /// version, the project name and object number from the export configuration, and the panel
        /// type passed in by the caller.
        /// </summary>
        private void FillJobProjectInfoAttributes(JobType job, string panelType, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            // Always exactly five user attributes in a fixed order. Slot 5 carries the panel type
            // derived from the host category.
            job.AttDefs = new AttDefType[5];
            AttDefType attDf1 = new AttDefType();
            attDf1.Name = UserAttDefEnumerateType.User_Attribut_1;
            attDf1.Title = "File Created by";
            attDf1.Hint = "\"PELRELIA\" CNC Exporter";
            job.AttDefs[0] = attDf1;

            AttDefType attDf2 = new AttDefType();
            attDf2.Name = UserAttDefEnumerateType.User_Attribut_2;
            attDf2.Title = "Software";
            // Name and version are read from CurrentPackage at run time, so every file records the
            // software build that produced it.
            attDf2.Hint = $"{CurrentPackage.Component.DisplayName} {CurrentPackage.Component.DisplayVersion}";
            job.AttDefs[1] = attDf2;

            AttDefType attDf3 = new AttDefType();
            attDf3.Name = UserAttDefEnumerateType.User_Attribut_3;
            attDf3.Title = "Project Name";
            // Project name and object number are copied as they are stored in the export
            // configuration, with no formatting or validation.
            attDf3.Hint = frameAnalyzerConfig.ExportConfig.ProjectNameValue;
            job.AttDefs[2] = attDf3;

            AttDefType attDf4 = new AttDefType();
            attDf4.Name = UserAttDefEnumerateType.User_Attribut_4;
            attDf4.Title = "Object Number";
            attDf4.Hint = frameAnalyzerConfig.ExportConfig.ObjectNumberValue;
            job.AttDefs[3] = attDf4;

            AttDefType attDf5 = new AttDefType();
            attDf5.Name = UserAttDefEnumerateType.User_Attribut_5;
            attDf5.Title = "Panel Type";
            attDf5.Hint = panelType;
            job.AttDefs[4] = attDf5;
        }

        #endregion JobAttributes

        #region ObjectInfomation

        /// <summary>
        /// Collapses parts that PartsAreSame accepts as equal into one representative whose
        /// ReqQuantity is the size of its match set, and then orders the representatives. On an
        /// exception the original list is used instead; representatives already given a quantity
        /// keep it. The host argument plays no part in the result. The cost grows with the square
        /// of the part count.
        /// </summary>
        public List<PartType> AgregatePartsForQuantity(List<PartType> parts, Element host, FrameAnalyzerConfiguration frameAnalyzerConfiguration)
        {
            var aggregatedParts = new List<PartType>();
            try
            {
                // Indices already covered by an output entry. A t index is recorded as soon as it
                // matches the current i, so later iterations do not start a new entry for it.
                var indexedUsed = new List<int>();
                for (var i = 0; i < parts.Count; i++)
                {
                    // An index already absorbed into an earlier part is skipped, so each part is
                    // counted in exactly one output entry. The list may hold an index twice, which
                    // does not change the Any check.
                    if (indexedUsed.Any(index => index == i) == false)
                    {
                        indexedUsed.Add(i);

                        List<PartType> tempParts = new List<PartType>();
                        // The inner loop compares parts[i] with every other index, whether used or
                        // not, so its count includes every part that PartsAreSame accepts as equal
                        // to it.
                        for (var t = 0; t < parts.Count; t++)
                        {
                            if (t == i)
                            {
                                tempParts.Add(parts[i]);
                            }
                            else
                            {
                                if (PartsAreSame(parts[i], parts[t]))
                                {
                                    indexedUsed.Add(t);
                                    tempParts.Add(parts[t]);
                                }
                            }
                        }

                        // Quantity counts the part itself plus every later or earlier part that
                        // PartsAreSame accepts. Only parts[i] is kept as the representative. For
                        // five parts where three match, the result has three entries and one of
                        // them carries ReqQuantity 3.
                        parts[i].ReqQuantity = tempParts.Count;
                        aggregatedParts.Add(parts[i]);
                    }
                }
            }
            catch
            {
                aggregatedParts = parts;
            }

            // Ordering runs on whichever list survived above, so when aggregation fails the
            // unaggregated parts are still ordered.
            return OrderMemebers(aggregatedParts, frameAnalyzerConfiguration);
        }

        /// <summary>
        /// Ordering errors are swallowed and the aggregated order is returned unchanged.
        /// </summary>
        private List<PartType> OrderMemebers(List<PartType> agragatedParts, FrameAnalyzerConfiguration frameAnalyzerConfiguration)
        {
            try
            {
                // The ordering setup is looked up by the Guid stored in the export config. When
                // nothing matches, parts are ordered by element id.
                var orderingSetup = _membersOrderingCollectionProvider?.Provide()?.Find(x => x.Guid == frameAnalyzerConfiguration?.ExportConfig.MembersOrderingSetup.Guid);
                // A null provider, a null list from it, a null configuration or a Guid that
                // matches nothing all end up here, because the null-conditional chain yields null
                // instead of throwing.
                if (orderingSetup == null)
                {
                    orderingSetup = new OrderByElementsId();
                }

                // Order receives one element per part, so two parts built from the same element
                // pass it twice. The result serves only as a rank lookup by element id.
                var orderedMembers = orderingSetup.Order(agragatedParts.Select(x => x.ParsedBeam.ParsedBeam.E).ToList());
                // FindIndex gives -1 for a part whose element is missing from the ordered list,
                // which sorts it before all others. OrderBy is stable, so parts with equal index
                // keep their aggregation order.
                agragatedParts = agragatedParts.OrderBy(d => orderedMembers.FindIndex(x => x.Id == d.ParsedBeam.ParsedBeam.E.Id)).ToList();
            }
            catch (Exception e)
            {
                // ignored
            }

            return agragatedParts;
        }

        /// <summary>
        /// Decides whether two parts can share one output entry with a combined quantity. Any
        /// exception, for example from a null part, counts as not equal, so a part that cannot be
        /// compared stays a separate entry.
        /// </summary>
        private bool PartsAreSame(PartType p1, PartType p2)
        {
            try
            {
                // All six header fields must match before operations are compared. Parts whose
                // PartId came from the _partId counter in CreatePart carry distinct ids, so they
                // never merge with each other.
                if (p1.PartId == p2.PartId &&
                    (p1.Name == p2.Name) &&
                    (p1.Dimension == p2.Dimension) &&
                    Utilities.DoubleUtilities.IsDoublesEqual(p1.Length, p2.Length) &&
                    Utilities.DoubleUtilities.IsDoublesEqual(p1.Width, p2.Width) &&
                    Utilities.DoubleUtilities.IsDoublesEqual(p1.Height, p2.Height))
                {
                    // Both null counts as equal. If only one side is null, no branch returns true
                    // and the method ends with false.
                    if (p1.Operations == null && p2.Operations == null)
                    {
                        return true;
                    }
                    if (p1.Operations != null && p2.Operations != null)
                    {
                        // The same rule applies one level down: two null Items arrays match each
                        // other, and a null on only one side falls through to false.
                        if (p1.Operations.Items == null && p2.Operations.Items == null)
                        {
                            return true;
                        }
                        if (p1.Operations.Items != null && p2.Operations.Items != null)
                        {
                            // Operations are matched as a multiset, so order inside Items does not
                            // matter. Each operation of p1 must find an unused operation of p2 of
                            // the same runtime type with equal key fields.
                            if (p1.Operations.Items.Count() == p2.Operations.Items.Count())
                            {
                                var count = p1.Operations.Items.Count();
                                // Indices of p2 already paired with an operation of p1. The list
                                // is kept across the whole outer loop so that no p2 operation is
                                // paired twice.
                                var indexedUsed = new List<int>();

                                for (var i = 0; i < count; i++)
                                {
                                    var operationIsPresentInSecondCollection = false;
                                    //Пеерибираем остальные операции в поисках аналогов первой операции
                                    for (int j = 0; j < count; j++)
                                    {
                                        // Each index of p2 is consumed at most once, which keeps
                                        // two equal operations in p1 from both matching a single
                                        // one in p2. The matching is greedy: the first acceptable
                                        // j wins.
                                        if (!indexedUsed.Any(x => x == j) && p1.Operations.Items.ElementAt(i).GetType() == p2.Operations.Items.ElementAt(j).GetType())
                                        {
                                            var type = p1.Operations.Items.ElementAt(i).GetType();

                                            // Each type branch moves on to the next j when a field
                                            // differs and breaks out with a match on success.
                                            // Values are compared as already converted millimetres
                                            // and degrees, so the IsDoublesEqual tolerance applies
                                            // in those units.
                                            if (type == typeof(SawCutType))
                                            {
                                                var cut1 = p1.Operations.Items.ElementAt(i) as SawCutType;
                                                var cut2 = p2.Operations.Items.ElementAt(j) as SawCutType;
                                                // Only the listed fields decide equality for a saw
                                                // cut. Other fields of SawCutType do not prevent
                                                // merging.
                                                if ((cut1.ReferenceSide != cut2.ReferenceSide) ||
                                                    (cut1.Orientation != cut2.Orientation) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Angle, cut2.Angle) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Bevel, cut2.Bevel) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.LengthMeas, cut2.LengthMeas) == false))
                                                {
                                                    continue;
                                                }

                                                operationIsPresentInSecondCollection = true;
                                                indexedUsed.Add(j);
                                                break;
                                            }
                                            // Both seat cuts and window mounds become SeatCutType,
                                            // so an operation of either origin can match an
                                            // operation of the other.
                                            if (type == typeof(SeatCutType))
                                            {
                                                var cut1 = p1.Operations.Items.ElementAt(i) as SeatCutType;
                                                var cut2 = p2.Operations.Items.ElementAt(j) as SeatCutType;
                                                if ((cut1.ReferenceSide != cut2.ReferenceSide) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.LengthMeas, cut2.LengthMeas) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Length, cut2.Length) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.CrossMeas2, cut2.CrossMeas2) == false) ||
                                                    (cut1.LengthOrientation != cut2.LengthOrientation) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Rotation, cut2.Rotation) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Angle, cut2.Angle) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Bevel, cut2.Bevel) == false))
                                                {
                                                    continue;
                                                }

                                                operationIsPresentInSecondCollection = true;
                                                indexedUsed.Add(j);
                                                break;
                                            }
                                            // RafterSpikeDrilling is set to False by
                                            // CreateBirdsMouthCut, the only builder of
                                            // BirdsMouthType shown, so that field never separates
                                            // two bird's mouths made here.
                                            if (type == typeof(BirdsMouthType))
                                            {
                                                var cut1 = p1.Operations.Items.ElementAt(i) as BirdsMouthType;
                                                var cut2 = p2.Operations.Items.ElementAt(j) as BirdsMouthType;
                                                if ((cut1.ReferenceSide != cut2.ReferenceSide) ||
                                                    (cut1.RafterSpikeDrilling != cut2.RafterSpikeDrilling) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.RoofSlopeAngle, cut2.RoofSlopeAngle) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.LengthMeas, cut2.LengthMeas) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Depth, cut2.Depth) == false))
                                                {
                                                    continue;
                                                }

                                                operationIsPresentInSecondCollection = true;
                                                indexedUsed.Add(j);
                                                break;
                                            }
                                            // Drilling, hinge hole and hole cuts are all written
                                            // as DrillingType, so they are compared with one
                                            // another using the ten listed fields.
                                            if (type == typeof(DrillingType))
                                            {
                                                var cut1 = p1.Operations.Items.ElementAt(i) as DrillingType;
                                                var cut2 = p2.Operations.Items.ElementAt(j) as DrillingType;
                                                if ((cut1.ReferenceSide != cut2.ReferenceSide) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.LengthMeas, cut2.LengthMeas) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.DrillDiam, cut2.DrillDiam) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.CountersinkDepth, cut2.CountersinkDepth) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.CountersinkDiam, cut2.CountersinkDiam) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.HoleDepth, cut2.HoleDepth) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.CrossMeas1, cut2.CrossMeas1) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.CrossMeas2, cut2.CrossMeas2) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Angle, cut2.Angle) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Bevel, cut2.Bevel) == false))
                                                {
                                                    continue;
                                                }

                                                operationIsPresentInSecondCollection = true;
                                                indexedUsed.Add(j);
                                                break;
                                            }
                                            // Housings come from mortise cuts, window mortises,
                                            // and circle, rectangle or window holes. All of them
                                            // are compared by the nine listed fields, whatever cut
                                            // type they came from.
                                            if (type == typeof(HousingType))
                                            {
                                                var cut1 = p1.Operations.Items.ElementAt(i) as HousingType;
                                                var cut2 = p2.Operations.Items.ElementAt(j) as HousingType;
                                                if ((cut1.ReferenceSide != cut2.ReferenceSide) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.LengthMeas, cut2.LengthMeas) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Length, cut2.Length) == false) ||
                                                    (cut1.LengthOrientation != cut2.LengthOrientation) ||
                                                    (cut1.WidthOrientation != cut2.WidthOrientation) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.CrossMeas1, cut2.CrossMeas1) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.CrossMeas2, cut2.CrossMeas2) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Angle, cut2.Angle) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Bevel, cut2.Bevel) == false))
                                                {
                                                    continue;
                                                }

                                                operationIsPresentInSecondCollection = true;
                                                indexedUsed.Add(j);
                                                break;
                                            }
                                            // Plain mortises and slot mortises both arrive as
                                            // MortiseType and are compared together by the listed
                                            // fields.
                                            if (type == typeof(MortiseType))
                                            {
                                                var cut1 = p1.Operations.Items.ElementAt(i) as MortiseType;
                                                var cut2 = p2.Operations.Items.ElementAt(j) as MortiseType;
                                                if ((cut1.ReferenceSide != cut2.ReferenceSide) ||
                                                    (cut1.LengthLocation != cut2.LengthLocation) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.LengthMeas, cut2.LengthMeas) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.CornerRadius, cut2.CornerRadius) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Length, cut2.Length) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Width, cut2.Width) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Depth, cut2.Depth) == false) ||
                                                    (cut1.CrossMeasSpecified != cut2.CrossMeasSpecified) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.CrossMeas, cut2.CrossMeas) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.Angle, cut2.Angle) == false))
                                                {
                                                    continue;
                                                }

                                                operationIsPresentInSecondCollection = true;
                                                indexedUsed.Add(j);
                                                break;
                                            }
                                            if (type == typeof(MarkingType))
                                            {
                                                var cut1 = p1.Operations.Items.ElementAt(i) as MarkingType;
                                                var cut2 = p2.Operations.Items.ElementAt(j) as MarkingType;
                                                // Markings compare side, the CrossMeas flag,
                                                // position and double-marking gap only. The
                                                // CrossMeas value itself is not part of the test.
                                                if ((cut1.ReferenceSide != cut2.ReferenceSide) ||
                                                    (cut1.CrossMeasSpecified != cut2.CrossMeasSpecified) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.LengthMeas, cut2.LengthMeas) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.DoubleMarkingDist, cut2.DoubleMarkingDist) == false)
                                                   )
                                                {
                                                    continue;
                                                }

                                                operationIsPresentInSecondCollection = true;
                                                indexedUsed.Add(j);
                                                break;
                                            }
                                            // Layout lines are produced only alongside position
                                            // markings, and they compare by side, reference edge,
                                            // position and marking gap.
                                            if (type == typeof(LayoutLineType))
                                            {
                                                var cut1 = p1.Operations.Items.ElementAt(i) as LayoutLineType;
                                                var cut2 = p2.Operations.Items.ElementAt(j) as LayoutLineType;
                                                if ((cut1.ReferenceSide != cut2.ReferenceSide) ||
                                                    (cut1.ReferenceEdge != cut2.ReferenceEdge) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.LengthMeas, cut2.LengthMeas) == false) ||
                                                    (Utilities.DoubleUtilities.IsDoublesEqual(cut1.DoubleMarkingDist, cut2.DoubleMarkingDist) == false))
                                                {
                                                    continue;
                                                }

                                                operationIsPresentInSecondCollection = true;
                                                indexedUsed.Add(j);
                                                break;
                                            }
                                            // Any text output matches any other text output of the
                                            // same type. Labels with different text or position
                                            // therefore do not block merging.
                                            if (type == typeof(HHTextType))
                                            {
                                                operationIsPresentInSecondCollection = true;
                                                indexedUsed.Add(j);
                                                break;
                                            }
                                        }
                                    }

                                    // Operation types with no branch above never set the flag, so
                                    // a part carrying such operations never counts as the same as
                                    // another part. This covers arch, V, contour, tenon and
                                    // similar types.
                                    if (!operationIsPresentInSecondCollection)
                                    {
                                        return false;
                                    }
                                }

                                // Reached only when every operation of p1 found its own partner,
                                // so the count equals the number of operations.
                                if (indexedUsed.Count == count)
                                {
                                    return true;
                                }

                            }
                        }
                    }
                }
            }
            catch
            {
                //ignored
            }

            // Reached when the header fields differ, when only one side lacks operations or items,
            // when the operation counts differ, or after an exception.
            return false;
        }

        #endregion ObjectInfomation

        /// <summary>
        /// Builds one part from a parsed beam: header values from the element and its solids, then
        /// an ordered list of operations. The beam's Cuts list is changed as a side effect, because
        /// it is grouped, sorted and reduced. Any exception returns null, which leaves the beam out
        /// of the output.
        /// </summary>
        private PartType CreatePart(IParsedBeamWithCuts analyzedBeam, FrameAnalyzerConfiguration frameAnalyzerConfiguration)
        {
            try
            {
                PartType part = new PartType();
                // The source beam stays on the part, and later steps reach its element through it
                // for the separate-files grouping, detail checks and member ordering.
                part.ParsedBeam = analyzedBeam;
                // A part number of -1 means none is set, so the running _partId counter supplies a
                // number. The counter restarts at 1 per group or layer, which is why ids repeat
                // across files.
                part.Name = analyzedBeam.ParsedBeam.BeamCNCPartNameOrId();
                // The part number is read from the element as an int, and the value -1 is what
                // triggers the counter fallback below.
                part.PartId = analyzedBeam.ParsedBeam.BeamCNCPartNumberAsInt();

                if (part.PartId == -1)
                {
                    part.PartId = _partId;
                    _partId++;
                }

                // Grade is read by its literal parameter name from the instance element, not from
                // its type.
                part.Grade = analyzedBeam.ParsedBeam.E.GetParameterValueString("FM Wood Grade");

                part.Dimension = PartDimensionEnumerationType.Rectangular;
                // I-beam sections also carry chord height and web width, read from the type
                // parameters and converted to rounded millimetres.
                if (BeamUtils.IsIBeam(analyzedBeam.ParsedBeam.E as FamilyInstance))
                {
                    part.Dimension = PartDimensionEnumerationType.IBeam;
                    var chordHeightApi = (analyzedBeam.ParsedBeam.E as FamilyInstance).Symbol.GetParameterValueAsDoubleNotNullable("FM tf");
                    part.ChordHeight = chordHeightApi.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                    var webWidthApi = (analyzedBeam.ParsedBeam.E as FamilyInstance).Symbol.GetParameterValueAsDoubleNotNullable("tw");
                    part.WebWidth = webWidthApi.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                }
                // Dimensions come from the solid geometry, not from type parameters, so they
                // follow the actual cut body.
                part.Length = analyzedBeam.ParsedBeam.L_by_Solids.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                // Length is the only dimension that this method flags as specified.
                part.LengthSpecified = true;
                part.Width = analyzedBeam.ParsedBeam.W_by_Solids.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                part.Height = analyzedBeam.ParsedBeam.H_by_Solids.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);

                // Operations is created even for a beam without cuts. It then holds empty Items
                // and choice arrays, and PartsAreSame treats two such parts as equal, because both
                // counts are zero.
                part.Operations = new OperationsType();

                var items = new List<object>();
                // The list of choice values parallels items and holds the choice entry for each
                // operation object.
                var operationItemsChoise = new List<ItemsChoiceType>();
                // A beam with no cuts gets no operations at all: no default end cuts, labels or
                // position markings.
                if (analyzedBeam.Cuts.IsNullOrEmptyIList() == false)
                {
                    if (analyzedBeam.Cuts.Any(x => x.Type == CutType.HipAndRidge))
                    {
                        // Hip and ridge cuts are grouped before sorting, so the sort and the clean
                        // cut removal see the grouped form.
                        AlongSideCutParser.GroupAlongSideCuts(analyzedBeam);
                    }

                    //Убираем опции пилы торцевого пропила
                    analyzedBeam.Cuts = analyzedBeam.Cuts.OrderBy(x => x.DistanceFromStart1).ThenBy(x => x.Type == CutType.CleanCut && x.Position == CutPosition.StartCut).ThenBy(x => x.Type == CutType.CleanCut && x.Position == CutPosition.EndCut).ToList();
                    // The sort runs by distance from the start. At equal distance, other cuts come
                    // first, then end clean cuts, then start clean cuts, since false sorts before
                    // true in each ThenBy. Both flags start false and are set only by the helper
                    // called below.
                    var firstTenonOnStart = false;
                    var firstTenonOnEnd = false;
                    // This call may drop clean cuts and reports, through the two flags, whether a
                    // tenon sits first at either end. Both the default end cut and the default
                    // start cut below depend on these flags.
                    CutParsingHelperUtils.RemoveCleanCutsWhitchInterferenceWithTenons(analyzedBeam, ref firstTenonOnStart, ref firstTenonOnEnd);
                    // A square end cut (angle and bevel both π/2) is added ahead of the parsed
                    // cuts unless a tenon is first at the end or a parsed square end cut already
                    // exists. It uses reference side 3, Right orientation and LengthMeas 0.
                    if (firstTenonOnEnd == false && !analyzedBeam.Cuts.Any(cI => cI is MachineOperation && cI.Type == CutType.CleanCut
                                                                                                       && (cI as MachineOperation).Position == CutPosition.EndCut
                                                                                                       && Utilities.DoubleUtilities.IsDoublesEqual((cI as MachineOperation).Angle, Math.PI / 2)
                                                                                                       && Utilities.DoubleUtilities.IsDoublesEqual((cI as MachineOperation).Bevel, Math.PI / 2)))
                    {
                        // Angle and Bevel here are already in degrees, unlike the parsed cuts,
                        // which are compared in radians above.
                        items.Add(new HundeggerScValueObject.SawCutType
                        {
                            Angle = 90,
                            Bevel = 90,
                            ReferenceSide = 3,
                            Orientation = PartEndEnumerationType.Right,
                            LengthMeas = 0
                        });
                        operationItemsChoise.Add(ItemsChoiceType.SawCut);
                    }

                    // Parsed cuts are written in the sorted order. Each case calls one builder and
                    // adds only a non-null result, so a builder that fails drops only that one
                    // cut.
                    foreach (var cI in analyzedBeam.Cuts)
                    {
                        // A cut type without a case adds nothing and raises no error.
                        switch (cI.Type)
                        {
                            case CutType.CleanCut:
                                // The as-cast gives null when a cut's class does not fit its Type.
                                // The builder then fails inside its own try and returns null, so
                                // the cut is dropped.
                                var cut = CreateSawCutOperation(analyzedBeam.ParsedBeam, cI as MachineOperation);
                                if (cut != null)
                                {
                                    items.Add(cut);
                                    operationItemsChoise.Add(ItemsChoiceType.SawCut);
                                }

                                break;

                            case CutType.ArchCut:
                                var arcCut = CreateArchCutOperation(analyzedBeam.ParsedBeam, cI as ArcCut);
                                if (arcCut != null)
                                {
                                    items.Add(arcCut);
                                    operationItemsChoise.Add(ItemsChoiceType.ArchCut);
                                }

                                break;

                            case CutType.VCut:
                                var vCut = CreateVCutType(analyzedBeam.ParsedBeam, cI as VCutOperation);
                                if (vCut != null)
                                {
                                    items.Add(vCut);
                                    operationItemsChoise.Add(ItemsChoiceType.VCut);
                                }

                                break;

                            case CutType.SeatCut:
                                var seatCut = CreateSeatCut(analyzedBeam.ParsedBeam, cI as SeatCut);
                                if (seatCut != null)
                                {
                                    // Seat cuts, window mounds, bird's mouths, housings and
                                    // openings are always written with SplinterFree off, whatever
                                    // the parsed cut holds.
                                    seatCut.SplinterFree = HHBooleanType.False;
                                    items.Add(seatCut);
                                    // Seat cuts are tagged with the Lap choice value.
                                    operationItemsChoise.Add(ItemsChoiceType.Lap);
                                }

                                break;

                            case CutType.WindowMound:
                                // Window mounds reuse the seat cut builder and cast to SeatCut, so
                                // they produce the same operation type and the same choice value.
                                var windowCut = CreateSeatCut(analyzedBeam.ParsedBeam, cI as SeatCut);
                                if (windowCut != null)
                                {
                                    windowCut.SplinterFree = HHBooleanType.False;
                                    items.Add(windowCut);
                                    operationItemsChoise.Add(ItemsChoiceType.Lap);
                                }

                                break;

                            case CutType.BirdsMouth:
                                var birdsMouthSimpleCut = CreateBirdsMouthCut(analyzedBeam.ParsedBeam, cI as BirdMouthSimple);
                                if (birdsMouthSimpleCut != null)
                                {
                                    birdsMouthSimpleCut.SplinterFree = HHBooleanType.False;
                                    items.Add(birdsMouthSimpleCut);
                                    operationItemsChoise.Add(ItemsChoiceType.BirdsMouth);
                                }

                                break;

                            // Three cut types share one builder and the Drilling choice, so the
                            // output does not tell them apart.
                            case CutType.Drilling:
                            case CutType.HingeHole:
                            case CutType.Hole:
                                var drill = CreateDrillCut(analyzedBeam.ParsedBeam, cI as DrillCut);
                                if (drill != null)
                                {
                                    items.Add(drill);
                                    operationItemsChoise.Add(ItemsChoiceType.Drilling);
                                }

                                break;

                            case CutType.Morase:
                                // A Morase cut may arrive as a MachineOperation or as a housing
                                // cut: the machine form goes through CreateHousingFromMachineCut,
                                // and everything else through CreateHousing.
                                HousingType housingCutsMachines = null;
                                if (cI is MachineOperation)
                                {
                                    housingCutsMachines = CreateHousingFromMachineCut(analyzedBeam.ParsedBeam, cI as MachineOperation);
                                }
                                else
                                {
                                    housingCutsMachines = CreateHousing(analyzedBeam.ParsedBeam, cI as HousingCut);
                                }
                                if (housingCutsMachines != null)
                                {
                                    housingCutsMachines.SplinterFree = HHBooleanType.False;
                                    items.Add(housingCutsMachines);
                                    operationItemsChoise.Add(ItemsChoiceType.Housing);
                                }

                                break;

                            case CutType.WindowMorase:
                                // Window mortises always go through CreateHousing, which centres
                                // the housing both along its length and across its width.
                                var oldHousingCut = CreateHousing(analyzedBeam.ParsedBeam, cI as HousingCut);
                                if (oldHousingCut != null)
                                {
                                    oldHousingCut.SplinterFree = HHBooleanType.False;
                                    items.Add(oldHousingCut);
                                    operationItemsChoise.Add(ItemsChoiceType.Housing);
                                }

                                break;

                            case CutType.CircleHole:
                            case CutType.RectangleHole:
                            case CutType.WindowHole:
                                // Circle, rectangle and window holes all use CreateRectOpening and
                                // the Housing choice, so a circular hole is written as a housing
                                // as well.
                                var rectHole = CreateRectOpening(analyzedBeam.ParsedBeam, cI as RectHoleCut);
                                if (rectHole != null)
                                {
                                    rectHole.SplinterFree = HHBooleanType.False;
                                    items.Add(rectHole);
                                    operationItemsChoise.Add(ItemsChoiceType.Housing);
                                }

                                break;

                            case CutType.Mortise:
                            case CutType.SlotHMMortise:
                                // Both mortise kinds use one builder, and CreateMortiseCut tells
                                // them apart only when the shape is user defined.
                                var mortiseCut = CreateMortiseCut(analyzedBeam.ParsedBeam, cI as MortiseCut);
                                if (mortiseCut != null)
                                {
                                    items.Add(mortiseCut);
                                    operationItemsChoise.Add(ItemsChoiceType.Mortise);
                                }

                                break;

                            case CutType.HipAndRidge:
                                // Hip and ridge cuts are built from the grouped form that
                                // GroupAlongSideCuts produced before the sort.
                                var hipRidgeCut = CreateHipRidgeCut(analyzedBeam.ParsedBeam, cI as MachineOperation);
                                if (hipRidgeCut != null)
                                {
                                    items.Add(hipRidgeCut);
                                    operationItemsChoise.Add(ItemsChoiceType.HipRidgeCut);
                                }

                                break;

                            case CutType.ValleyRafterBirdMouth:
                                // Valley and sloping bird's mouths both cast to BirdMouthHipValley
                                // but map to different output types and different choice values.
                                var valleyRafterBirdsmouth = CreateValleyRafterBirdsmouth(analyzedBeam.ParsedBeam, cI as BirdMouthHipValley);
                                if (valleyRafterBirdsmouth != null)
                                {
                                    items.Add(valleyRafterBirdsmouth);
                                    operationItemsChoise.Add(ItemsChoiceType.ValleyRafterBirdsmouth);
                                }

                                break;

                            case CutType.SlopingBirdMouth:
                                var slopingBirdsmouth = CreateSlopingBirdsmouth(analyzedBeam.ParsedBeam, cI as BirdMouthHipValley);
                                if (slopingBirdsmouth != null)
                                {
                                    items.Add(slopingBirdsmouth);
                                    operationItemsChoise.Add(ItemsChoiceType.SlopingBirdsmouth);
                                }

                                break;

                            case CutType.DovetailMortise:
                                HundeggerScValueObject.DovetailMortiseType dovetailMortise = CreateDovtailMortiseCut(analyzedBeam.ParsedBeam, cI as DovetailMortise);
                                if (dovetailMortise != null)
                                {
                                    items.Add(dovetailMortise);
                                    operationItemsChoise.Add(ItemsChoiceType.DovetailMortise);
                                }

                                break;

                            case CutType.DovetailJoint:
                                // DovetailJoint and DovetailTenon both produce DovetailTenonType
                                // with the DovetailTenon choice. They differ only in their source
                                // class and in which length property is read.
                                HundeggerScValueObject.DovetailTenonType dovetailTenonType = CreateDovetailMortiseTenonTypeCut(analyzedBeam.ParsedBeam, cI as TenonFromDovetailMortiseDetail);
                                if (dovetailTenonType != null)
                                {
                                    items.Add(dovetailTenonType);
                                    operationItemsChoise.Add(ItemsChoiceType.DovetailTenon);
                                }

                                break;

                            case CutType.DovetailTenon:
                                HundeggerScValueObject.DovetailTenonType dovetailMorseTenonType = CreateDovetailTenonTypeCut(analyzedBeam.ParsedBeam, cI as DovetailTenon);
                                if (dovetailMorseTenonType != null)
                                {
                                    items.Add(dovetailMorseTenonType);
                                    operationItemsChoise.Add(ItemsChoiceType.DovetailTenon);
                                }

                                break;

                            case CutType.Tenon:
                                HundeggerScValueObject.TenonType tenonType = CreateTenonTypeCut(analyzedBeam.ParsedBeam, cI as Tenon);
                                if (tenonType != null)
                                {
                                    items.Add(tenonType);
                                    operationItemsChoise.Add(ItemsChoiceType.Tenon);
                                }
                                break;

                            case CutType.StairsContour:
                                // Stair contours are written as a profile contour element, built
                                // from arch parameters rather than from curves.
                                HundeggerScValueObject.ProfileContourType profileContourType = CreateProfileContourTypeCut(analyzedBeam.ParsedBeam, cI as ProfileArchCotour);
                                if (profileContourType != null)
                                {
                                    items.Add(profileContourType);
                                    operationItemsChoise.Add(ItemsChoiceType.ProfileContour);
                                }

                                break;

                            case CutType.ProfileContourCut:
                                // Only the free contour builder receives the configuration,
                                // because it needs the contour cut speed and the depth offset.
                                HundeggerScValueObject.ContourType uniqueContourCut = CreateContourTypeCut(analyzedBeam.ParsedBeam, cI as ProfileContourCut, frameAnalyzerConfiguration);
                                if (uniqueContourCut != null)
                                {
                                    items.Add(uniqueContourCut);
                                    operationItemsChoise.Add(ItemsChoiceType.Contour);
                                }

                                break;

                            case CutType.BraceShoulder:
                                // A brace shoulder takes its SplinterFree flag from the cut
                                // itself, unlike the housing-type cuts above, which force it off.
                                HundeggerScValueObject.BraceShoulderType braceShoulderType = CreateBraceShoulderTypeCut(analyzedBeam.ParsedBeam, cI as BraceShoulder);
                                if (braceShoulderType != null)
                                {
                                    items.Add(braceShoulderType);
                                    operationItemsChoise.Add(ItemsChoiceType.BraceShoulder);
                                }

                                break;
                        }
                    }

                    //и противоположно выполненного
                    if (firstTenonOnStart == false)
                    {
                        // Mirror of the end rule: a square start cut is appended after all parsed
                        // cuts unless a tenon is first at the start or a square start clean cut
                        // exists. Its LengthMeas is the full solid length in millimetres.
                        if (!analyzedBeam.Cuts.Any(cI => cI is MachineOperation && cI.Type == CutType.CleanCut
                                                                               && (cI as MachineOperation).Position == CutPosition.StartCut
                                                                               && Utilities.DoubleUtilities.IsDoublesEqual((cI as MachineOperation).Angle, Math.PI / 2)
                                                                               && Utilities.DoubleUtilities.IsDoublesEqual((cI as MachineOperation).Bevel, Math.PI / 2)))
                        {
                            // Together with the default end cut, this places the Right default at
                            // LengthMeas 0 and the Left default at the full length, for example at
                            // 0 and 3000 for a 3000 mm beam.
                            items.Add(new HundeggerScValueObject.SawCutType
                            {
                                Angle = 90,
                                Bevel = 90,
                                ReferenceSide = 3,
                                Orientation = PartEndEnumerationType.Left,
                                LengthMeas = analyzedBeam.ParsedBeam.L_by_Solids.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument)
                            });
                            operationItemsChoise.Add(ItemsChoiceType.SawCut);
                        }
                    }

                    //Пометки длины
                    var labels = CreateBeamLabelMarking(analyzedBeam.ParsedBeam, frameAnalyzerConfiguration);
                    if (labels.IsNullOrEmptyIList() == false)
                    {
                        foreach (var label in labels)
                        {
                            items.Add(label);
                            operationItemsChoise.Add(ItemsChoiceType.TextOutput);
                        }
                    }

                    //Пометки позиции
                    var positionsMarkings = AddPositionMarkings(analyzedBeam, frameAnalyzerConfiguration);
                    if (positionsMarkings.IsNullOrEmptyIList() == false)
                    {
                        // Position markings are written in increasing LengthMeas order. Items
                        // without a readable LengthMeas sort as 0 and come first.
                        positionsMarkings = positionsMarkings.OrderBy(x => GetLenghtMeas(x.Item1)).ToList();
                        // Both lists are taken from the same sorted tuples, so each marking,
                        // layout line or label stays paired with its own choice value.
                        items.AddRange(positionsMarkings.Select(x => x.Item1).ToList());
                        operationItemsChoise.AddRange(positionsMarkings.Select(x => x.Item2).ToList());
                    }
                }

                // Items and the choice array are filled in step, one choice per item. Their
                // indices must stay aligned for serialization.
                part.Operations.Items = items.ToArray();
                // The two arrays have equal length, because every add in this method appends to
                // both lists together.
                part.Operations.OperationChoiseTypeArray = operationItemsChoise.ToArray();

                return part;
            }
            catch
            {
                // ignored
            }

            // Reached after any exception in part construction. By then the beam's Cuts may
            // already be regrouped, sorted or reduced, and the counter may have advanced.
            return null;
        }

        #region ProdFactoryUniqueCuts

        /// <summary>
        /// Writes a free contour: a start point, the speed, the depth and the radius correction,
        /// then one line for each profile curve end point. Any failure returns null, including an
        /// empty ProfileCurves list, on which First throws.
        /// </summary>
        private HundeggerScValueObject.ContourType CreateContourTypeCut(IParsedBeam beamM, ProfileContourCut cut, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                HundeggerScValueObject.ContourType contour = new HundeggerScValueObject.ContourType();
                contour.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cut.Position, false);
                contour.LengthMeas = cut.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                contour.CrossMeas1 = cut.DistanceFromReferenceSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                // CrossMeas2 is fixed at 0, so only CrossMeas1 carries the offset from the
                // reference side.
                contour.CrossMeas2 = 0;
                contour.ContourPoint = new ContourPointType();

                // The contour starts at the start point of the first profile curve. Each following
                // point is the end of a curve, so the curves must be ordered and chained.
                var XDistance = cut.ProfileCurves.First().GetEndPoint(0).DistanceTo(cut.XDistancePlane);
                var YDistance = cut.ProfileCurves.First().GetEndPoint(0).DistanceTo(cut.YDistancePlane);

                // PointZ is written as 0 but flagged as not specified, so only X and Y describe
                // the start point.
                contour.ContourPoint.PointZSpecified = false;
                contour.ContourPoint.PointX = XDistance.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                contour.ContourPoint.PointY = YDistance.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                contour.ContourPoint.PointZ = 0;

                contour.DisplayWorkingPlane = HHBooleanType.False;
                var itemsList = new List<object>();

                // Speed is copied from the configuration without unit conversion, while depth and
                // every coordinate are converted to millimetres.
                var spped = new HundeggerScValueObject.ParameterSpeedType();
                spped.Speed = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ContourCutSpeed;
                itemsList.Add(spped);

                var depth = new HundeggerScValueObject.ParameterDepthType();
                // The configured depth offset is added in model units before conversion, so it
                // must use the same internal units as the cut depth.
                var cutValue = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ContourCutDepthOffset + cut.CutDepth;
                depth.Depth = cutValue.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                itemsList.Add(depth);

                var correction = new ParameterRadiusCorrectionType();
                // Tool side left selects the one radius correction and every other direction
                // selects the other.
                if (cut.ToolSideOrientation == VectorDirection.PerpendicularLeft)
                {
                    correction.RadiusOffset = RadiusCorrectionEnumerationType.Fraser;
                }
                else
                {
                    correction.RadiusOffset = RadiusCorrectionEnumerationType.Mill;
                }
                // The three parameter items are added before any line, so they take the first
                // three places in Items, ahead of the path.
                itemsList.Add(correction);

                // Each curve contributes only its end point, in list order. The start point of the
                // first curve is written once, as ContourPoint above.
                foreach (var curve in cut.ProfileCurves)
                {
                    var profileX = curve.GetEndPoint(1).DistanceTo(cut.XDistancePlane);
                    // Y uses the signed distance overload, so points on either side of the plane
                    // keep their sign. X uses the unsigned distance.
                    var profileY = curve.GetEndPoint(1).DistanceTo(cut.YDistancePlane, true, -1, 1);
                    var contur = new HundeggerScValueObject.ContourLineType();
                    contur.EndPointX = profileX.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                    contur.EndPointY = profileY.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                    itemsList.Add(contur);
                }

                contour.Items = itemsList.ToArray();
                return contour;
            }
            catch { }
            return null;
        }

        #endregion ProdFactoryUniqueCuts

        #region "Position labels"

        /// <summary>
        /// Used only to sort position markings. Markings, layout lines and texts all have
        /// LengthMeas assigned before they reach this sort.
        /// </summary>
        private double GetLenghtMeas(object x)
        {
            try
            {
                // Reads LengthMeas by reflection so every operation type can be sorted together. A
                // missing property or a value that is not a double gives 0.
                return (double)x.GetType().GetProperty("LengthMeas").GetValue(x);
            }
            catch
            {
                //ignored
            }
            return 0.0;
        }

        /// <summary>
        /// Each beam marking can add a Marking, a LayoutLine and a TextOutput label. The marking
        /// comes when a print rule allows it, the line when side arrows are on and an edge is
        /// missed by a side plane, and the label when position members are marked. A marking that
        /// fails the non-negative check adds none of them.
        /// </summary>
        private List<Tuple<object, ItemsChoiceType>> AddPositionMarkings(IParsedBeamWithCuts analyzedBeam, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var operationsList = new List<Tuple<object, ItemsChoiceType>>();

            // Markings come from the parsed beam, not from its cut list, so they are unaffected by
            // the cut sorting and the clean cut removal done earlier.
            foreach (var marking in analyzedBeam.ParsedBeam.BeamMarkings())
            {
                // CreateLayoutMarkingOperation has no try block, so a geometry failure inside it
                // propagates into CreatePart, which then drops the whole beam.
                var operation = CreateLayoutMarkingOperation(analyzedBeam, marking.Position, marking.Loop);
                // Markings with a negative position or gap are dropped. A marking without exactly
                // two perpendicular edges keeps default values and passes this check.
                if (operation != null && operation.LengthMeas.IsMoreOrEqual(0.0) && operation.DoubleMarkingDist.IsMoreOrEqual(0.0))
                {
                    // Stud-position markings are written whenever the stud rule prints positions,
                    // with no bounding check.
                    if (marking.MarkType == MarkingInfoType.StudPosition && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions)
                    {
                        // In this branch the reference side stays as the position gave it: it
                        // needs no IsOnBounding, no projection and no arrow line.
                        operationsList.Add(new Tuple<object, ItemsChoiceType>(operation, ItemsChoiceType.Marking));
                    }
                    else if (((marking.Beam.E.IsStudByContainsOrEmptyUsage() && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions)
                            || (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                            ) && marking.IsOnBounding == true)
                    {
                        // Markings on sides 1 or 3 can be moved to side 2 (Common) or 4 when
                        // projection is enabled. The stud rule takes precedence over the plate
                        // rule for stud members.
                        if (operation.ReferenceSide == 1 || operation.ReferenceSide == 3)
                        {
                            if (marking.Beam.E.IsStudByContainsOrEmptyUsage() && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositionsProjectedToSide)
                            {
                                // Common maps to side 2 and every other setting to side 4.
                                operation.ReferenceSide = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MembersPositionsProjectedToSide == LayoutMarkingSideEnum.Common ? 2 : 4;
                            }
                            else if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositionsProjectedToSide)
                            {
                                operation.ReferenceSide = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MembersPositionsProjectedToSide == LayoutMarkingSideEnum.Common ? 2 : 4;
                            }
                        }
                        // The marking is stored after any projection, so its reference side is the
                        // projected one.
                        operationsList.Add(new Tuple<object, ItemsChoiceType>(operation, ItemsChoiceType.Marking));

                        // The arrow switch is read crosswise: a stud beam uses the plates rule and
                        // any other beam uses the studs rule.
                        if (analyzedBeam.ParsedBeam.E.IsStudByContainsOrEmptyUsage() ? frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintSidePositionArrows :
                            frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintSidePositionArrows)
                        {
                            var lineMarking = CreatLayoutMarkingIfBeamIsFlushWithOneSideOrCenter(analyzedBeam, marking.Position, marking.Loop);
                            if (lineMarking != null)
                            {
                                operationsList.Add(new Tuple<object, ItemsChoiceType>(lineMarking, ItemsChoiceType.LayoutLine));
                            }
                        }
                    }

                    // A position label is added if either rule marks position members.
                    // CreateLayoutMarkingLabel then picks the text by member kind.
                    if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers || frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
                    {
                        var label = CreateLayoutMarkingLabel(analyzedBeam, marking, frameAnalyzerConfig);
                        if (label != null)
                        {
                            operationsList.Add(new Tuple<object, ItemsChoiceType>(label, ItemsChoiceType.TextOutput));
                        }
                    }
                }
            }

            return operationsList;
        }

        /// <summary>
        /// Always returns a MarkingType with the reference side for the position. Without a loop,
        /// or without exactly two perpendicular edges, LengthMeas and DoubleMarkingDist keep their
        /// initial values and DoubleMarkingDistSpecified is not set.
        /// </summary>
        private MarkingType CreateLayoutMarkingOperation(IParsedBeamWithCuts parsedBeam, CutPosition position, List<Curve> faceCurves)
        {
            MarkingType layoutMarkingType = new MarkingType();
            layoutMarkingType.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(position);

            if (faceCurves.IsNullOrEmptyIList() == false)
            {
                // Perpendicularity is tested against the beam's location curve taken from the
                // solids.
                var curvesPerpR = faceCurves.FindAll(x => x.IsLinesPerpendicular(parsedBeam.ParsedBeam.LC_by_Solids));
                // Position and gap are set only when exactly two edges run perpendicular to the
                // beam axis. LengthMeas is taken at the later edge along the right-side normal,
                // and the gap is the distance between the two edges.
                if (curvesPerpR.IsNullOrEmptyIList() == false && curvesPerpR.Count == 2)
                {
                    curvesPerpR = curvesPerpR.OrderCurvesByDirection(parsedBeam.ParsedBeam.BP.Right.Normal, false);
                    layoutMarkingType.LengthMeas = CutParsingHelperUtils.DistanceFromStart(curvesPerpR.LastOrDefault().GetMiddlePointOfCurve(), parsedBeam.ParsedBeam.BP.StartPlaneForDistance).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);

                    layoutMarkingType.DoubleMarkingDistSpecified = true;
                    // With edges at 1200 and 1245 mm from the start, the gap is 45, and LengthMeas
                    // is the position of whichever edge comes last along the right normal.
                    layoutMarkingType.DoubleMarkingDist = curvesPerpR.FirstOrDefault().GetDistanceBetweenParallelLines(curvesPerpR.LastOrDefault()).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                }
            }

            return layoutMarkingType;
        }

        /// <summary>
        /// Returns null when the side planes are not found, when no edge is perpendicular, when
        /// both planes meet the last edge, or on any exception.
        /// </summary>
        private LayoutLineType CreatLayoutMarkingIfBeamIsFlushWithOneSideOrCenter(IParsedBeamWithCuts parsedBeam, CutPosition position, List<Curve> faceCurves)
        {
            LayoutLineType layoutLineType = null;
            try
            {
                Plane planeRight = null;
                // The helper returns the left plane and fills the right one through ref, and both
                // must be non-null before any edge is tested.
                var planeLeft = CutParsingHelperUtils.GetPlaneForOpeningCenterDistanceFromSide(parsedBeam.ParsedBeam, position, ref planeRight);
                if (planeLeft != null && planeRight != null)
                {
                    var curvesPerpR = faceCurves.FindAll(x => x.IsLinesPerpendicular(parsedBeam.ParsedBeam.LC_by_Solids));
                    if (curvesPerpR.IsNullOrEmptyIList() == false)
                    {
                        // Only the last edge in this order is tested against the two planes and
                        // used for LengthMeas, while the first edge serves only for the gap.
                        curvesPerpR = curvesPerpR.OrderCurvesByDirection(parsedBeam.ParsedBeam.LoctionLineDirection(), false);
                        var left = curvesPerpR.LastOrDefault().CurvePlaneIntersection(planeLeft);
                        var right = curvesPerpR.LastOrDefault().CurvePlaneIntersection(planeRight);
                        // A layout line is produced only when at least one side plane misses the
                        // edge. An arrow points to the side that was hit (Qmin for left, Qmax for
                        // right). An X is used when neither was hit. When both are hit the result
                        // stays null.
                        if (left == null || right == null)
                        {
                            layoutLineType = new LayoutLineType();
                            layoutLineType.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(position);
                            var middlePoint = curvesPerpR.LastOrDefault().GetMiddlePointOfCurve();
                            layoutLineType.LengthMeas = CutParsingHelperUtils.DistanceFromStart(middlePoint, parsedBeam.ParsedBeam.BP.StartPlaneForDistance).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                            // No check for exactly two edges is made here. With a single edge,
                            // first and last are the same curve.
                            layoutLineType.DoubleMarkingDist = curvesPerpR.FirstOrDefault().GetDistanceBetweenParallelLines(curvesPerpR.LastOrDefault()).ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                            if (left != null)
                            {
                                layoutLineType.ReferenceEdge = ReferenceEdgeEnumerationType.Qmin;
                                layoutLineType.LayoutType = LayoutTypeEnumeration.Arrow;
                            }
                            else if (right != null)
                            {
                                layoutLineType.ReferenceEdge = ReferenceEdgeEnumerationType.Qmax;
                                layoutLineType.LayoutType = LayoutTypeEnumeration.Arrow;
                            }
                            else
                            {
                                layoutLineType.ReferenceEdge = ReferenceEdgeEnumerationType.Qmin;
                                layoutLineType.LayoutType = LayoutTypeEnumeration.X;
                            }
                        }
                    }
                }
            }
            catch { }

            return layoutLineType;
        }

        /// <summary>
        /// Builds the position text for one marking. It returns null without exactly two
        /// perpendicular edges or when the resolved text is empty. Side, cross measure and
        /// alignment are mirrored together whenever side 4 is chosen.
        /// </summary>
        private HHTextType CreateLayoutMarkingLabel(IParsedBeamWithCuts parsedBeam, MarkingInfo mi, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var curvesPerpR = mi.Loop.FindAll(x => x.IsLinesPerpendicular(parsedBeam.ParsedBeam.LC_by_Solids));
            // A label needs exactly two perpendicular edges. Its LengthMeas uses the first edge in
            // location-line order.
            if (curvesPerpR.IsNullOrEmptyIList() == false && curvesPerpR.Count == 2)
            {
                curvesPerpR = curvesPerpR.OrderCurvesByDirection(parsedBeam.ParsedBeam.LoctionLineDirection(), false);
                // The default side 2 is kept only when the configuration has no marking settings.
                int referenceSide = 2;
                if (frameAnalyzerConfig.MarkingConfig != null)
                {
                    // Studs and stud positions take the side from the plates rule, other members
                    // from the studs rule. Common maps to side 2, anything else to side 4.
                    referenceSide = ((mi.Beam?.E).IsStudByContainsOrEmptyUsage() || mi.MarkType == MarkingInfoType.StudPosition) ? (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionSide == LayoutMarkingSideEnum.Common ? 2 : 4) : (frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionSide == LayoutMarkingSideEnum.Common ? 2 : 4);
                }

                var middlePoint = curvesPerpR.FirstOrDefault().GetMiddlePointOfCurve();
                var lengthMeas = CutParsingHelperUtils.DistanceFromStart(middlePoint, parsedBeam.ParsedBeam.BP.StartPlaneForDistance);
                // A fallback cross measure for when the edge midpoint or its projection is
                // unavailable: the full width on front or top and 0 elsewhere, with the two
                // swapped for side 4.
                var crossM = mi.Position == CutPosition.Front || mi.Position == CutPosition.Top ? parsedBeam.ParsedBeam.W_by_Solids : 0;

                if (referenceSide == 4)
                {
                    crossM = mi.Position == CutPosition.Front || mi.Position == CutPosition.Top ? 0 : parsedBeam.ParsedBeam.W_by_Solids;
                }

                // When the midpoint is null, or the projection throws into the empty catch, the
                // fallback value from above stays.
                if (middlePoint != null)
                {
                    try
                    {
                        var distProf = middlePoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedBeam.ParsedBeam.BP.GetBoundingPlaneByPosition(mi.Position), middlePoint));
                        // The cross measure is the offset of the edge midpoint from the position's
                        // bounding plane, measured from the far edge on front or top and from the
                        // near edge otherwise. Side 4 swaps this. With width 90 and offset 20,
                        // front on side 2 gives 70 and side 4 gives 20.
                        crossM = mi.Position == CutPosition.Front || mi.Position == CutPosition.Top ? parsedBeam.ParsedBeam.W_by_Solids - distProf : 0 + distProf;
                        if (referenceSide == 4)
                        {
                            crossM = mi.Position == CutPosition.Front || mi.Position == CutPosition.Top ? 0 + distProf : parsedBeam.ParsedBeam.W_by_Solids - distProf;
                        }
                    }
                    catch { }
                }

                // Text aligns right on front or top and left otherwise. Side 4 mirrors this.
                var alignment = mi.Position == CutPosition.Front || mi.Position == CutPosition.Top ? TextPlacementEnumerationType.Right : TextPlacementEnumerationType.Left;
                if (referenceSide == 4)
                {
                    alignment = mi.Position == CutPosition.Front || mi.Position == CutPosition.Top ? TextPlacementEnumerationType.Left : TextPlacementEnumerationType.Right;
                }

                // The font size comes from the studs rule for studs and stud positions and from
                // the plates rule otherwise, which is the reverse of the rule used to choose the
                // side above.
                var labelConfig = ((mi.Beam?.E).IsStudByContainsOrEmptyUsage() || mi.MarkType == MarkingInfoType.StudPosition) ? frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.PositionNamingRule.TextPositioningRule.TextFontSize : frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.PositionNamingRule.TextPositioningRule.TextFontSize;

                string text = "";
                // Text priority: the detail element's CNC part number for stud positions, then the
                // plate position name, then the stud position name. With no text, no label is
                // made.
                if (mi.MarkType == MarkingInfoType.StudPosition && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
                {
                    // For stud positions the text is the CNC part number of the marking's detail
                    // element, not a name generated for the beam.
                    text = mi.MarkingDetailElement.GetCNCPartNumber();
                }
                else if ((mi.Beam?.E).IsPlateByContains() && frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers)
                {
                    text = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GeneratePositionName(mi.Beam?.E);
                }
                else if ((mi.Beam?.E).IsStudByContainsOrEmptyUsage() && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
                {
                    text = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GeneratePositionName(mi.Beam?.E);
                }

                if (string.IsNullOrWhiteSpace(text) == false)
                {
                    // lengthMeas and crossM are still in internal units here, and CreateTextType
                    // converts both of them to millimetres.
                    return CreateTextType(lengthMeas, crossM, referenceSide, text, labelConfig, alignment);
                }
            }
            return null;
        }

        #endregion "Position labels"

        #region CutsMethods

        /// <summary>
        /// Converts a drill cut to DrillingType. It is shared by drilling, hinge hole and hole
        /// cuts, and it returns null on any exception.
        /// </summary>
        private DrillingType CreateDrillCut(IParsedBeam beamM, DrillCut cI)
        {
            try
            {
                DrillingType drill = new DrillingType();
                // Drillings on an end face are referenced from side 1 and keep their second cross
                // measure. Side drillings always write CrossMeas2 as 0.
                if (cI.Position == CutPosition.StartCut || cI.Position == CutPosition.EndCut)
                {
                    // End-face drillings always use side 1, whatever position the cut reports.
                    drill.ReferenceSide = 1;
                }
                else
                {
                    drill.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false);
                }
                drill.LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                drill.DrillDiam = cI.Diameter.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                drill.CountersinkDepth = cI.CountersinkDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                drill.CountersinkDiam = cI.CountersinkDiam.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                drill.HoleDepth = cI.Depth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                drill.CrossMeas1 = cI.CrossMeas1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                if (cI.Position == CutPosition.StartCut || cI.Position == CutPosition.EndCut)
                {
                    drill.CrossMeas2 = cI.CrossMeas2.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                }
                else
                {
                    drill.CrossMeas2 = 0;
                }
                drill.Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                drill.Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);

                // SplinterFree is off when the value is empty, whitespace or "no" in any case. Any
                // other text turns it on.
                drill.SplinterFree = !(string.IsNullOrWhiteSpace(cI.SplinterFree) || cI.SplinterFree.ToLower().Equals("no")) ? HHBooleanType.True : HHBooleanType.False;

                return drill;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Converts plain and slot mortises to MortiseType and returns null on any exception.
        /// </summary>
        private MortiseType CreateMortiseCut(IParsedBeam beamM, MortiseCut cI)
        {
            try
            {
                MortiseType mortise = new MortiseType();
                mortise.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false);

                if (cI.Shape != TenonShape.UserDefined)
                {
                    mortise.Shape = ConvertToTenonShape(cI.Shape);
                }
                else
                {
                    // User-defined shapes fall back by cut type: a plain mortise gets round
                    // corners, a slot mortise square ones.
                    mortise.Shape = cI.Type == CutType.Mortise ? CornerEnumerationType.Round : CornerEnumerationType.Square;
                }

                mortise.LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                mortise.CornerRadius = cI.CornerRadius.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                mortise.Length = cI.CutLenght.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                mortise.Width = cI.CutWidth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                mortise.Depth = cI.CutDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                // The cross measure is always flagged as present, so the flag comparison in
                // PartsAreSame sees true on both mortises.
                mortise.CrossMeasSpecified = true;
                mortise.CrossMeas = cI.DistanceFromReferenceSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                mortise.Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                // Length location is always Center, so the comparison in PartsAreSame sees the
                // same value for every mortise.
                mortise.LengthLocation = LeftCenterRightEnumerationType.Center;

                return mortise;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Depth is the depth of the connection edge toward the cut's position side, and the roof
        /// slope angle comes from Inclination1.
        /// </summary>
        private BirdsMouthType CreateBirdsMouthCut(IParsedBeam beamM, BirdMouthSimple cI)
        {
            try
            {
                return new BirdsMouthType
                {
                    ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false),
                    RafterSpikeDrilling = HHBooleanType.False,
                    RoofSlopeAngle = cI.Inclination1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                    LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    Depth = cI.DepthOfConnectionEdgeToCutPositionSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument)
                };
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Builds the lap element for both seat cuts and window mounds. Only LengthMeas rounds
        /// through the overload with the extra argument 1.
        /// </summary>
        private SeatCutType CreateSeatCut(IParsedBeam beamM, SeatCut cI)
        {
            try
            {
                return new SeatCutType
                {
                    ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false),
                    LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1),
                    CrossMeas1 = cI.DistanceFromReferenceSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    Length = cI.CutLenght.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    CrossMeas2 = cI.CutDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    LengthOrientation = LeftCenterRightEnumerationType.Center,
                    Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                    Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                    Rotation = cI.RotationAngle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument)
                };
            }
            catch { }

            return null;
        }

        /// <summary>
        /// The reference side is fixed at 3 for every parsed clean cut, matching the two default
        /// end cuts, and orientation is Left only for start cuts.
        /// </summary>
        private SawCutType CreateSawCutOperation(IParsedBeam beamM, MachineOperation cI)
        {
            try
            {
                return new SawCutType
                {
                    ReferenceSide = 3,
                    Orientation = cI.Position == CutPosition.StartCut ? PartEndEnumerationType.Left : PartEndEnumerationType.Right,
                    Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                    Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                    LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument)
                };
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Arch cuts are always centred along their length and carry no angle or bevel.
        /// </summary>
        private ArchCutType CreateArchCutOperation(IParsedBeam beamM, ArcCut cI)
        {
            try
            {
                return new ArchCutType
                {
                    ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false),
                    Depth = cI.CutDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    Length = cI.CutLenght.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    LengthOrientation = LeftCenterRightEnumerationType.Center
                };
            }
            catch
            {
                //ignored
            }

            return null;
        }

        /// <summary>
        /// Differs from CreateHousing in two ways: CrossMeas1 comes from the cut's own CrossMeas1
        /// rather than its distance from the reference side, and no rotation is written.
        /// </summary>
        private HousingType CreateHousingFromMachineCut(IParsedBeam beamM, MachineOperation cI)
        {
            try
            {
                HousingType housingCut = new HousingType();

                housingCut.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false);

                housingCut.LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                housingCut.Length = cI.CutLenght.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                housingCut.LengthOrientation = LeftCenterRightEnumerationType.Center;
                housingCut.Width = cI.CutWidth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                // Only rectangular and window openings are centred across the width. Every other
                // housing is aligned right.
                if (cI.Type == CutType.RectangleHole || cI.Type == CutType.WindowHole)
                {
                    housingCut.WidthOrientation = LeftCenterRightEnumerationType.Center;
                }
                else
                {
                    housingCut.WidthOrientation = LeftCenterRightEnumerationType.Right;
                }
                housingCut.CrossMeas1 = cI.CrossMeas1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                housingCut.CrossMeas2 = cI.CutDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                housingCut.Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                housingCut.Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);

                return housingCut;
            }
            catch
            {
                //ignored
            }

            return null;
        }

        private HousingType CreateHousing(IParsedBeam beamM, HousingCut cI)
        {
            try
            {
                return new HousingType
                {
                    ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false),
                    LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    Length = cI.CutLenght.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    LengthOrientation = LeftCenterRightEnumerationType.Center,
                    Width = cI.CutWidth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    WidthOrientation = LeftCenterRightEnumerationType.Center,
                    CrossMeas1 = cI.DistanceFromReferenceSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    CrossMeas2 = cI.CutDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                    Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                    Rotation = cI.RotationAngle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                };
            }
            catch
            {
                //ignored
            }

            return null;
        }

        /// <summary>
        /// Called for circle, rectangle and window holes. Of these, only the circle hole takes the
        /// Right width orientation.
        /// </summary>
        private HousingType CreateRectOpening(IParsedBeam beamM, RectHoleCut cI)
        {
            try
            {
                HousingType rectHole = new HousingType();

                rectHole.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false);
                rectHole.LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                rectHole.Length = cI.CutLenght.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                rectHole.LengthOrientation = LeftCenterRightEnumerationType.Center;
                rectHole.Width = cI.CutWidth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                if (cI.Type == CutType.RectangleHole || cI.Type == CutType.WindowHole)
                {
                    rectHole.WidthOrientation = LeftCenterRightEnumerationType.Center;
                }
                else
                {
                    rectHole.WidthOrientation = LeftCenterRightEnumerationType.Right;
                }
                rectHole.CrossMeas1 = cI.DistanceFromReferenceSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                rectHole.CrossMeas2 = cI.CutDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                rectHole.Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                rectHole.Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                rectHole.Rotation = cI.Rotation.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);

                return rectHole;
            }
            catch
            {
                //ignored
            }

            return null;
        }

        private HipRidgeCutType CreateHipRidgeCut(IParsedBeam beamM, MachineOperation cI)
        {
            try
            {
                HipRidgeCutType sawCut = new HipRidgeCutType();

                sawCut.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false);
                // The main face angle goes to Angle2 for the right side and Angle1 otherwise. A
                // combined cut on the same side overwrites it.
                SetHipRidgeCutSideAngle(sawCut, cI.CutFaceSide, cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument));

                if (cI.CombinedCut != null)
                {
                    SetHipRidgeCutSideAngle(sawCut, cI.CombinedCut.CutFaceSide, cI.CombinedCut.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument));
                }

                // These two use plain rounding rather than the Specified variant used for the
                // other fields.
                sawCut.HipHeight = cI.CrossMeas2.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                sawCut.CrossMeas = cI.CutDepth.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);

                return sawCut;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Any side other than Right, Left included, writes Angle1.
        /// </summary>
        private void SetHipRidgeCutSideAngle(HipRidgeCutType sawCut, PositionSide cutFaceSide, Double angle)
        {
            if (cutFaceSide == PositionSide.Right)
            {
                sawCut.Angle2 = angle;
            }
            else
            {
                sawCut.Angle1 = angle;
            }
        }

        private ValleyRafterBirdsmouthType CreateValleyRafterBirdsmouth(IParsedBeam beamM, BirdMouthHipValley cI)
        {
            try
            {
                ValleyRafterBirdsmouthType valleyRafter = new ValleyRafterBirdsmouthType();

                PartEndEnumerationType orientation = PartEndEnumerationType.Right;
                // Orientation is matched to the machine enum by name. If the name does not exist
                // there, the cut is dropped and null is returned.
                if (Enum.TryParse(cI.Orientation.ToString(), out orientation))
                {
                    valleyRafter.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false);
                    valleyRafter.RidgeOrientation = orientation;
                    valleyRafter.Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    valleyRafter.AngleLeft = cI.AngleLeft.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    valleyRafter.AngleRight = cI.AngleRight.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    // Lengths here round through the overload with an extra argument of 1, unlike
                    // most other cuts.
                    valleyRafter.LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    valleyRafter.CrossMeas = cI.CutCenterDistanceFromRightSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    valleyRafter.HipHeight = cI.RidgeHeight.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    valleyRafter.BirdsmouthDepthPlumb = cI.BMPlumbDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    valleyRafter.PurlinWidthLeft = cI.PurlinLeft.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    valleyRafter.PurlinWidthRight = cI.PurlinRight.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    return valleyRafter;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Uses the same field mapping as the valley rafter builder, with ReliefCut fixed to No. A
        /// name that Enum.TryParse cannot match returns null.
        /// </summary>
        private SlopingBirdsmouthType CreateSlopingBirdsmouth(IParsedBeam beamM, BirdMouthHipValley cI)
        {
            try
            {
                SlopingBirdsmouthType slope = new SlopingBirdsmouthType();

                PartEndEnumerationType orientation = PartEndEnumerationType.Right;
                if (Enum.TryParse(cI.Orientation.ToString(), out orientation))
                {
                    slope.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false);
                    slope.RidgeOrientation = orientation;
                    slope.Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    slope.AngleLeft = cI.AngleLeft.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    slope.AngleRight = cI.AngleRight.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    slope.LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    slope.CrossMeas = cI.CutCenterDistanceFromRightSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    slope.HipHeight = cI.RidgeHeight.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    slope.BirdsmouthDepthPlumb = cI.BMPlumbDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    slope.PurlinWidthLeft = cI.PurlinLeft.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    slope.PurlinWidthRight = cI.PurlinRight.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    slope.ReliefCut = ReliefCutEnumerationType.No;
                    return slope;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// The reference side comes from the cut's ReferenceSide1 rather than its Position.
        /// CrossMeas2 is the cut centre's distance from the right side.
        /// </summary>
        private VCutType CreateVCutType(IParsedBeam beamM, VCutOperation cI)
        {
            try
            {
                VCutType vcut = new VCutType();

                PartEndEnumerationType orientation = PartEndEnumerationType.Right;
                if (Enum.TryParse(cI.Orientation.ToString(), out orientation))
                {
                    vcut.ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.ReferenceSide1, false);
                    vcut.Orientation = orientation;
                    vcut.Bevel1 = cI.Bevel1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    vcut.Bevel2 = cI.Bevel2.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    vcut.Angle1 = cI.Angle1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    vcut.Angle2 = cI.Angle2.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    vcut.CrossMeas1 = cI.CrossMeas1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    vcut.CrossMeas2 = cI.CutCenterDistanceFromRightSide.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);
                    vcut.LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 1);

                    return vcut;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Reads CutLength for the length, where CreateDovetailTenonTypeCut reads Length; all other
        /// fields map one to one.
        /// </summary>
        private DovetailTenonType CreateDovetailMortiseTenonTypeCut(IParsedBeam beamM, TenonFromDovetailMortiseDetail cI)
        {
            try
            {
                PartEndEnumerationType orientation = PartEndEnumerationType.Right;
                if (Enum.TryParse(cI.Orientation.ToString(), out orientation))
                {
                    return new DovetailTenonType
                    {
                        Orientation = orientation,
                        ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false),
                        Offset = cI.Offset.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        CrossMeas = cI.CrossMeas.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        Depth = cI.Depth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        MiddlePlane = cI.MiddlePlane.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                        Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                        Rotation = cI.Rotation.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                        Cone = cI.Cone.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                        Length = cI.CutLength.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        Width = cI.Width.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument)
                    };
                }
            }
            catch
            {
                //ignored
            }

            return null;
        }

        private DovetailTenonType CreateDovetailTenonTypeCut(IParsedBeam beamM, DovetailTenon cI)
        {
            try
            {
                PartEndEnumerationType orientation = PartEndEnumerationType.Right;
                if (Enum.TryParse(cI.Orientation.ToString(), out orientation))
                {
                    return new DovetailTenonType
                    {
                        Orientation = orientation,
                        ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false),
                        Offset = cI.Offset.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        CrossMeas = cI.CrossMeas.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        Depth = cI.Depth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        MiddlePlane = cI.MiddlePlane.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                        Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                        Rotation = cI.Rotation.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                        Cone = cI.Cone.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                        Length = cI.Length.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        Width = cI.Width.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument)
                    };
                }
            }
            catch
            {
                //ignored
            }

            return null;
        }

        /// <summary>
        /// A name that Enum.TryParse cannot match returns null, and so does any exception while the
        /// fields are filled.
        /// </summary>
        private TenonType CreateTenonTypeCut(IParsedBeam beamM, Tenon cI)
        {
            try
            {
                PartEndEnumerationType orientation = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out orientation))
                {
                    HundeggerScValueObject.TenonType tenon = new HundeggerScValueObject.TenonType()
                    {
                        Orientation = orientation,
                        ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false),
                        Shape = ConvertToTenonShape(cI.Shape),
                        CornerRadius = cI.Radius.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument)
                    };
                    // The corner radius is flagged as present only for the Radius shape, so other
                    // shapes omit it.
                    tenon.CornerRadiusSpecified = tenon.Shape == CornerEnumerationType.Radius;
                    // The cut's Offset is written as the tenon's BackCut.
                    tenon.BackCut = cI.Offset.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                    tenon.LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                    tenon.CrossMeas = cI.CrossMeas.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                    tenon.Depth = cI.Depth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                    tenon.Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    tenon.Bevel = cI.Bevel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    tenon.Rotation = cI.Rotation.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument);
                    tenon.Length = cI.Length.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
                    tenon.Width = cI.Width.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);

                    return tenon;
                }
            }
            catch
            {
                //ignored
            }

            return null;
        }

        /// <summary>
        /// Round maps to Radius and Rectangular to Square. Any other shape, including user defined,
        /// maps to Round.
        /// </summary>
        private CornerEnumerationType ConvertToTenonShape(TenonShape cIShape)
        {
            switch (cIShape)
            {
                case TenonShape.Round:
                    return CornerEnumerationType.Radius;

                case TenonShape.Rectangular:
                    return CornerEnumerationType.Square;

                default:
                    return CornerEnumerationType.Round;
            }
        }

        /// <summary>
        /// FirstArc is Concave only for the text "concave" in any letter case, and any other text
        /// gives Convex. A null StartArch throws and the method returns null.
        /// </summary>
        private ProfileContourType CreateProfileContourTypeCut(IParsedBeam beamM, ProfileArchCotour cI)
        {
            try
            {
                PartEndEnumerationType orientation = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out orientation))
                {
                    // Pitch is written as Angle, and the begin heel, end heel and middle step go
                    // to the start, end and centre offsets.
                    return new ProfileContourType
                    {
                        Orientation = orientation,
                        ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false),
                        LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        ContourLength = cI.ContourLegth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        Angle = cI.Pitch.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                        StartDepth = cI.StartingDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        EndDepth = cI.EndDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        StartOffset = cI.BeginHeel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        EndOffset = cI.EndHeel.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        CenterOffset = cI.MiddleStep.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        OffsetDepth = cI.OffsetDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        FirstArc = cI.StartArch.ToLower() == "concave" ? FirstArcEnumerationType.Concave : FirstArcEnumerationType.Convex,
                        ArcQuantity = cI.NumberArches
                    };
                }
            }
            catch
            {
                //ignored
            }

            return null;
        }

        /// <summary>
        /// SplinterFree here is a boolean on the cut, whereas the drill builder reads it from text.
        /// </summary>
        private BraceShoulderType CreateBraceShoulderTypeCut(IParsedBeam analyzedBeamParsedBeam, BraceShoulder cI)
        {
            try
            {
                PartEndEnumerationType orientation = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out orientation))
                {
                    return new BraceShoulderType
                    {
                        Orientation = orientation,
                        ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false),
                        LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        Angle = cI.Angle.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                        Depth1 = cI.Depth1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        Depth2 = cI.Depth2.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                        SplinterFree = cI.SplinterFree ? HHBooleanType.True : HHBooleanType.False
                    };
                }
            }
            catch
            {
                //ignored
            }

            return null;
        }

        /// <summary>
        /// ReferenceEdge is a direct numeric cast from the cut's value, so the numbering of the two
        /// enums must line up. The cut's Offset is written as CrossMeas.
        /// </summary>
        private DovetailMortiseType CreateDovtailMortiseCut(IParsedBeam beamM, DovetailMortise cI)
        {
            try
            {
                return new DovetailMortiseType
                {
                    ReferenceSide = (int)CutParsingHelperUtils.GetRederenceSide(cI.Position, false),
                    LengthMeas = cI.DistanceFromStart1.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    CrossMeas = cI.Offset.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    Depth = cI.CutDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    AddDepth = cI.AddDepth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    MiddlePlane = cI.MiddlePlane.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    ReferenceEdge = (ReferenceEdgeEnumerationType)cI.ReferenceEdge,
                    Rotation = cI.Rotation.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument),
                    Width = cI.CutWidth.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                    Cone = cI.Cone.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.CurrentProjectDocument)
                };
            }
            catch
            {
                //ignored
            }

            return null;
        }

        #endregion CutsMethods

        #region TagMarkings

        /// <summary>
        /// Plate rules are checked before stud rules and then detail rules. A member matching
        /// several kinds uses the first enabled rule. With no marking config the result is null.
        /// </summary>
        private List<HHTextType> CreateBeamLabelMarking(IParsedBeam beamM, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            // The rule-specific overload has no try of its own, so a failure in it also ends up
            // here as null.
            try
            {
                if (frameAnalyzerConfig?.MarkingConfig != null)
                {
                    if (beamM.E.IsPlateByContains() && frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkMembers)
                    {
                        return CreateBeamLabelMarking(beamM, frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules);
                    }
                    else if (beamM.E.IsStudByContainsOrEmptyUsage() && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkMembers)
                    {
                        return CreateBeamLabelMarking(beamM, frameAnalyzerConfig.MarkingConfig.StudsMarkingRules);
                    }
                    else if (beamM.E.IsDetail() && frameAnalyzerConfig.MarkingConfig.WoodenDetailsMarkingRules.CommonNamingRule.MarkMembers)
                    {
                        return CreateBeamLabelMarking(beamM, frameAnalyzerConfig.MarkingConfig.WoodenDetailsMarkingRules);
                    }
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Makes zero, one or two texts for the member name. A blank name returns null before the
        /// side or placement is read.
        /// </summary>
        private List<HHTextType> CreateBeamLabelMarking(IParsedBeam beamM, Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.CNCMarkingRule rules)
        {
            var name = rules.GenerateMarkName(beamM.E);
            if (string.IsNullOrWhiteSpace(name) == false)
            {
                int referenceSide = 2;
                if (rules != null)
                {
                    // Both and Common map to 4 and 2; Concave and Convex map to 1 and 3. Any other
                    // value keeps side 2.
                    if (rules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Both || rules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Common)
                    {
                        referenceSide = rules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Common ? 2 : 4;
                    }
                    else if (rules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Concave || rules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Convex)
                    {
                        referenceSide = rules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Concave ? 1 : 3;
                    }
                }

                var offset = rules.MarkNamingRule.TextPositioningRule.TextPositionOffset;

                // Start aligns the text left at the offset, Center aligns it centred at half the
                // length, and End aligns it right at the length minus the offset.
                if (rules.MarkNamingRule.TextPositioningRule.TextPlacement == TextPositioningType.Start)
                {
                    // Positions are in model units before conversion: the offset from the start,
                    // half the length, or the length minus the offset, all across at half the
                    // width. With length 3000 and offset 100, Both puts texts at 100 and
                    // 2900.
                    var text = CreateTextType(offset, beamM.b() / 2, referenceSide, name, rules.MarkNamingRule.TextPositioningRule.TextFontSize, TextPlacementEnumerationType.Center, LeftCenterRightEnumerationType.Left);
                    if (text != null)
                    {
                        return new List<HHTextType> { text };
                    }
                }
                else if (rules.MarkNamingRule.TextPositioningRule.TextPlacement == TextPositioningType.Center)
                {
                    var text = CreateTextType(beamM.L_by_Solids / 2, beamM.b() / 2, referenceSide, name, rules.MarkNamingRule.TextPositioningRule.TextFontSize, TextPlacementEnumerationType.Center, LeftCenterRightEnumerationType.Center);
                    if (text != null)
                    {
                        return new List<HHTextType> { text };
                    }
                }
                else if (rules.MarkNamingRule.TextPositioningRule.TextPlacement == TextPositioningType.End)
                {
                    var text = CreateTextType(beamM.L_by_Solids - offset, beamM.b() / 2, referenceSide, name, rules.MarkNamingRule.TextPositioningRule.TextFontSize, TextPlacementEnumerationType.Center, LeftCenterRightEnumerationType.Right);
                    if (text != null)
                    {
                        return new List<HHTextType> { text };
                    }
                }
                else if (rules.MarkNamingRule.TextPositioningRule.TextPlacement == TextPositioningType.Both)
                {
                    var text_1 = CreateTextType(offset, beamM.b() / 2, referenceSide, name, rules.MarkNamingRule.TextPositioningRule.TextFontSize, TextPlacementEnumerationType.Center, LeftCenterRightEnumerationType.Left);
                    var text_2 = CreateTextType(beamM.L_by_Solids - offset, beamM.b() / 2, referenceSide, name, rules.MarkNamingRule.TextPositioningRule.TextFontSize, TextPlacementEnumerationType.Center, LeftCenterRightEnumerationType.Right);
                    var list = new List<HHTextType>();
                    if (text_1 != null)
                    {
                        list.Add(text_1);
                    }
                    if (text_2 != null)
                    {
                        list.Add(text_2);
                    }
                    // AtBothEnds can return an empty list. Other placement values return null.
                    return list;
                }
            }
            return null;
        }

        /// <summary>
        /// Converts both measures to millimetres and marks the placement and cross measure as
        /// specified. The text direction is Normal for every side, and alignment defaults to Right
        /// when none is passed.
        /// </summary>
        private HHTextType CreateTextType(double lengthMeas, double crossMeas, int referenceSide, string text, FontSizeEnumerationType fontSizeEnum, TextPlacementEnumerationType textPlacementEnum, LeftCenterRightEnumerationType textAlignement = LeftCenterRightEnumerationType.Right)
        {
            HHTextType textType = new HHTextType();
            textType.ReferenceSide = referenceSide;
            textType.LengthMeas = lengthMeas.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);
            textType.Text = text;
            textType.TextAlignment = textAlignement;

            if (referenceSide == 2 || referenceSide == 3)
            {
                textType.TextDirection = TextDirectionEnumerationType.Normal;
            }
            else
            {
                textType.TextDirection = TextDirectionEnumerationType.Normal;
            }

            textType.FontSize = fontSizeEnum;
            textType.TextPlacement = textPlacementEnum;
            textType.TextPlacementSpecified = true;
            textType.CrossMeasSpecified = true;
            textType.CrossMeas = crossMeas.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument);

            return textType;
        }

        #endregion TagMarkings

        #region Persistance

        /// <summary>
        /// Метод сохраняет файлы на диск в папки назначения согласно настройкам расширения.
        /// </summary>
        /// <returns>TRUE - если файлы были созданы успешно.</returns>
        public bool PersistData()
        {
            // Success means at least one file was written and found on disk. Failing jobs do not
            // reset it.
            bool isSuccessfull = false;
            // Logging is set up before the loop, so every path that is written and found on disk
            // can be logged.
            Logger.Init(false, false, false);
            // Jobs are written in queue order, each into the folder resolved for its own
            // configuration.
            foreach (var job in JobsForPersistance)
            {
                // The folder creator is called once per job, not once per configuration.
                var folderPath = _fileNameAndFolderCachedProvider.Provide(job.Item2).FolderCreator.Create();
                // A blank folder path fails both conditions, and that job is skipped without a
                // message.
                if (string.IsNullOrWhiteSpace(folderPath) == false && Directory.Exists(folderPath))
                {
                    string path = Path.Combine(folderPath, job.Item1);

                    // A path that fails the length check is skipped with no file written.
                    if (path.CheckFilePathLength(true))
                    {
                        // Serialization is not wrapped in a try, so an exception here ends the
                        // loop and leaves the remaining jobs unwritten.
                        Serializer.SerializeXml(job.Item3, path);
                        if (path.FileExists())
                        {
                            isSuccessfull = true;
                            Logger.WriteLine(path);
                        }
                    }
                }
                else if (string.IsNullOrWhiteSpace(folderPath) == false && Directory.Exists(folderPath) == false)
                {
                    // A missing folder warns once per job aimed at it. The progress display is
                    // hidden first so the message box is visible.
                    ProgressUtilities.Hide();
                    // The message is a localized format string filled with the missing folder
                    // path.
                    MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageCustomFolderNotFoundRunConfig"), folderPath),
                                      Ac.Mui.Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // False when no job was written, including when the queue was empty.
            return isSuccessfull;
        }

        #endregion Persistance
    }
}
