using System;
using System.IO;
using System.Linq;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// How a project's framing is sorted and numbered: where the sort-mark configurations are
    /// read from, which configurations number the framing members, the connections, the frame
    /// hosts and the parts, and which sorting and numbering steps run.
    /// </summary>
    public class NumberingSetupConfiguration : IXmlConfiguration
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = string.Empty;

        public SortMarkLink LinkToSortMark { get; set; } = new SortMarkLink();

        public SortElementsBySortMarkConfiguration SortStrFamings { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortElementsBySortMarkConfiguration SortStrConnections { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortElementsBySortMarkConfiguration SortFrameHosts { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortElementsBySortMarkConfiguration SortParts { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortAndNumberingConfiguration SortAndNumbering { get; set; } = new SortAndNumberingConfiguration();

        /// <summary>
        /// The sort-mark tool's folder (the component library) when it holds sort-mark
        /// configurations; false when it holds none.
        /// </summary>
        public static bool AutoDetectSortMarkPath(out string value)
        {
            value = string.Empty;
            try
            {
                var path = ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial();
                if (!string.IsNullOrWhiteSpace(path) && Directory.Exists(path)
                    && Directory.GetFiles(path, "*SMConfig*.xml").Any())
                {
                    value = path;
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
