using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// What the report before framing shows: a row for each layer to frame (its host, layer types,
    /// what was found and how it is resolved) and the counts of the check.
    /// </summary>
    public class PreFrameValidationVm
    {
        public PreFrameValidationVm(List<FrameLayerData> layersToFrame, ValidationSummaryInfo summary)
        {
            Summary = summary ?? new ValidationSummaryInfo();
            Rows = (layersToFrame ?? new List<FrameLayerData>()).Where(x => x != null).Select(x => new Row(x)).ToList();
        }

        public ValidationSummaryInfo Summary { get; }

        public List<Row> Rows { get; }

        /// <summary>The counts as the report's heading shows them.</summary>
        public string SummaryText => string.Format("{0}: {1}   {2}: {3}   {4}: {5}",
            FramingLocalizationUtils.GetString("globalCaptionTotal", "Total"), Summary.TotalCount,
            FramingLocalizationUtils.GetString("globalCaptionOk", "OK"), Summary.OkCount,
            FramingLocalizationUtils.GetString("globalCaptionWarnings", "Warnings"), Summary.WarningCount);

        /// <summary>One layer to frame.</summary>
        public class Row
        {
            public Row(FrameLayerData data)
            {
                Host = data.FrameHost?.ParentHost?.Name ?? string.Empty;
                LayerTypes = data.GetFrameLayerTypesString();
                Result = data.ValidationResult.GetReportValidationString(data.LayerLinkInfo, LayerTypes, data.ConfigurationNameFromParameter);
                Resolution = data.ValidationResult.GetResolutionString();
            }

            public string Host { get; }

            public string LayerTypes { get; }

            public string Result { get; }

            public string Resolution { get; }
        }
    }
}
