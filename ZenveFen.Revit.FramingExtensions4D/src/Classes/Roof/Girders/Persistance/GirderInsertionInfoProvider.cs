/*
 * Reads the GirderInsertionInfo stored on a girder element using the schema supplied by the
 * injected provider.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance;

public class GirderInsertionInfoProvider : IValueProvider<Element, GirderInsertionInfo>
{
    private IProvider<GeneralElementSchema<GirderInsertionInfo>> _girderPersistanceSchemaProvider;

    public GirderInsertionInfoProvider(IProvider<GeneralElementSchema<GirderInsertionInfo>> girderPersistanceSchemaProvider)
    {
        _girderPersistanceSchemaProvider = girderPersistanceSchemaProvider;
    }

    public GirderInsertionInfo Provide(Element girder)
    {
        // A schema is requested from the provider on every call, so whether instances are reused
        // is up to that provider.
        return _girderPersistanceSchemaProvider.Provide().GetInfo(girder);
    }
}
