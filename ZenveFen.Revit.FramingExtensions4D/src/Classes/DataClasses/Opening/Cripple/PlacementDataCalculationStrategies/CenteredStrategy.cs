/*
 * Centres a run of cripples in the zone, with the count taken from the BaseStrategy rule and the
 * leftover length split evenly at both ends. A fixed count instead divides the length into equal
 * bays. Other strategies also create it directly with a precomputed spacing.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class CenteredStrategy : BaseStrategy, ICalculateCrippleData
    {
        private double _spacing;
        

        public CenteredStrategy(CrippleStudManager crippleManager,bool isBottom=false) : base(
            crippleManager.StudCount, !crippleManager.DistributeBySpacing)
        {
            _spacing = crippleManager.TopCrippleStudSpacing;
            
            if (isBottom)
            {
                _spacing = crippleManager.BottomCrippleStudSpacing;
            }
        }
        

        public CenteredStrategy(double spacing, int fixedNumber,bool useFixedNumber) : base(fixedNumber,useFixedNumber)
        {
            _spacing = spacing;

        }

        public CripplePlacementData CalculateTopCrippleData(double length)
        {
            double offset;
            int neededCount = GetCount(length, _spacing);

            
            if (!UseFixedNumber)
            {
                // Length 50, spacing 16 and 3 studs span 32 and leave 18, so the first stud is at
                // 9 and the last at 41.
                double distanceBetweenCripples = (neededCount - 1) * _spacing;
                double surplus = length - distanceBetweenCripples;
                offset = surplus / 2;

                // A zone shorter than one spacing gets no studs, although the base rule returns 1.
                if (length < _spacing)
                {
                    neededCount = 0;
                }
            }
            else
            {
                // Three fixed studs in length 50 give bays of 12.5 and studs at 12.5, 25 and 37.5.
                // The derived spacing replaces the field.
                _spacing = length / (neededCount + 1);
                offset = _spacing;
            }



            return new CripplePlacementData(neededCount, offset, _spacing, length, UseFixedNumber);
        }

    }
}
