using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis;
using ZenveFen.CncWood.Service.Frame.CncFrameCreator;
using ZenveFen.CncWood.Service.Frame.CncFrameDataProvider;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.Common.Ordering.Implementations;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.Service.Export
{
    /// <summary>
    /// Exports frames with one configuration: the data provider collects what is selected, the
    /// factory builds the frames, which are ordered by the configuration's frame ordering, the
    /// analyzer parses them and the format writes its files.
    /// </summary>
    public class FrameCncExporter<T>
    {
        private readonly DocumentContainer _docH;
        private readonly FrameAnalyzerConfiguration _frameAnalyzerConfig;
        private readonly IProvider<List<IOrderBy<List<Element>>>> _orderByCollectionProvider;

        public FrameCncExporter(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig,
            IProvider<List<IOrderBy<List<Element>>>> orderByCollectionProvider)
        {
            _docH = docH;
            _frameAnalyzerConfig = frameAnalyzerConfig;
            _orderByCollectionProvider = orderByCollectionProvider;
        }

        public ICncFrameDataProvider<T> FrameDataProvider { get; set; }

        public ICncFrameStructureFactory<T> FrameFactoryForExport { get; set; }

        public ICncHostFrameAnalyzer HostFrameAnalyzer { get; set; }

        public ICncFormat CncFormat { get; set; }

        /// <summary>
        /// Succeeded once the files are written; Cancelled when nothing is selected, no frame is
        /// built or parsed, the format fails, or anything throws.
        /// </summary>
        public Result ExportData()
        {
            var result = Result.Cancelled;
            try
            {
                var framesData = FrameDataProvider?.Provide(_docH);
                if (CollectionUtils.IsNullOrEmptyIList(framesData))
                {
                    return result;
                }
                ProgressUtilities.Show(Core.CommandName, true);
                var framesForExport = FrameFactoryForExport?.CreateCncFrameStructure(_docH, framesData);
                if (!CollectionUtils.IsNullOrEmptyIList(framesForExport))
                {
                    framesForExport.ForEach(x => x.FrameAnalyzerConfig = x.FrameAnalyzerConfig ?? _frameAnalyzerConfig);
                    var analysedFrames = HostFrameAnalyzer.Analyze(OrderFrameHost(framesForExport));
                    if (!CollectionUtils.IsNullOrEmptyIList(analysedFrames) && CncFormat.FormatDataForPersistance(analysedFrames)
                        && CncFormat.PersistData())
                    {
                        Logger.Show("CNC Export finished. Exported files:", true);
                        Logger.Dispose();
                        result = Result.Succeeded;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ProgressUtilities.Hide();
            }
            return result;
        }

        /// <summary>
        /// The frames in the order of their hosts by the configuration's frame ordering (by mark
        /// when it names none that the provider knows).
        /// </summary>
        private List<CncFrame> OrderFrameHost(List<CncFrame> framesForExport)
        {
            var hosts = framesForExport.Select(x => x.HostElement).ToList();
            var orderingGuid = _frameAnalyzerConfig?.ExportConfig?.FramesOrderingSetup?.Guid;
            IOrderBy<List<Element>> orderAlg = (orderingGuid == null ? null : _orderByCollectionProvider?.Provide()?.Find(x => x.Guid == orderingGuid))
                                               ?? new OrderByElementMark();
            hosts = orderAlg.Order(hosts);
            return framesForExport.OrderBy(f => hosts.FindIndex(x => x.Id == f.HostElement.Id)).ToList();
        }
    }
}
