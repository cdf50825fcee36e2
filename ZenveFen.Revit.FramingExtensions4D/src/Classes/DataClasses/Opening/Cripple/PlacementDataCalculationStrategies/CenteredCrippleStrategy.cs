/*
 * Places an odd number of cripples so one sits at the zone's midpoint and the rest spread
 * symmetrically at the set spacing. With a fixed count it instead divides the length into equal
 * bays.
 */
using ZenveFen.Utilities;
using ZenveFen.Utilities.NumericalUtils;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class CenteredCrippleStrategy : BaseStrategy, ICalculateCrippleData
    {
        private double _spacing;

        /// <summary>
        /// isBottom swaps in the bottom cripple spacing. A fixed count is used when the manager
        /// does not distribute by spacing.
        /// </summary>
        public CenteredCrippleStrategy(CrippleStudManager crippleManager, bool isBottom = false) : base(
            crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;

            if (isBottom)
            {
                _spacing = crippleManager.BottomCrippleStudSpacing;
            }
        }


        public CenteredCrippleStrategy(double spacing, int fixedNumber, bool useFixedNumber) : base(fixedNumber,
            useFixedNumber)
        {
            _spacing = spacing;
        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            double offset;
            int neededCount = GetCount(length, _spacing);

            if (!UseFixedNumber)
            {
                // The run spans (count - 1) spacings and is centred by splitting the rest evenly.
                // Length 50, spacing 16 and 3 studs give a span of 32 and a surplus of 18, so the
                // first stud is at 9 and the middle one lands on 25.
                double distanceBetweenCripples = (neededCount - 1) * _spacing;
                double surplus = length - distanceBetweenCripples;
                offset = surplus / 2;
                
                // A zone shorter than one spacing gets no cripple, even though GetCount returns at
                // least 1.
                if (length < _spacing)
                {
                    neededCount = 0;
                }
            }
            else
            {
                // With a fixed count, n studs make n + 1 equal bays and the first stud sits one
                // bay in. This overwrites the spacing field with the derived value.
                _spacing = length / (neededCount + 1);
                offset = _spacing;
            }



            return new CripplePlacementData(neededCount, offset, _spacing, length, UseFixedNumber);
        }

        protected override int GetCount(double length, double spacing)
        {
            if (UseFixedNumber)
            {
                return base.GetCount(length,spacing);
            }

            double count = length / spacing;
            var remainder = count % 1;

            bool isRemainderZero = DoubleUtilities.IsZero(remainder) || DoubleUtilities.IsZero(1 - remainder);

            int neededCount;

            // A ratio within tolerance of a whole number is snapped to that number before
            // counting, e.g. 2.9999999 becomes 3.
            if (isRemainderZero)
            {
                if (Math.Ceiling(count) - count > 0.5)
                {
                    count = Math.Floor(count);
                }
                else
                {
                    count = Math.Ceiling(count);
                }
            }

            // Ratios up to 2 give one central stud. Above 2, floor + 1 is taken and an even result
            // is reduced by one to keep the count odd: 50 / 16 = 3.125 gives 4, then 3.
            if (DoubleUtilities.IsLessOrEqual(count,2))
            {
                neededCount = 1;
            }
            else
            {
                neededCount = (int) Math.Floor(count) + 1;
                if (IntegerUtils.IsEven(neededCount))
                {
                    neededCount--;
                }

            }

            if (neededCount < 0)
            {
                neededCount = 0;
            }

            return neededCount;
        }
    }
}
