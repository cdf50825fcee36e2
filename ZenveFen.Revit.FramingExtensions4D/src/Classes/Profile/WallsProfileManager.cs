using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.Analyzers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The profiles of walls: the profile curve model of a wall's layer, and its lowest points.
    /// </summary>
    public class WallsProfileManager : BaseProfileManager
    {
        /// <summary>
        /// The layer's profile (with the openings that cut its outline) split into bottom, sides
        /// and top, with the bottom and top of the outline before openings cut it as the uncut
        /// ones.
        /// </summary>
        public static ProfileCurveModel GetProfileCurveModel(HostObjectProfileInLayer profileInLayer, XYZ leftDir)
        {
            var bottomToTop = profileInLayer.ProfilePlane.BottomToTop;
            var withOpenings = profileInLayer.ProfileWithOpenings;
            if (withOpenings == null || withOpenings.Size == 0)
            {
                withOpenings = profileInLayer.Profile;
            }

            return ProfileCurveModelAnalyzer.GetProfileCurveModel(withOpenings, profileInLayer.Profile, leftDir, bottomToTop, true);
        }

        /// <summary>
        /// The lowest height of the profile, with its lowest curve (the one whose lower end lies
        /// lowest, of several the one lying lowest overall) and the end points at that height.
        /// </summary>
        public static KeyValuePair<double, Tuple<Curve, List<XYZ>>> GetMinZProfilePoints(CurveArray profile)
        {
            var curves = profile.Cast<Curve>().ToList();
            double minZ = curves.Min(x => Math.Min(x.GetEndPoint(0).Z, x.GetEndPoint(1).Z));
            var lowest = curves.Where(x => Math.Abs(Math.Min(x.GetEndPoint(0).Z, x.GetEndPoint(1).Z) - minZ) < 1e-6)
                .OrderBy(AverageZOfCurve)
                .First();
            var points = curves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) })
                .Where(x => Math.Abs(x.Z - minZ) < 1e-6)
                .Aggregate(new List<XYZ>(), (list, point) =>
                {
                    if (!list.Any(x => x.IsAlmostEqualTo(point)))
                    {
                        list.Add(point);
                    }

                    return list;
                });
            return new KeyValuePair<double, Tuple<Curve, List<XYZ>>>(minZ, Tuple.Create(lowest, points));
        }
    }
}
