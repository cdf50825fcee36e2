/*
 * Builds a GirderInserterUpdater for updating a girder that was already inserted. One
 * GirderPersistanceSchemaProvider is created first and shared by InsertedGirderProvider,
 * GirderInsertionInfoProvider and the updater itself, so the stored girder is found and read with
 * the same schema the updater is given. Insertion data comes from
 * GirderInsertionDataForUpdateProvider, which combines the inserted girder, its stored insertion
 * info, data rebuilt from that info, and mostly the same geometry providers used for insertion,
 * with an update-specific side-beam provider. Any failure during construction makes Construct
 * return null.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders
{
    using ZenveFen.Common.ValueProviders.Interfaces;
    using ZenveFen.ElementExtentions;
    using ZenveFen.ElementUtils;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Config;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderHostRoof;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Girders;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Parameters;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Setters;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.RafterSymbolProviderByCinfig;
    using ZenveFen.Repository.Data.Factory.Interfaces;
    using Ac.Mui;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    public class WoodenGirderUpdaterFactory : IFactory<GirderInserterUpdater, UIApplication>
    {
        private string _caption;

        public WoodenGirderUpdaterFactory(string caption)
        {
            _caption = caption;
        }

        public GirderInserterUpdater Construct(UIApplication uiApp)
        {
            try
            {
                DocumentContainer docH = new DocumentContainer(uiApp);

                // Created once outside the provider chain so that the same instance can be passed
                // to both providers below and then assigned to the updater.
                GirderPersistanceSchemaProvider persistanceSchemaProvider =
                    new GirderPersistanceSchemaProvider();

                // The arguments are positional and must follow the
                // GirderInsertionDataForUpdateProvider constructor order.
                IProvider<GirderInsertionData> insertionDataProvider =
                    new GirderInsertionDataForUpdateProvider(
                        docH,
                        new InsertedGirderProvider(
                            docH,
                            persistanceSchemaProvider,
                            ProviderOptions.SelectFromModelIfAbsent,
                            Localization.GetString("messageSelectInsertedGirder", "Please select insterted Girder.")),
                        new GirderInsertionInfoProvider(persistanceSchemaProvider),
                        new GirderInsertionDataFromInfoProvider(docH),
                        new GirderSideBeamsForUpdateProvider(docH),
                        new GirderHostRoofProvider(docH, new SideBeamHostRoofProvider(docH)),
                        new GirderPlaneDatumProvider(docH),
                        new FromToBeamCorectionProvider(docH),
                        new RidgeBoundaryProvider(docH),
                        new GirderInsertionDataByConfigProvider(docH));

                GirderParametersSetter parametersSetter =
                    new GirderParametersSetter(
                        docH,
                        new ParametersWithValuesForInsertedGirderProvider(docH));

                var inserterUpdater =
                    new GirderInserterUpdater(docH, insertionDataProvider, parametersSetter);

                inserterUpdater.GirderInsertionInfoProvider =
                    new GirderInsertionInfoFromDataProvider();

                // This is the same instance the providers above use.
                inserterUpdater.GirderPersistanceSchemaProvider = persistanceSchemaProvider;

                return inserterUpdater;
            }
            catch
            {
            }

            return null;
        }
    }
}
