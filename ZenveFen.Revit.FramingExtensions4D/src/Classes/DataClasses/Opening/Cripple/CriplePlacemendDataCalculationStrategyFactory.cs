/*
 * Chooses the cripple placement calculation from the manager's SpacingType. Each listed value maps
 * to one ICalculateCrippleData strategy that receives the same CrippleStudManager. Every strategy
 * is built through its manager constructor without the bottom flag, so all of them use the
 * manager's top cripple stud spacing.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple
{
    public class CriplePlacemendDataCalculationStrategyFactory
    {
        private readonly CrippleStudManager _crippleStudManager;

        public CriplePlacemendDataCalculationStrategyFactory(CrippleStudManager crippleStudManager)
        {
            _crippleStudManager = crippleStudManager;
        }

        public ICalculateCrippleData Create()
        {
            // SpacingType is read on each Create call, so a manager that changes between calls
            // yields a different strategy.
            switch (_crippleStudManager.SpacingType)
            {
                case CrippleSpacingType.Centered:
                    return new CenteredStrategy(_crippleStudManager);
                case CrippleSpacingType.FromStart:
                    return new FromStartStrategy(_crippleStudManager);
                case CrippleSpacingType.FromEnd:
                    return new FromEndStartegy(_crippleStudManager);
                case CrippleSpacingType.OffsetFromStart:
                    return new OffsetFromStartStrategy(_crippleStudManager);
                case CrippleSpacingType.MaxSpacing:
                    return new MaxSpacingStrategy(_crippleStudManager);
                case CrippleSpacingType.CenteredMaxSpacing:
                    return new CenteredMaxSpacingStrategy(_crippleStudManager);
                case CrippleSpacingType.CenteredCripple:
                    return new CenteredCrippleStrategy(_crippleStudManager);
                // Any value not listed above falls back to the centered strategy rather than
                // failing.
                default:
                    return new CenteredStrategy(_crippleStudManager);
            }
            
        }
    }
}
