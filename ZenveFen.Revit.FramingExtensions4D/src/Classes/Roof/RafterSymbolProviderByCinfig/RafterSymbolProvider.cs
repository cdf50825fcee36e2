/*
 * Resolves the Revit element type for a roof beam from a RafterInsertionConfig. The beam kind
 * fixed at construction decides whether the girder or the sleeper type entry is read, and that
 * entry's TypeUID is looked up in the container's document through CollectorUtils.GetElement.
 * Every path that cannot produce a type returns null.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.RafterSymbolProviderByCinfig
{
    using ZenveFen.Common.ValueProviders.Interfaces;
    using ZenveFen.ElementExtentions;
    using ZenveFen.ElementUtils;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Ac.Mui;

    public class RafterSymbolProvider : IValueProvider<RafterInsertionConfig, ElementType>
    {
        private DocumentContainer _docH;
        private RoofBeamType _beamType;

        public RafterSymbolProvider(DocumentContainer docH, RoofBeamType beamType)
        {
            _docH = docH;
            _beamType = beamType;
        }

        public ElementType Provide(RafterInsertionConfig config)
        {
            try
            {
                // A null config or a null inner Config skips the lookup and falls through to the
                // final null.
                if (config?.Config != null)
                {
                    switch (_beamType)
                    {
                        case RoofBeamType.Girder:
                            // If GirderType is null, a null UID is passed on; because of the
                            // as-cast, any element that is not an ElementType yields null.
                            return CollectorUtils.GetElement(_docH.Doc, config.Config.GirderType?.TypeUID) as ElementType;
                        case RoofBeamType.Sleeper:
                            return CollectorUtils.GetElement(_docH.Doc, config.Config.SleeperType?.TypeUID) as ElementType;
                        // Beam kinds other than Girder and Sleeper have no type entry here, so
                        // they yield null.
                        default:
                            return null;
                    }
                }

            }
            catch
            {
            }

            // Also reached when the lookup throws, since the empty catch swallows the exception.
            return null;
        }
    }
}
