/*
 * Pairs a Measurement with the DimensionType to draw it with. The constructor always wraps the
 * type with Maybe.Some, and both properties are fixed after construction.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class DimensionMeasure
    {
        public DimensionMeasure(Measurement measurement, DimensionType dimensionType)
        {
            Measurement = measurement;
            DimensionType = Maybe<DimensionType>.Some(dimensionType);
        }

        public Measurement Measurement { get; private set; }
        public Maybe<DimensionType> DimensionType { get; private set; }
    }
}
