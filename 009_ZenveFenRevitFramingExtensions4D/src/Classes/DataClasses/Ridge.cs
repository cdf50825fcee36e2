using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>The stud placed under a node of the profile, with the beams it was framed with.</summary>
    public class Ridge : IProfileCurve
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

        /// <summary>
        /// The box that the ridge's members take in the frame: their extent along direction
        /// (widened to width when thinner), boxFacing deep across the frame; null without members.
        /// </summary>
        public OrientedXYZBox GetOpeningBox(Document doc, XYZ direction, double width, XYZ boxFacing, FramingHost frameHost)
        {
            var boxes = GetAllBeams(doc).Select(x => x.get_BoundingBox(null)).Where(x => x != null).ToList();
            if (boxes.Count == 0)
            {
                return null;
            }
            XYZ min = new XYZ(boxes.Min(x => x.Min.X), boxes.Min(x => x.Min.Y), boxes.Min(x => x.Min.Z));
            XYZ max = new XYZ(boxes.Max(x => x.Max.X), boxes.Max(x => x.Max.Y), boxes.Max(x => x.Max.Z));
            double along = (max - min).DotProduct(direction);
            if (Math.Abs(along) < width)
            {
                XYZ grow = direction * ((width - Math.Abs(along)) / 2);
                min -= grow;
                max += grow;
            }
            return new OrientedXYZBox(min, max, min, max, boxFacing, direction, false) { ElemenUid = UID };
        }

        /// <summary>Deletes the ridge's beams from the document and forgets them.</summary>
        public void RemoveAllBeams(Document doc)
        {
            ProfileCurve?.RemoveAllBeams(doc);
        }
    }
}
