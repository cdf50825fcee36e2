/*
 * Parameter object that bundles a measure rule wrapper with two display-model repositories. A
 * factory takes these as one input, which keeps its Create method to a single argument.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.FactoryModels
{
    using ZenveFen.Common.Model;
    using ZenveFen.Repository.Repositories.Interfaces;
    using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

    public class StandardViewModelFactoryModel
    {
        /// <summary>
        /// Stores the arguments as given, with no null checks. The private setters keep the three
        /// values fixed after construction.
        /// </summary>
        public StandardViewModelFactoryModel(MeasureRuleWrapper measureRule,
            IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository,
            IGetRepositoryWithMaybe<DisplayModel> dimensionVisibilityRepository)
        {
            MeasureRule = measureRule;
            DimensionTypesRepository = dimensionTypesRepository;
            DimensionVisibilityRepository = dimensionVisibilityRepository;
        }

        public MeasureRuleWrapper MeasureRule { get; private set; }
        public IGetRepositoryWithMaybe<DisplayModel> DimensionTypesRepository { get; private set; }
        public IGetRepositoryWithMaybe<DisplayModel> DimensionVisibilityRepository { get; private set; }
    }
}
