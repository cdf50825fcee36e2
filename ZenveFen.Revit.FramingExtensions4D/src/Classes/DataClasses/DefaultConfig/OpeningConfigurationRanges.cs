/*
 * Holds two ConfigurationRanges, one for bearing walls and one for non-bearing walls. Each is
 * created with the argument true, so both are non-null until a null is assigned through the public
 * properties.
 */
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class OpeningConfigurationRanges
    {
        private ConfigurationRanges bearingWalls = new ConfigurationRanges(true);
        private ConfigurationRanges nonBearingWalls = new ConfigurationRanges(true);
        public ConfigurationRanges BearingWalls { get => bearingWalls; set => bearingWalls = value; }
        public ConfigurationRanges NonBearingWalls { get => nonBearingWalls; set => nonBearingWalls = value; }
    }
}
