/*
 * Spaces cripples at the top spacing measured back from the zone's end, leaving the leftover
 * length before the first stud.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class FromEndStartegy : BaseStrategy, ICalculateCrippleData
    {
        private readonly double _spacing;
        

        public FromEndStartegy(CrippleStudManager crippleManager) : base(
            crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            double offset = _spacing;
            int neededCount = GetCount(length, _spacing);

            // If the zone is shorter than one spacing and no fixed count is set, no studs are
            // placed.
            if (length < _spacing && !UseFixedNumber)
            {
                neededCount = 0;
            }

            // Length 50, spacing 16 and 3 studs use 48, so the first stud is at 2 and the last at
            // 34, one spacing short of the end. With no studs the offset stays at one spacing.
            if (neededCount > 0)
            {
                double newTotallCripplesWidth = neededCount * _spacing;
                double surplus = length - newTotallCripplesWidth;
                offset = surplus;
            }

            return new CripplePlacementData(neededCount, offset, _spacing, length, UseFixedNumber);
        }
    }
}
