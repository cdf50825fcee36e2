/*
 * Builds EasyFrame XML export data from parsed frames and writes it to disk.
 * FormatDataForPersistance turns each parsed host into one Batch holding one Job, one Bundle and
 * one BuildingComponent. The component's parts come from the host's non-virtual framing layers,
 * and each batch is queued in JobsForPersistance with a generated file name. If any frame asks for
 * joining and more than one entry is queued, the queue is rebuilt into one file per
 * split-parameter value, or into a single file, with bundles of equal name merged. PersistData
 * must run afterwards: it serializes every queued batch into the folder from the cached provider.
 * The queue is not cleared when FormatDataForPersistance starts, so entries from an earlier call
 * remain and are counted and written again.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Text;

using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CompoundStructureExtensions;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;

using ZenveFen.Utilities;
using ZenveFen.Utilities.SerializationUtils;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;

using ParamInfo = ZenveFen.BimCore.Models.Parameters.ParamInfo;
using StringUtils = ZenveFen.Utilities.StringUtils;

using ZenveFen.BimCore.Models.Parameters;
using EasyFrameEzf.EasyFrameEzf;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrame
{
    public class EasyFrameFormat : ICncFormat
    {
        private DocumentContainer _docH;
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;
        /// <summary>
        /// Wraps each parsed beam as an EasyFrame part; it is created in the constructor from the
        /// same document container.
        /// </summary>
        private IBeamAsPartProvider<EasyFramePartWrapper> _beamAsPartProvider;

        public DocumentContainer DocH
        {
            get { return _docH; }
            set { _docH = value; }
        }

        /// <summary>
        /// Each entry holds a file name, the batch to serialize, and the host whose config
        /// PersistData uses to find the folder. After a join, the host is the frame that requested
        /// joining.
        /// </summary>
        public List<Tuple<string, Batch, IParsedHost>> JobsForPersistance { get; set; } = new List<Tuple<string, Batch, IParsedHost>>();

        public EasyFrameFormat(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            DocH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
            _beamAsPartProvider = new BeamAsEasyFramePartProvider(docH);

        }

        /// <summary>
        /// Returns true whenever the queue holds any entry, including entries left from earlier
        /// calls. A failing frame is skipped by the inner catch, so the remaining frames are still
        /// processed.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parsedFrames))
                {
                    foreach (var parsedFrame in parsedFrames)
                    {
                        try
                        {
                            var job = new Job();
                            job.JobName = parsedFrame.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.GenerateFrameName(parsedFrame.Frame.HostElement, "0");

                            var bundle = new Bundle()
                            {
                                BundleName = parsedFrame.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.GenerateMarkName(parsedFrame.Frame.HostElement, "0")
                            };
                            var buildingComponent = new BuildingComponent()
                            {
                                ComponentName = parsedFrame.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.GenerateComponentName(parsedFrame.Frame.HostElement, "0"),
                            };

                            buildingComponent.Parts = new List<Part>();

                            foreach (var layer in parsedFrame.ParsedLayers)
                            {
                                // A layer flagged virtual by either property contributes no parts.
                                if (!layer.IsVirtualByCompoundLayerStructureInfo && !layer.IsVirtual)

                                {
                                    List<Part> parts = new List<Part>();

                                    // Only framing layers produce parts. Paneling and CLT layers
                                    // are skipped through continue, and any other layer type
                                    // leaves parts empty, so nothing is added.
                                    if (layer is ParsedLayerFrame)
                                    {

                                        parts = AnalyzeFraming(parsedFrame, layer, (layer as ParsedLayerFrame).ParsedBeams);

                                    }
                                    else if( layer is ParsedLayerPaneling||layer is ParsedLayerCLT)
                                    {
                                        continue;
                                    }
                                    if (!CollectionUtils.IsNullOrEmptyIList(parts))
                                    {
                                        buildingComponent.Parts.AddRange(parts);
                                    }
                                }
                            }
                            // A host that yields no parts gets no queue entry. It therefore gets
                            // no file and does not count toward the join threshold below.
                            if (!CollectionUtils.IsNullOrEmptyIList(buildingComponent.Parts))
                            {
                                bundle.BuildingComponents = new List<BuildingComponent> { buildingComponent };
                                job.Bundles = new List<Bundle> { bundle };

                                var batch = new Batch();
                                batch.Jobs = new List<Job> { job };

                                var fileName = _fileNameAndFolderCachedProvider.Provide(parsedFrame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(new List<IParsedHost> { parsedFrame });
                                JobsForPersistance.Add(new Tuple<string, Batch, IParsedHost>(fileName, batch, parsedFrame));
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    // One flagged frame is enough to trigger joining, but only when at least two
                    // entries are queued; a single entry keeps its per-frame file.
                    if (parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile) && JobsForPersistance.Count > 1)
                    {

                        SplitAndJoinFrames(parsedFrames);
                    }

                }
            }
            catch (Exception ex)
            {

            }
            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Returns an empty list for a null or empty beam list. Beams whose wrapper comes back null
        /// are dropped.
        /// </summary>
        private List<Part> AnalyzeFraming(IParsedHost frame, IParsedLayer layer, List<IParsedBeamWithCuts> parsedBeamWithCuts)
        {
            var parts = new List<Part>();
            if (!CollectionUtils.IsNullOrEmptyIList(parsedBeamWithCuts))
            {
                foreach (var beam in parsedBeamWithCuts)
                {
                    var isValuableCutAfterBeingCut = false;
                    var isValuableCutFinished = false;
                    // Cuts that interfere with tenons are removed from the beam before it is
                    // wrapped, so the part is built from the pruned cuts. The two ref flags are
                    // not read afterwards.
                    CutParsingHelperUtils.RemoveCleanCutsWhitchInterferenceWithTenons(beam, ref isValuableCutAfterBeingCut, ref isValuableCutFinished);
                    var wrapper = _beamAsPartProvider.Provide(new BeamAsPartProviderArgs(frame, layer, beam));
                    if (wrapper != null)
                        parts.Add(wrapper.P);
                }
            }
            return parts;
        }

        /// <summary>
        /// Naming and the split parameter come from the first frame that has JointToOneFile set,
        /// even when other frames carry different configs. ClearNames is called on that provider
        /// before any grouped file names are generated.
        /// </summary>
        private void SplitAndJoinFrames(List<IParsedHost> parsedFrames)
        {
            try
            {
                // The snapshot pairs each batch with its host and is taken before the queue is
                // cleared, because the queue is then refilled with the grouped entries.
                var batches = JobsForPersistance.Select(x => new Tuple<Batch, IParsedHost>(x.Item2, x.Item3)).ToList();

                var frame = parsedFrames.Find(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile);
                _fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.ClearNames();

                // Without a split parameter, everything is merged into one file by JoinFrames.
                if (frame.Frame.FrameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.SplitByParamInfo.P != null)
                {
                    var splitParamInfo = frame.Frame.FrameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.SplitByParamInfo;
                    JobsForPersistance.Clear();
                    // The grouping key is the parameter value on each host element as a string,
                    // and a null value becomes an empty string. For example, hosts with values A,
                    // A and B give two files, with A holding both A hosts; hosts lacking the value
                    // share one group.
                    foreach (var batchWithParsedHost in batches.GroupBy(x => splitParamInfo[(x.Item2.Frame.HostElement), false]?.ToString() ?? ""))
                    {
                        var parsedHosts = batchWithParsedHost.Select(x => x.Item2).ToList();
                        var fileName = _fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(parsedHosts);
                        var batch = new Batch();
                        batch.Jobs = new List<Job>();
                        var job = new Job();
                        job.JobName = GenerateJobName(frame.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.FrameNamingRule, parsedHosts);
                        job.Bundles = new List<Bundle>();
                        // All bundles from every job of every batch in the group are gathered into
                        // the single new job.
                        foreach (var batchBunles in batchWithParsedHost)
                        {
                            foreach (var jb in batchBunles.Item1.Jobs)
                            {
                                job.Bundles.AddRange(jb.Bundles);
                            }
                        }

                        job.Bundles = JoinBundlesWithSameName(job.Bundles);

                        batch.Jobs.Add(job);
                        // Each grouped entry records the joining frame, so PersistData takes the
                        // folder from that frame's config.
                        JobsForPersistance.Add(new Tuple<string, Batch, IParsedHost>(fileName, batch, frame));
                    }
                }
                else
                {
                    JoinFrames(parsedFrames);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Merges every queued batch into one job in one file. The file name and job name are
        /// generated from all passed frames, including frames that produced no parts and were never
        /// queued.
        /// </summary>
        private void JoinFrames(List<IParsedHost> parsedFrames)
        {
            try
            {
                var batches = JobsForPersistance.Select(x => x.Item2).ToList();
                JobsForPersistance.Clear();
                // Find returns the first frame with JointToOneFile set; its config supplies naming
                // and the folder used later.
                var frame = parsedFrames.Find(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile);
                var fileName = _fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(parsedFrames);
                var batch = new Batch();
                batch.Jobs = new List<Job>();
                var job = new Job();
                job.JobName = GenerateJobName(frame.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.FrameNamingRule, parsedFrames);
                job.Bundles = new List<Bundle>();
                foreach (var batchBunles in batches)
                {
                    foreach (var jb in batchBunles.Jobs)
                    {
                        job.Bundles.AddRange(jb.Bundles);
                    }
                }

                job.Bundles = JoinBundlesWithSameName(job.Bundles);

                batch.Jobs.Add(job);
                JobsForPersistance.Add(new Tuple<string, Batch, IParsedHost>(fileName, batch, frame));
            }
            catch (Exception ex)
            {

            }



        }

        /// <summary>
        /// Groups bundles by BundleName in first-seen order and concatenates their components. For
        /// example, X(c1), Y(c2), X(c3) becomes X(c1, c3), Y(c2). If anything throws, the input
        /// list is returned unchanged.
        /// </summary>
        private List<Bundle> JoinBundlesWithSameName(List<Bundle> jobBundles)
        {
            try
            {


                var newBundles = new List<Bundle>();

                foreach (var bundleGroup in jobBundles.GroupBy(x => x.BundleName))
                {
                    var bundle = new Bundle() { BundleName = bundleGroup.Key, BuildingComponents = new List<BuildingComponent>() };

                    foreach (var jb in bundleGroup)
                    {

                        bundle.BuildingComponents.AddRange(jb.BuildingComponents);

                    }
                    newBundles.Add(bundle);
                }
                return newBundles;
            }
            catch (Exception ex)
            {
            }

            return jobBundles;
        }

        /// <summary>
        /// Reuses the EasyFrame file-name provider with FileExtention set to empty, so the job name
        /// follows the frame naming rule applied to all the given hosts.
        /// </summary>
        private string GenerateJobName(NamingRuleByParameter nameProvider, List<IParsedHost> frames)
        {
            var nameGenerator = new FileNameProviderEasyFrame(nameProvider) { FileExtention = "" };
            return nameGenerator.GenerateFileName(frames);
        }

        /// <summary>
        /// Returns true if at least one file exists after serialization, even when other entries
        /// fail. An entry with a blank folder is skipped silently. An entry whose folder does not
        /// exist shows a warning instead, once per such entry.
        /// </summary>
        public bool PersistData()
        {
            bool isSuccessfull = false;
            // The logger is initialized once before the loop; the full path of each confirmed file
            // is written to it.
            Logger.Init(false, false, false);

            foreach (var jobWithFrame in JobsForPersistance)
            {
                //Get folder from app config or revit document
                var folder = _fileNameAndFolderCachedProvider
                    .Provide(jobWithFrame.Item3.Frame.FrameAnalyzerConfig).FolderCreator.Create();
                if (!string.IsNullOrWhiteSpace(folder) && Directory.Exists(folder))
                {
                    //Save file
                    string fullname = Path.Combine(folder, jobWithFrame.Item1);
                    // The combined path is checked against the length limit first; a path that
                    // fails the check is not written.
                    if (InputOutputUtilities.CheckFilePathLength(fullname, true))
                    {

                        Serializer.SerializeXml(jobWithFrame.Item2, fullname);
                        // Success is counted only when the file is found on disk after
                        // serialization.
                        if (InputOutputUtilities.FileExists(fullname))
                        {
                            isSuccessfull = true;
                            Logger.WriteLine(fullname);
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(folder) && !Directory.Exists(folder))
                {
                    // The progress display is hidden before the warning is shown, and the warning
                    // reports the missing folder path.
                    ProgressUtilities.Hide(false);

                    System.Windows.Forms.MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageCustomFolderNotFoundRunConfig"), folder),
                              Ac.Mui.Localization.GetString("commandExportToCnc"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            return isSuccessfull;
        }
    }
}
