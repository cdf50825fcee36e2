using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile
{
    /// <summary>
    /// Finds the closed loops of a host's face where openings cut it: each hole inside the face
    /// ("SimpleClosedLoop"), and each notch cut into the face's outline from one of the sides of the
    /// host's profile, closed along that side: from the bottom a door ("DoorLoop"), from the left or
    /// the right a side cut-out, from the top a top cut-out. Points are compared as the frame sees
    /// them (along left-to-right and bottom-to-top), so the face and the profile may lie on
    /// different planes of the frame.
    /// </summary>
    public class FaceClosedLoopsAnalyzer
    {
        private const double Tolerance = 1.0 / 256.0;

        private readonly PlanarFace _face;

        public FaceClosedLoopsAnalyzer(PlanarFace face, FrameVectors frameVectors, bool hasSweepsOrReveals)
        {
            _face = face;
            Vectors = frameVectors;
        }

        public FrameVectors Vectors { get; }

        /// <summary>The loops found, each with the polygon it makes on the frame.</summary>
        public List<Tuple<SimpleProfileModel, AcPolygon>> ClosedLoopsOfFace { get; } = new List<Tuple<SimpleProfileModel, AcPolygon>>();

        /// <summary>
        /// Reads the loops of the face against the host's profile, and hands the side cut-outs
        /// found to calculateProfileFromSideCutOutOpenings (which clears them from the host's
        /// profile). Without a face nothing is found; without a profile only the holes.
        /// </summary>
        public void Analyze(ProfileCurveModel frameHostProfile, bool isProfileAlreadyRecalculated, ProfileCurveModel frameHostWithOpeningsProfile,
            Func<IEnumerable<List<Curve>>, Tuple<ProfileCurveModel, ProfileCurveModel>> calculateProfileFromSideCutOutOpenings)
        {
            ClosedLoopsOfFace.Clear();
            if (_face == null)
            {
                return;
            }
            List<List<Curve>> loops = _face.GetEdgesAsCurveLoops().Select(x => x.ToList()).Where(x => x.Count > 0).ToList();
            if (loops.Count == 0)
            {
                return;
            }
            List<Curve> outer = loops.OrderByDescending(x => NewPolygon(x).Area).First();
            foreach (List<Curve> hole in loops.Where(x => x != outer))
            {
                Add(hole, "SimpleClosedLoop");
            }
            if (frameHostProfile == null)
            {
                return;
            }
            foreach (Tuple<List<Curve>, XYZ, XYZ> notch in GetNotches(outer, frameHostProfile.AllCurves))
            {
                string tag = GetNotchTag(notch.Item2, notch.Item3, frameHostProfile);
                if (tag != null)
                {
                    Add(notch.Item1, tag);
                }
            }
            List<List<Curve>> sideCutOuts = ClosedLoopsOfFace
                .Where(x => x.Item1.Tag == SideCutOutOpeningManager.LeftSideCutOutOpeningTag || x.Item1.Tag == SideCutOutOpeningManager.RightSideCutOutOpeningTag)
                .Select(x => x.Item1.Profile).ToList();
            if (sideCutOuts.Count > 0 && calculateProfileFromSideCutOutOpenings != null)
            {
                calculateProfileFromSideCutOutOpenings(sideCutOuts);
            }
        }

        /// <summary>The first loop that holds the point, as the frame sees it; null when none does.</summary>
        public SimpleProfileModel FindLoopContainingPoint(XYZ point)
        {
            return ClosedLoopsOfFace.FirstOrDefault(x => x.Item2.Contains(point))?.Item1;
        }

        /// <summary>The first loop whose box holds the point, as the frame sees it; null when none does.</summary>
        public SimpleProfileModel FindLoopBoxedContainingPoint(XYZ point)
        {
            return ClosedLoopsOfFace.FirstOrDefault(x => x.Item2.BoxContains(point, Tolerance))?.Item1;
        }

        private void Add(List<Curve> loop, string tag)
        {
            ClosedLoopsOfFace.Add(Tuple.Create(new SimpleProfileModel(loop, tag), NewPolygon(loop)));
        }

        private AcPolygon NewPolygon(IEnumerable<Curve> loop) => new AcPolygon(loop, Vectors.LeftToRight, Vectors.BottomToTop);

        /// <summary>
        /// The runs of the outline that leave the profile's curves, each closed by a line back from
        /// its end to its start, with that start and end.
        /// </summary>
        private List<Tuple<List<Curve>, XYZ, XYZ>> GetNotches(List<Curve> outline, List<Curve> profile)
        {
            var notches = new List<Tuple<List<Curve>, XYZ, XYZ>>();
            List<bool> onProfile = outline.Select(c => IsOn(c.Evaluate(0.5, true), profile) && IsOn(c.GetEndPoint(0), profile) && IsOn(c.GetEndPoint(1), profile)).ToList();
            int first = onProfile.IndexOf(true);
            if (first < 0)
            {
                return notches;
            }
            List<Curve> run = null;
            for (int k = 1; k <= outline.Count; k++)
            {
                int i = (first + k) % outline.Count;
                if (!onProfile[i])
                {
                    (run = run ?? new List<Curve>()).Add(outline[i]);
                }
                else if (run != null)
                {
                    XYZ start = run[0].GetEndPoint(0), end = run[run.Count - 1].GetEndPoint(1);
                    if (start.DistanceTo(end) > Tolerance)
                    {
                        run.Add(Line.CreateBound(end, start));
                    }
                    notches.Add(Tuple.Create(run, start, end));
                    run = null;
                }
            }
            return notches;
        }

        /// <summary>The tag of a notch by the side of the profile that both its ends lie on; null for none.</summary>
        private string GetNotchTag(XYZ start, XYZ end, ProfileCurveModel profile)
        {
            bool OnSide(List<Curve> side) => side != null && IsOn(start, side) && IsOn(end, side);
            if (OnSide(profile.BottomCurves)) return "DoorLoop";
            if (OnSide(profile.LeftSideCurves)) return SideCutOutOpeningManager.LeftSideCutOutOpeningTag;
            if (OnSide(profile.RightSideCurves)) return SideCutOutOpeningManager.RightSideCutOutOpeningTag;
            if (OnSide(profile.TopCurves)) return SideCutOutOpeningManager.TopBottomSideCutOutOpeningTag;
            return null;
        }

        /// <summary>Whether the point, moved along the frame's normal onto a curve's plane, lies on one of the curves.</summary>
        private bool IsOn(XYZ point, IEnumerable<Curve> curves)
        {
            XYZ normal = Vectors.Normal;
            return curves.Any(c => c.Distance(point - normal * (point - c.GetEndPoint(0)).DotProduct(normal)) < Tolerance);
        }
    }
}
