/*
 * Holds one element's division-profile settings. The profile id starts as InvalidElementId, so
 * HasActiveDivisionProfile stays false until the flag and a real id are both set.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.BeamWithDivisionProfile
{
    public class DivisionProfileData
    {
        public bool ApplyDivisionProfile;
        public bool HasActiveDivisionProfile() => ApplyDivisionProfile && DivisionProfile!=ElementId.InvalidElementId;

        public bool FlipAcross;
        public bool FlipAlong;

        public ElementId DivisionProfile = ElementId.InvalidElementId;
    }
}
