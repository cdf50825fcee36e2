using System.Collections.Generic;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations.Parameters;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Setters;

/// <summary>
/// The document and the provider of the parameter values of an inserted girder, that the girder inserter and updater are given.
/// </summary>
public class GirderParametersSetter
{
    private readonly DocumentContainer _docH;
    private readonly IValueProvider<GirderInsertionData, List<ValueAndParamInfo>> _parametersProvider;

    public GirderParametersSetter(DocumentContainer docH, IValueProvider<GirderInsertionData, List<ValueAndParamInfo>> parametersProvider)
    {
        _docH = docH;
        _parametersProvider = parametersProvider;
    }
}
