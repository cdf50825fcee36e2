using System;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// A segment of a frame's bottom profile, which the bottom plates are laid along.
    /// </summary>
    public class BottomProfileSegment : ProfileSegment
    {
        public BottomProfileSegment()
        {
        }

        public BottomProfileSegment(Curve curve, int number, FrameSide side)
        {
            ProfileCurve = new ZenveFen.Revit.FramingExtensions4D.Classes.Profile.ProfileCurve(curve);
            Number = number;
            Side = side;
            UID = Guid.NewGuid().ToString();
        }
    }
}
