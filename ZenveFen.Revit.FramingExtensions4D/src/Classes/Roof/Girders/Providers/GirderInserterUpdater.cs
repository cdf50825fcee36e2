using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Setters;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers
{
    /// <summary>
    /// Places a girder, or updates a placed one: the data to place it by, the setter of its
    /// parameters, and the info that is kept on it with the schema that keeps it.
    /// </summary>
    public class GirderInserterUpdater
    {
        private readonly DocumentContainer _docH;
        private readonly IProvider<GirderInsertionData> _insertionDataProvider;
        private readonly GirderParametersSetter _parametersSetter;

        public GirderInserterUpdater(DocumentContainer docH, IProvider<GirderInsertionData> insertionDataProvider, GirderParametersSetter parametersSetter)
        {
            _docH = docH;
            _insertionDataProvider = insertionDataProvider;
            _parametersSetter = parametersSetter;
        }

        public IValueProvider<GirderInsertionData, GirderInsertionInfo> GirderInsertionInfoProvider { get; set; }

        public IProvider<GeneralElementSchema<GirderInsertionInfo>> GirderPersistanceSchemaProvider { get; set; }
    }
}
