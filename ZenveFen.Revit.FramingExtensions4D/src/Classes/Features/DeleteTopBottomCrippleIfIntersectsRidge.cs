using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Features
{
    /// <summary>Deletes the top and bottom cripples of the openings being framed that a ridge member crosses.</summary>
    public class DeleteTopBottomCrippleIfIntersectsRidge
    {
        public void Delete(List<FamilyInstance> ridgeBeams)
        {
            ridgeBeams?.ForEach(Delete);
        }

        public void Delete(FamilyInstance ridgeBeam)
        {
            if (ridgeBeam != null && ridgeBeam.IsValidObject)
            {
                OpeningUpdater.OverlayManagerSingelton?.DeleteIntersectingTopBottomCripples(ridgeBeam);
            }
        }
    }
}
