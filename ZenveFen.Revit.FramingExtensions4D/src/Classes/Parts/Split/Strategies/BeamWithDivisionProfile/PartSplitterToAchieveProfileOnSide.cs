using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.BeamWithDivisionProfile
{
    /// <summary>
    /// Divides a part again along the split line of a member, with the member's division profile
    /// (and its flips), so that the profile's shape shows on the part's side.
    /// </summary>
    public class PartSplitterToAchieveProfileOnSide
    {
        private readonly Document _doc;
        private readonly FrameVectorBase _fv;
        private readonly XYZ _origin;

        /// <param name="originalPart">The part that the splits started from.</param>
        public PartSplitterToAchieveProfileOnSide(Document doc, FrameVectorBase fv, XYZ origin, Part originalPart)
        {
            _doc = doc;
            _fv = fv;
            _origin = origin;
        }

        /// <summary>
        /// Divides the part along the split line, sketched on the frame's plane through the origin;
        /// null when the division fails.
        /// </summary>
        public PartMaker Split(Part part, PartAndSplitCurveWithDivisionProfileData partAndSplitLine)
        {
            try
            {
                var sketchPlane = SketchPlane.Create(_doc, Plane.CreateByNormalAndOrigin(_fv.Normal, _origin));
                var maker = PartUtils.DivideParts(_doc, new List<ElementId> { part.Id }, new List<ElementId>(),
                    new List<Curve> { partAndSplitLine.Data.SplitCurve }, sketchPlane.Id);

                var profile = partAndSplitLine.Data.DivisionProfileData;
                var method = PartUtils.GetPartMakerMethodToDivideVolumeFW(maker);
                method.ProfileType = profile.DivisionProfile;
                method.ProfileFlipAcross = profile.FlipAcross;
                method.ProfileFlipAlong = profile.FlipAlong;
                DocumentRefreshUtils.RegenerateDocument(_doc);
                return maker;
            }
            catch
            {
                return null;
            }
        }
    }
}
