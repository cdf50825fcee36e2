/*
 * Holds the fixed-count settings shared by the cripple strategies and the default count rule. That
 * rule returns the fixed number when one is requested, otherwise enough studs that no bay exceeds
 * the spacing.
 */
using ZenveFen.Utilities;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    public class BaseStrategy
    {
        private int _fixedNumber;
        private bool _useFixedNumber;

        public BaseStrategy(int fixedNumber, bool useFixedNumber)
        {
            _fixedNumber = fixedNumber;
            _useFixedNumber = useFixedNumber;
        }

        public bool UseFixedNumber
        {
            get => _useFixedNumber;
            set => _useFixedNumber = value;
        }

        public int FixedNumber
        {
            get => _fixedNumber;
            set => _fixedNumber = value;
        }

        protected virtual int GetCount(double length, double spacing)
        {
            if (_useFixedNumber)
            {
                return _fixedNumber;
            }

            // Length 50 at spacing 16 gives floor(3.125) - 1 = 2, and the leftover 2 raises it to
            // 3, splitting 50 into four bays. Length 48 stays at 2, for three bays of 16.
            int neededCount = (int) Math.Floor(length / spacing) - 1;

            neededCount = FixCount(length, spacing, neededCount);

            return neededCount;
        }

        protected int FixCount(double length, double spacing, int neededCount)
        {
            if (neededCount < 0)
            {
                neededCount = 0;
            }

            // A nonzero remainder adds one stud after clamping, so a length shorter than the
            // spacing still yields 1. The remainder is tested through
            // DoubleUtilities.IsDoublesEqual rather than ==.
            if (!DoubleUtilities.IsDoublesEqual(length % spacing, 0))
            {
                neededCount++;
            }

            return neededCount;
        }
    }
}
