/*
 * Splits the zone into equal bays no wider than the spacing and puts one cripple in the middle of
 * each bay. It reuses CenteredStrategy for the bay spacing, then overrides that result's offset
 * and count.
 */
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class CenteredMaxSpacingStrategy : BaseStrategy, ICalculateCrippleData
    {
        private double _spacing;

        public CenteredMaxSpacingStrategy(CrippleStudManager crippleManager, bool isBottom = false) : base(
            crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;

            if (isBottom)
            {
                _spacing = crippleManager.BottomCrippleStudSpacing;
            }
        }
        

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            var neededCount = GetCount(length, _spacing);
      
            // Bay width. Length 50 with spacing 16 gives 4 bays of 12.5.
            var baySpacing = length/neededCount;

            // With 4 bays of 12.5, CenteredStrategy returns spacing 12.5. The offset is then reset
            // to half a bay and the count to the bay count, giving studs at 6.25, 18.75, 31.25 and
            // 43.75.
            var data = new CenteredStrategy(baySpacing, FixedNumber, false).CalculateTopCrippleData(length);
            data.StartOffset = data.Spacing / 2;
            data.NeededCount = neededCount;
            return data;
        }

        protected override int GetCount(double length, double spacing)
        {
            if (UseFixedNumber)
            {
                return base.GetCount(length,spacing);
            }

            int neededCount;

            var count = length / spacing;

            // Below 1.5 spacings the floor is used alone, so length 20 at spacing 16 makes one
            // bay. From 1.5 up an extra bay is added, so length 24 gives two bays of 12.
            if (count < 1.5)
            {
                neededCount = (int) Math.Floor(length / spacing);
            }
            else
            {
                neededCount = (int) Math.Floor(length / spacing) + 1;
            }

            if (neededCount < 0)
            {
                neededCount = 0;
            }

            return neededCount;
        }
    }
}
