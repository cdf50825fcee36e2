/*
 * Returns the measurable's farthest reference, passing the order direction first and the measure
 * direction second.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class StandardMeasureReferenceRule : IMeasureReferenceRule
    {
        public Reference GetReference(ElementMeasure measurable, XYZ measureDirection, XYZ measureOrderDirection)
        {
            return measurable.GetFarestReference(measureOrderDirection, measureDirection);
        }
    }
}
