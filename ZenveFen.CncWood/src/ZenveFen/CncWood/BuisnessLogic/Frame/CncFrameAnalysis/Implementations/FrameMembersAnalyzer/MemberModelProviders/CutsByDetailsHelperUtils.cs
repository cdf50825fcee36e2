using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer.MemberModelProviders
{
    /// <summary>
    /// How a cutting detail sits on the member that it cuts.
    /// </summary>
    public static class CutsByDetailsHelperUtils
    {
        /// <summary>
        /// Whether the cutting detail is a family nested in another family that is hosted on the
        /// member.
        /// </summary>
        public static bool IsNestedInsideHosted(Element member, Element cuttingElement)
        {
            var parent = (cuttingElement as FamilyInstance)?.SuperComponent as FamilyInstance;
            return member != null && parent?.Host != null && parent.Host.Id == member.Id;
        }
    }
}
