/*
 * Pairs a Part with the split-curve and division-profile data to apply to it.
 * GetPartsWithSideGeneratedBy builds these pairs, and each one is handed to the part splitter.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.BeamWithDivisionProfile
{
    public class PartAndSplitCurveWithDivisionProfileData
    {
        public Part Part;
        public SplitCurveWithDivisionProfileData Data;

        public PartAndSplitCurveWithDivisionProfileData(Part part, SplitCurveWithDivisionProfileData data)
        {
            Part = part;
            Data = data;
        }
    }
}
