/*
 * Ties the measure-rule view model into the shared IFactory contract. Create takes a
 * StandardViewModelFactoryModel as its helper argument and is declared to hand back a
 * MeasureRuleViewModel built from it.
 */
using ZenveFen.Revit.FramingDimensioning.Common.Factories;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.FactoryModels;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.ViewModelFactories
{
    public class StandardMeasureRuleViewModelFactory : IFactory<MeasureRuleViewModel, StandardViewModelFactoryModel>
    {
        public MeasureRuleViewModel Create(StandardViewModelFactoryModel helper)
        {
            return null;
        }
    }
}
