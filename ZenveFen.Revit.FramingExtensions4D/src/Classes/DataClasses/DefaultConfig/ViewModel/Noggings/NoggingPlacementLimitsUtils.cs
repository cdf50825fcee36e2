using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class NoggingPlacementLimitsUtils
    {
        /// <summary>True for the limits that place noggings at openings (of some kind) only.</summary>
        public static bool AllowsOnlyOnSomeKindOfOpening(NoggingPlacementLimits limits)
        {
            switch (limits)
            {
                case NoggingPlacementLimits.OnlyOpenings:
                case NoggingPlacementLimits.OnlyWindowsCat:
                case NoggingPlacementLimits.OnlyDoorsCat:
                case NoggingPlacementLimits.OnlyOpeningsCat:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Every limit but All takes openings by their length between the from and to lengths.</summary>
        public static bool UseFromToLimits(this NoggingPlacementLimits limits)
        {
            return limits != NoggingPlacementLimits.All;
        }

        /// <summary>Openings close to each other are taken as one only where noggings go at openings only.</summary>
        public static bool AllowsOpeningJoining(this NoggingPlacementLimits limits)
        {
            return AllowsOnlyOnSomeKindOfOpening(limits);
        }

        /// <summary>The caption that the settings show for the limit.</summary>
        public static string GetCaption(NoggingPlacementLimits limits)
        {
            switch (limits)
            {
                case NoggingPlacementLimits.SkipOpenings:
                    return FramingLocalizationUtils.GetString("globalCaptionNoggingPlacementSkipOpenings", "Skip Openings");
                case NoggingPlacementLimits.OnlyOpenings:
                    return FramingLocalizationUtils.GetString("globalCaptionNoggingPlacementOnlyOpenings", "Only Openings");
                case NoggingPlacementLimits.OnlyWindowsCat:
                    return FramingLocalizationUtils.GetString("globalCaptionNoggingPlacementOnlyWindowsCat", "Only Windows");
                case NoggingPlacementLimits.OnlyDoorsCat:
                    return FramingLocalizationUtils.GetString("globalCaptionNoggingPlacementOnlyDoorsCat", "Only Doors");
                case NoggingPlacementLimits.OnlyOpeningsCat:
                    return FramingLocalizationUtils.GetString("globalCaptionNoggingPlacementOnlyOpeningsCat", "Only Openings (Opening Category)");
                default:
                    return FramingLocalizationUtils.GetString("globalCaptionNoggingPlacementAll", "All");
            }
        }
    }
}
