using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Header
{
    /// <summary>What every placed sill member gets: the same as a header member, as a sill stud.</summary>
    public static class SillUpdaterBase
    {
        public static void OnSillAdded(FamilyInstance beam, bool isLocked, Curve unSplitInsertCurve, FramingBeam splitPiece,
            ExtendEndsData extendEnds)
        {
            HeaderUpdaterBase.OnHeaderAdded(beam, isLocked, StudType.SillStud, unSplitInsertCurve, splitPiece, extendEnds);
        }
    }
}
