using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// The additional details of a details configuration: six tabs, each a detail type and where
    /// it is placed.
    /// </summary>
    public class AdditionalDetails
    {
        public const int AdditionalTabsCount = 6;

        private List<DetailOnVerticalConfig> _tabs = new List<DetailOnVerticalConfig>();

        /// <summary>The tabs as the file holds them (read without the missing ones added).</summary>
        [XmlArray("AdditionalTabs")]
        public List<DetailOnVerticalConfig> StoredTabs
        {
            get => _tabs;
            set => _tabs = value ?? new List<DetailOnVerticalConfig>();
        }

        /// <summary>The six tabs; those a file lacks are added empty.</summary>
        [XmlIgnore]
        public List<DetailOnVerticalConfig> AdditionalTabs
        {
            get
            {
                while (_tabs.Count < AdditionalTabsCount)
                {
                    _tabs.Add(new DetailOnVerticalConfig());
                }
                return _tabs;
            }
        }
    }
}
