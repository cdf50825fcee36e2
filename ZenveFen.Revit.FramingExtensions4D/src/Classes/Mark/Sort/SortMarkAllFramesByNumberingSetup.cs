/*
 * Runs sort-mark numbering for framing elements in a Revit document, either across all frames, for
 * a single frame, or from XML sort configurations. The two numbering-setup classes load the
 * document's default numbering configuration when constructed. They pass it, with an element
 * source (a cache of all frames or one frame), to SortFrameElementsBySortMarkConfig. The helper
 * deserializes SMConfig files and applies each one in turn to the same elements, regenerating the
 * document between configs.
 */
using System.Collections.Generic;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using System.Data;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.Repository.Data.Factory.Interfaces;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using ZenveFen.Utilities;
using ZenveFen.Utilities.AppDomainUtils;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class SortMarkAllFramesByNumberingSetup
    {
        readonly NumberingSetupConfiguration _config;        
        readonly Document _doc;
        private readonly string _libraryPath;

        public SortMarkAllFramesByNumberingSetup(Document doc, string libraryPath)
        {            
            _libraryPath = libraryPath;
            _doc = doc;
            // The configuration is read once here, so a change to the default numbering setup
            // after construction is not seen by SortMark.
            _config = NumberingSetupRepository.GetRepository(doc)
                .GetDefaultConfigItem();
        }

        /// <summary>
        /// Each call builds a new processor and a new frame cache over the whole document, so
        /// nothing is reused between calls.
        /// </summary>
        public Result SortMark(string progressCaption)
        {            
             return new SortFrameElementsBySortMarkConfig(_config, _doc, _libraryPath,
                progressCaption, new NumberingSetupFramesCache(_doc)).ProccessAllFrames();           
        }   
    }

    public class SortMarkSingleFrameByNumberingSetup
    {
        readonly NumberingSetupConfiguration _config;       
        readonly WallFramingManager _frameManager;

        public static Result ProcessSingleFrameByNumberingSetup(WallFramingManager frameManager)
        {
            // When the frame's tool settings turn off sorting with the frame command, nothing is
            // numbered and the call still reports success.
            if (frameManager.Frame.CommonWallFrameInfo.ToolsSettings.
                SortNumberElementsWithFrameCommand)
            {
                return new SortMarkSingleFrameByNumberingSetup(frameManager).
                SortMark(Localization.GetString("cMarkAllFramesByNumberingSetup"));
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Private, so instances come only through ProcessSingleFrameByNumberingSetup; the
        /// configuration comes from the frame host's document.
        /// </summary>
        private SortMarkSingleFrameByNumberingSetup(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _config = NumberingSetupRepository.GetRepository(frameManager.FrameHost.Document)
                .GetDefaultConfigItem();
        }

        private Result SortMark(string progressCaption)
        {
            // Unlike the all-frames class, the library path is looked up here from
            // ConfigAppDomain, and the element source covers only this manager's frame.
            return new SortFrameElementsBySortMarkConfig(_config, _frameManager.FrameHost.Document, ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(),
               progressCaption, new NumberingSetupSingleFrame(_frameManager)).ProccessAllFrames();
        }
    }

    public static class SortMarkHellper
    {

        /// <summary>
        /// Returns Succeeded without doing anything when xmlPaths is null or empty, and Failed when
        /// there are no elements to sort or any step throws.
        /// </summary>
        public static Result SortMarkByXml(Document doc, List<string> xmlPaths, 
            List<Element> sortElements = null)
        {
            try
            {
                if (xmlPaths != null && xmlPaths.Count > 0)
                {
                    var configs = new List<SMConfig>();
                    foreach (var xmlPath in xmlPaths)
                    {
                        var config = ApplicationData.DeserializeXml(typeof(SMConfig), xmlPath) as SMConfig;
                        if (config != null)
                        {
                            // The sort-mark parameter name is derived from the XML file path and
                            // replaces whatever name the file stored.
                            config.PredefinedParameters.ParameterSortMark.InternalName = SMConfig.GetParameterNameFormFileNameWAllPlus(xmlPath);
                            configs.Add(config);
                        }
                    }
                    // Checked only after every file is read, so an empty element list fails even
                    // when no config loaded.
                    if (sortElements == null || sortElements.Count == 0)
                    {
                        return Result.Failed;
                    }
                    // One exclusion list is passed by ref to every config, so whatever one pass
                    // adds to it is carried into the later passes.
                    var exceptList = new List<Element>();
                    foreach (var config in configs)
                    {

                        // ToList hands each pass a new list of the same elements, so the caller's
                        // list object is not the one passed in.
                        SMNumbering.SortMarkElements(sortElements.ToList(), config, ref exceptList);
                        // Regenerating after each config brings the document up to date with that
                        // pass's changes before the next config runs.
                        DocumentRefreshUtils.RegenerateDocument(doc);
                    }
                   
                }
            }
            catch
            {
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Same flow as SortMarkByXml, but the elements come from a provider built by the factory,
        /// and the provider is only constructed when there are paths. A null or empty element set,
        /// or any exception, still returns Succeeded.
        /// </summary>
        public static Result SortMarkByXmlAndElementsProvider(Document doc, List<string> xmlPaths,
            IFactory<IValueProvider<Document, List<Element>>> elementsProviderFactory)
        {
            try
            {
                if (xmlPaths != null && xmlPaths.Count > 0)
                {
                    var elementsProvider = elementsProviderFactory.Construct();
                    var provideElements = elementsProvider.Provide(doc);
                    if (!CollectionUtils.IsNullOrEmptyIList(provideElements))
                    {
                        var configs = new List<SMConfig>();
                        foreach (var xmlPath in xmlPaths)
                        {
                            var config = ApplicationData.DeserializeXml(typeof(SMConfig), xmlPath) as SMConfig;
                            if (config != null)
                            {
                                // Here the sort-mark parameter name is copied from the config's
                                // own ConfigurationParameter rather than derived from the file
                                // name.
                                config.PredefinedParameters.ParameterSortMark.InternalName = config.ConfigurationParameter.InternalName;
                                configs.Add(config);
                            }
                        }
                        if (provideElements.Count == 0)
                        {
                            return Result.Failed;
                        }
                        var exceptList = new List<Element>();
                        foreach (var config in configs)
                        {                          
                            SMNumbering.SortMarkElements(provideElements.ToList(), config,ref exceptList);
                            DocumentRefreshUtils.RegenerateDocument(doc);
                        }
                    }
                }
            }
            catch
            {
            }
            return Result.Succeeded;
        }
    }
}
