/*
 * Rebinds every dimension type and text note type stored in a measure configuration to types in
 * the document given to the constructor. Each stored DisplayModel is looked up by Id in a
 * repository. If the Id is not found, it falls back to a type with the same name, and then to the
 * first available type. The two repositories are created on first use and kept for the helper's
 * lifetime. Refresh updates the configuration in place: the totals settings, then each rule's
 * common and text note types, then the horizontal, length and vertical types of each rule's view
 * details.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories;
using ZenveFen.WorkshopDrawings.TextNote;

using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class MeasureConfigurationRefreshDimensionTypesHelper
    {
        private readonly Document _doc;

        private IGetRepositoryWithMaybe<DisplayModel> _dimensionRepository;

        private IGetRepositoryWithMaybe<DisplayModel> _textNotesRepository;

        public MeasureConfigurationRefreshDimensionTypesHelper(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Built lazily from the constructor's document and wrapped in CachedGetRepository, keyed
        /// by each model's Id.
        /// </summary>
        private IGetRepositoryWithMaybe<DisplayModel> DimensionRepository
        {
            get
            {
                if (_dimensionRepository == null)
                {
                    _dimensionRepository = new CachedGetRepository<DisplayModel>(
                        new DimensionTypesRepository(new QuickProvider<Document>(_doc)), m => m.Id);
                }

                return _dimensionRepository;
            }
        }

        /// <summary>
        /// Same lazy caching as DimensionRepository, but over text note types.
        /// </summary>
        private IGetRepositoryWithMaybe<DisplayModel> TextNotesRepository
        {
            get
            {
                if (_textNotesRepository == null)
                {
                    _textNotesRepository = new CachedGetRepository<DisplayModel>(
                        new TextNoteTypesRepository(_doc), m => m.Id);
                }

                return _textNotesRepository;
            }
        }

        public void Refresh(MeasureConfiguration configuration, Document doc)
        {
            try
            {
                var dimensionRepository = DimensionRepository;
                var textNoteRepository = TextNotesRepository;

                // The full type lists are read once and shared as the fallback for every lookup
                // below.
                var collectorDimensionTypes = dimensionRepository.Get();
                var collectorTextNoteTypes = textNoteRepository.Get();

                configuration.Settings.TotalMeasureDetails.VerticalDimensionType =
                    LoadDimensionDisplayModels(dimensionRepository, collectorDimensionTypes,
                        configuration.Settings.TotalMeasureDetails.VerticalDimensionType);

                configuration.Settings.TotalMeasureDetails.HorizontalDimensionType =
                    LoadDimensionDisplayModels(dimensionRepository, collectorDimensionTypes,
                        configuration.Settings.TotalMeasureDetails.HorizontalDimensionType);

                configuration.Settings.TotalMeasureDetails.DiagonalDimensionType =
                    LoadDimensionDisplayModels(dimensionRepository, collectorDimensionTypes,
                        configuration.Settings.TotalMeasureDetails.DiagonalDimensionType);

                foreach (var rule in configuration.GetRules())
                {
                    rule.CommonDetails.DimensionType =
                        LoadDimensionDisplayModels(dimensionRepository, collectorDimensionTypes,
                            rule.CommonDetails.DimensionType);

                    // Text note types go through the same lookup, using the text note repository
                    // and list.
                    rule.GeneralTextNoteSettings.TextNoteSettings.TextNoteType =
                        LoadDimensionDisplayModels(textNoteRepository, collectorTextNoteTypes,
                            rule.GeneralTextNoteSettings.TextNoteSettings.TextNoteType);

                    foreach (var measure in rule.MeasureDetails)
                    {
                        measure.HorizontalDetails.DimensionType =
                            LoadDimensionDisplayModels(dimensionRepository, collectorDimensionTypes,
                                measure.HorizontalDetails.DimensionType);

                        measure.LengthDetails.DimensionType =
                            LoadDimensionDisplayModels(dimensionRepository, collectorDimensionTypes,
                                measure.LengthDetails.DimensionType);

                        measure.VerticalDetails.DimensionType =
                            LoadDimensionDisplayModels(dimensionRepository, collectorDimensionTypes,
                                measure.VerticalDetails.DimensionType);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Example: if the stored Id is not in the document but a type with the same Name is, that
        /// type is returned. With no name match, the first type is returned. With an empty list the
        /// result is null. A null model throws, and Refresh swallows the exception.
        /// </summary>
        private static DisplayModel LoadDimensionDisplayModels(
            IGetRepositoryWithMaybe<DisplayModel> repository, 
            IEnumerable<DisplayModel> backupCollection, 
            DisplayModel model)
        {
            Maybe<DisplayModel> dimensionType = repository.Get(model.Id);

            if (dimensionType.HasValue)
            {
                return dimensionType.Value;
            }

            return backupCollection.FirstOrDefault(d => d.Name == model.Name) ?? backupCollection.FirstOrDefault();
        }
    }
}
