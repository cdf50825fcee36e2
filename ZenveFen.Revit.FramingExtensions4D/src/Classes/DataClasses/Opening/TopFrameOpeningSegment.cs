/*
 * Top segment of an opening frame; the curve constructor wraps the curve in a ProfileCurve and
 * gives the segment a fresh GUID string as its UID, while the parameterless constructor sets
 * neither.
 */
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class TopFrameOpeningSegment : FrameOpeningSegment
    {
        public TopFrameOpeningSegment()
        {
        }

        public TopFrameOpeningSegment(Curve curve)
        {
            ProfileCurve = new ProfileCurve(curve);
            UID = Guid.NewGuid().ToString();
        }
    }
}
