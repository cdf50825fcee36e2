using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Keeps the whole plates that openings cut a top or bottom profile from (the uncut plates)
    /// in step between the current profile and the needed one: a needed uncut plate takes over
    /// the beams and uid of the current uncut plate that lies on the same line, and current uncut
    /// plates that are no longer needed (or when no row passes uncut) lose their beams.
    /// </summary>
    public class UncutPlateUpdater
    {
        private readonly Document _doc;
        private readonly FrameVectorBase _fv;
        private readonly bool _uncutPlatesEnabled;

        public UncutPlateUpdater(Document doc, FrameVectorBase fv, bool uncutPlatesEnabled)
        {
            _doc = doc;
            _fv = fv;
            _uncutPlatesEnabled = uncutPlatesEnabled;
        }

        public void UpdateUnCutNodes(BottomProfileModel needed, BottomProfileModel current, bool isPlate)
        {
            Update(Uncut(needed?.LeftSegmentGroup?.Segments, needed?.RightSegmentGroup?.Segments),
                Uncut(current?.LeftSegmentGroup?.Segments, current?.RightSegmentGroup?.Segments));
        }

        public void UpdateUnCutNodes(TopProfileModel needed, TopProfileModel current, bool isPlate)
        {
            Update(Uncut(needed?.LeftSegmentGroup?.Segments, needed?.RightSegmentGroup?.Segments),
                Uncut(current?.LeftSegmentGroup?.Segments, current?.RightSegmentGroup?.Segments));
        }

        private static List<ProfileSegment> Uncut<T>(List<T> left, List<T> right) where T : ProfileSegment
        {
            var all = new List<T>();
            if (left != null)
            {
                all.AddRange(left);
            }
            if (right != null)
            {
                all.AddRange(right);
            }
            return all.Where(x => x?.UnCutSegment != null).Select(x => x.UnCutSegment).Distinct().ToList();
        }

        private void Update(List<ProfileSegment> needed, List<ProfileSegment> current)
        {
            var taken = new HashSet<ProfileSegment>();
            if (_uncutPlatesEnabled)
            {
                foreach (ProfileSegment neededUncut in needed)
                {
                    Line neededLine = neededUncut.ProfileCurve?.GetLine();
                    ProfileSegment same = current.FirstOrDefault(x => !taken.Contains(x) && x != neededUncut && IsSameLine(x.ProfileCurve?.GetLine(), neededLine));
                    if (same == null)
                    {
                        continue;
                    }
                    taken.Add(same);
                    neededUncut.UID = same.UID;
                    if (same.ProfileCurve?.FramingBeamsMngr != null)
                    {
                        neededUncut.ProfileCurve.FramingBeamsMngr = same.ProfileCurve.FramingBeamsMngr;
                    }
                }
            }
            foreach (ProfileSegment old in current.Where(x => !taken.Contains(x) && !needed.Contains(x)))
            {
                old.ProfileCurve?.RemoveAllBeams(_doc);
            }
        }

        /// <summary>Two plate lines on the same straight line that overlap.</summary>
        private static bool IsSameLine(Line a, Line b)
        {
            if (a == null || b == null)
            {
                return false;
            }
            XYZ da = a.Direction;
            if (!da.CrossProduct(b.Direction).IsZeroLength())
            {
                return false;
            }
            XYZ offset = b.GetEndPoint(0) - a.GetEndPoint(0);
            if (!offset.CrossProduct(da).IsZeroLength())
            {
                return false;
            }
            double a0 = 0, a1 = a.Length;
            double b0 = offset.DotProduct(da), b1 = (b.GetEndPoint(1) - a.GetEndPoint(0)).DotProduct(da);
            return System.Math.Max(a0, System.Math.Min(b0, b1)) < System.Math.Min(a1, System.Math.Max(b0, b1));
        }
    }
}
