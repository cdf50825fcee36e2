/*
 * Builds CNC export text files, one per framed host, made of colon-separated records that each end
 * in a semicolon, under a VERSION:4.0 header. Export takes two calls in order:
 * FormatDataForPersistance analyzes each parsed host into a LayeredHostM, computes position
 * markings, openings, sheathing nailing and siding nails on it, and queues it; PersistData then
 * resolves a folder and file name per queued job and writes the header, layer members with trim
 * commands, nailing lines, siding nails, optional markings and an EOF line. Lengths go through
 * Revit unit conversion to millimetres rounded to two decimals and then FormatValue, and points
 * are re-expressed against left, bottom and back bounding planes before writing. The job queue and
 * a lazily created nailer provider are instance state shared between the two calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using System.Windows;
using System.Xml.Schema;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CncUtils; //in ZenveFen.Revit.CncUtils, requires ZenveFen.CncUtils
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.OpeningsInLayerProfile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile.FrameProfileWithOffset;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using g = ZenveFen.Revit.Extentions.Common;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines;
using Autodesk.Revit.UI;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
/*
 * The class for creating frame data export file
 * Class designed as The incapsulation of all business logic for the frame CDT. 
 * Class could be extendes to cover other kind of formats. 
 * For that purpose the interface ICncFormat is implemented
*/

    public class Cdt4Format : ICncFormat
    {
        #region Properties

        //Main document container and tools

        private DocumentContainer _docH;

        /// <summary>
        /// The write methods read DocH when a file is written, for unit conversion, the project
        /// file name and point recalculation. Each queued LayeredHostM, and the nailer provider,
        /// were built with the value current during FormatDataForPersistance, so setting this
        /// between the two calls makes the writers use a different container from the one the jobs
        /// were analyzed with.
        /// </summary>
        public DocumentContainer DocH
        {
            get { return _docH; }
            set { _docH = value; }
        }

        // Providers

        INailerProvider _nailerProvider;

        /// <summary>
        /// Supplies, per frame analyzer configuration, both the file-name generator and the folder
        /// creator. It is consulted once per host while queuing and twice per job while persisting,
        /// once for the folder and once for the file name.
        /// </summary>
        FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;

        /// <summary>
        /// Queue of analyzed hosts paired with a name, filled by FormatDataForPersistance and
        /// walked by PersistData in insertion order, so files are written in the order the hosts
        /// were passed in.
        /// </summary>
        List<Tuple<string, LayeredHostM>> JobsForPersistance { get; set; } = new List<Tuple<string, LayeredHostM>>();

        #endregion

        #region Constructor

        /// <summary>
        /// The nailer provider is left null here; FormatDataForPersistance creates it on the first
        /// host that has a sheathing or panel layer and reuses it for every later host of this
        /// instance.
        /// </summary>
        public Cdt4Format(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            _docH = docH;

            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
        }
        #endregion

        #region Format and persitance methods

        /// <summary>
        /// Analyzes each parsed host and queues it for writing. A host is queued only when
        /// AnalyzeFrameStructure returns true and leaves at least one layer; other hosts are
        /// skipped without any signal. The steps run in a fixed order, markings, openings,
        /// sheathing nailing, siding nailing, naming, and each stores results on the LayeredHostM
        /// that the write methods read later. Any exception stops the loop for all remaining hosts
        /// and returns false.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {
                if (!parsedFrames.IsNullOrEmptyIList())
                {
                    foreach (var parsedHost in parsedFrames)
                    {
                       // Each host gets its own LayeredHostM built with the current DocH, so hosts
                       // do not share analysis state.
                       var fd= new LayeredHostM(DocH, parsedHost);
                        // The rotation flag comes from the host's own export configuration and is
                        // set before AnalyzeFrameStructure is called below.
                        fd.Rotated90Clockwise = parsedHost.Frame.FrameAnalyzerConfig.ExportConfig
                            .FrameElementsConfig.ExportRotated90Clocwise;
                        //Here the frame structure is filled by fragments of elements

                        if (fd.AnalyzeFrameStructure() && !fd.Layers.IsNullOrEmptyIList())
                        {
                            // here is the calculation stud markings postionns for linear elements, CDT 4.0                                 .
                            if (parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions 
                                || parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                            {
                                // Markings are computed only when studs or plates ask for member
                                // positions. PersistData tests the same two flags before calling
                                // WriteElementPositionMarkings, which reads the StudMarkings
                                // stored on the members here; a host analyzed with both flags off
                                // writes no marking blocks.
                                fd.CalculateStudPositionMarkingsForTopAndBottomStuds(parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig);
                            }

                            //Here openings are extracted and axes lines are calculated

                            fd.ExtractOpeningsFramesForMainFrame();

                            //Calculate nailing for sheathings if any available in the wall.

                            if (fd.Layers.Any(x => (x.ParsedHostLayer != null
                                                   && (x.ParsedHostLayer.Layers[0].LayerDesignation ==
                                                       LayerDesignationType.Sheathing
                                                       || x.ParsedHostLayer.Layers[0].LayerDesignation ==
                                                       LayerDesignationType.Panel))))
                            {

                                // Reached when at least one layer's first parsed sublayer is
                                // designated Sheathing or Panel; layers with no ParsedHostLayer
                                // are ignored by that test. The provider is created only once per
                                // Cdt4Format instance and shared by all hosts that follow.
                                if (_nailerProvider == null)
                                {
                                    _nailerProvider = new NailerProvider(_docH);
                                }
 
                                // Stores nail curves on the layers; WriteNailingInfo later writes
                                // one NL line per curve for each non-virtual layer that has them.
                                fd.CalculateNailingCurvesForSheathings(_nailerProvider);
                            }

                            //Calculate nailing for sidings

                            if (fd.Layers.Any(x => (x.ParsedHostLayer != null
                                                    && (x.ParsedHostLayer.Layers[0].LayerDesignation ==
                                                        LayerDesignationType.VerticalSiding
                                                        || x.ParsedHostLayer.Layers[0].LayerDesignation ==
                                                        LayerDesignationType.HorizontalSiding
                                                       ))))
                            {
                                // Runs only when some layer's first parsed sublayer is
                                // VerticalSiding or HorizontalSiding. It uses the host's
                                // NailingElementsFiltering and siding layout setting, and
                                // WriteSidingNailsInfo later writes the resulting nails as NPA or
                                // NPP and FST blocks.
                                fd.CalculateNailsForSidings(
                                   parsedHost.Frame.FrameAnalyzerConfig.NailingElementsFiltering,
                                    parsedHost.Frame.FrameAnalyzerConfig.SidingNailingLayoutSettings.LayoutSetting);
                            }

                            // The name is generated from a one-element list holding just this
                            // host, so each host gets its own file name rather than one name for
                            // the whole batch. PersistData later rebuilds the file name the same
                            // way.
                            var jobName = _fileNameAndFolderCachedProvider
                                .Provide(parsedHost.Frame.FrameAnalyzerConfig)
                                .FileNameProvider
                                .GenerateFileName(new List<IParsedHost>()
                                {
                                    parsedHost
                                });

                            // Queued in host order; PersistData writes the files in this same
                            // order.
                            JobsForPersistance.Add(Tuple.Create(jobName, fd));
                        }
                    }
                }
            }
            catch
            {
                // Exceptions from analysis, nailing or naming of any host land here; hosts queued
                // before the failure stay in the queue.
                return false;
            }

            // The result is true whenever anything is queued, including jobs from earlier calls.
            // An exception partway gives false, so the jobs queued before it are not reported as
            // the export.
            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Writes one file per queued job. The folder path comes from the job's configuration
        /// through FolderCreator.Create; a blank path or one that does not exist skips the job
        /// without writing. The file is written section by section in a fixed order, and an
        /// exception while writing ends the whole loop with false, so jobs after the failing one
        /// are never written.
        /// </summary>
        public bool PersistData()
        {
            // Becomes true once any job's file is found on disk after writing and stays true even
            // if later jobs are skipped.
            var success = false;

            //Persistance of the data to the CDT 4.0 file.
            foreach (var job in JobsForPersistance)
            {
                var frameCdtFolderFormat = _fileNameAndFolderCachedProvider
                    .Provide(job.Item2.FramedHost.Frame.FrameAnalyzerConfig)
                    .FolderCreator.Create();

                // Both tests must pass; the folder is only checked here, and nothing in this
                // method creates a missing one.
                if (!string.IsNullOrWhiteSpace(frameCdtFolderFormat) && Directory.Exists(frameCdtFolderFormat))
                {
                    // Init runs for each job that passes the folder check, before its file path is
                    // logged further down.
                    g.Logger.Init();

                    // Same generator and same one-host list as used when queuing, so the file name
                    // matches the job name produced for that host.
                    var cdtFileName = _fileNameAndFolderCachedProvider.Provide(job.Item2.FramedHost.Frame
                            .FrameAnalyzerConfig)
                        .FileNameProvider
                        .GenerateFileName(new List<IParsedHost>()
                        {
                           job.Item2.FramedHost
                        });

                    // The file sits directly in the resolved folder under the generated name.
                    var mainPath = Path.Combine(frameCdtFolderFormat, cdtFileName);

                    try
                    {
                        // With ignoreFilesOverLength true, a path the helper rejects is not
                        // written and does not raise; the job then falls through to the existence
                        // check below.
                        if (InputOutputUtilities.CheckFilePathLength(mainPath, ignoreFilesOverLength: true))
                        {
                            // Passing false overwrites any earlier file at this path. Leaving the
                            // using block disposes the writer, which flushes the text before the
                            // existence check runs.
                            using (var wr = new StreamWriter(mainPath, false))
                            {
                                // The header must come first because it holds the VERSION line and
                                // the panel identification records that precede all member and
                                // trim records.
                                WriteHeaderData(job.Item2, wr);
                                WriteFrameData(job.Item2, wr);
                                // Sheathing nailing blocks come after all layer member blocks, not
                                // inside them.
                                WriteNailingInfo(job.Item2, wr);
                                // Siding nails follow the sheathing nailing lines, still before
                                // any position markings.
                                WriteSidingNailsInfo(job.Item2, wr);

                                //Write element position markings.
                                if (job.Item2.FramedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions 
                                    ||
                                    job.Item2.FramedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                                {
                                    // Marking blocks are written last before EOF and only when
                                    // studs or plates ask for positions, the same flags that
                                    // decided whether markings were computed.
                                    WriteElementPositionMarkings(job.Item2, wr);
                                }

                                // Terminator record for the whole file; it is the last line
                                // written for every job.
                                wr.WriteLine("EOF;");
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Returning here leaves the method at once, so later jobs are skipped and
                        // earlier successes are not reported.
                        return false;
                    }

                    //Check if the file exist;
                    if (InputOutputUtilities.FileExists(mainPath))
                    {
                        // Success is judged by the file being present on disk after the writer is
                        // closed.
                        success = true;

                        // Each written file path is logged once.
                        g.Logger.WriteLine(mainPath);
                    }
                }
            }
            // The result is true if at least one job's file exists. Other jobs may have been
            // skipped for their folder or path length; a write that fails gives false above.
            return success;
        }

        #endregion

        #region Write methods

        // The methods builds the CDT elements of the CDT 4.0. format.
        // The methods are written according to the format specification.

        internal static string DefineElementDesignation(Element frameHost)
        {
            // Walls map to INTERIOR when their type's function is Interior and to EXTERIOR for
            // every other wall function; floors, ceilings, roofs and trusses return fixed words;
            // any other element keeps MANUAL.
            var elementDesignation = "MANUAL";

            if (frameHost is Wall)
            {
                if ((frameHost as Wall).WallType.Function == WallFunction.Interior)
                {
                    elementDesignation = "INTERIOR";
                }
                else
                {
                    // Any non-Interior wall function, for example a retaining or foundation wall,
                    // is written as EXTERIOR.
                    elementDesignation = "EXTERIOR";
                }
            }

            // These type tests return at once; they never apply to a wall, so the wall designation
            // above reaches the final return unchanged.
            if (frameHost is Floor) return "FLOOR";

            if (frameHost is Ceiling) return "CEILING";

            if (frameHost is RoofBase) return "ROOF";

            if (frameHost is Truss) return "TRUSS";

            return elementDesignation;
        }


        /// <summary>
        /// Writes the header block: free-text TXT lines first, then the keyed records PNO, FL, PL,
        /// EL, HV, WIN, ELD, DNO, ELF and ELM. Values come from the host element, the document
        /// container and the host's frame analyzer configuration.
        /// </summary>
        private void WriteHeaderData(LayeredHostM analyzedFrame, StreamWriter wr)
        {
            wr.WriteLine($"VERSION:4.0;");
            wr.WriteLine($"TXT:---------------------------------------------------------------;");
            wr.WriteLine($"TXT:File Created by: \"Northwind Design\" CNC Exporter;");
            wr.WriteLine($"TXT:Software: {CurrentPackage.Component.DisplayName} {CurrentPackage.Component.DisplayVersion};");
            // Date and time use the current culture's short formats, while the numeric values in
            // this file are formatted with the invariant culture.
            wr.WriteLine($"TXT:Export date : {DateTime.Now.ToShortDateString()}, {DateTime.Now.ToShortTimeString()};");
            wr.WriteLine($"TXT:---------------------------------------------------------------;");

            // The project name from export configuration appears twice: here as text and below as
            // the PNO record.
            wr.WriteLine(
                $"TXT:Project Name: {analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ProjectNameValue};");
            wr.WriteLine($"TXT:Object Number: {analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ObjectNumberValue};");
            // The Revit project file name without extension, taken from the document container at
            // write time.
            wr.WriteLine($"TXT:Revit Project: {DocH.CurrentProjectFileNameWithoutExtension};");
            // The category name loses its last character, so a category named Walls gives Wall. A
            // category name of length zero makes Substring throw, which PersistData catches and
            // turns into a false result.
            wr.WriteLine(
                $"TXT:Panel Type: {analyzedFrame.FramedHost.Frame.HostElement.Category.Name.Substring(0, analyzedFrame.FramedHost.Frame.HostElement.Category.Name.Length - 1)};");

            var panelName = new StringBuilder();
            panelName.Append(analyzedFrame.FramedHost.Frame.HostElement.GetFM_SortMark(true));
            // The panel name is the host element's sort mark; WriteFrameData repeats it in its own
            // first line.
            wr.WriteLine($"TXT:Panel Name: {panelName};");


            // PNO holds the project name, the same value as the Project Name text line.
            wr.WriteLine($"PNO:{analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ProjectNameValue};");
            // FL holds an integer taken from the host's level name, or 0 when no level name is
            // found or extraction fails.
            wr.WriteLine($"FL:{ExtractBaseConstrainsLevelNumber(analyzedFrame.FramedHost.Frame.HostElement)};");

            // The four header flags share one spelling chosen by the project setting: Numeric
            // writes 0, any other setting writes false.
            var wupBoolean = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ProjectInfo.HeaderBooleanValue == HeaderBooleanValuesType.Numeric ? "0" : "false";

            wr.WriteLine($"PL:{wupBoolean};");
            wr.WriteLine($"EL:{wupBoolean};");
            wr.WriteLine($"HV:{wupBoolean};");
            wr.WriteLine($"WIN:{wupBoolean};");

            // ELD is the element designation word chosen by DefineElementDesignation.
            wr.WriteLine($"ELD:{DefineElementDesignation(analyzedFrame.FramedHost.Frame.HostElement)};");

            var partNumber = new StringBuilder();

            // DNO is the host's CNC part number, or its id when no part number is set, per the
            // helper's name.
            partNumber.Append(analyzedFrame.FramedHost.Frame.HostElement.GetCNCPartNumberOrId());

            wr.WriteLine($"DNO:{partNumber.ToString()};");

            // Walls are oriented OUTSIDE; every other host type, such as a floor or roof, is
            // written UP.
            if (analyzedFrame.FramedHost.Frame.HostElement is Wall)
            {
                wr.WriteLine($"ELF:{"OUTSIDE"};");
            }
            else
            {
                wr.WriteLine($"ELF:{"UP"};");
            }

            // ELM lists length, height and thickness of the host's bounding box in millimetres, a
            // fixed multiplier of 1, then the same three values again. For a box 6000 by 2700 by
            // 145 mm with trailing zeros kept, the line reads ELM: 6000.00: 2700.00: 145.00: 1:
            // 6000.00: 2700.00: 145.00;
            wr.WriteLine(
                $"ELM: {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig,
                    analyzedFrame.FramedHost.BoundingL.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +  //LENGTH
                $": {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig,
                    analyzedFrame.FramedHost.BoundingH.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +     //HEIGTH   
                $": {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig,
                    analyzedFrame.FramedHost.BoundingThickness.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //WIDTH
                $": {1}: " +                                                                                                                                                             //MULIPLIER       
                $"{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig,
                    analyzedFrame.FramedHost.BoundingL.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //LENGTH 
                $": {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig,
                    analyzedFrame.FramedHost.BoundingH.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +    //HEIGHT
                $": {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig,
                    analyzedFrame.FramedHost.BoundingThickness.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))};" //WIDTH  
                );
        }

        private int ExtractBaseConstrainsLevelNumber(Element frameHostElement)
        {
            // Starts at 0 and is changed only by reference inside the helper, so a blank level
            // name or any exception returns 0.
            var number = 0;

            try
            {
                // The empty catch below covers this call as well, so a host without a readable
                // level still gets FL:0.
                var levelName = LevelUtils.GetLevelName(frameHostElement);

                if (!string.IsNullOrWhiteSpace(levelName))
                {
                    // The helper receives the whole level name and writes the integer it extracts
                    // into number.
                    StringUtils.ExtractIntegerFromString(levelName, ref number);
                }
            }
            catch
            {
            }
            return number;
        }

        //Wrote data in the frame data export file
        private void WriteFrameData(LayeredHostM analyzedFrame, StreamWriter wr)
        {
            // Writes one tagged block per non-virtual layer in analysis order: an opening TXT tag
            // when the layer has a type name, an optional comment, member lines, trim commands for
            // sheathing, panel and siding layers, SUB blocks for sub-frames, and the closing tag.
            // Layers whose type name is empty get their records written without surrounding tags.
            wr.WriteLine(
                $"TXT: Wall panel name: {analyzedFrame.FramedHost.Frame.HostElement.GetFM_SortMark(true)};");

            // Layers are walked in the order analysis stored them, which is also the order used by
            // the nailing, siding and marking writers.
            foreach (var layer in analyzedFrame.Layers)
            {
                // Virtual layers produce no output here, nor in the nailing, siding and marking
                // writers.
                if (!layer.IsVirtualLayer)
                {
                    // The tag name depends on the first parsed sublayer's designation and, for
                    // sheathing, siding, panel and secondary-frame layers, on whether the layer
                    // lies exterior from the core.
                    var layerTypeName = LayerTypeName(layer);

                    if (!string.IsNullOrWhiteSpace(layerTypeName))
                    {
                        wr.WriteLine($"TXT:<{layerTypeName}>;");
                    }

                    // The comment line is independent of the tag and is written whenever the layer
                    // returns non-blank text.
                    var comment = layer.GetLayerComment();
                    if (!string.IsNullOrWhiteSpace(comment))
                    {
                        wr.WriteLine($"TXT:{comment};");
                    }

                    // For nailer, siding and secondary-frame layers, having no members, or only
                    // members without a geometry parser, closes this layer's tag and skips the rest
                    // of this layer. Layers after this one are still written.
                    if ((layer.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.HorizontalNailer
                        || layer.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.HorizontalSiding
                        || layer.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.VerticalNailer
                        || layer.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.VerticalSiding
                        || layer.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.SecondaryFrame))
                    {
                        // Only a null geometry parser counts here, so a layer whose members are
                        // all excluded but parsed still continues to WriteMembers, which then
                        // writes none of them.
                        if (layer.Members.IsNullOrEmptyIList() 
                            ||
                            layer.Members.All(x => x.MemberGeometryParser == null))
                        {
                            if (!string.IsNullOrWhiteSpace(layerTypeName))
                            {
                                wr.WriteLine($"TXT:</{layerTypeName}>;");
                            }
                            // The layer's close tag is written just above, so skipping the rest
                            // keeps the open and close tags paired.
                            continue;
                        }
                    }

                    // Layers of the other designations can arrive with no members; they then go
                    // straight to trimming, sub-frames and the closing tag.
                    if (!layer.Members.IsNullOrEmptyIList())
                    {
                        // Layer members are written before the layer's trim commands and
                        // sub-frames, in the order the layer holds them.
                        WriteMembers(wr, layer.Members, analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig);
                    }

                    // Trimming oand contours as well as openings will be defined by type;
                    switch (layer.DefineLayerType(false))
                    {
                        // Sheathing and panel layers are trimmed as paneling. The as-cast yields
                        // null for another parsed layer type, and TrimSheatingLayer's outer catch
                        // absorbs the exception that follows, so no trim lines are written for
                        // that layer.
                        case LayerDesignationType.Sheathing:
                        case LayerDesignationType.Panel:
                            TrimSheatingLayer(wr, analyzedFrame, layer.ParsedHostLayer as ParsedLayerPaneling);
                            break;

                        // Siding layers are trimmed by TrimSidingsLayer, which has its own catch,
                        // so a failed cast or trim leaves this layer with its member lines and
                        // without some or all trim lines.
                        case LayerDesignationType.VerticalSiding:
                        case LayerDesignationType.HorizontalSiding:
                            TrimSidingsLayer(wr, analyzedFrame, layer.ParsedHostLayer as ParsedLayerFrame);
                            break;
                    }

                    // Sub-frames are written after the layer's trims, each as its own SUB to SUE
                    // block inside the layer's tags.
                    if (!layer.SubFrames.IsNullOrEmptyIList())
                    {
                        foreach (var subFrame in layer.SubFrames)
                        {
                            // SUB fields: bounding length, height and thickness, then the
                            // sub-frame's bottom-left X, Y and Z relative to the frame's bounding
                            // planes, then the opening UID as the sub-frame name, all lengths in
                            // millimetres through FormatValue.
                            wr.WriteLine(
                                $"SUB:{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, subFrame.BoundingL.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //WALL LENGHT
                                $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, subFrame.BoundingH.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +    //WALL HEIGHT         
                                $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, subFrame.BoundingThickness.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //WIDTH    
                                $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, subFrame.BLPbyFrameBP.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +            //SUBFRAME X                                       
                                $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, subFrame.BLPbyFrameBP.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +            //SUBFRAME Y
                                $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, subFrame.BLPbyFrameBP.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +            //SUBFRAME Z 
                                $":{subFrame.SubFrame.OpeningInfo.OpeningUID};");                                             //SUB FRAME NAME                  

                            // Sub-frame members use the same naming and formatting rules as layer
                            // members, including the BE line after sheathing and siding members.
                            WriteMembers(wr, subFrame.Members, analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig);

                            // SUE closes the block opened by the SUB line above.
                            wr.WriteLine("SUE;");
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(layerTypeName))
                    {
                        // The close tag mirrors the open tag written at the top of this layer.
                        wr.WriteLine($"TXT:</{layerTypeName}>;");
                    }
                }
            }
        }


        /// <summary>
        /// Writes one line per non-excluded member, after composing its name from the export
        /// configuration and ID naming settings. Members whose type MemberToString has no case for
        /// produce an empty string and are left out. Sheathing and siding member lines are each
        /// followed by a BE; line.
        /// </summary>
        private void WriteMembers(StreamWriter wr, List<MemberM> members, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            foreach (var member in members.Select(x => x).ToList())
            {
                if (!member.Excluded)
                {
                    // The name is composed for every non-excluded member, even those whose record
                    // later turns out empty.
                    var name = HelperUtils.ComposeName(frameAnalyzerConfig.ExportConfig, frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings, member);
                    // Stored on the member because MemberToString writes m.Name as the last field,
                    // and later readers of the same member object see this name too.
                    member.Name = name;

                    // MemberToString may change the member's Length, Width and Height, and for
                    // sidings its Width and Height, before building the line.
                    var memberString = MemberToString(frameAnalyzerConfig, member);

                    // An empty record means the member type has no CNC line and nothing, not even
                    // BE, is written for it.
                    if (!string.IsNullOrWhiteSpace(memberString))
                    {
                        wr.WriteLine(memberString);
                        // Panel members never reach this check because MemberToString has no case
                        // for them and returns an empty string.
                        if (member.MemberType == ComponentType.Sheathing
                            || member.MemberType == ComponentType.VerticalSiding
                            || member.MemberType == ComponentType.HorizontalSiding)
                        {
                            wr.WriteLine($"BE;");
                        }
                    }
                }
            }
        }

        //Wriring sheathing nailing inoformation
        private void WriteNailingInfo(LayeredHostM analyzedFrame, StreamWriter wr)
        {
            // Writes sheathing nailing lines computed in FormatDataForPersistance. Each
            // non-virtual layer with nail curves gets its own tagged block of NL lines; a curve's
            // two end points are re-expressed against the layer's parent left, bottom and back
            // planes before conversion to millimetres.
            foreach (var layer in analyzedFrame.Layers)
            {
                if (!layer.IsVirtualLayer
                    && !layer.NailCurves.IsNullOrEmptyIList())
                {
                    // Layers flagged exterior from core are tagged NLI and all others NLO; the
                    // same tag name opens and closes the block.
                    var ElementName = layer.CompoundLayerInfo.IsExteriorFromCore ? "NLI" : "NLO";

                    wr.WriteLine($"TXT:<{ElementName}>;");

                    foreach (var nailCurve in layer.NailCurves)
                    {
                        // End parameter 0 gives the curve's first point and 1 its second; both go
                        // through the same plane recalculation so they share one origin.
                        var pnt1 = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, ZenveFen.Geometry.CurveUtils.GetEndPoint(nailCurve, 0), layer.ParentBP.Left, layer.ParentBP.Bottom, layer.ParentBP.Back);

                        var pnt2 = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, ZenveFen.Geometry.CurveUtils.GetEndPoint(nailCurve, 1), layer.ParentBP.Left, layer.ParentBP.Bottom, layer.ParentBP.Back);

                        // 14 is kept unless the config holds a Length item whose layer value
                        // converts to an Int32. For a double value Convert.ToInt32 rounds half to
                        // even, so 12.5 gives 12, and a conversion exception leaves 14.
                        var nailDiam = 14d;
                        // Starts as the curve's approximate length in millimetres with two
                        // decimals; a Spacing item in the layer's nailing configuration replaces
                        // it with that item's value for the sheathing layer number.
                        var nailLenth = nailCurve.ApproximateLength.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, 2);

                        // Find returns null when no item of that type exists, which the null check
                        // below turns into keeping the default.
                        CncNailingConfigItem dim = layer.CurrentLayerConfig.NailingConfiguration.ConfigItems.Find(x =>
                            x.NailingOffsetType == NailingLineOffsetType.Spacing);
                        if (dim != null)
                        {
                            nailLenth = dim.GetValueForLayer(layer.CurrentLayerConfig.SheathingLayerNumber).ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, 2);
                        }

                        var length = layer.CurrentLayerConfig.NailingConfiguration.ConfigItems.Find(x =>x.NailingOffsetType == NailingLineOffsetType.Length);
                        if (length != null)
                        {
                            try
                            {
                                // The value is read for this layer's sheathing layer number, so
                                // layers sharing one configuration can carry different values.
                                var temp = Convert.ToInt32(length.GetValueForLayer(layer.CurrentLayerConfig
                                    .SheathingLayerNumber));

                                nailDiam = temp;
                            }
                            catch
                            {

                            }
                        }

                        // NL fields: first point X, Y, Z, second point X, Y, Z, then nailLenth
                        // through FormatValue and nailDiam as a plain whole number such as 14.
                        wr.WriteLine(
                            $"NL:{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt1.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //X first point of nail curve
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt1.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //Y first point of nail curve
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt1.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //Z first point of nail curve
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt2.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //X second point of nail curve
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt2.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //Y second point of nail curve
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt2.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //Z second point of nail curve   
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, nailLenth)}" +                                                                           //Lenth of the nail    
                            $":{nailDiam};"                                                                                                                                              //nail diampeter;
                            );
                    }

                    // Closes the block with the same NLI or NLO tag it opened with.
                    wr.WriteLine($"TXT:</{ElementName}>;");
                }
            }
        }

        /// <summary>
        /// For each non-virtual layer with siding nails, writes every nail twice: first as a point
        /// list of start points, then as an FST list of start-to-end segments with the fixed value
        /// 11 and the name of the tuple's third item. Siding layers get an NLO block holding
        /// NAILING_BOARD_OUTSIDE first and tag their point list NPP; other layers tag it NPA. Point
        /// records start with NPA: in both cases.
        /// </summary>
        private void WriteSidingNailsInfo(LayeredHostM analyzedFrame, StreamWriter wr)
        {
            foreach (var layer in analyzedFrame.Layers)
            {
                if (!layer.IsVirtualLayer
                    && !layer.SidingNails.IsNullOrEmptyIList())
                {
                    var ElementName = "NPA";

                    // Tested by the first parsed sublayer's designation, the same source
                    // WriteFrameData uses for its skip rule.
                    if (layer.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.VerticalSiding
                        || layer.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.HorizontalSiding)
                    {
                        wr.WriteLine($"TXT:<NLO>;");
                        wr.WriteLine("NAILING_BOARD_OUTSIDE;");
                        wr.WriteLine($"TXT:</NLO>;");

                        ElementName = "NPP";
                    }

                    wr.WriteLine($"TXT:<{ElementName}>;");

                    foreach (var sn in layer.SidingNails)
                    {
                        // Item1 of each nail tuple is its start point, recalculated against the
                        // layer's parent planes.
                        var pnt1 = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, sn.Item1,
                            layer.ParentBP.Left, layer.ParentBP.Bottom, layer.ParentBP.Back);

                        // Each point record holds X, Y and Z in millimetres through FormatValue.
                        wr.WriteLine($"NPA:{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt1.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +
                                     $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt1.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +
                                     $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt1.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))};"
                        );
                    }

                    wr.WriteLine($"TXT:</{ElementName}>;");

                    // The second block reuses the variable with a new tag, so its open and close
                    // lines always read FST whatever the first block was called.
                    ElementName = "FST";

                    wr.WriteLine($"TXT:<{ElementName}>;");

                    // The same nail list is walked again, in the same order, so the n-th FST
                    // record belongs to the n-th point record above.
                    foreach (var sn in layer.SidingNails)
                    {
                        var pnt1 = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, sn.Item1, layer.ParentBP.Left, layer.ParentBP.Bottom, layer.ParentBP.Back);

                        // Item2 of each nail tuple is its end point, recalculated against the same
                        // planes as the start point.
                        var pnt2 = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, sn.Item2, layer.ParentBP.Left, layer.ParentBP.Bottom, layer.ParentBP.Back);
                        
                        // FST fields: start X, Y, Z, end X, Y, Z, the constant 11, then the name
                        // of Item3.
                        wr.WriteLine($"FST:{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt1.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //X first point
                                      $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt1.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //Y first point
                                      $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt1.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //Z first point
                                      $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt2.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //X second point
                                      $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt2.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //Y second point
                                      $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, pnt2.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +      //Z second point
                                      $":{11}" +                                                                         //nail diampeter;
                                      $":{sn.Item3.Name};"
                        );
                    }

                    wr.WriteLine($"TXT:</{ElementName}>;");
                }
            }
        }
        //Wrriting stud positions markings for top and bottom rails
        private void WriteElementPositionMarkings(LayeredHostM analyzedFrame, StreamWriter wr)
        {
            // Writes position markings on top and bottom studs for layers with at least one marked
            // member. Top studs come first under PANEL_IDENTIFICATION_TOPRAIL, bottom studs second
            // under PANEL_IDENTIFICATION_BOTTOMRAIL, and both blocks use the STP tag. Each marking
            // becomes STP:X:name, with only the X coordinate relative to the layer's parent planes
            // and the marked member's name.
            foreach (var layer in analyzedFrame.Layers)
            {
                if (!layer.IsVirtualLayer
                    && !layer.Members.IsNullOrEmptyIList())
                {
                    // Markings on members of other types make a layer pass this test, but only
                    // TopStud and BottomStud members are written below.
                    if (layer.Members.Any(x => !x.StudMarkings.IsNullOrEmptyIList()))
                    {
                        var ElementName = "STP";


                        //First extract marking positions for top rails;

                        var studsToMark = layer.Members.FindAll(x => x.MemberType == ComponentType.TopStud && !x.StudMarkings.IsNullOrEmptyIList());

                        // A block is opened only when at least one top stud carries markings, so a
                        // layer never gets an empty STP block.
                        if (!studsToMark.IsNullOrEmptyIList())
                        {
                            wr.WriteLine($"TXT:<{ElementName}>;");
                            wr.WriteLine($"PANEL_IDENTIFICATION_TOPRAIL;");

                            foreach (var stud in studsToMark)
                            {
                                foreach (var pm in stud.StudMarkings)
                                {
                                    XYZ resultPoint = null;

                                    // The marking's centre perpendicular curve is preferred; the
                                    // first of its perpendicular curves is the fallback, and a
                                    // marking with neither writes nothing.
                                    var curveToUOse = pm.Marking.CenterCurvePerpedicularToLc;
                                    if (curveToUOse == null)
                                    {
                                        curveToUOse = pm.Marking.PerpedicularCurvesToLc.FirstOrDefault();
                                    }

                                    if (curveToUOse != null)
                                    {
                                        // The closest point on that curve to the stud's
                                        // parsed-beam BP is returned by reference; when the helper
                                        // leaves it null the marking writes nothing.
                                        EdgeParsingHelperUtils.FindClosestPointToTargetPointOnCurve(curveToUOse, stud.MemberGeometryParser.ParsedBeam.BP, ref resultPoint);

                                        if (resultPoint != null)
                                        {
                                            // Recalculated against the layer's parent planes, the
                                            // same origin used for nailing and siding points.
                                            resultPoint = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, resultPoint, layer.ParentBP.Left, layer.ParentBP.Bottom, layer.ParentBP.Back);

                                            // Only the X coordinate is written, in millimetres
                                            // through FormatValue, followed by the marked member's
                                            // name as composed in WriteMembers.
                                            wr.WriteLine($"STP:{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, resultPoint.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +    //X 
                                                          $":{pm.MarkedMember.Name};"
                                                          );
                                        }
                                    }
                                }
                            }

                            wr.WriteLine($"TXT:</{ElementName}>;");
                        }

                        //Second extract marking positions for bottom rails;

                        var botStudsToMark = layer.Members.FindAll(x => x.MemberType == ComponentType.BottomStud && !x.StudMarkings.IsNullOrEmptyIList());

                        // Same procedure as the top-stud block; a layer with markings only on
                        // bottom studs writes just this block.
                        if (!botStudsToMark.IsNullOrEmptyIList())
                        {
                            wr.WriteLine($"TXT:<{ElementName}>;");
                            wr.WriteLine($"PANEL_IDENTIFICATION_BOTTOMRAIL;");

                            foreach (var stud in botStudsToMark)
                            {
                                foreach (var pm in stud.StudMarkings)
                                {
                                    XYZ resultPoint = null;

                                    var curveToUOse = pm.Marking.CenterCurvePerpedicularToLc;
                                    if (curveToUOse == null)
                                    {
                                        curveToUOse = pm.Marking.PerpedicularCurvesToLc.FirstOrDefault();
                                    }

                                    if (curveToUOse != null)
                                    {
                                        EdgeParsingHelperUtils.FindClosestPointToTargetPointOnCurve(curveToUOse, stud.MemberGeometryParser.ParsedBeam.BP, ref resultPoint);

                                        if (resultPoint != null)
                                        {
                                            resultPoint = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, resultPoint, layer.ParentBP.Left, layer.ParentBP.Bottom, layer.ParentBP.Back);

                                            wr.WriteLine($"STP:{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, resultPoint.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +    //X 
                                                          $":{pm.MarkedMember.Name};"
                                            );
                                        }
                                    }
                                }
                            }

                            wr.WriteLine($"TXT:</{ElementName}>;");
                        }

                    }
                }
            }
        }
        #endregion

        #region Supporting methods

        #region Convertion methods
        /// <summary>
        /// Builds the member's record line, or an empty string for types without a case here, which
        /// WriteMembers then drops. Studs, nailers and sidings first call SwapDimmensionsIfNeeded
        /// with syncMember true, so Length, Width and Height may be reordered on the member itself
        /// before they are read; insulation, membrane and sheathing are written as stored. Every
        /// record starts name:length:width:height:x:y:z, with x, y, z the member's bottom-left
        /// corner relative to the frame's bounding planes.
        /// </summary>
        public string MemberToString(FrameAnalyzerConfiguration frameAnalyzerConfig, MemberM m)
        {
            switch (m.MemberType)
            {
                // For a top stud 3000 mm long, 45 wide and 145 high at the frame origin, with
                // trailing zeros kept, the record reads
                // TS:3000.00:45.00:145.00:0.00:0.00:0.00:SD:3000.00:45.00x145.00:name; with BEARER
                // in place of SD when its back plane is parallel to the host's.
                case ComponentType.BottomStud:
                case ComponentType.TopStud:
                case ComponentType.VerticalStud:
                case ComponentType.HorizontalStud:
                    m.SwapDimmensionsIfNeeded(syncMember: true); //Sync virtual to parsed!!!

                    //String BS:LENGTH:WIDTH:HEIGHT:X:Y:Z:TYPE:LENGTH:WIDTHxHEIGHT:COMMENT
                    return (
                        $"{ComponentTypeName(m)}" +                                                            //DEFINTION
                        $":{FormatValue(frameAnalyzerConfig, m.Length.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +  //LENGTH
                        $":{FormatValue(frameAnalyzerConfig, m.Width.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +   //WIDTH
                        $":{FormatValue(frameAnalyzerConfig, m.Height.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //HEIGHT
                        $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //X
                        $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //Y
                        $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //Z
                        $":{DefineStudType(m)}" +                                                                                                                            //Type od the stud 
                        $":{FormatValue(frameAnalyzerConfig, m.Length.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //LENGTH
                        $":{FormatValue(frameAnalyzerConfig, m.Width.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +  //WIDTH *
                        $"x{FormatValue(frameAnalyzerConfig, m.Height.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +   //HEIGHT
                        $":{m.Name};"); //COMMENT

                // Both nailer types share the BRA prefix, and their records stop after Z, with no
                // type, size or name fields.
                case ComponentType.VerticalNailer:
                case ComponentType.HorizontalNailer:
                    m.SwapDimmensionsIfNeeded(syncMember: true);
                    return (
                                $"{ComponentTypeName(m)}" +                                                            //DEFINTION
                                $":{FormatValue(frameAnalyzerConfig, m.Length.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +  //LENGTH
                                $":{FormatValue(frameAnalyzerConfig, m.Width.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +   //WIDTH
                                $":{FormatValue(frameAnalyzerConfig, m.Height.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //HEIGHT
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //X
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //Y
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))};"); //Z

                // Insulation is written without any dimension swap, ending with the member name.
                case ComponentType.Insulation:
                    return (
                                $"{ComponentTypeName(m)}" +                                                            //DEFINTION
                                $":{FormatValue(frameAnalyzerConfig, m.Length.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +  //LENGTH
                                $":{FormatValue(frameAnalyzerConfig, m.Width.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +   //WIDTH
                                $":{FormatValue(frameAnalyzerConfig, m.Height.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //HEIGHT
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //X
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //Y
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +  //Z
                                $":{m.Name};"); //COMMENT

                // Membrane records have the same layout as insulation, with the BRE prefix.
                case ComponentType.Membrane:
                    return (
                                $"{ComponentTypeName(m)}" +                                                            //DEFINTION
                                $":{FormatValue(frameAnalyzerConfig, m.Length.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +  //LENGTH
                                $":{FormatValue(frameAnalyzerConfig, m.Width.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +   //WIDTH
                                $":{FormatValue(frameAnalyzerConfig, m.Height.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //HEIGHT
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //X
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //Y
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +  //Z
                                $":{m.Name};"); //COMMENT

                case ComponentType.VerticalSiding:
                case ComponentType.HorizontalSiding:

                    // Siding width and height are overwritten from the parsed beam's solid-based
                    // sizes before the swap, so the member keeps these values after the line is
                    // built. A siding member with a null MemberGeometryParser raises an exception
                    // here, which reaches PersistData's catch.
                    m.Width = m.MemberGeometryParser.ParsedBeam.W_by_Solids;
                    m.Height = m.MemberGeometryParser.ParsedBeam.H_by_Solids;

                    m.SwapDimmensionsIfNeeded(syncMember: true);

                    return (
                                $"{ComponentTypeName(m)}" +                                                            //DEFINTION
                                $":{FormatValue(frameAnalyzerConfig, m.Length.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +  //LENGTH
                                $":{FormatValue(frameAnalyzerConfig, m.Width.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +   //WIDTH
                                $":{FormatValue(frameAnalyzerConfig, m.Height.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //HEIGHT
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //X
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //Y
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //Z
                                $":{m.Name};"); //COMMENT

                // Sheathing is written without a dimension swap; WriteMembers adds the BE line
                // after it.
                case ComponentType.Sheathing:
                    return (
                                $"{ComponentTypeName(m)}" +                                                            //DEFINTION
                                $":{FormatValue(frameAnalyzerConfig, m.Length.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +  //LENGTH
                                $":{FormatValue(frameAnalyzerConfig, m.Width.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" +   //WIDTH
                                $":{FormatValue(frameAnalyzerConfig, m.Height.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //HEIGHT
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.X.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //X
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Y.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //Y
                                $":{FormatValue(frameAnalyzerConfig, m.CornerPoints.BLPbyFrameBP.Z.ConvertFromApiWithRoundingSpecified(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, 2))}" + //Z
                                $":{m.Name};"); //COMMENT

                // Covers Invalid, Panel, AngularStud and any other type, none of which gets a
                // record line.
                default:
                    return string.Empty;
            }
        }

        //Here we define direction of the stud.
        private string DefineStudType(MemberM m)
        {
            //BEARER means vertical stud that is parallel to main parsed element BP.
            var studType = "SD";

            // Returns BEARER for a stud-type member whose parsed back-plane normal is parallel or
            // opposite to the host's back-plane normal, and SD otherwise, including for any
            // non-stud type.
            if (m.MemberType == ComponentType.BottomStud || m.MemberType == ComponentType.TopStud || m.MemberType == ComponentType.HorizontalStud || m.MemberType == ComponentType.VerticalStud
                )
            { 
                // IsAlmostEqualTo compares within a tolerance, and testing the negated normal as
                // well makes the result independent of which way either back plane faces.
                if (m.MemberGeometryParser.ParsedBeam.BP.Back.Normal.IsAlmostEqualTo(m.ParentHost.FramedHost.BP.Back.Normal)
                    ||
                    m.MemberGeometryParser.ParsedBeam.BP.Back.Normal.IsAlmostEqualTo(m.ParentHost.FramedHost.BP.Back.Normal.Negate()))
                {
                    studType = "BEARER";
                }
            }
            return studType;
        }

        /// <summary>
        /// Record prefixes: fixed codes for studs, nailers, insulation, membrane and angular studs;
        /// sheathing, siding and panel members get BOO or BOI by the parent layer's exterior flag,
        /// followed by its LayerIndex. Invalid and any unlisted type read Not recognized, though
        /// MemberToString calls this only for types it formats.
        /// </summary>
        public string ComponentTypeName(MemberM memberType)
        {
            switch (memberType.MemberType)
            {
                case ComponentType.Invalid:
                    return ("Not recognized");
                case ComponentType.BottomStud:
                    return ("BS");
                case ComponentType.TopStud:
                    return ("TS");
                case ComponentType.VerticalStud:
                    return ("ST");
                case ComponentType.HorizontalStud:
                    return ("STL");
                case ComponentType.VerticalNailer:
                    return ("BRA");
                case ComponentType.HorizontalNailer:
                    return ("BRA");
                case ComponentType.VerticalSiding:
                    // An exterior layer with LayerIndex 2 yields BOO2 and an interior one BOI2, so
                    // members of different layers get different prefixes.
                    return ((memberType.ParentLayer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI") + memberType.ParentLayer.LayerIndex).ToString();
                case ComponentType.HorizontalSiding:
                    return ((memberType.ParentLayer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI") + memberType.ParentLayer.LayerIndex).ToString();
                case ComponentType.Sheathing:
                    return ((memberType.ParentLayer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI") + memberType.ParentLayer.LayerIndex).ToString();
                case ComponentType.Insulation:
                    return (("INS"));
                case ComponentType.Membrane:
                    return (("BRE"));
                case ComponentType.Panel:
                    return ((memberType.ParentLayer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI") + memberType.ParentLayer.LayerIndex).ToString();
                case ComponentType.AngularStud:
                    return "STE";
                default:
                    return ("Not recognized");

            }
        }

        /// <summary>
        /// Tag names for the TXT lines around a layer: FRM for the main frame, INS and BRE for
        /// insulation and membrane, BOO or BOI by exterior flag for secondary frame, siding,
        /// sheathing and panel layers, with no layer index, and an empty string for any other
        /// designation, which WriteFrameData takes as no tag.
        /// </summary>
        public string LayerTypeName(LayerM layer)
        {
            switch (layer.ParsedHostLayer.Layers[0].LayerDesignation)
            {
                case LayerDesignationType.MainFrame:
                    return "FRM";

                case LayerDesignationType.SecondaryFrame:

                    return layer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI";

                case LayerDesignationType.VerticalSiding:

                    return layer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI";

                case LayerDesignationType.HorizontalSiding:
                    return layer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI";

                case LayerDesignationType.Sheathing:
                    return layer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI";
                case LayerDesignationType.Insulation:
                    return "INS";
                case LayerDesignationType.Membrane:
                    return "BRE";
                case LayerDesignationType.Panel:
                    return layer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI";
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region Trimming methods


        /// <summary>
        /// Writes trim commands for a sheathing or panel layer from its main contour in five steps,
        /// each gated by its own SheetingTrimmingSettings item: external contour loops, round
        /// loops, the V-profile contour, opening edges at bottom then top, and additional left and
        /// right side trims. Every command list comes from TrimByCurves with control code 1 and is
        /// written one line per command. Nothing is written when the layer has no main contour.
        /// </summary>
        private void TrimSheatingLayer(StreamWriter wr, LayeredHostM analyzedFrame, ParsedLayerPaneling panelLayer)
        {
            try
            {
                if (panelLayer.LayerMainContour != null)
                {
                    var contourInfo = panelLayer.LayerMainContour;

                    // Find returns null for a trimming type with no item; reading Perform on a
                    // missing item throws, and the enclosing catch absorbs it.
                    var extrenalTrimC = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.ExternalContour);
                    var innerTrimC = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerContour);
                    var profilebyVStimC = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.ProfileByV);
                    var openingsTrimC = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Openings);
                    var additionalTrimC = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.AdditionalTrim);

                    // All trim points are re-expressed against the host's bounding planes, not the
                    // layer's parent planes used for nailing.
                    var bp = analyzedFrame.FramedHost.BP;

                    // The external contour step sits inside only the outer try, so an exception
                    // here, including a missing ExternalContour item, skips every later step; each
                    // later step has its own try and a failure there skips only that step.
                    if (extrenalTrimC.Perform && !contourInfo.InnerLoops.IsNullOrEmptyIList())
                        foreach (var innerLoop in contourInfo.InnerLoops)
                        {
                            //Join external countour sub segments (main method creates members from structural elements to create learn code)
                            var joindedParallelLoops =
                                CurveArrayUtils.ConnectecConnectedParallelCurves(innerLoop);

                            // A loop is written only if directing it clockwise from its
                            // lowest-left point keeps its curve count; a mismatch drops that whole
                            // loop and moves on to the next.
                            if (!joindedParallelLoops.IsNullOrEmptyIList())
                            {
                                // Detects the clowise direction for internal loops an make them directional.

                                var recalculatedLoops = CurvesAnalyzer
                                    .MakeCurvesGoClockwiseByLowestLeftPoint(
                                        DocH.Doc, joindedParallelLoops,
                                        analyzedFrame.FramedHost.Frame.FrameVectors.LeftToRight,
                                        analyzedFrame.FramedHost.Frame.FrameVectors.BottomToTop
                                    );

                                if (recalculatedLoops.Count == joindedParallelLoops.Count)
                                {
                                    // Each external loop produces its own command list, written
                                    // before the next loop is processed.
                                    var commands = TrimByCurves(bp, panelLayer,
                                        recalculatedLoops, 1, extrenalTrimC.TiltAngle);

                                    if (!commands.IsNullOrEmptyIList())
                                    {
                                        commands.ForEach(x => { wr.WriteLine(x); });
                                    }
                                }
                            }
                        }
                    try
                    {
                        // Round loops are passed as they are, without joining or reordering; a
                        // loop containing an arc becomes one routed ROB to ROE path in
                        // TrimByCurves.
                        if (innerTrimC.Perform && !contourInfo.RoundLoops.IsNullOrEmptyIList())
                            foreach (var loop in contourInfo.RoundLoops)
                            {
                                var commands = TrimByCurves(bp, panelLayer, loop, 1, extrenalTrimC.TiltAngle);

                                if (!commands.IsNullOrEmptyIList())
                                {
                                    commands.ForEach(x => { wr.WriteLine(x); });
                                }
                            }
                    }
                    catch
                    {

                    }

                    // Защитная контурная пилка

                    try
                    {
                        if (profilebyVStimC.Perform)
                        {
                            // The null-conditional makes a missing ProfileByV count as empty, so
                            // the step is skipped.
                            if (!(contourInfo.ProfileByV?.InnerContourCurves).IsNullOrEmptyIList())
                                foreach (var curveSegments in contourInfo.ProfileByV.InnerContourCurves)
                                {
                                    //Join external countour sub segments (main method creates members from structural elements to create learn code)
                                    var joindedParallelLoops =
                                        CurveArrayUtils.ConnectecConnectedParallelCurves(curveSegments);

                                    if (!joindedParallelLoops.IsNullOrEmptyIList())
                                    {
                                        // Detects the clowise direction for internal loops an make them directional.

                                        var recalculatedLoops = CurvesAnalyzer
                                            .MakeCurvesGoClockwiseByLowestLeftPoint(
                                                DocH.Doc, joindedParallelLoops,
                                                analyzedFrame.FramedHost.Frame.FrameVectors.LeftToRight,
                                                analyzedFrame.FramedHost.Frame.FrameVectors.BottomToTop
                                            );

                                        // When clockwise ordering changes the count, the loop is
                                        // rebuilt by chaining start points from its last curve; it
                                        // is written only if that attempt restores the original
                                        // count.
                                        if (joindedParallelLoops.Count != recalculatedLoops.Count)
                                        {
                                            recalculatedLoops = joindedParallelLoops.Last().FindContourLoopAndMakeCurvesDirectionalByStartPoints(joindedParallelLoops);
                                        }

                                        if (recalculatedLoops.Count == joindedParallelLoops.Count)
                                        {
                                            var commands = TrimByCurves(bp, panelLayer,
                                                   recalculatedLoops, 1, extrenalTrimC.TiltAngle);

                                            if (!commands.IsNullOrEmptyIList())
                                            {
                                                commands.ForEach(x => { wr.WriteLine(x); });
                                            }
                                        }
                                    }
                                }
                        }
                    }
                    catch
                    {

                    }

                    //Контроль openings

                    try
                    {
                        if (openingsTrimC.Perform)
                        {
                            // The bottom edges are joined, ordered left to right with longer
                            // curves first, then chained into one contour from the first curve.
                            // First throws on an empty list, which the step's catch absorbs, and
                            // that also skips the top edges below.
                            if (!contourInfo.BottomSideWithoutInnerCotourLoops.IsNullOrEmptyIList())
                            {
                                // Join structural elements to form a continuous contour opening

                                var commonJoindedParallelLoops =
                                    CurveArrayUtils.ConnectecConnectedParallelCurves(contourInfo
                                        .BottomSideWithoutInnerCotourLoops);

                                commonJoindedParallelLoops = CurveArrayUtils.OrderCurvesByDirection(commonJoindedParallelLoops,
                                    analyzedFrame.FramedHost.Frame.FrameVectors.LeftToRight, shortCurvesFirst: false);


                                // Фомирует в правильный контор.

                                commonJoindedParallelLoops = commonJoindedParallelLoops.First()
                                    .FindContourLoopAndMakeCurvesDirectionalByStartPoints(commonJoindedParallelLoops);

                                // Opening trims use the Openings item's tilt angle.
                                var commands = TrimByCurves(bp, panelLayer,
                                    commonJoindedParallelLoops, 1, openingsTrimC.TiltAngle);

                                if (!commands.IsNullOrEmptyIList())
                                {
                                    commands.ForEach(x => { wr.WriteLine(x); });
                                }
                            }

                            // Top edges go through the same joining, ordering and chaining as the
                            // bottom edges and are written after them.
                            if (!contourInfo.TopSideWithoutInnerCotourLoops.IsNullOrEmptyIList())
                            {
                                //Join structural elements to form a continuous contour opening

                                var commonJoindedParallelLoops =
                                    CurveArrayUtils.ConnectecConnectedParallelCurves(contourInfo
                                        .TopSideWithoutInnerCotourLoops);

                                commonJoindedParallelLoops = CurveArrayUtils.OrderCurvesByDirection(commonJoindedParallelLoops,
                                    analyzedFrame.FramedHost.Frame.FrameVectors.LeftToRight, shortCurvesFirst: false);

                                // Фомирует в правильный контор.

                                commonJoindedParallelLoops = commonJoindedParallelLoops.First()
                                    .FindContourLoopAndMakeCurvesDirectionalByStartPoints(commonJoindedParallelLoops);



                                var commands = TrimByCurves(bp, panelLayer,
                                    commonJoindedParallelLoops, 1, openingsTrimC.TiltAngle);

                                if (!commands.IsNullOrEmptyIList())
                                {
                                    commands.ForEach(x => { wr.WriteLine(x); });
                                }
                            }
                        }
                    }
                    catch
                    {

                    }


                    try
                    {
                        if (additionalTrimC.Perform)
                        {
                            // Left and right sides are joined and ordered bottom to top with
                            // longer curves first, then passed on without chaining into a contour;
                            // the left side is always written before the right.
                            var commonJoindedParallelLoops = CurveArrayUtils.ConnectecConnectedParallelCurves(contourInfo.LeftSideWithoutInnerCotourLoops);

                            commonJoindedParallelLoops = CurveArrayUtils.OrderCurvesByDirection(commonJoindedParallelLoops,
                                analyzedFrame.FramedHost.Frame.FrameVectors.BottomToTop,
                                shortCurvesFirst: false
                            );

                            var recalculatedLoops = TrimByCurves(bp, panelLayer,
                                commonJoindedParallelLoops, 1, additionalTrimC.TiltAngle);

                            if (!recalculatedLoops.IsNullOrEmptyIList())
                            {
                                recalculatedLoops.ForEach(x => { wr.WriteLine(x); });
                            }



                            // The right side is processed independently of the left, with its own
                            // join and order.
                            commonJoindedParallelLoops = CurveArrayUtils.ConnectecConnectedParallelCurves(contourInfo.RightSideWithoutInnerCotourLoops);
                            commonJoindedParallelLoops = CurveArrayUtils.OrderCurvesByDirection(commonJoindedParallelLoops,
                                analyzedFrame.FramedHost.Frame.FrameVectors.BottomToTop,
                                shortCurvesFirst: false
                            );


                            var recalculatedLoops0 = TrimByCurves(bp, panelLayer,
                                commonJoindedParallelLoops, 1, additionalTrimC.TiltAngle);

                            if (!recalculatedLoops0.IsNullOrEmptyIList())
                            {
                                recalculatedLoops0.ForEach(x => { wr.WriteLine(x); });
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Trims siding layer openings and contours.
        /// </summary>
        /// <param name="wr"></param>
        /// <param name="analyzedFrame"></param>
        /// <param name="sidingsLayer"></param>
        private void TrimSidingsLayer(StreamWriter wr, LayeredHostM analyzedFrame, ParsedLayerFrame sidingsLayer)
        {
            // Nothing is written unless at least one siding trimming item has Perform set.
            // Openings are trimmed first, then every frame held by the layer's sublayers. For each
            // frame the offset profile gives bottom, top, left and right curve lists; bottom and
            // top use the vertical panel end settings, while left and right both use the
            // HorizontalPanelEnds setting, and a setting GetConfig returns as null skips its side.
            try
            {
                if (analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.ConfigItems.Any(x => x.Perform))
                {
                    // A new FramingHost is built from the host element and passed to both the
                    // opening calculator and each frame's profile calculator.
                    var framingHost = new FramingHost(analyzedFrame.FramedHost.Frame.HostElement);

                    var bp = analyzedFrame.FramedHost.BP;

                    // Openings are trimmed before frame ends; TrimSidingOpenings catches its own
                    // exceptions, so frame trimming still runs after an opening failure.
                    TrimSidingOpenings(wr, framingHost, bp, analyzedFrame, sidingsLayer);

                    if (!sidingsLayer.Layers[0].CompoundLayerStructureInfo.IsExteriorFromCore)
                    {
                        _ =  sidingsLayer.Layers[0].PI; //Internal elevation profile by wall internal plane
                    }
                    else
                    {
                        _=  sidingsLayer.Layers[0].PE; //External elevation profile by wall internal plane    
                    }

                    //Get sub frame profiles
                    var topTrimC = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.VerticalPanelTopEnd_Nr4);

                    var bottomTrimC = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.VerticalPanelBottomEnd_Nr5);

                    var additionalTrimCot = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.HorizontalPanelEnds);

                    // Sublayers with a null LayerTotalFrames are skipped, and frames from all
                    // remaining sublayers are flattened into one list in sublayer order.
                    var allSrameHolders = sidingsLayer.Layers.Where(x => x.LayerTotalFrames != null).SelectMany(x => x.LayerTotalFrames).ToList();

                    foreach (var frame in allSrameHolders)
                    {
                        // Each frame's offset profile is computed separately, so every frame gets
                        // its own set of end and side cuts.
                        var subFrameCutterInfo = new SingleFrameProfileWithOffsetsCalculator(frame, framingHost).GetProfileWithOffsets();

                        // Per frame the output order is bottom, top, left, right, each written
                        // only when its curves exist and its setting is present and enabled.
                        if (!subFrameCutterInfo.BottomCurves.IsNullOrEmptyIList() && (bottomTrimC != null && bottomTrimC.Perform))
                        {
                            var subBottomCommands = TrimByCurves(bp, sidingsLayer, subFrameCutterInfo.BottomCurves, 1, bottomTrimC.TiltAngle);

                            if (!subBottomCommands.IsNullOrEmptyIList())
                            {
                                subBottomCommands.ForEach(x => { wr.WriteLine(x); });
                            }
                        }

                        if (!subFrameCutterInfo.TopCurves.IsNullOrEmptyIList() && (topTrimC != null && topTrimC.Perform))
                        {
                            var subTopCommands = TrimByCurves(bp, sidingsLayer, subFrameCutterInfo.TopCurves, 1, topTrimC.TiltAngle);

                            if (!subTopCommands.IsNullOrEmptyIList())
                            {
                                subTopCommands.ForEach(x => { wr.WriteLine(x); });
                            }
                        }

                        if (!subFrameCutterInfo.LeftSideCurves.IsNullOrEmptyIList() && (additionalTrimCot != null && additionalTrimCot.Perform))
                        {
                            var subLeftCommands = TrimByCurves(bp, sidingsLayer, subFrameCutterInfo.LeftSideCurves, 1, additionalTrimCot.TiltAngle);

                            if (!subLeftCommands.IsNullOrEmptyIList())
                            {
                                subLeftCommands.ForEach(x => { wr.WriteLine(x); });
                            }
                        }

                        if (!subFrameCutterInfo.RightSideCurves.IsNullOrEmptyIList() && (additionalTrimCot != null && additionalTrimCot.Perform))
                        {
                            var subRigthCommands = TrimByCurves(bp, sidingsLayer, subFrameCutterInfo.RightSideCurves, 1, additionalTrimCot.TiltAngle);

                            if (!subRigthCommands.IsNullOrEmptyIList())
                            {
                                subRigthCommands.ForEach(x => { wr.WriteLine(x); });
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Computes offset opening profiles from the first sublayer's compound structure, grouped
        /// per layer group, and writes trim commands for each non-null profile in the order left
        /// side, top, right side, bottom. Left and right both use the OpeningSideEdges setting; top
        /// and bottom use their own. Any exception ends opening trimming but lets TrimSidingsLayer
        /// continue with frame trims.
        /// </summary>
        private void TrimSidingOpenings(StreamWriter wr, FramingHost framingHost, BoundingPlanes bp, LayeredHostM analyzedFrame, ParsedLayerFrame sidingLayer)
        {
            try
            {
                var offsetedProfiles = new OpeningInLayerCalculator(framingHost, sidingLayer.Layers[0].CompoundLayerStructureInfo)
                    .CalculateOffsetedProfiles();

                if (!offsetedProfiles.IsNullOrEmptyIList())
                {
                    // Nothing is written unless at least one group holds profiles.
                    if (offsetedProfiles.Any(x => !x.IsNullOrEmptyIList()))
                    {
                        var rightTrimingSettings = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.OpeningSideEdges_Nr2);

                        var bottomTrimingSettings = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.OpeningBottomEdge_Nr3);

                        var topTrimingSettings = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.GetConfig(SidingTrimmingType.OpeningTopEdge_Nr1);

                        if (!sidingLayer.Layers[0].CompoundLayerStructureInfo.IsExteriorFromCore)
                        {
                            _ = sidingLayer.Layers[0].PI; //Internal elevation profile by wall internal plane
                        }
                        else
                        {
                            _ = sidingLayer.Layers[0].PE;  //External elevation profile by wall internal plane    
                        }

                        foreach (var layerGroup in offsetedProfiles)
                        {
                            foreach (var sublayerByGroup in layerGroup)
                            {
                                // Null entries inside a group are skipped without stopping the
                                // rest of the group.
                                if (sublayerByGroup != null)
                                {
                                    // Left side cuts use the OpeningSideEdges setting's tilt.
                                    if (!sublayerByGroup.LeftSideCurves.IsNullOrEmptyIList() && (rightTrimingSettings != null && rightTrimingSettings.Perform))
                                    {
                                        var subCommands = TrimByCurves(bp, sidingLayer, sublayerByGroup.LeftSideCurves, 1, rightTrimingSettings.TiltAngle);

                                        if (!subCommands.IsNullOrEmptyIList())
                                        {
                                            subCommands.ForEach(x => { wr.WriteLine(x); });
                                        }
                                    }

                                    if (!sublayerByGroup.TopCurves.IsNullOrEmptyIList() && (topTrimingSettings != null && topTrimingSettings.Perform))
                                    {
                                        var subTopCommands = TrimByCurves(bp, sidingLayer, sublayerByGroup.TopCurves, 1, topTrimingSettings.TiltAngle);

                                        if (!subTopCommands.IsNullOrEmptyIList())
                                        {
                                            subTopCommands.ForEach(x => { wr.WriteLine(x); });
                                        }
                                    }

                                    // Right side cuts use the same OpeningSideEdges setting as the
                                    // left side.
                                    if (!sublayerByGroup.RightSideCurves.IsNullOrEmptyIList() && (rightTrimingSettings != null && rightTrimingSettings.Perform))
                                    {
                                        var subRightCommands = TrimByCurves(bp, sidingLayer, sublayerByGroup.RightSideCurves, 1, rightTrimingSettings.TiltAngle);

                                        if (!subRightCommands.IsNullOrEmptyIList())
                                        {
                                            subRightCommands.ForEach(x => { wr.WriteLine(x); });
                                        }
                                    }

                                    if (!sublayerByGroup.BottomCurves.IsNullOrEmptyIList() && (bottomTrimingSettings != null && bottomTrimingSettings.Perform))
                                    {
                                        var subFloorCommands = TrimByCurves(bp, sidingLayer, sublayerByGroup.BottomCurves, 1, bottomTrimingSettings.TiltAngle);

                                        if (!subFloorCommands.IsNullOrEmptyIList())
                                        {
                                            subFloorCommands.ForEach(x => { wr.WriteLine(x); });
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
            }
        }

        /// <summary>
        /// Converts a curve list into trim command strings; an exception returns whatever was built
        /// so far. Points are projected onto the first sublayer's PI plane and re-expressed against
        /// the given bounding planes, in millimetres. A list with any arc becomes one routed path
        /// of ROB, RL steps and ROE; otherwise each curve becomes its own straight SL cut with tilt
        /// and control code. Joining runs only when join is true and keeps the original list if the
        /// joined one is empty.
        /// </summary>
        private List<string> TrimByCurves(BoundingPlanes bp, IParsedLayer panelLayer, List<Curve> curves,
            int controlCode, double tiltAngle, bool join = false)
        {
            // Lines are collected here and returned even after a failure, so callers may write a
            // partial list.
            var operations = new List<string>();

            try
            {
                if (join)
                {
                    //Connect structural elements to form a continuous countour opening
                    var joinedLoop = CurveArrayUtils.ConnectecConnectedParallelCurves(curves);

                    if (!joinedLoop.IsNullOrEmptyIList())
                    {
                        curves = joinedLoop;
                    }
                }

                // A zero tilt becomes π/2 radians, that is 90 degrees.
                if (tiltAngle.IsDoublesEqual(0))
                {
                    tiltAngle = Math.PI / 2;
                }

                // The angle in degrees is multiplied by ten, so a conversion giving 90 degrees is
                // written as 900 and one giving 45 as 450.
                var tilt = tiltAngle.ConvertFromApiWithRounding(DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.Doc, roundValue: true, longValue: true)*10;

                // Exterior layers get elevationPanel 0 and additionalHeigth equal to the layer
                // width; interior layers get the reverse. For a 22 mm exterior sheet
                // elevationPanel is 0 and additionalHeigth 22; for a 22 mm interior sheet
                // elevationPanel is 22 and additionalHeigth 0.
                var elevationPanel = panelLayer.Layers[0].CompoundLayerStructureInfo.IsExteriorFromCore
                    ? 0
                    : panelLayer.Layers[0].CompoundLayerStructureInfo.Layer.Width
                        .ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, roundValue: true);

                var additionalHeigth = panelLayer.Layers[0].CompoundLayerStructureInfo.IsExteriorFromCore
                    ? panelLayer.Layers[0].CompoundLayerStructureInfo.Layer.Width.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, roundValue: true)
                    : 0;

                // One arc anywhere switches the whole list to routed output, including its
                // straight pieces, and no tilt or control code is written on that path.
                if (curves.Any(x => x is Arc))
                {
                    //Prepare start point to primarily move the machine to the start
                    var pnt1 = panelLayer.Layers[0].PI.PointProjectionOnPlane(
                        curves[0].GetEndPoint(0));

                    // The ROB start point is the first curve's first end point, written without
                    // any height offset and with 0 as its last field.
                    var translated = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc,
                        pnt1, bp.Left, bp.Bottom, bp.Back);

                    var x1 = translated.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, DocH.Doc, roundValue: true, longValue: false);

                    var y1 = translated.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, DocH.Doc, roundValue: true, longValue: false);

                    var z1 = translated.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                        UnitType.UT_Length, DocH.Doc, roundValue: true, longValue: false);

                    operations.Add(FormattableString.Invariant($"ROB:{x1}:{y1}:{z1}:{0};"));

                    // currEndPoint tracks where the path currently is; a curve whose end point
                    // matches it is reversed so the route stays continuous, and a curve touching
                    // it at neither end is written in its own direction.
                    var currEndPoint = curves[0].EndPoint(0);

                    for (var n = 0; n < curves.Count; n++)
                    {
                        var currCurve = curves[n];

                        if (currCurve.GetEndPoint(1).AreEqual(currEndPoint))
                        {
                            currCurve = currCurve.CreateReversed();
                        }

                        // The next curve is matched against this curve's end after any reversal.
                        currEndPoint = currCurve.GetEndPoint(1);

                        if (currCurve is Arc currArc)
                        {
                            var tangent = currArc.Direction(); // tangent vector

                            // turnDirection is +1 when the vector from the centre to the arc's
                            // midpoint lies to the left of the tangent as seen from bp.TopSide,
                            // otherwise -1; it signs the radius written with each arc point.
                            var turnDirection = currArc.Center.GetVector(currArc.MiddlePoint()).IsOnLeft(tangent, bp.TopSide) ?
                                1 : -1;

                            // The radius is converted to millimetres and rounded, with the
                            // long-value option, before its sign is applied.
                            var rad = currArc.Radius.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument, roundValue: true, longValue: true);

                            //Project and translate circle points to the bounding box.
                            for (var i = 1; i < 5; i++)
                            {
                                // Each arc is written as four RL points at normalized parameters
                                // 0.25, 0.5, 0.75 and 1.0. For a 300 mm arc turning left each
                                // point line ends in 300, turning right in -300.
                                var proj =
                                    panelLayer.Layers[0].PI.PointProjectionOnPlane(currCurve.Evaluate(0.25 * i, true));

                                var translatedCircle = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc,
                                    proj, bp.Left, bp.Bottom, bp.Back);

                                var x2 = translatedCircle.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, roundValue: true, longValue: false);

                                var y2 = translatedCircle.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, roundValue: true, longValue: false);

                                // Arc points and the end points of straight pieces in a routed
                                // path add additionalHeigth to Z.
                                var z2 = translatedCircle.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, roundValue: true, longValue: false) + additionalHeigth;

                                operations.Add(FormattableString.Invariant($"RL:{x2}:{y2}:{z2}: {turnDirection * rad};"));
                            }
                        }
                        else
                        {
                            // Straight pieces in a routed path emit only their end point with
                            // radius 0, because the route's previous point is already their start.
                            var linePoint = panelLayer.Layers[0].PI.PointProjectionOnPlane(
                                currCurve.GetEndPoint(1));

                            var translatedCircleLinePoint = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc,
                                linePoint, bp.Left, bp.Bottom, bp.Back);

                            var x = translatedCircleLinePoint.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, roundValue: true, longValue: false);

                            var y = translatedCircleLinePoint.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, roundValue: true, longValue: false);

                            var z = translatedCircleLinePoint.Z.ConvertFromApiWithRounding(
                                DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.Doc, roundValue: true, longValue: false) + additionalHeigth;

                            operations.Add(FormattableString.Invariant($"RL:{x}:{y}:{z}:{0};"));
                        }
                    }

                    // ROE closes the routed path opened by ROB.
                    operations.Add("ROE;");
                }
                else
                {
                    // Without arcs, curves are written in their own stored direction, with no
                    // reversal or chaining.
                    foreach (var line in curves)
                    {
                        //Project and translate linear trimming element
                        var pnt1 = panelLayer.Layers[0].PI.PointProjectionOnPlane(line.GetEndPoint(0));

                        var translated1 = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc,
                            pnt1, bp.Left, bp.Bottom, bp.Back);

                        var x1 = translated1.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, DocH.Doc, roundValue: true);

                        var y1 = translated1.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, DocH.Doc, roundValue: true);

                        // The start Z of each straight cut adds elevationPanel.
                        var z1 = translated1.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, DocH.Doc, roundValue: true) + elevationPanel;



                        var pnt2 = panelLayer.Layers[0].PI.PointProjectionOnPlane(line.GetEndPoint(1));

                        var translated2 = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc,
                            pnt2, bp.Left, bp.Bottom, bp.Back);

                        var x2 = translated2.X.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, DocH.Doc, roundValue: true);

                        var y2 = translated2.Y.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, DocH.Doc, roundValue: true);

                        // The end Z of each straight cut adds additionalHeigth.
                        var z2 = translated2.Z.ConvertFromApiWithRounding(DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length, DocH.Doc, roundValue: true) + additionalHeigth;

                        // SL fields: start X, Y, Z, end X, Y, Z, tilt in tenths of a degree and
                        // the control code; FormattableString.Invariant keeps dots as decimal
                        // separators whatever the machine culture.
                        operations.Add(FormattableString.Invariant($"SL:{x1}:{y1}:{z1}:{x2}:{y2}:{z2}:{tilt}:{controlCode};"));
                    }
                }
            }
            catch
            {
            }

            return operations;
        }

        #endregion

        /////// Helper methods for section definitions;


        /// <summary>
        /// MAIN METHOD THAT WRITES COORDINATES, VALUES AND ETC. MODIFY ONLY WHEN NEEDED. FOR LATER VERSIONS ASSEMBLY STATION IS CAPABLE OF SHOWING ONLY 2 DIGITS AFTER DOT NO MORE
        /// </summary>
        /// <param name="frameAnalyzerConfig"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private string FormatValue(FrameAnalyzerConfiguration frameAnalyzerConfig, double value)
        {
            // With KeepTrailingZeros true every value gets exactly two decimals, 12.5 becoming
            // 12.50 and 12 becoming 12.00; a null configuration, export config or station config
            // falls through to the shortest invariant form, 12.5 and 12.
            if (frameAnalyzerConfig?.ExportConfig?.AssemblyStationConfig?.KeepTrailingZeros == true)
            {
                return (value.ToString("0.00", CultureInfo.InvariantCulture));
            }
            // The invariant culture is used, so the decimal separator is always a dot.
            return value.ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
