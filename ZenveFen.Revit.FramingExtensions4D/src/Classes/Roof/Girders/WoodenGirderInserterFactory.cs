/*
 * Builds a GirderInserterUpdater for inserting new girders from a UIApplication. One
 * DocumentContainer is created and handed to each provider and setter that takes a document, so
 * they all work on the same model. Insertion data comes from GirderInsertionDataProvider, which is
 * built from a default configuration provider and providers for side beams, host roof, plane
 * datum, beam correction, ridge boundary and config-based data. After the updater is created, its
 * insertion info and persistence schema providers are assigned as properties. A second private
 * builder makes a variant that takes its configuration from selection and resolves the girder type
 * through RafterSymbolProvider.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders
{
    using ZenveFen.Common.ValueProviders.Interfaces;
    using ZenveFen.ElementExtentions;
    using ZenveFen.ElementUtils;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Config;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderHostRoof;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Parameters;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Setters;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.RafterSymbolProviderByCinfig;
    using ZenveFen.Repository.Data.Factory.Interfaces;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    public class WoodenGirderInserterFactory : IFactory<GirderInserterUpdater, UIApplication>
    {
        /// <summary>
        /// Set once in the constructor and read only by
        /// ConstructInsertionDataProviderWithDefaultConfigUI, which passes it to
        /// RafterInsertionConfigBySelectionProvider.
        /// </summary>
        private string _caption;

        public WoodenGirderInserterFactory(string caption)
        {
            _caption = caption;
        }

        /// <summary>
        /// Any exception while building the object graph is swallowed and null is returned, so
        /// callers have to check the result for null.
        /// </summary>
        public GirderInserterUpdater Construct(UIApplication uiApp)
        {
            try
            {
                // This single container is shared by every document-bound provider below, so they
                // all see the same document.
                DocumentContainer docH = new DocumentContainer(uiApp);

                IProvider<GirderInsertionData> insertionDataProvider =
                    ConstructInsertionDataProvider(docH);

                GirderParametersSetter parametersSetter =
                    new GirderParametersSetter(
                        docH,
                        new ParametersWithValuesForInsertedGirderProvider(docH));

                var inserterUpdater =
                    new GirderInserterUpdater(docH, insertionDataProvider, parametersSetter);

                // These two providers are assigned through properties after construction rather
                // than through the constructor, and both are set before the updater is returned.
                inserterUpdater.GirderInsertionInfoProvider =
                    new GirderInsertionInfoFromDataProvider();

                inserterUpdater.GirderPersistanceSchemaProvider =
                    new GirderPersistanceSchemaProvider();

                return inserterUpdater;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The providers are passed positionally, so their order must match the
        /// GirderInsertionDataProvider constructor parameters.
        /// </summary>
        private GirderInsertionDataProvider ConstructInsertionDataProvider(DocumentContainer docH)
        {
            return new GirderInsertionDataProvider(
                    docH,
                    new GirderDefaultInsertionConfigurationProvider(docH),
                    new GirderSideBeamsProvider(docH),
                    new GirderHostRoofProvider(docH, new SideBeamHostRoofProvider(docH)),
                    new GirderPlaneDatumProvider(docH),
                    new FromToBeamCorectionProvider(docH),
                    new RidgeBoundaryProvider(docH),
                    new GirderInsertionDataByConfigProvider(docH));
        }

        /// <summary>
        /// Same chain as ConstructInsertionDataProvider except that the default configuration
        /// provider is replaced by a selection-based config provider, which gets the stored
        /// caption, and a RafterSymbolProvider fixed to RoofBeamType.Girder.
        /// </summary>
        private GirderInsertionDataWithDefaultConfigUIProvider ConstructInsertionDataProviderWithDefaultConfigUI(DocumentContainer docH)
        {
            return new GirderInsertionDataWithDefaultConfigUIProvider(
                    docH,
                    new RafterInsertionConfigBySelectionProvider(
                        docH,
                        _caption,
                        null),
                    new RafterSymbolProvider(docH, RoofBeamType.Girder),
                    new GirderSideBeamsProvider(docH),
                    new GirderHostRoofProvider(docH, new SideBeamHostRoofProvider(docH)),
                    new GirderPlaneDatumProvider(docH),
                    new FromToBeamCorectionProvider(docH),
                    new RidgeBoundaryProvider(docH),
                    new GirderInsertionDataByConfigProvider(docH));
        }
    }
}
