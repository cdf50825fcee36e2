using System.Collections.Generic;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations.Parameters;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Setters;

/// <summary>
/// Writes onto an inserted girder the parameter values that the provider gives for its insertion data.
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

    /// <summary>Sets each value on the girder instance of the data; nothing without an instance.</summary>
    public void SetParameters(GirderInsertionData insertionData)
    {
        if (insertionData?.GirderInstance == null)
        {
            return;
        }
        foreach (ValueAndParamInfo value in _parametersProvider.Provide(insertionData) ?? new List<ValueAndParamInfo>())
        {
            if (value?.P != null)
            {
                value.P[insertionData.GirderInstance] = value.Value;
            }
        }
    }
}
