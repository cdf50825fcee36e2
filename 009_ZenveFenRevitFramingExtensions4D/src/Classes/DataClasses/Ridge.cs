using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>The stud placed under a node of the profile, with the beams it was framed with.</summary>
    public partial class Ridge : IProfileCurve
    {
        public Ridge()
        {
        }

        public Ridge(Curve curve, RidgeType ridgeType)
        {
            ProfileCurve = new ProfileCurve(curve);
            RidgeType = ridgeType;
        }

        public string UID { get; set; } = System.Guid.NewGuid().ToString();

        public ProfileCurve ProfileCurve { get; set; }

        public RidgeType RidgeType { get; set; }

        /// <summary>The top and bottom plate segments that the ridge stands between.</summary>
        public string TopUID { get; set; }

        public string BottomUID { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return ProfileCurve?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        /// <summary>Deletes the ridge's beams from the document and forgets them.</summary>
        public void RemoveAllBeams(Document doc)
        {
            ProfileCurve?.RemoveAllBeams(doc);
        }
    }
}
