using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Features
{
    /// <summary>Deletes the top support headers of the openings being framed that a horizontal additional element crosses.</summary>
    public class DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements
    {
        public void Delete(List<FamilyInstance> additionalHorizontalBeams)
        {
            foreach (var beam in additionalHorizontalBeams ?? new List<FamilyInstance>())
            {
                if (beam != null && beam.IsValidObject)
                {
                    OpeningUpdater.OverlayManagerSingelton?.DeleteTopSupportHeadersIfIntersectsExternalAdditionalElement(beam);
                }
            }
        }
    }
}
