using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
    /// <summary>
    /// Tells whether split lines cross a part, its openings (inner outlines) counted as its edges:
    /// a line crosses it when it meets the outlines at least twice, and ends in it when it meets
    /// them once.
    /// </summary>
    public class PartProfileWithInnerProfilesIntersector : PartPofileIntersector, IIntersectionCheck
    {
        private readonly List<Curve> _allOutlines;

        public PartProfileWithInnerProfilesIntersector(Part part, FrameVectorBase fv) : base(part, fv)
        {
            _allOutlines = PartAnalyzer.GetPartProfile(part, fv, out List<List<Curve>> innerProfiles).ToList();
            if (innerProfiles != null)
            {
                _allOutlines.AddRange(innerProfiles.SelectMany(p => p));
            }
        }

        public bool Intersects(Line line)
        {
            return line != null && GetCurveIntersectionsWithProfile(_allOutlines, line).Count >= 2;
        }

        /// <summary>The split curves, of all not yet taken, that meet the part's outlines once: those that end in it.</summary>
        public List<SplittingCurve> IntersectsInOnePoint(List<SplittingCurve> taken, List<SplittingCurve> all)
        {
            return all.Where(c => c?.SplitCurve is Line && !taken.Contains(c))
                .Where(c => GetCurveIntersectionsWithProfile(_allOutlines, c.SplitCurve).Count == 1)
                .ToList();
        }
    }
}
