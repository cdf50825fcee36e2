/*
 * A named, serializable set of measure rules with shared settings. A new instance gets a fresh
 * GUID, an empty rule list, default settings and an empty name, so none of them starts null.
 */
using System;
using System.Collections.Generic;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Config;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    [Serializable]
    public class MeasureConfiguration : IConfiguration
    {
        public MeasureConfiguration()
        {
            ID = Guid.NewGuid();
            Rules = new List<MeasureRule>();
            Settings = new MeasureConfigurationSettings();
            Name = string.Empty;
        }

        public Guid ID { get; set; }

        public string Name { get; set; }

        public MeasureConfigurationSettings Settings { get; set; }

        public List<MeasureRule> Rules { get; set; }

        /// <summary>
        /// Returns the live Rules list rather than a copy, so changes made through it change the
        /// configuration.
        /// </summary>
        public List<MeasureRule> GetRules()
        {
            return Rules;
        }
    }
}
