/*
 * Places cripples at the top spacing starting from an offset taken from the manager, counting only
 * the length beyond that offset.
 */
using System;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class OffsetFromStartStrategy : BaseStrategy, ICalculateCrippleData
    {
        private readonly double _spacing;
        private readonly double _startOffset;

        public OffsetFromStartStrategy(CrippleStudManager crippleManager) : base(
            crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
            _startOffset = crippleManager.StartOffset;
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            return  new CripplePlacementData(GetCount(length, _spacing), _startOffset, _spacing, length, UseFixedNumber);
        }

        protected override int GetCount(double length, double spacing)
        {
            if (UseFixedNumber)
            {
                return base.GetCount(length,spacing);
            }

            // Length 50, offset 4, spacing 16: 46 remain, the floor gives 2 and the leftover 14
            // adds one, so there are 3 studs at 4, 20 and 36. A fixed count is returned without
            // subtracting the offset.
            length -= _startOffset;
            int neededCount = (int)Math.Floor(length / spacing);

            neededCount = FixCount(length, spacing,neededCount);
            
            return neededCount;
        }
    }
}
