/*
 * Writes fabrication hanger data into named parameters on a FabricationPart; any other element is
 * ignored. The total rod length and unistrut length come from the part's placed ancillary usage,
 * while per-rod lengths and end positions come from its rod info. Each setter swallows its own
 * exceptions and falls back to 0 or writes nothing, so one failure does not stop the others.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using ZenveFen.MepUtils;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Fabrication
{
    public class FabricationParameterSetter
    {
        public void SetParameters(Element detail)
        {
            var fabHanger = detail as FabricationPart;
            if (fabHanger != null)
            {
                SetTotalRodLength(fabHanger); 
                SetSeparateRodLengths(fabHanger);
                SetUnistrutLength(fabHanger);
                SetRodCoordinates(fabHanger);
            }
        }

        private void SetTotalRodLength(FabricationPart fabHanger)
        {
            var totalRodLength = GetTotalRodLength(fabHanger);
            // Gets 0 when no placed rod ancillary exists or the lookup throws.
            ParameterUtils.SetParameterValue(fabHanger, "Total Length", totalRodLength);
        }

        private void SetUnistrutLength(FabricationPart fabHanger)
        {
            var unistrutLength = GetUnistrutLength(fabHanger);
            ParameterUtils.SetParameterValue(fabHanger, "Unistrut Length", unistrutLength);
        }

        private void SetSeparateRodLengths(FabricationPart fabHanger)
        {
            try
            {
                var rodInfo = fabHanger.GetRodInfo();
                // Parameter names are one-based: with RodCount 2 it writes "1 Rod Length" and "2
                // Rod Length". An exception partway through stops the loop but keeps values
                // already written.
                for (int i = 0; i < rodInfo.RodCount; i++)
                {
                    var rodLength = rodInfo.GetRodLength(i);
                    ParameterUtils.SetParameterValue(fabHanger, (i + 1).ToString() + " Rod Length", rodLength);
                }
            }
            catch { }
        }

        private void SetRodCoordinates(FabricationPart fabHanger)
        {
            try
            {
                var rodInfo = fabHanger.GetRodInfo();
                for (int i = 0; i < rodInfo.RodCount; i++)
                {
                    var endCoords = rodInfo.GetRodEndPosition(i);
                    // Parentheses are stripped from the point's text form, so only the coordinate
                    // text is stored under names like "1 Rod Coordinates".
                    ParameterUtils.SetParameterValue(fabHanger, (i + 1).ToString() + " Rod Coordinates", endCoords.ToString().Replace("(","").Replace(")", ""));
                }
            }
            catch { }
        }

        private double GetTotalRodLength(FabricationPart fabHanger)
        {
            try
            {
                // If fabHanger or the returned list is null, FirstOrDefault throws on the null
                // source, which the catch turns into 0.
                IList<FabricationAncillaryUsage> ancillary = fabHanger?.GetPartAncillaryUsage();
                // A placed EQFixityRod wins, and a placed EQOutlineRod is the fallback. Only the
                // first match of each type is read. With a fixity rod of 3.0 and an outline rod of
                // 1.5 the total is 3.0; without the fixity rod it is 1.5.
                var fixityRod = ancillary.FirstOrDefault(x => x.Type == FabricationAncillaryType.EQFixityRod 
                    && x.UsageType == FabricationAncillaryUsageType.HasBeenPlaced);
                if (fixityRod != null)
                {
                    return fixityRod.Length;
                }
                var outlineRod = ancillary.FirstOrDefault(x => x.Type == FabricationAncillaryType.EQOutlineRod 
                    && x.UsageType == FabricationAncillaryUsageType.HasBeenPlaced);
                if (outlineRod != null)
                {
                    return outlineRod.Length;
                }
            }
            catch { }
            return 0;
        }

        private double GetUnistrutLength(FabricationPart fabHanger)
        {
            try
            {
                IList<FabricationAncillaryUsage> ancillary = fabHanger?.GetPartAncillaryUsage();
                // Uses the same outline-rod lookup as the total's fallback. When no placed fixity
                // rod exists, "Unistrut Length" and "Total Length" therefore receive the same
                // value.
                var outlineRod = ancillary.FirstOrDefault(x => x.Type == FabricationAncillaryType.EQOutlineRod 
                    && x.UsageType == FabricationAncillaryUsageType.HasBeenPlaced);
                if (outlineRod != null)
                {
                    return outlineRod.Length;
                }
            }
            catch { }
            return 0;
        }
    }
}
