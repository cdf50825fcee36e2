/*
 * Bundles what is needed to measure one element in a view: the details, the measuring and joining
 * strategies, an element comparer and the element's position in the view.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class MeasureInfo
    {
		public MeasureInfo(MeasurementDetails measurementDetails, 
			IMeasurementStrategy measruementStrategy, 
			IMeasurementJoinStrategy measurementJoinStrategy,
			IEqualityComparer<Element> elementEqualityComparer,
			ElementViewType elementPositionInView,
		    View view)
		{
		    MeasurementDetails = measurementDetails;
            MeasurementStrategy = measruementStrategy;
            MeasurementJoinStrategy = measurementJoinStrategy;
		    ElementEqualityComparer = elementEqualityComparer;
		    ElementPositionInView = elementPositionInView;

		    // For diagonal elements the passed strategy is discarded and replaced by a diagonal
		    // one built from the details' measurement side and the view. The view is used only
		    // here, and measurementDetails must be non-null in this case.
		    if (elementPositionInView == ElementViewType.Diagonal)
		    {
		        MeasurementStrategy = new DiagonalElementMeasurementStrategy(measurementDetails.MeasurementsSide, view);
		    }
		}

		/// <summary>
		/// Setting this after construction does not re-select MeasurementStrategy.
		/// </summary>
		public ElementViewType ElementPositionInView { get; set; }
        public MeasurementDetails MeasurementDetails { get; private set; }
        public IMeasurementStrategy MeasurementStrategy { get; private set; }
        public IMeasurementJoinStrategy MeasurementJoinStrategy { get; private set; }
        public IEqualityComparer<Element> ElementEqualityComparer { get; private set; }
    }
}
