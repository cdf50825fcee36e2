/*
 * Holds settings for whether opening and cut dimensions are created horizontally and vertically,
 * and every flag defaults to on. Each PositioningRuleChangedToTopLeftBottomRight call switches any
 * flag that is off back on and reports whether it had to.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    public class SmartAssembliesAdditionalOpeningSettings
    {
        public bool CreateHorizontalOpeningDimensions { get; set; } = true;

        public bool CreateVerticalOpeningDimensions { get; set; } = true;


        /// <summary>
        /// Returns true if either flag was false, and both flags are true afterwards. Example:
        /// horizontal false and vertical true gives true and sets horizontal to true.
        /// </summary>
        public bool PositioningRuleChangedToTopLeftBottomRight()
        {
            bool result = false;

            if (!CreateHorizontalOpeningDimensions)
            {
                result = true;
                CreateHorizontalOpeningDimensions = true;
            }

            if (!CreateVerticalOpeningDimensions)
            {
                result = true;
                CreateVerticalOpeningDimensions = true;
            }

            return result;
        }
    }











    public class StandardAndNonStandardCutsAdditionalSettings
    {
        public CutsAdditionalSettings Standard { get; set; } = new CutsAdditionalSettings();

        public CutsAdditionalSettings NonStandard { get; set; } = new CutsAdditionalSettings();



        /// <summary>
        /// The &amp;= still runs the NonStandard call, so both sets are forced on. The result is
        /// true only when each set had a flag switched on.
        /// </summary>
        public bool PositioningRuleChangedToTopLeftBottomRight()
        {
            var result = Standard.PositioningRuleChangedToTopLeftBottomRight();
            result &= NonStandard.PositioningRuleChangedToTopLeftBottomRight();

            return result;
        }
    }


    public class CutsAdditionalSettings
    {
        public bool CreateHorizontalDimensions { get; set; } = true;

        public bool CreateVerticalDimensions { get; set; } = true;



        /// <summary>
        /// Follows the same rule as the opening settings: it returns true if either flag was off,
        /// and both flags are on afterwards.
        /// </summary>
        public bool PositioningRuleChangedToTopLeftBottomRight()
        {
            bool result = false;

            if (!CreateHorizontalDimensions)
            {
                result = true;
                CreateHorizontalDimensions = true;
            }

            if (!CreateVerticalDimensions)
            {
                result = true;
                CreateVerticalDimensions = true;
            }

            return result;
        }
    }




}
