/*
 * Extension method that turns each CrippleSpacingType value into its caption from the localization
 * resources, so the lookup keys live in one switch.
 */
using Ac.Mui;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class CrippleSpacingTypeUtils
    {
        /// <summary>
        /// Every case returns straight away, so the stray semicolons after the returns are never
        /// reached and have no effect on the result.
        /// </summary>
        public static string GetCaption(this CrippleSpacingType enu)
        {
            switch (enu)
            {
                case CrippleSpacingType.Centered:
                    return Localization.GetString("globalCaptionCrippleSpacingCentered");
                    
                case CrippleSpacingType.FromStart:
                    return Localization.GetString("globalCaptionCrippleSpacingFromStart");
                    ;
                case CrippleSpacingType.FromEnd:
                    return Localization.GetString("globalCaptionCrippleSpacingFromEnd");
                    ;
                case CrippleSpacingType.OffsetFromStart:
                    return Localization.GetString("globalCaptionCrippleSpacingOffsetFromStart");
                    ;
                case CrippleSpacingType.MaxSpacing:
                    return Localization.GetString("globalCaptionCrippleSpacingMaxSpacing");
                case CrippleSpacingType.CenteredMaxSpacing:
                    return Localization.GetString("globalCaptionCrippleSpacingCenteredMaxSpacing");
                case CrippleSpacingType.CenteredCripple:
                    return Localization.GetString("globalCaptionCrippleSpacingCenteredCripple");
                    ;
            }

            // A value that has no case in the switch, such as an integer cast to the enum, gets
            // this fixed text rather than an exception.
            return "-- no transaltion --";
        }
    }

}
