/*
 * Turns parsed frames into BTLx jobs and writes them as XML files for CNC machining.
 * FormatDataForPersistance walks each frame's non-virtual layers and has the injected beam and
 * sheathing providers build one part per beam or sheet. It numbers the parts, splits them by a
 * configured element parameter, merges identical parts into quantities and queues one job per
 * group, each with a unique file name, in JobsForPersistance. When a frame's configuration asks
 * for one file, JoinFrames replaces that queue with a single job whose parts from other frames are
 * shifted along X. PersistData must run afterwards: it drops void processings and serializes each
 * queued job into the folder the cached provider creates.
 */
using ZenveFen.Common;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using BTLxXml;
using PartType = BTLxXml.PartType;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZenveFen.ElementUtils;
using Ac.Mui;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Keeps the queued jobs as state between FormatDataForPersistance, which fills
    /// JobsForPersistance, and PersistData, which reads it.
    /// </summary>
    public class BtlxFormat: ICncFormat
    {
        /// <summary>
        /// Gives, for each frame analyzer configuration, the file name provider used to build job
        /// file names and the folder creator that PersistData writes into.
        /// </summary>
        FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;
        /// <summary>
        /// Supplies the current project document for unit conversion, plus the project path, file
        /// name and application details that AssignJobInformation stamps into each job.
        /// </summary>
        public DocumentContainer DocH { get; set; }
        /// <summary>
        /// Pairs of target file name and BTLx job. FormatDataForPersistance only appends to this
        /// list; only JoinFrames and JoinFrames1 clear it, so jobs from an earlier call stay queued
        /// unless the caller resets it.
        /// </summary>
        public List<Tuple<string, BTLx>> JobsForPersistance { get; set; } = new List<Tuple<string, BTLx>>();

        /// <summary>
        /// Builds the BTLx part for one parsed beam; AnalyzeFraming drops a null result.
        /// </summary>
        IBeamAsPartProvider<BTLxXml.PartType> _beamAsPartProvider;
        /// <summary>
        /// Builds the BTLx part for one parsed sheet; AnalyzeSheathing drops a null result.
        /// </summary>
        ISheatingAsPartProvider _sheatingAsPartProvider;

        public BtlxFormat(DocumentContainer docH, IBeamAsPartProvider<BTLxXml.PartType> beamAsPartProvider, ISheatingAsPartProvider sheatingAsPartProvider, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            DocH=docH;
            _beamAsPartProvider=beamAsPartProvider;
            _sheatingAsPartProvider=sheatingAsPartProvider;

            _fileNameAndFolderCachedProvider=fileNameAndFolderCachedProvider;
        }




        /// <summary>
        /// Fills JobsForPersistance from the given frames and returns whether anything is queued. A
        /// null or empty list skips all work, so the result then depends only on jobs already in
        /// the queue. Any exception is caught and gives false.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {

                if (!CollectionUtils.IsNullOrEmptyIList(parsedFrames))
                {

                    // Collects every file name without extension produced in this call, across all
                    // frames, so that duplicate names can be counted and suffixed.
                    List<string> names = new List<string>();
                    // A single counter for the whole call, so part UIDs keep increasing across
                    // frames instead of restarting at 1.
                    int uidIndex = 1;
                    foreach (IParsedHost frame in parsedFrames)
                    {

                        // Gathers every part of the current frame over all its layers; grouping
                        // and quantity merging work on this per-frame list.
                        List<PartType> parts = new List<PartType>();
                        foreach (IParsedLayer layer in frame.ParsedLayers)
                        {
                            // A layer is skipped if either virtual flag is set, so its beams and
                            // sheets never become parts.
                            if (!layer.IsVirtualByCompoundLayerStructureInfo && !layer.IsVirtual)
                            {
                                List<PartType> layerParts = new List<PartType>();
                                // Chooses the analysis by the layer's runtime type. A layer that
                                // is not a frame, paneling or CLT layer leaves layerParts empty
                                // and adds no parts.
                                if (layer is ParsedLayerFrame)
                                    layerParts = AnalyzeFraming(frame, layer, (layer as ParsedLayerFrame).ParsedBeams);
                                else if (layer is ParsedLayerPaneling)
                                    layerParts = AnalyzeSheathing(frame, layer, (layer as ParsedLayerPaneling).Sheets);
                                else if (layer is ParsedLayerCLT)
                                {
                                    // A CLT layer has both beams and sheets. Beam parts are added
                                    // first, so within the layer they get the lower UIDs.
                                    List<PartType> beamParts = AnalyzeFraming(frame, layer, (layer as ParsedLayerCLT).ParsedBeams);
                                    if (!CollectionUtils.IsNullOrEmptyIList(beamParts))
                                        layerParts.AddRange(beamParts);
                                    List<PartType> sheetParts = AnalyzeSheathing(frame, layer, (layer as ParsedLayerCLT).Sheets);
                                    if (!CollectionUtils.IsNullOrEmptyIList(sheetParts))
                                        layerParts.AddRange(sheetParts);
                                }
                                if (!CollectionUtils.IsNullOrEmptyIList(layerParts))
                                {
                                    // UIDs are numbered from 1 in frame and layer order and
                                    // continue across frames, so they are unique across all
                                    // parts of this call. The quantity merge later copies them onto the
                                    // transformations.
                                    layerParts.ForEach(part => { part.UID = uidIndex; uidIndex++; });
                                    parts.AddRange(layerParts);
                                }
                            }
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(parts))
                        {
                            // Groups the frame's parts by the string value of the configured
                            // separate-files parameter on each part's source element. The
                            // null-conditional chain passes a null element when a part has no
                            // parsed beam, and each distinct string becomes its own group and its
                            // own job.
                            var groups = parts.GroupBy(x => ParameterUtils.GetParameterValueString(
                                                            ParameterInfoBase.GetParameter(x.ParsedBeam?.ParsedBeam?.E, frame.Frame.FrameAnalyzerConfig.ExportConfig
                                                            .FrameElementsConfig.SeparateFilesParameter), false));
                            if (groups.Any())
                            {
                                foreach (var group in groups)
                                {


                                    // One job per parameter group. AssignJobInformation must run
                                    // before the parts are set, because it creates the Project and
                                    // Parts containers that the next lines write into.
                                    BTLx job = new BTLxXml.BTLx();
                                    AssignJobInformation(job);
                                    // JoinFrames later reads this reference to find the frame's
                                    // host element, configuration and bounding length.
                                    job.ParsedFrame = frame;
                                    // Merges identical parts of the group into one part with a
                                    // count. The host element decides in AgregatePartsForQuantity
                                    // whether the result is sorted by member number.
                                    List<PartType> newParts = AgregatePartsForQuantity(group.ToList(), frame.Frame.HostElement);
                                    job.Project.Parts.Part = newParts;


                                    // The base name depends only on the frame, so every group of
                                    // one frame starts from the same name. The group key and the
                                    // duplicate suffix below keep the names apart.
                                    string fileName = _fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(new List<IParsedHost>() { frame });
                                    if (!string.IsNullOrWhiteSpace(group.Key))
                                    {
                                        // Inserts the group key as an underscore-separated token:
                                        // after the second token when there are three or more,
                                        // after the first when there are two, and in front when
                                        // there is one. For example "A_B_C.btlx" with key K
                                        // becomes "A_B_K_C.btlx", "A_B.btlx" becomes "A_K_B.btlx",
                                        // and "A.btlx" becomes "K_A.btlx".
                                        List<string> separated = fileName.Split('_').ToList();
                                        separated.Insert(separated.Count > 2 ? 2 : separated.Count == 1 ? 0 : 1, group.Key);
                                        fileName = string.Join("_", separated);
                                    }
                                    // Removes every occurrence of the provider's extension string
                                    // from the name, giving the key used for duplicate counting.
                                    string nameWithoutExt = fileName.Replace(_fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention, "");

                                    // The name is recorded before counting, so its first
                                    // occurrence counts 1 and keeps the plain name. The second
                                    // becomes "Name(2).ext" and the third "Name(3).ext". The names
                                    // list stores the unsuffixed form, so the counts keep rising.
                                    names.Add(nameWithoutExt);
                                    var instances = names.FindAll(x => x == nameWithoutExt).Count;
                                    if (instances > 1)
                                    {
                                        nameWithoutExt = $"{nameWithoutExt}({instances})";
                                        fileName = nameWithoutExt + _fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention;
                                    }
                                    JobsForPersistance.Add(Tuple.Create(fileName, job));
                                }
                            }
                        }



                    }
                    // Joining happens when at least one of the given frames asks for a single file
                    // and more than one job is queued. This count includes jobs left from earlier
                    // calls.
                    if (parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile) && JobsForPersistance.Count > 1)
                    {
                        JoinFrames(parsedFrames);
                    }
                }
            }
            catch
            {
                return false;
            }
            // The result is true when at least one job was queued. An exception partway gives
            // false, so the jobs queued before it are not reported as the export.
            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Replaces the whole queue with one job. It starts from the first job whose frame asks for
        /// a single file and lays the other frames out next to it along X, each separated by the
        /// configured clear spacing. Any exception is swallowed without a result.
        /// </summary>
        void JoinFrames(List<IParsedHost> parsedFrames)
        {
            try
            {

                List<BTLx> jobs = JobsForPersistance.Select(x => x.Item2).ToList();
                // The base job is the first queued one whose own frame configuration asks for one
                // file. Its configuration supplies the spacing and file name for the merged
                // output.
                var jointToOneljob = jobs.Find(x => x.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile);
                // The queue is emptied before the merge, and the merged job is the only entry
                // added back at the end.
                JobsForPersistance.Clear();
                // The merged file is named from all the given frames, not from the base frame
                // alone.
                string filename = _fileNameAndFolderCachedProvider.Provide(jointToOneljob.ParsedFrame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(parsedFrames);

                //get Data
                double clearSpacing = jointToOneljob.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.ClearSpacing;
                // A negative spacing is treated as zero, so frames are never pushed to overlap by
                // the setting.
                if (clearSpacing < 0)
                    clearSpacing = 0;
                // The spacing and the frame lengths are converted from Revit internal length units
                // to rounded millimetres. These are the units the part reference points are
                // shifted in.
                clearSpacing = MyUnit.ConvertFromApiWithRounding(
                    clearSpacing,
                    DisplayUnitType.DUT_MILLIMETERS,
                    Autodesk.Revit.DB.UnitType.UT_Length,
                    DocH.CurrentProjectDocument, true, true);

                // The base frame's bounding length is the width that the first shifted frame must
                // clear.
                double width = MyUnit.ConvertFromApiWithRounding(
                            jointToOneljob.ParsedFrame.BoundingL,
                            DisplayUnitType.DUT_MILLIMETERS,
                            Autodesk.Revit.DB.UnitType.UT_Length,
                            DocH.CurrentProjectDocument, true, true);
                // The X offset for the next frame. For example, a base width of 3000 mm and a
                // spacing of 100 mm puts the first other frame at X + 3100.
                double locX = width + clearSpacing;

                // A copy of the base job's parts. Parts from the other jobs are appended here, and
                // the list replaces the base job's parts at the end.
                List<PartType> mergedParts = jointToOneljob.Project.Parts.Part.ToList();
                for (int i = 0; i < jobs.Count; i++)
                {
                    // Jobs with the same host element as the base add nothing to the offset. The
                    // other parameter groups of that same frame are merged without a shift.
                    if (jobs[i].ParsedFrame.Frame.HostElement.UniqueId != jointToOneljob.ParsedFrame.Frame.HostElement.UniqueId)
                    {

                        // The parts of this job are changed in place: every transformation of each
                        // part is moved, because merged quantity parts carry one transformation
                        // per instance.
                        foreach (PartType part in jobs[i].Project.Parts.Part)
                        {
                            foreach (ReferenceType transform in part.Transformations.Transformation)
                            {
                                transform.Position.ReferencePoint.X += locX;
                            }
                            mergedParts.Add(part);
                        }



                        // The offset advances by this job's own frame length plus the spacing
                        // after its parts are placed. Continuing the example, a 2000 mm frame
                        // after the 3100 offset gives 5200 for the next job. It advances once per
                        // job, so each group of another frame gets its own slot.
                        width = MyUnit.ConvertFromApiWithRounding(
                                 jobs[i].ParsedFrame.BoundingL,
                                 DisplayUnitType.DUT_MILLIMETERS,
                                 Autodesk.Revit.DB.UnitType.UT_Length,
                                 DocH.CurrentProjectDocument, true, true);
                        locX += width + clearSpacing;
                    }
                    else if (jobs[i] != jointToOneljob)
                        mergedParts.AddRange(jobs[i].Project.Parts.Part);
                }
                // The base job now holds its own parts, the unshifted parts of other groups of its
                // frame, and the shifted parts of the other frames.
                jointToOneljob.Project.Parts.Part = mergedParts;
                JobsForPersistance.Add(Tuple.Create(filename, jointToOneljob));



            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Merges every queued job into the first job in queue order. Each later job is shifted by
        /// the accumulated offset whatever its host, and the file name and spacing come from the
        /// first job whose frame asks for one file. Exceptions are swallowed.
        /// </summary>
        void JoinFrames1(List<IParsedHost> parsedFrames)
        {
            try
            {

                List<BTLx> jobs = JobsForPersistance.Select(x => x.Item2).ToList();

                JobsForPersistance.Clear();
                var jointToOneljob = jobs.Find(x => x.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile);
                string filename = _fileNameAndFolderCachedProvider.Provide(jointToOneljob.ParsedFrame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(parsedFrames);

                //get Data
                double clearSpacing = jointToOneljob.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.ClearSpacing;
                if (clearSpacing < 0)
                    clearSpacing = 0;
                // The first queued job, not the one asking for a single file, serves as the base
                // here, and its length starts the offset.
                double width = MyUnit.ConvertFromApiWithRounding(
                    jobs[0].ParsedFrame.BoundingL,
                    DisplayUnitType.DUT_MILLIMETERS,
                    Autodesk.Revit.DB.UnitType.UT_Length,
                    DocH.CurrentProjectDocument, true, true);
                double locX = width + clearSpacing;

                List<PartType> mergedParts = jobs[0].Project.Parts.Part.ToList();
                // Starts at index 1 because the base job's parts are already in mergedParts.
                for (int i = 1; i < jobs.Count; i++)
                {
                    foreach (var part in jobs[i].Project.Parts.Part)
                    {
                        foreach (var transform in part.Transformations.Transformation)
                        {
                            transform.Position.ReferencePoint.X += locX;
                        }
                        mergedParts.Add(part);
                    }
                    width = MyUnit.ConvertFromApiWithRounding(
                             jobs[i].ParsedFrame.BoundingL,
                             DisplayUnitType.DUT_MILLIMETERS,
                             Autodesk.Revit.DB.UnitType.UT_Length,
                             DocH.CurrentProjectDocument, true, true);
                    locX += width + clearSpacing;
                }
                jobs[0].Project.Parts.Part = mergedParts;
                JobsForPersistance.Add(Tuple.Create(filename, jobs[0]));



            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds one part per parsed beam of a layer and tags each with the layer index. A null or
        /// empty beam list gives an empty list, never null.
        /// </summary>
        List<PartType> AnalyzeFraming(IParsedHost frame, IParsedLayer layer, List<IParsedBeamWithCuts> parsedBeamWithCuts)
        {

            List<PartType> result = new List<PartType>();
            if (!CollectionUtils.IsNullOrEmptyIList(parsedBeamWithCuts))
            {
                foreach (IParsedBeamWithCuts beamWithCuts in parsedBeamWithCuts)
                {
                    bool firstResult = false, secondResult = false;
                    // Runs before the provider so that the part is built from the beam's cuts
                    // after this pruning. The two flags it sets are not read afterwards.
                    CutParsingHelperUtils.RemoveCleanCutsWhitchInterferenceWithTenons(beamWithCuts, ref firstResult, ref secondResult);
                    PartType beamAsPart = _beamAsPartProvider.Provide(new BeamAsPartProviderArgs(frame, layer, beamWithCuts));

                    // Beams for which the provider returns null are left out, so the result may
                    // hold fewer parts than there are beams.
                    if (beamAsPart != null)
                    {
                        // The layer index is set here rather than by the provider, so every part
                        // from this layer carries the same index.
                        beamAsPart.Layer = layer.LayerIndex;
                        result.Add(beamAsPart);
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Builds one part per parsed sheet of a layer, tags each with the layer index and drops
        /// null results. A null or empty sheet list gives an empty list.
        /// </summary>
        List<PartType> AnalyzeSheathing(IParsedHost frame, IParsedLayer layer, List<IParsedSheat> sheats)
        {

            List<PartType> result = new List<PartType>();
            if (!CollectionUtils.IsNullOrEmptyIList(sheats))
            {
                foreach (IParsedSheat sheat in sheats)
                {

                    PartType sheathingAsPart = _sheatingAsPartProvider.Provide(new SheatingAsPartProviderArgs(frame, layer, sheat));
                    if (sheathingAsPart != null)
                    {
                        sheathingAsPart.Layer = layer.LayerIndex;
                        result.Add(sheathingAsPart);
                    }
                }

            }

            return result;
        }





        /// <summary>
        /// Creates the file history and project sections of a new job. It must run before parts are
        /// assigned, because it replaces Project and creates the empty Parts and Composites
        /// containers.
        /// </summary>
        public void AssignJobInformation(BTLx job)
        {
            job.FileHistory = new BTLxFileHistory();
            job.FileHistory.InitialExportProgram = new BTLxXml.ProgramInfoType();
            // Date and Time both take the local clock when the job is created, not when it is
            // written to disk.
            job.FileHistory.InitialExportProgram.Date = DateTime.Now;
            // The source file name, program name, version and user come from the open project and
            // the running Revit application.
            job.FileHistory.InitialExportProgram.FileName = DocH.CurrentProjectPath;
            job.FileHistory.InitialExportProgram.ProgramName = DocH.UiApp.Application.VersionName;
            job.FileHistory.InitialExportProgram.ProgramVersion = DocH.UiApp.Application.VersionNumber;
            job.FileHistory.InitialExportProgram.Time = DateTime.Now;
            job.FileHistory.InitialExportProgram.UserName = DocH.UiApp.Application.Username;

            job.Project = new BTLxXml.ProjectType();
            job.Project.Name = DocH.CurrentProjectFileNameWithoutExtension;
            // A new GUID for every job, uppercase and wrapped in braces, so jobs from the same
            // project never share an identifier.
            job.Project.GUID = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            job.Project.ProcessingQuality = BTLxXml.ProcessingQualityType.automatic;
            job.Project.Parts = new BTLxXml.ProjectTypeParts();
            job.Project.Composites = new BTLxXml.ProjectTypeComposites();
        }

        /// <summary>
        /// The BTLx reference sides that markings are placed on: top and bottom as GetRederenceSide
        /// numbers them, and the bottom marks projected to the right side (symmetrical) or to the
        /// left side (oblique).
        /// </summary>
        public const uint ReferenceTop = 1;
        public const uint ReferenceBottom = 3;
        public const uint SymmetricalReferenceBottom = 4;
        public const uint OblicyReferencBottom = 2;

        /// <summary>
        /// Maps a cut position to a BTLx reference side number: Top 1, Left 2, Bottom 3, Right 4.
        /// With opposite set, it returns the facing side instead, swapping 1 with 3 and 2 with 4.
        /// For example, Left with opposite gives 4.
        /// </summary>
        public static uint GetRederenceSide(CutPosition position, bool opposite = false)
        {

            if (position == CutPosition.Top)
            {
                if (!opposite)
                    return 1;
                else
                    return 3;
            }
            else if (position == CutPosition.Bottom)
            {
                if (!opposite)
                    return 3;
                else
                    return 1;
            }
            else if (position == CutPosition.Left)
            {
                if (!opposite)
                    return 2;
                else
                    return 4;
            }
            else if (position == CutPosition.Right)
            {
                if (!opposite)
                    return 4;
                else
                    return 2;
            }
            else
            {
                // Any position other than the four sides is handled like Top: 1, or 3 when
                // opposite.
                if (!opposite)
                    return 1;
                else
                    return 3;
            }
        }

        /// <summary>
        /// Collapses identical parts into one part per kind. The first part of each kind keeps its
        /// data, its Count is set to the number of matches, and its Transformations list gets the
        /// first transformation of every match. For example, parts A, B, C where only A and C match
        /// give A with Count 2 and transformations [A, C], followed by B with Count 1.
        /// </summary>
        public List<PartType> AgregatePartsForQuantity(List<PartType> parts, Element host)
        {
            List<PartType> result = new List<PartType>();
            try
            {
                // Indices already placed in a group. A part found equal to an earlier one is never
                // the start of a new group.
                List<int> indecesConisedered = new List<int>();

                for (int i = 0; i < parts.Count; i++)
                {
                    // Only a part not yet grouped starts a new group, and it becomes the
                    // representative written to the result.
                    if (!indecesConisedered.Any(index => index == i))
                    {
                        indecesConisedered.Add(i);
                        List<PartType> sameParts = new List<PartType>();
                        // Compares against every index, including earlier ones, so the group lists
                        // its members in list order. The part itself is added without calling
                        // PartsAreSame.
                        for (int j = 0; j < parts.Count; j++)
                        {
                            if (j == i)
                                sameParts.Add(parts[i]);
                            else if (PartsAreSame(parts[i], parts[j]))
                            {
                                indecesConisedered.Add(j);
                                sameParts.Add(parts[j]);
                            }

                        }

                        // The representative object is changed in place, so the caller's list sees
                        // the new Count and Transformations as well.
                        parts[i].Count = sameParts.Count;
                        ComponentTypeTransformations transformations = new BTLxXml.ComponentTypeTransformations();
                        transformations.Transformation = new List<BTLxXml.ReferenceType>();
                        int num = 0;
                        foreach (var part in sameParts)
                        {
                            // Takes only the first transformation of each member. Each of those
                            // transformation objects gets the member's own UID, which keeps every
                            // instance traceable to the UID assigned during formatting.
                            transformations.Transformation.Add(part.Transformations.Transformation[0]);
                            transformations.Transformation[num].UID = part.UID;
                            num++;
                        }
                        parts[i].Transformations = transformations;

                        result.Add(parts[i]);
                    }
                }
            }
            catch
            {
                // On any exception the original list is returned, including any parts that were
                // already given new counts and transformations before the failure.
                result = parts;
            }
            // Schedule hosts and the two listed machining types keep the grouping order. Every
            // other case is sorted by SingleMemberNumber with a stable sort, so equal numbers keep
            // their grouping order.
            if (host is ViewSchedule || Core.SawType == CncType.optimumCNCMachining ||
                Core.SawType == CncType.otherCNCMachining)
                return result;
            return result.OrderBy(x => x.SingleMemberNumber).ToList();
        }

        /// <summary>
        /// Decides whether two parts can be machined as the same item. Header fields and dimensions
        /// must match, with tolerance on the dimensions, and the processings must pair up one to
        /// one by type and by the fields compared for that type. Any exception gives false.
        /// </summary>
        private bool PartsAreSame(PartType p1, PartType p2)
        {
            try
            {
                // Length, width and height are compared with a tolerance, while member number,
                // storey type and annotation must be exactly equal.
                if (p1.SingleMemberNumber == p2.SingleMemberNumber &&
                    p1.StoreyType == p2.StoreyType &&
                    p1.Annotation == p2.Annotation &&
                    DoubleUtilities.IsDoublesEqual(p1.Length, p2.Length) &&
                    DoubleUtilities.IsDoublesEqual(p1.Width, p2.Width) &&
                    DoubleUtilities.IsDoublesEqual(p1.Height, p2.Height))
                {

                    // Both parts without processings count as the same. If only one of them has a
                    // processings container, the method falls through to false.
                    if (p1.Processings == null && p2.Processings == null)
                        return true;

                    if (p1.Processings != null && p2.Processings != null)
                    {
                        // Both containers without an item list count as the same. An item list on
                        // one side only gives false.
                        if (p1.Processings.Items == null && p2.Processings.Items == null)
                            return true;

                        if (p1.Processings.Items != null && p2.Processings.Items != null)
                        {
                            // The counts must be equal. With two empty lists the loop below does
                            // not run, the considered list stays at 0 items, and the parts count
                            // as the same.
                            if (p1.Processings.Items.Count == p2.Processings.Items.Count)
                            {
                                int count = p1.Processings.Items.Count;
                                // Indices of p2 items already matched, so that one p2 processing
                                // cannot pair with two p1 processings.
                                List<int> indecesOfP2Conisidered = new List<int>();

                                for (int i = 0; i < count; i++)
                                {
                                    bool pairFound = false;
                                    for (int j = 0; j < count; j++)
                                    {
                                        // Looks for the first unmatched p2 item of the same
                                        // runtime type. The type-specific checks below decide
                                        // whether it is equal; a failed check moves on to the next
                                        // candidate.
                                        if (!(indecesOfP2Conisidered.Any(x => x == j)) &&
                                            p1.Processings.Items.ElementAt(i).GetType() == p2.Processings.Items.ElementAt(j).GetType())
                                        {
                                            Type type = p1.Processings.Items.ElementAt(i).GetType();

                                            // Each branch compares only the fields it lists.
                                            // Fields that are not listed, such as names or process
                                            // flags in the text and marking branches, do not stop
                                            // two processings from pairing.
                                            if (type == typeof(JackRafterCutType))
                                            {

                                                JackRafterCutType proc1 = p1.Processings.Items.ElementAt(i) as JackRafterCutType;
                                                JackRafterCutType proc2 = p2.Processings.Items.ElementAt(j) as JackRafterCutType;
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    proc1.Orientation == proc2.Orientation &&
                                                    proc1.Name == proc2.Name &&
                                                    proc1.ProcessingQuality == proc2.ProcessingQuality &&
                                                    proc1.Process == proc2.Process &&
                                                    proc1.Priority == proc2.Priority &&
                                                    proc1.Recess == proc2.Recess &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Angle, proc2.Angle) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Inclination, proc2.Inclination) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartX, proc2.StartX) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartY, proc2.StartY) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartDepth, proc2.StartDepth))
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;
                                            }
                                            else if (type == typeof(LapType))
                                            {
                                                LapType proc1 = p1.Processings.Items.ElementAt(i) as LapType;
                                                LapType proc2 = p2.Processings.Items.ElementAt(j) as LapType;
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    proc1.Name == proc2.Name &&
                                                    proc1.Process == proc2.Process &&
                                                    proc1.Orientation == proc2.Orientation &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartX, proc2.StartX) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartY, proc2.StartY) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Length, proc2.Length) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Depth, proc2.Depth) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Width, proc2.Width))
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;

                                            }
                                            else if (type == typeof(BirdsMouthType))
                                            {
                                                BirdsMouthType proc1 = p1.Processings.Items.ElementAt(i) as BirdsMouthType;
                                                BirdsMouthType proc2 = p2.Processings.Items.ElementAt(j) as BirdsMouthType;
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    proc1.Name == proc2.Name &&
                                                    proc1.Recess == proc2.Recess &&
                                                    proc1.ProcessingQuality == proc2.ProcessingQuality &&
                                                    proc1.RafterNailHole == proc2.RafterNailHole &&
                                                    proc1.Process == proc2.Process &&
                                                    proc1.Orientation == proc2.Orientation &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.HeightCounterPart, proc2.HeightCounterPart) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.WidthCounterPart, proc2.WidthCounterPart) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartX, proc2.StartX) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartY, proc2.StartY) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartDepth, proc2.StartDepth) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Depth, proc2.Depth) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Angle, proc2.Angle) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Inclination1, proc2.Inclination1) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Inclination2, proc2.Inclination2))
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;
                                            }
                                            else if (type == typeof(DrillingType))
                                            {
                                                DrillingType proc1 = p1.Processings.Items.ElementAt(i) as DrillingType;
                                                DrillingType proc2 = p2.Processings.Items.ElementAt(j) as DrillingType;
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    proc1.Name == proc2.Name &&
                                                    proc1.DepthLimited == proc2.DepthLimited &&
                                                    proc1.Process == proc2.Process &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartX, proc2.StartX) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartY, proc2.StartY) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Diameter, proc2.Diameter) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Depth, proc2.Depth))
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;
                                            }
                                            else if (type == typeof(MortiseType))
                                            {
                                                MortiseType proc1 = p1.Processings.Items.ElementAt(i) as MortiseType;
                                                MortiseType proc2 = p2.Processings.Items.ElementAt(j) as MortiseType;
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    proc1.Name == proc2.Name &&
                                                    proc1.Shape == proc2.Shape &&
                                                    proc1.Process == proc2.Process &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartX, proc2.StartX) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartY, proc2.StartY) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Length, proc2.Length) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Width, proc2.Width) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Depth, proc2.Depth) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.ShapeRadius, proc2.ShapeRadius) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Angle, proc2.Angle))
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;
                                            }
                                            else if (type == typeof(TextType))
                                            {
                                                TextType proc1 = p1.Processings.Items.ElementAt(i) as TextType;
                                                TextType proc2 = p2.Processings.Items.ElementAt(j) as TextType;
                                                // Text processings pair on reference plane and text
                                                // alone, so different positions of the same text
                                                // still count as equal.
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    proc1.Text == proc2.Text)
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;

                                            }
                                            else if (type == typeof(MarkingType))
                                            {
                                                MarkingType proc1 = p1.Processings.Items.ElementAt(i) as MarkingType;
                                                MarkingType proc2 = p2.Processings.Items.ElementAt(j) as MarkingType;
                                                // Markings pair on reference plane, position, size
                                                // and angle, with no check of name or process.
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartX, proc2.StartX) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartY, proc2.StartY) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Length, proc2.Length) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Width, proc2.Width) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Angle, proc2.Angle))
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;
                                            }
                                            else if (type == typeof(DoubleCutType))
                                            {
                                                DoubleCutType proc1 = p1.Processings.Items.ElementAt(i) as DoubleCutType;
                                                DoubleCutType proc2 = p2.Processings.Items.ElementAt(j) as DoubleCutType;
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    proc1.Name == proc2.Name &&
                                                    proc1.Process == proc2.Process &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartX, proc2.StartX) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartY, proc2.StartY) &&
                                                    proc1.Orientation == proc2.Orientation &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Inclination1, proc2.Inclination1) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Inclination2, proc2.Inclination2) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Angle1, proc2.Angle1) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Angle2, proc2.Angle2))
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;
                                            }
                                            else if (type == typeof(RidgeValleyCutType))
                                            {
                                                RidgeValleyCutType proc1 = p1.Processings.Items.ElementAt(i) as RidgeValleyCutType;
                                                RidgeValleyCutType proc2 = p2.Processings.Items.ElementAt(j) as RidgeValleyCutType;
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    proc1.Name == proc2.Name &&
                                                    proc1.Process == proc2.Process &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartX, proc2.StartX) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartY, proc2.StartY) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartDepth, proc2.StartDepth) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.InclinationOppSide, proc2.InclinationOppSide) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.InclinationRefSide, proc2.InclinationRefSide))
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;
                                            }
                                            else if (type == typeof(LongitudinalCutType))
                                            {
                                                LongitudinalCutType proc1 = p1.Processings.Items.ElementAt(i) as LongitudinalCutType;
                                                LongitudinalCutType proc2 = p2.Processings.Items.ElementAt(j) as LongitudinalCutType;
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    proc1.Name == proc2.Name &&
                                                    proc1.Process == proc2.Process &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartX, proc2.StartX) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartY, proc2.StartY) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Depth, proc2.Depth) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Inclination, proc2.Inclination))
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;
                                            }
                                            else if (type == typeof(HipValleyRafterNotchType))
                                            {
                                                HipValleyRafterNotchType proc1 = p1.Processings.Items.ElementAt(i) as HipValleyRafterNotchType;
                                                HipValleyRafterNotchType proc2 = p2.Processings.Items.ElementAt(j) as HipValleyRafterNotchType;
                                                if (proc1.ReferencePlaneID == proc2.ReferencePlaneID &&
                                                    proc1.Name == proc2.Name &&
                                                    proc1.Process == proc2.Process &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartX, proc2.StartX) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartY, proc2.StartY) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.AngleRefEdge, proc2.AngleRefEdge) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.AngleOppEdge, proc2.AngleOppEdge) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.Inclination, proc2.Inclination) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.StartDepth, proc2.StartDepth) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.WidthCounterPartRefEdge, proc2.WidthCounterPartRefEdge) &&
                                                    DoubleUtilities.IsDoublesEqual(proc1.WidthCounterPartOppEdge, proc2.WidthCounterPartOppEdge))
                                                {
                                                    pairFound = true;
                                                    indecesOfP2Conisidered.Add(j);
                                                    break;
                                                }
                                                else
                                                    continue;
                                            }
                                            else
                                            {
                                                // A processing type outside the listed ones never
                                                // pairs, so a part carrying one is never merged with
                                                // another part.
                                                continue;
                                            }
                                        }
                                        else
                                            continue;
                                    }

                                    // One unpaired p1 processing is enough to make the parts
                                    // different; the remaining items are not checked.
                                    if (!pairFound)
                                        return false;
                                }
                                // Each p1 item added exactly one p2 index, so reaching this line
                                // with equal counts means the processings matched one to one.
                                if (indecesOfP2Conisidered.Count == count)
                                    return true;
                            }
                        }


                    }


                }
            }
            catch { }
            return false;
        }





        /// <summary>
        /// Writes every queued job to an XML file and returns true if at least one file exists
        /// afterwards. It must run after FormatDataForPersistance, since it only reads
        /// JobsForPersistance.
        /// </summary>
        public bool PersistData()
        {
            bool resultFlag = false;


            Logger.Init(false, IsIncrementalBackup: false, printLocation: false);
            foreach (Tuple<string, BTLxXml.BTLx> job in JobsForPersistance)
            {
                // The folder is created or resolved per job from that job's frame configuration,
                // so jobs of different frames can end up in different folders.
                string cncDirPath = _fileNameAndFolderCachedProvider.Provide(job.Item2.ParsedFrame.Frame.FrameAnalyzerConfig).FolderCreator.Create();
                // A job is written only when the folder path is non-empty and exists. A path that
                // is empty or whitespace skips the job without a message.
                if (!string.IsNullOrWhiteSpace(cncDirPath) && Directory.Exists(cncDirPath))
                {
                    string path = Path.Combine(cncDirPath, job.Item1);

                    // The job is not written when the combined path fails the length check.
                    if (InputOutputUtilities.CheckFilePathLength(path, true))
                    {

                        foreach (var part in job.Item2.Project.Parts.Part)
                        {
                            // Void processings are removed from the job's parts in place before
                            // serializing, so after this call the queued jobs no longer contain
                            // them.
                            if (part.Processings != null && part.Processings.Items != null &&
                                part.Processings.Items.Count > 0)
                            {
                                List<ProcessingBaseType> newList = new List<BTLxXml.ProcessingBaseType>();
                                if (part.Processings != null && part.Processings.Items != null
                                    && part.Processings.Items.Count > 0)
                                {
                                    foreach (ProcessingBaseType p in part.Processings.Items)
                                    {
                                        // Only processings not marked as void operations are kept.
                                        if (!p.VoidOperation)
                                        {
                                            newList.Add(p);
                                        }
                                    }
                                }
                                else
                                    part.Processings = new ComponentTypeProcessings();
                                part.Processings.Items = newList;
                            }

                        }


                        // The whole BTLx object is serialized, including file history, project
                        // data and the filtered parts.
                        ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(job.Item2, path);
                        // Success is judged by the file existing after serialization. Each written
                        // path is logged, and one success is enough for a true result.
                        if (InputOutputUtilities.FileExists(path))
                        {
                            resultFlag = true;
                            Logger.WriteLine(path);
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(cncDirPath) && !Directory.Exists(cncDirPath))
                {
                    // A configured folder that does not exist shows a warning naming it, after the
                    // progress display is hidden. Other jobs are still processed.
                    ProgressUtilities.Hide(false);
                    MessageBox.Show(string.Format(Localization.GetString("messageCustomFolderNotFoundRunConfig"),
                               cncDirPath), Localization.GetString("commandExportToCnc"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            return resultFlag;
        }

        /// <summary>
        /// Maps the host element to a BTLx storey type: walls to wall, ceilings to ceiling and
        /// roofs to roof. Any other element keeps StoreyType.Item.
        /// </summary>
        internal static StoreyType DefineElementStoreyType(Element frameHost)
        {
            StoreyType result = StoreyType.Item;
            if (frameHost is Wall)
                result = BTLxXml.StoreyType.wall;
            if (frameHost is Ceiling)
                result = BTLxXml.StoreyType.ceiling;
            if (frameHost is RoofBase)
                result = BTLxXml.StoreyType.roof;
            return result;
        }
    }
}
