/*
 * Deletes or regenerates stored dimension groups and their text notes, either for the IDs returned
 * by the element repository or for every stored group. Each regeneration path ends in the private
 * Update that takes a resolved configuration. That method deletes the group's dimensions and
 * notes, loads its elements again, measures them, and saves the new dimensions and text notes
 * through persisters. The configuration is either passed in by the caller or looked up by the
 * group's ConfigName in a repository. A message is shown when no configuration is found or when
 * the group has no ConfigID.
 */
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.Common.Messaging;
using ZenveFen.Revit.FramingDimensioning.Common.Selectors;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Manager
{
    public class DimensionManager
    {
        private Repository.Repositories.Interfaces.IGetRepositoryWithMaybe<string> _elementRepository;
        private IRepository<DimensionGroup> _dimensionsRepository;
        private IRepository<DimensionGroup> _textNotesRepository;
        private IMessenger _messenger;

        public DimensionManager(Repository.Repositories.Interfaces.IGetRepositoryWithMaybe<string> elementRepository,
                                IRepository<DimensionGroup> dimensionsRepository,
                                IRepository<DimensionGroup> textNotesRepository,
                                IMessenger messenger)
        {
            _elementRepository = elementRepository;
            _dimensionsRepository = dimensionsRepository;
            _textNotesRepository = textNotesRepository;
            _messenger = messenger;

        }

        /// <summary>
        /// Deletes both the dimensions and the text notes stored under each ID from the element
        /// repository. The same ID is used for both repositories.
        /// </summary>
        public void Delete()
        {
            var elemetsGuids = _elementRepository.Get();

            foreach (var guid in elemetsGuids)
            {
                // Guid.Parse throws a FormatException on a string that is not a GUID, which stops
                // the loop partway through.
                var id = Guid.Parse(guid);
                _dimensionsRepository.Delete(id);
                _textNotesRepository.Delete(id);
            }
        }

        /// <summary>
        /// Regenerates the groups named by the element repository, resolving each group's
        /// configuration by name. A group whose ConfigID is Guid.Empty is skipped after a message,
        /// and IDs with no stored group are skipped silently.
        /// </summary>
        public void Update(Repository.Repositories.Interfaces.IGetRepositoryWithMaybe<MeasureConfiguration> measureConfigRepository,
                             ElementMeasurerGeneric elementMeasurerGeneric, IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
        {
            var elemetsGuids = _elementRepository.Get();

            foreach (var guid in elemetsGuids)
            {
                // Parsing and then formatting puts the ID in the standard lowercase hyphenated
                // form, so a stored "{ABC…}" is looked up as "abc…".
                var id = Guid.Parse(guid).ToString();
                _dimensionsRepository.Get(id).Do(dg =>
                {
                    if (dg.ConfigID == Guid.Empty)
                    {
                        _messenger.ShowMessage("Dimension doesn't have any configuration.", "Not found");
                        return;
                    }

                    Update(dg, measureConfigRepository, elementMeasurerGeneric, elementMeasureFactory);
                });
            }
        }

        /// <summary>
        /// Same selection as the overload above, but the caller's configuration is applied to every
        /// group. ConfigID is not checked, and ConfigName is not looked up.
        /// </summary>
        public void Update(MeasureConfiguration measureConfig, ElementMeasurerGeneric elementMeasurerGeneric, IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
        {
            var elemetsGuids = _elementRepository.Get();

            foreach (var guid in elemetsGuids)
            {
                var id = Guid.Parse(guid).ToString();
                _dimensionsRepository.Get(id).Do(dg =>
                {
                    Update(dg, measureConfig, elementMeasurerGeneric, elementMeasureFactory);
                });
            }
        }

        /// <summary>
        /// Unlike the other public updates, this one works on every group in the dimensions
        /// repository, not only the IDs from the element repository.
        /// </summary>
        public void UpdateAll(Repository.Repositories.Interfaces.IGetRepositoryWithMaybe<MeasureConfiguration> measureConfigRepository, ElementMeasurerGeneric elementMeasurerGeneric, IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
        {
            var dimensionGroups = _dimensionsRepository.Get();
            
            foreach (DimensionGroup dimensionGroup in dimensionGroups)
            {
                Update(dimensionGroup, measureConfigRepository, elementMeasurerGeneric, elementMeasureFactory);
            }
        }

        /// <summary>
        /// Resolves the group's configuration by its ConfigName. When the name is missing from the
        /// repository, a message is shown and Do runs nothing, so the group keeps its current
        /// dimensions.
        /// </summary>
        private void Update(DimensionGroup dimensionGroup, Repository.Repositories.Interfaces.IGetRepositoryWithMaybe<MeasureConfiguration> measureConfigRepository,
                            ElementMeasurerGeneric elementMeasurerGeneric, IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
        {
            var maybeConfig = measureConfigRepository.Get(dimensionGroup.ConfigName);

            if (!maybeConfig.HasValue)
            {
                _messenger.ShowMessage($"Configuration \"{dimensionGroup.ConfigName}\" does not exist anymore.", "Not found");
            }
           
            maybeConfig.Do(config => Update(dimensionGroup, config, elementMeasurerGeneric, elementMeasureFactory));
        }

        /// <summary>
        /// The old dimensions and notes are deleted before measuring, so the persisters below write
        /// a fresh set for this group's ID.
        /// </summary>
        private void Update(DimensionGroup dimensionGroup, MeasureConfiguration config, ElementMeasurerGeneric elementMeasurerGeneric, IElementMeasureBuilderFactory<MeasureConfiguration> elementMeasureFactory)
        {
            _dimensionsRepository.Delete(dimensionGroup.ID);
            _textNotesRepository.Delete(dimensionGroup.ID);

            var managerFactory = new MeasurementManagerFactoryByConfig(elementMeasurerGeneric.ViewProvider);
            // A group with stored element IDs is measured against those elements only. An empty
            // list means the whole view is measured.
            var hasElements = dimensionGroup.Elements.Count > 0;
            var viewProvider = elementMeasurerGeneric.ViewProvider;
            // LoadElementsFromDocument is a lazy iterator, so each later enumeration of elements,
            // including both Select calls, queries the document again.
            IEnumerable<Element> elements = hasElements
                                            ? LoadElementsFromDocument(dimensionGroup.Elements, viewProvider)
                                            : LoadElementsFromView(viewProvider);

            IList<TextNote> textNotes;
            var measurements = elementMeasurerGeneric.MeasureElements(elements,
                                                                      elementMeasureFactory.Create(config),
                                                                      managerFactory.Create(config.Settings),
                                                                      out textNotes,
                                                                      true);
            var persister = new DimensionPersister(config, _dimensionsRepository);
            // With no stored elements, an empty ID list is passed together with a false flag. The
            // returned ID is handed on to the text-note persister so the notes are saved with it.
            var changedId = persister.SaveDimensions(measurements, hasElements ? elements.Select(e => e.Id.IntegerValue) : Enumerable.Empty<int>(), hasElements);

            var textNotesPersister = new TextNotesPersister(config, _textNotesRepository);
            textNotesPersister.Save(textNotes, hasElements ? elements.Select(e => e.Id.IntegerValue) : Enumerable.Empty<int>(), hasElements, changedId);
        }

        /// <summary>
        /// IDs that no longer resolve to an element are skipped, so a group whose elements were all
        /// deleted is measured as an empty set, not reloaded from the view.
        /// </summary>
        private IEnumerable<Element> LoadElementsFromDocument(IEnumerable<int> elementIds, IProvider<View> viewProvider)
        {
            var doc = viewProvider.Provide().Document;
            foreach (int id in elementIds)
            {
                Element element = doc.GetElement(new ElementId(id));
                if (element != null) yield return element;
            }
        }

        /// <summary>
        /// Used only when the group stores no element IDs. The elements come from whatever view the
        /// provider returns at that moment.
        /// </summary>
        private IEnumerable<Element> LoadElementsFromView(IProvider<View> viewProvider)
        {
            return new ElementsSelectorFromView(viewProvider).Get();
        }
    }
}
