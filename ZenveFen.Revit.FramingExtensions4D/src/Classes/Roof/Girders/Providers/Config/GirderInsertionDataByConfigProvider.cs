using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.RafterSymbolProviderByCinfig;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Config;

/// <summary>
/// What the configuration of the insertion data gives it: the girder type of the configuration.
/// Data without a configuration, or whose configuration has no girder type, keeps its own type.
/// </summary>
public class GirderInsertionDataByConfigProvider : IValueProvider<GirderInsertionData, GirderInsertionData>
{
    private readonly RafterSymbolProvider _girderSymbolProvider;

    public GirderInsertionDataByConfigProvider(DocumentContainer docH)
    {
        _girderSymbolProvider = new RafterSymbolProvider(docH, RoofBeamType.Girder);
    }

    public GirderInsertionData Provide(GirderInsertionData item)
    {
        if (item != null)
        {
            item.GirderSymbol = _girderSymbolProvider.Provide(item.Config) ?? item.GirderSymbol;
        }
        return item;
    }
}
