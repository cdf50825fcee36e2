/*
 * Rebuilds the stored dimensions and text notes on a set of Revit views, typically the views of
 * one assembly. CreateDimensions drops schedules, sheets and 3D views, then looks up a measurement
 * configuration for each remaining view by the GUID in that view's dimensioning template, skipping
 * views that have none. For a configured view it deletes the dimension and text-note groups
 * recorded on the view, collects the view's categorized elements, measures them with the
 * configuration and saves the results. When the configuration name starts with "Element", the
 * largest-volume element also gets a pass driven by an element measure rule. Exceptions raised
 * while handling one view are caught, so the other views are still processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Ac.ProgressBar;
using ZenveFen.CollectionExtensions;
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Manager;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;
using ZenveFen.Revit.FramingDimensioning.Common.Providers.ParameterProviders;
using ZenveFen.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using ZenveFen.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Dimension = Autodesk.Revit.DB.Dimension;
using FramingExtended = ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions {
    /// <summary>
    /// Generic over the view type so the private helpers accept the same T as the list passed in.
    /// </summary>
    public class FramingAssemblyDimensionManager<T> where T : View {
        private readonly List<T> _allViews;
        /// <summary>
        /// Only the starting value of elementsToDimension; each configured view replaces it with
        /// the elements collected from that view.
        /// </summary>
        private readonly List<Element> _assemblyMembers;
        private readonly UIDocument _uiDoc;
        /// <summary>
        /// Supplies the per-view parameters that GetConfiguration reads the dimensioning template
        /// from.
        /// </summary>
        private readonly AssemblyViewConfig _assemblyViewConfig;

        public FramingAssemblyDimensionManager(UIDocument uiDoc, List<T> allViews, List<Element> assemblyMembers, FramingExtended.AssemblyViewConfig assemblyViewConfig) {
            _assemblyViewConfig = assemblyViewConfig;
            _uiDoc = uiDoc;
            _assemblyMembers = assemblyMembers;
            _allViews = allViews;
        }

        public void CreateDimensions() {
            // Keeps the input order of _allViews, which is also the order used in the progress
            // count.
            var views = _allViews.Where(IsViewDimensionable).ToList();

            var elementsToDimension = _assemblyMembers;

            var repo = SmartDimensionConfigurationRepository.GetRepository(_uiDoc.Document);
            var provider = new ConfigurationFileRepository<ElementMeasureRule>(SmartDimensionConfigurationRepository.GetPath());
            var elemetMeasureRuleMaybe = provider.Get(new ElementMeasureRule().Name);
            var elementMeasureRule = elemetMeasureRuleMaybe.HasValue ? elemetMeasureRuleMaybe.Value : new ElementMeasureRule();
            // Stays null until the first view, then wraps repo.Get so the stored configurations
            // are read at most once, and only when a view actually has a usable template GUID.
            Lazy<List<MeasureConfiguration>> allConfigs = null;

            var configParametersProvider = new SmartDimensionsAvailableParametersProvider(_uiDoc.Document, new DocumentSharedParameterProvider(new QuickProvider<Document>(_uiDoc.Document)));

            int cnt = 1;
            foreach(var view in views) {
                // cnt advances only while the progress bar is shown, producing messages such as 2
                // of 5 over the filtered views.
                if(Progress.IsShown)
                    Progress.SetComment(string.Format(Localization.GetString("globalMessageCreatingOneOfManyDimensions"), cnt++, views.Count));
                if(allConfigs == null)
                    allConfigs = new Lazy<List<MeasureConfiguration>>(() => { return repo.Get(); });
                var configuration = GetConfiguration(view, allConfigs);

                if(configuration != null) {
                    try {
                        // Both repositories store their groups on the view element itself, under
                        // separate schemas, and identify each group by its ID.
                        var dimensionRepository = new DimensionGroupEntityRepository(
                            element: new QuickProvider<Element>(view),
                            schemaProvider: new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")),
                            idProvider: dg => dg.ID);

                        var textNotesRepository = new TextNotesGroupEntityRepository(
                            element: new QuickProvider<Element>(view),
                            schemaProvider: new TextNoteSchemaProvider(new SchemaFactory("TextNoteRepository")),
                            idProvider: dg => dg.ID);

                        // Clearing earlier groups first means running the command again replaces
                        // the view's dimensions and notes instead of adding a second set.
                        DeleteDimensions(view, dimensionRepository);
                        DeleteTextNotes(view, textNotesRepository);

                        // Takes every non-type element visible in the view that has a category,
                        // not only the assembly members passed to the constructor.
                        elementsToDimension = new FilteredElementCollector(view.Document, view.Id)
                            .WhereElementIsNotElementType()
                            .Where(e => e.Category != null)
                            .ToList();

                        // The setting must equal the exact string "true"; it is read with "false"
                        // as the default when absent, and then zero-volume elements are left out.
                        if(ConfigAppDomain.GetValue("IsTrussTool", "false") == "true")
                            elementsToDimension = elementsToDimension.Where(x => x.IsNonZeroVolume()).ToList();

                        Dimension(view, configuration, dimensionRepository, textNotesRepository, elementsToDimension, parametersProvider: configParametersProvider);

                        if (configuration.Name.StartsWith("Element"))
                        {
                            // Pairs each element with its volume and takes the largest; on equal
                            // volumes the earlier element in collector order wins, and an empty
                            // list yields null, which skips the extra pass.
                            Element elementToDimension = elementsToDimension.Select(x => new { Element = x, Volume = x.GetElementVolume() }).OrderByDescending(x => x.Volume).FirstOrDefault()?.Element;
                            if (elementToDimension != null)
                            {
                                Dimension(view, dimensionRepository, elementToDimension, elementMeasureRule);
                            }
                        }
                    } catch(Exception ex) { }
                }
            }
        }

        private bool IsViewDimensionable(View view) {
            return view != null
                && view.ViewType != ViewType.Schedule 
                && view.ViewType != ViewType.DrawingSheet 
                && view.ViewType != ViewType.ThreeD;
        }
        /// <summary>
        /// Builds a measurer bound to this view, a factory that turns the configuration into
        /// measurement info, and a manager built from configuration.Settings. It then measures all
        /// elements and saves the dimensions before the text notes, because the notes are stored
        /// against the id returned by SaveDimensions.
        /// </summary>
        private void Dimension(T view, MeasureConfiguration configuration, DimensionGroupEntityRepository dimensionRepository, TextNotesGroupEntityRepository textNotesRepository, List<Element> elementsToDimension, ISmartDimensionsAvailableParameterFilters parametersProvider) {
            try {
                var elementMeasurer = new ElementMeasurerGeneric(
                    uiDoc: _uiDoc,
                    viewProvider: new QuickProvider<View>(view));

                var systemInfoFactory = new SystemMeasurementInfoFactoryByConfiguration(
                    configuration: configuration,
                    docProvider: new QuickProvider<Document>(_uiDoc.Document),
                    viewProvider: elementMeasurer.ViewProvider,
                    parametersProvider: parametersProvider);

                var measurementManagerFactory = new MeasurementManagerFactoryByConfig(elementMeasurer.ViewProvider);

                var dimensionPersister = new DimensionPersister(configuration, dimensionRepository);

                var dimensions = elementMeasurer.MeasureElements(elementsToDimension, systemInfoFactory, measurementManagerFactory.Create(configuration.Settings), out var textNotes, true);
                var dimensionId = dimensionPersister.SaveDimensions(dimensions);
                var persister = new TextNotesPersister(configuration, textNotesRepository);
                persister.Save(textNotes, dimensionId);
            } catch(Exception ex) {

            }
        }

        /// <summary>
        /// Measures a single element by the given rule, using the first linear dimension type in
        /// the project, and records the result under an empty GUID and the name "none" rather than
        /// under a configuration.
        /// </summary>
        private void Dimension(T view, DimensionGroupEntityRepository dimensionRepository, Element element, ElementMeasureRule rule) {
            try {
                var elementMeasurer = new ElementMeasurerGeneric(
                    uiDoc: _uiDoc,
                    viewProvider: new QuickProvider<View>(view));

                elementMeasurer.Dimensioner.DimensionType = DimensionUtils.GetLinearDimensionTypesInProject(element.Document).FirstOrDefault();

                var dimensions = elementMeasurer.MeasureElement(
                    element,
                    rule);

                var dimensionPersister = new DimensionPersister(Guid.Empty, "none", dimensionRepository);

                dimensionPersister.SaveDimensions(dimensions);
            } catch(Exception ex) { }
        }

        /// <summary>
        /// Reads every stored dimension group on the view and deletes each one by its ID.
        /// </summary>
        private static void DeleteDimensions(T view, DimensionGroupEntityRepository dimensionRepo) {
            try {
                var dimensions = dimensionRepo.Get();
                foreach(var d in dimensions) {
                    dimensionRepo.Delete(d.ID);
                }

            } catch(Exception ex) { }
        }

        /// <summary>
        /// Same pattern as DeleteDimensions, applied to the text-note groups stored on the view.
        /// </summary>
        private static void DeleteTextNotes(T view, TextNotesGroupEntityRepository dimensionRepo) {
            try {
                var dimensions = dimensionRepo.Get();
                foreach(var d in dimensions) {
                    dimensionRepo.Delete(d.ID);
                }

            } catch(Exception ex) { }
        }

        /// <summary>
        /// Returns null when the view has no parameters, no template, no GUID, a GUID of "-1", or a
        /// GUID that matches no stored configuration; otherwise it returns the first configuration
        /// whose ID, as text, equals the template's GUID string.
        /// </summary>
        private MeasureConfiguration GetConfiguration(View view, Lazy<List<MeasureConfiguration>> allConfigs) {
            MeasureConfiguration configuration = null;

            var viewConfig = _assemblyViewConfig.GetViewParameters(view);

            if(viewConfig?.DimensioningTemplate?.DimensioningGUID != null && viewConfig.DimensioningTemplate.DimensioningGUID.GUID != "-1") {
                // Reading allConfigs.Value here is the only place that triggers the lazy
                // repository load.
                configuration = allConfigs.Value.FirstOrDefault(x => x.ID.ToString() == viewConfig.DimensioningTemplate.DimensioningGUID.GUID);
            }

            return configuration;
        }
    }
}
