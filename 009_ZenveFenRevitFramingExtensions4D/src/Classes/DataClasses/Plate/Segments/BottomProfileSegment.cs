using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>A segment of a bottom profile, along which bottom plates or the bottom pad are laid.</summary>
    public class BottomProfileSegment : ProfileSegment
    {
        /// <summary>The XML serializer needs a parameterless constructor; it fills the properties.</summary>
        public BottomProfileSegment()
        {
        }

        /// <summary>Every call gives the segment a new uid.</summary>
        public BottomProfileSegment(Autodesk.Revit.DB.Curve curve, int number, FrameSide side)
        {
            ProfileCurve = new ZenveFen.Revit.FramingExtensions4D.Classes.Profile.ProfileCurve(curve);
            Number = number;
            Side = side;
            UID = Guid.NewGuid().ToString();
        }
    }
}
