/*
 * Pairs a part's analysis info with the nailing sources found for it; the constructor stores both
 * references as given, so the list is shared with the caller.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public class PartNailingInfo
    {
        public PartAnalysisInfo PartInfo { get; set; }

        public List<PartNailingSource> PartNailingSources { get; set; }

        public PartNailingInfo(PartAnalysisInfo partInfo, List<PartNailingSource> partNailingSources)
        {
            PartInfo = partInfo;
            PartNailingSources = partNailingSources;
        }
    }
}
