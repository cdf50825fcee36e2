using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Which opening settings apply to openings of which width, for one kind of opening (or of
    /// joined openings) and one kind of wall.
    /// </summary>
    public class ConfigurationRanges
    {
        /// <summary>
        /// No ranges; XML reading fills them.
        /// </summary>
        public ConfigurationRanges()
        {
        }

        /// <summary>
        /// With addDefaultRange, one range for every width, with no settings chosen yet.
        /// </summary>
        public ConfigurationRanges(bool addDefaultRange)
        {
            if (addDefaultRange)
            {
                Ranges.Add(new CobnfigurationFromToItem(0, DefaultRangeTo));
            }
        }

        /// <summary>
        /// The upper width of the default range, in feet: wider than any opening.
        /// </summary>
        public const double DefaultRangeTo = 100;

        public ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> Ranges { get; set; } =
            new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>();

        public WallOpeningType OpeniningType { get; set; } = WallOpeningType.Undefined;

        public BearingType BearingType { get; set; }

        public OpeningOpeningJoinType OpeningToOpeningJoinType { get; set; } = OpeningOpeningJoinType.Invalid;

        [XmlIgnore]
        public ConfigurationType CT { get; set; } = ConfigurationType.NONE;

        [XmlIgnore]
        public FrameConfigurationData ConfData { get; set; }

        /// <summary>
        /// Fills the ranges' lists of settings for a configuration type again.
        /// </summary>
        [XmlIgnore]
        public WeakAction<ConfigurationType> RefreshhOpeningRangeConfigurations { get; set; }

        /// <summary>
        /// Closes the window that shows the ranges.
        /// </summary>
        [XmlIgnore]
        public WeakAction CloseParentFormAction { get; set; }

        /// <summary>
        /// Fills the ranges' lists of settings again for the current configuration type.
        /// </summary>
        public void Refresh()
        {
            RefreshhOpeningRangeConfigurations?.Execute(CT);
        }
    }
}
