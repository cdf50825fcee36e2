using Autodesk.Revit.DB;

namespace ZenveFen.Revit.SortAndCope.Classes
{
    /// <summary>
    /// A coping to take away later: CutBeam is coped by MainBeam.
    /// </summary>
    public class CopingInfo
    {
        public FamilyInstance CutBeam;
        public FamilyInstance MainBeam;

        public CopingInfo(FamilyInstance cutBeam, FamilyInstance mainBeam)
        {
            CutBeam = cutBeam;
            MainBeam = mainBeam;
        }
    }
}
