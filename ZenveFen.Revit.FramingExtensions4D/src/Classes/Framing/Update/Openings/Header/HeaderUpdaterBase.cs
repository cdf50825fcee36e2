using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Header
{
    /// <summary>What every placed header member gets.</summary>
    public static class HeaderUpdaterBase
    {
        /// <summary>
        /// A placed header member (of the stud type given; the uncut curve and the split piece it
        /// is, where known) gets its ends extended as its item says; a locked one is left as it is.
        /// </summary>
        public static void OnHeaderAdded(FamilyInstance beam, bool isLocked, StudType studType, Curve unSplitInsertCurve,
            FramingBeam splitPiece, ExtendEndsData extendEnds)
        {
            if (beam == null || isLocked)
            {
                return;
            }
            beam.SetExtendedEnds(extendEnds);
        }
    }
}
