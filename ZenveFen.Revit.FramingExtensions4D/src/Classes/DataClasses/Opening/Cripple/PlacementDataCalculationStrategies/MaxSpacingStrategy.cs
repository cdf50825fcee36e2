/*
 * Finds how many equal bays keep each gap within the spacing and hands the resulting bay width to
 * CenteredStrategy, which then places the studs one bay apart.
 */
using Autodesk.Revit.DB;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class MaxSpacingStrategy : BaseStrategy, ICalculateCrippleData
    {
        private double _spacing;
        private readonly bool _distributeBySpacing;
        

        public MaxSpacingStrategy(CrippleStudManager crippleManager, bool  isBottom=false) : base(
            crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;

            _distributeBySpacing = crippleManager.DistributeBySpacing;
            

            if (isBottom)
            {
                _spacing = crippleManager.BottomCrippleStudSpacing;
            }
        }
        

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            int neededCount = GetCount(length, _spacing);

            // Keeps the bay-width divisor nonzero when no fixed count is set.
            if (neededCount == 0 && !UseFixedNumber)
            {
                neededCount = 1;
            }
            double baySpacing = length/neededCount;

            // Length 50 at spacing 16 gives 4 bays of 12.5 and studs at 12.5, 25 and 37.5. With a
            // fixed count, CenteredStrategy ignores this width and splits the length into count +
            // 1 bays.
            return new CenteredStrategy(baySpacing, FixedNumber,UseFixedNumber).CalculateTopCrippleData(length);
        }

        protected override int GetCount(double length, double spacing)
        {

            if (UseFixedNumber)
            {
                return base.GetCount(length,spacing);
            }

           // This always gives one more bay than the number of whole spacings that fit, so length
           // 48 at spacing 16 gives 4 bays of 12.
           int neededCount =(int) Math.Floor(length / spacing) + 1;
            if (neededCount < 0)
            {
                neededCount = 0;
            }

            return neededCount;
        }
    }
}
