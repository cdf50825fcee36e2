using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>The stud placed under a node of the profile, with the beams it was framed with.</summary>
    public partial class Ridge : VerticalFrameSegment, IProfileCurve
    {
        public Ridge()
        {
            UID = System.Guid.NewGuid().ToString();
        }

        public Ridge(Curve curve, RidgeType ridgeType) : this()
        {
            ProfileCurve = new ProfileCurve(curve);
            RidgeType = ridgeType;
        }

        public RidgeType RidgeType { get; set; }
    }
}
