/*
 * Copies an opening's live framing state into the settings object the opening already carries:
 * offsets, header, top support header type, sill, trimmer type and both cripple blocks. Export
 * does the flat property writes itself, then hands the trimmer and the two cripple blocks to three
 * small helpers, in that order.
 */
using System;



using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;



namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Convert
{
   public static class ExportSettingsFromOpening
    {
        /// <summary>
        /// Returns the opening's own OpeningSettings object, not a new one; it is overwritten with
        /// the opening's current offsets, header, sill, trimmer and cripple state. An exception
        /// stops the writes partway, and null settings give null.
        /// </summary>
        public static DefaultOpeningFrameInfoBase Export(FrameOpening fOpening)
        {
             DefaultOpeningFrameInfoBase exportedOpeningConfig = null;
            try
            { 
           
                // No copy is made, so every later write changes fOpening.OpeningSettings itself,
                // and any holder of that object sees the new values.
                exportedOpeningConfig = fOpening.OpeningSettings;
                exportedOpeningConfig.OffsetInfo = fOpening.OpeningInfo.OffsetInfo;
                exportedOpeningConfig.HeaderType = fOpening.OpeningHeader.HeaderType;
                exportedOpeningConfig.HeaderIsSkylightLike = fOpening.OpeningHeader.IsSkylightLike;
                exportedOpeningConfig.HeaderRotateBySlope = fOpening.OpeningHeader.RotateBySlope;


                // The top support header contributes only its type; its skylight and slope flags
                // are not exported.
                exportedOpeningConfig.TopSupportHeaderType = fOpening.TopSupportHeader.HeaderType;
                exportedOpeningConfig.SillType = fOpening.OpeningSill.SillType;
                exportedOpeningConfig.SillIsSkylightLike = fOpening.OpeningSill.IsSkylightLike;
                exportedOpeningConfig.SillRotateBySlope = fOpening.OpeningSill.RotateBySlope;




                // If the trimmer manager is null, reading it throws, the catch swallows the
                // exception, and both cripple blocks keep their old settings.
                UpdateTrimmerManager(fOpening.TrimmerStudsManager, exportedOpeningConfig);
                ApplyDefaultToBottomCrippleManager(fOpening.BottomCrippleStudsManager, exportedOpeningConfig);
                ApplyDefaultToTopCrippleManager(fOpening.TopCrippleStudsManager, exportedOpeningConfig);
           

    
            }
            catch {; }

            // After a swallowed exception this is the partly updated settings object, or null if
            // fOpening itself was null.
            return exportedOpeningConfig;
        }



        private static void ApplyDefaultToBottomCrippleManager(CrippleStudManager bottomCrippleStudsManager, DefaultOpeningFrameInfoBase exportedOpeningConfig)
        {
            // Bottom and top cripple blocks read their settings through separate getters on their
            // own managers.
            exportedOpeningConfig.BottomCrippleBlock.Settings = bottomCrippleStudsManager.GetBottomCrippleSettings();
        }

        /// <summary>
        /// Declared with this, so it can also be called as an extension method, though Export calls
        /// it as a plain static method.
        /// </summary>
        private static void ApplyDefaultToTopCrippleManager(this CrippleStudManager topCrippleStudsManager, DefaultOpeningFrameInfoBase exportedOpeningConfig)
        {
            exportedOpeningConfig.TopCrippleBlock.Settings = topCrippleStudsManager.GetTopCrippleSettings();
        }

        private static void UpdateTrimmerManager(MainTrimmerStudManager trimmerManager, DefaultOpeningFrameInfoBase exportedOpeningConfig)
        {
            exportedOpeningConfig.CustomTrimmerType = trimmerManager.CustomTrimmerType;
        }
    }
}
