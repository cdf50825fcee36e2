/*
 * Spaces cripples at the top spacing from the zone's start, with the first stud one spacing in and
 * the count taken from the BaseStrategy rule.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class FromStartStrategy : BaseStrategy, ICalculateCrippleData
    {
        private readonly double _spacing;

        public FromStartStrategy(CrippleStudManager crippleManager) : base(
            crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            double offset = _spacing;
            int neededCount = GetCount(length, _spacing);

            // Unless a fixed count is set, a zone shorter than one spacing gets no studs,
            // overriding the base rule's minimum of 1.
            if (length < _spacing && !UseFixedNumber)
            {
                neededCount = 0;
            }
            
            return new CripplePlacementData(neededCount, offset, _spacing, length, UseFixedNumber);
        }
    }
}
