/*
 * Builds a MeasurementManager for the current view from configuration settings, and picks a length
 * converter for a display unit. Create reads the view once and makes three sorters from the
 * settings' base offsets and the view scale. It then passes them, with the view's right and up
 * directions, to the manager.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.Common.Converters;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories {
    public class MeasurementManagerFactoryByConfig : IFactory<MeasurementManager, MeasureConfigurationSettings> {
        private readonly IProvider<View> _viewProvider;

        public MeasurementManagerFactoryByConfig(IProvider<View> viewProvider) {
            _viewProvider = viewProvider;
        }

        public MeasurementManager Create(MeasureConfigurationSettings settings) {
            var view = _viewProvider.Provide();

            var sorterX = new MeasurementSorter(settings.HorizontalDimensionBaseOffset, 1, view.Scale);
            var sorterY = new MeasurementSorter(settings.VerticalDimensionBaseOffset, 1, view.Scale);
            // The third sorter takes the horizontal base offset, the same one as sorterX.
            var sorterDel = new MeasurementSorter(settings.HorizontalDimensionBaseOffset, 1, view.Scale);

            return new MeasurementManager(view.RightDirection, view.UpDirection, sorterX, sorterY, sorterDel);
        }

        public IValueProvider<double, double> CreateUnitConverter(DisplayUnit displayUnit) {
            // Every unit except IMPERIAL gets a centimeter UnitConverter, and IMPERIAL gets an
            // EmptyConverter. The cast gives both branches of the conditional a common type.
            return displayUnit != DisplayUnit.IMPERIAL
                ? new UnitConverter(DisplayUnitType.DUT_CENTIMETERS)
                : new EmptyConverter<double>() as IValueProvider<double, double>;
        }
    }
}
