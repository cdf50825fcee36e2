/*
 * Wraps a CornerConnectionSettings and relabels it for a T connection. It runs the corner
 * initialisation in non-part mode, then replaces the first- and second-layer captions and image
 * keys with T-specific ones.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class TConnectionSet
    {
        /// <summary>
        /// Starts as a new instance so Settings is not null before deserialization or assignment.
        /// </summary>
        private CornerConnectionSettings settings = new CornerConnectionSettings();

        public TConnectionSet()
        {
        }

        public CornerConnectionSettings Settings {
            get => settings;
            set => settings = value;
        }

        public void InitDisplayAttributes()
        {
            // Runs first so the lines below overwrite whatever it assigns to the two layer
            // settings.
            Settings.InitDisplayAttributes(false);
            Settings.LConnectionFirstLayerSettings.DisplayName =
                Localization.GetString("globalCaptionTConnectedWall");
            Settings.LConnectionSecondLayerSettings.DisplayName =
                Localization.GetString("globalCaptionTConnectedWallSecondLayer");
            Settings.LConnectionFirstLayerSettings.DisplayImage = "T1";
            Settings.LConnectionSecondLayerSettings.DisplayImage = "T2";
        }
    }
}
