using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Common.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
    /// <summary>
    /// Which kinds of framing configuration the user works with: the kinds left out are neither
    /// offered nor framed. Kept in the tools folder.
    /// </summary>
    public class FrameConfigurationsFilter
    {
        public const string FileName = "FrameConfigurationsFilter.xml";

        /// <summary>The kinds left out (the stored part).</summary>
        public List<ConfigurationType> HiddenTypes { get; set; } = new List<ConfigurationType>();

        private List<MultiSelectItemModel<ConfigurationType>> _filter;

        /// <summary>Every kind of configuration, chosen unless it is left out.</summary>
        [XmlIgnore]
        public List<MultiSelectItemModel<ConfigurationType>> Filter
        {
            get
            {
                return _filter ?? (_filter = Enum.GetValues(typeof(ConfigurationType)).Cast<ConfigurationType>()
                    .Where(x => x != ConfigurationType.NONE)
                    .Select(x => new MultiSelectItemModel<ConfigurationType>(!HiddenTypes.Contains(x), x.ToString(), x))
                    .ToList());
            }
        }

        public bool IsVisible(ConfigurationType ct)
        {
            return ct == ConfigurationType.NONE || Filter.Any(x => x.Item == ct && x.IsSelected);
        }

        /// <summary>Whether layers framed as this kind are framed at all.</summary>
        public bool IsVisible(FrameLayerType layerType)
        {
            return IsVisible(layerType.MapTo());
        }

        /// <summary>
        /// The kind to list first for the default configuration: its own kind when that is
        /// offered, else the first kind offered.
        /// </summary>
        public ConfigurationType Apply(string defaultConfigurationName, ConfigurationType ct)
        {
            if (IsVisible(ct)) return ct;
            var first = Filter.FirstOrDefault(x => x.IsSelected);
            return first != null ? first.Item : ct;
        }

        /// <summary>Keeps the kinds now left out.</summary>
        public void Persist()
        {
            HiddenTypes = Filter.Where(x => !x.IsSelected).Select(x => x.Item).ToList();
            ApplicationData.SerializeXml(this, FileName);
        }

        /// <summary>The filter kept in the tools folder; with none kept (or unreadable), every kind is offered.</summary>
        public static FrameConfigurationsFilter Load()
        {
            try
            {
                return ApplicationData.DeserializeXml(typeof(FrameConfigurationsFilter), FileName) as FrameConfigurationsFilter ?? new FrameConfigurationsFilter();
            }
            catch
            {
                return new FrameConfigurationsFilter();
            }
        }
    }
}
