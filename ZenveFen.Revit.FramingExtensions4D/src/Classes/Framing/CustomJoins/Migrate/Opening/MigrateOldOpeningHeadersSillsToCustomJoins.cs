using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
    /// <summary>
    /// Turns the built-in header and top-support header types of older openings and opening
    /// configurations into custom connections. Headers already custom are left as they are, so
    /// running it again changes nothing.
    /// </summary>
    public static class MigrateOldOpeningHeadersSillsToCustomJoins
    {
        /// <summary>Every opening of the frame, with the openings of its joined openings.</summary>
        public static void Migrate(TotalFrame frame)
        {
            try
            {
                foreach (FrameOpening fOpening in frame.FrameOpenings)
                {
                    new MigrateHeaderToCustom().Migrate(fOpening);
                }
            }
            catch
            {
            }
        }

        /// <summary>An opening configuration: its header and top-support header types.</summary>
        public static void Migrate(DefaultOpeningFrameInfoBase settings)
        {
            try
            {
                if (!settings.HeaderType.IsCustomHeader())
                {
                    settings.CustommHeaderType = new MigrateHeaderToCustom(settings.HeaderTypes).GetCustomFromObsoleteManual(settings.HeaderType);
                    settings.HeaderType = OpeningHeaderType.CustomHeaderType;
                }
                if (!settings.TopSupportHeaderType.IsCustomHeader())
                {
                    settings.CustommTopSupportHeaderType = new MigrateHeaderToCustom(settings.TopSupportHeaderTypes).GetCustomFromObsoleteManual(settings.TopSupportHeaderType);
                    settings.TopSupportHeaderType = OpeningHeaderType.CustomHeaderType;
                }
            }
            catch
            {
            }
        }
    }
}
