/*
 * Bottom-edge variant of FrameOpeningSegment; the curve constructor wraps the curve in a
 * ProfileCurve and gives the segment a fresh GUID string as its UID.
 */
using System;
using Autodesk.Revit.DB;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class BottomFrameOpeningSegment : FrameOpeningSegment
    {
        public BottomFrameOpeningSegment()
        {
        }


        public BottomFrameOpeningSegment(Curve curve)
        {
            ProfileCurve = new ProfileCurve(curve);
            UID = Guid.NewGuid().ToString();
        }

        
        
    }
}
