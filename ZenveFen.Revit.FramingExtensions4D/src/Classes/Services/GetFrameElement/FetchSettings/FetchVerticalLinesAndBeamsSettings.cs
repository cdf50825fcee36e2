using System;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
    /// <summary>
    /// Which elements of a frame are fetched as vertical lines and beams: the studs, the frame
    /// ends, the additional and support studs, the ridge studs, the opening members (by the
    /// opening settings), the T-join studs, the vertical noggings, and the copied and external
    /// elements.
    /// </summary>
    public class FetchVerticalLinesAndBeamsSettings
    {
        public bool Studs = true;

        /// <summary>Studs come as their lines even when their beams are gone (deleted).</summary>
        public bool TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false;

        public bool FrameEnds = true;

        /// <summary>A frame end with no beams comes as its line moved in by the side offset.</summary>
        public bool TakeFrameEndsEvenIfNoBeamsPresent = false;

        public bool AdditionalStuds = true;

        public bool AdditionalSupportStuds = true;

        /// <summary>Which additional support studs are fetched; all of them at first.</summary>
        [XmlIgnore]
        public Func<AdditionalVerticalAdditionalStudCreateData, bool> Filter = supportStud => true;

        public bool TopRidges = true;

        public bool BottomRidges = true;

        public FetchOpeningVerticalLinesAndBeamsSettings OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetAllSettings(true);

        public bool Tjoin = true;

        public bool VerticalNoggings = false;

        public FetchCustomBlockSettings CustomBlockSettings = new FetchCustomBlockSettings();

        public bool CopiedAndExternalElementsInFrame = false;

        /// <summary>
        /// The frame's own verticals: studs, ends, additional and support studs, ridge studs, all
        /// opening members but those built in place, T-join studs; no noggings, no copied elements.
        /// </summary>
        public static FetchVerticalLinesAndBeamsSettings GetDefaultSettings()
        {
            return new FetchVerticalLinesAndBeamsSettings();
        }

        /// <summary>Nothing is fetched; a caller switches on what it wants.</summary>
        public static FetchVerticalLinesAndBeamsSettings GetNoneSettings()
        {
            return new FetchVerticalLinesAndBeamsSettings
            {
                Studs = false,
                FrameEnds = false,
                AdditionalStuds = false,
                AdditionalSupportStuds = false,
                TopRidges = false,
                BottomRidges = false,
                OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetNoneSettings(),
                Tjoin = false,
                VerticalNoggings = false,
                CopiedAndExternalElementsInFrame = false,
            };
        }

        /// <summary>Every vertical of the frame, the vertical noggings included.</summary>
        public static FetchVerticalLinesAndBeamsSettings GetAllVerticalSettings(bool doNotTakeBuildInPlace)
        {
            return new FetchVerticalLinesAndBeamsSettings
            {
                OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetAllSettings(doNotTakeBuildInPlace),
                VerticalNoggings = true,
            };
        }

        /// <summary>
        /// The verticals that plates are split at: the default ones, and the frame ends also where
        /// their beams are gone, so a plate is never split past the frame's end.
        /// </summary>
        public static FetchVerticalLinesAndBeamsSettings GetSettingsForSplitPlates()
        {
            var settings = GetDefaultSettings();
            settings.TakeFrameEndsEvenIfNoBeamsPresent = true;
            return settings;
        }
    }
}
