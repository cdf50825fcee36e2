/*
 * Settings for inserting ridge studs: counts for eight stud kinds (top and bottom ridge, cripple
 * ridge, corner ridge and corner cripple ridge), a top-plates-connected flag, and two rotation
 * flags. The parameterless constructor leaves every count at zero, and the boolean constructor
 * sets all eight to one or all to zero.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.Updaters
{
    public class InsertRidgeStudsSettings
    {
        public int TopRidgeCount { get; set; }

        public int BottomRidgeCount { get; set; }

        public int TopCrippleRidgeCount { get; set; }

        public int BottomCrippleRidgeCount { get; set; }

        public int TopCornerRidgeCount { get; set; }

        public int BottomCornerRidgeCount { get; set; }

        public int TopCornerCrippleRidgeCount { get; set; }

        public int BottomCornerCrippleRidgeCount { get; set; }

        /// <summary>
        /// True after either constructor, since neither assigns it.
        /// </summary>
        public bool TopPlatesConnected { get; set; } = true;

        public InsertRidgeStudsSettings()
        {
        }

        public bool Rotate180 { get; set; }

        public bool Rotate180Second { get; set; }

        /// <summary>
        /// The flag only switches the eight counts between 1 and 0; both rotation flags stay false.
        /// </summary>
        public InsertRidgeStudsSettings(bool insertRidgeStuds)
        {
            if (insertRidgeStuds)
            {
                TopRidgeCount = BottomRidgeCount = TopCrippleRidgeCount = BottomCrippleRidgeCount = TopCornerRidgeCount = BottomCornerRidgeCount = TopCornerCrippleRidgeCount = BottomCornerCrippleRidgeCount = 1;
            }
            else
            {
                TopRidgeCount = BottomRidgeCount = TopCrippleRidgeCount = BottomCrippleRidgeCount = TopCornerRidgeCount = BottomCornerRidgeCount = TopCornerCrippleRidgeCount = BottomCornerCrippleRidgeCount = 0;
            }
        }
    }
}
