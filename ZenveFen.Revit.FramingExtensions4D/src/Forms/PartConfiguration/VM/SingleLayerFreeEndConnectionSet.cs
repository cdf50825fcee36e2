namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The ends of a one-layer part at a free wall end (start and end) and at the start and end of
    /// the wall that meet nothing.
    /// </summary>
    public class SingleLayerFreeEndConnectionSet
    {
        public PartConnectionSettings FreeEndConnectionSheatingSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings FreeEndEndConnectionSheatingSettings { get; set; } = new PartConnectionSettings();

        /// <summary>
        /// Its L settings stand for the free start, its butt settings for the free end.
        /// </summary>
        public SingleLayerCornerConnectionSettings StartEndConnectionSheatingSettings { get; set; } = new SingleLayerCornerConnectionSettings();

        public void InitDisplayAttributes()
        {
            StartEndConnectionSheatingSettings.InitDisplayAttributes(false);
            StartEndConnectionSheatingSettings.LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionFreeEndStart");
            StartEndConnectionSheatingSettings.LConnectionLayerSettings.DisplayImage = "S1";
            StartEndConnectionSheatingSettings.ButtConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionFreeEndEnd");
            StartEndConnectionSheatingSettings.ButtConnectionLayerSettings.DisplayImage = "E1";
            FreeEndConnectionSheatingSettings.DisplayName = Localization.GetString("globalCaptionFreeEndConnectionSheathing");
            FreeEndConnectionSheatingSettings.DisplayImage = "I1";
            FreeEndEndConnectionSheatingSettings.DisplayName = Localization.GetString("globalCaptionFreeEndEndConnectionSheathing");
            FreeEndEndConnectionSheatingSettings.DisplayImage = "O1";
        }
    }
}
