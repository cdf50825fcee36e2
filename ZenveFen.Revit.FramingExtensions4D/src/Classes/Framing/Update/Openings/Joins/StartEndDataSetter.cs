using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    /// <summary>
    /// Writes on an opening's members what each one starts and ends on: the member that its start
    /// (or end) point meets, among the members given, else among all the frame's members.
    /// </summary>
    public class StartEndDataSetter
    {
        private const double JoinTolerance = 0.01;

        private readonly TotalFrame _frame;
        private readonly List<FamilyInstance> _joinCandidates;

        public StartEndDataSetter(TotalFrame frame, List<FamilyInstance> joinCandidates = null)
        {
            _frame = frame;
            _joinCandidates = joinCandidates;
        }

        /// <summary>Every member of the opening.</summary>
        public void SetStartEndData(FrameOpening fOpening, Document doc)
        {
            SetFromJoins(fOpening.GetAllBeams(doc), doc, true, false);
        }

        public void SetForTrimmers(FrameOpening fOpening, Document doc)
        {
            SetFromJoins(fOpening.GetTrimerBeams(doc), doc, true, false);
        }

        public void SetStartEndDataTopCripples(FrameOpening fOpening, Document doc)
        {
            SetFromJoins(fOpening.GetTopCrippleBeams(doc), doc, true, false);
        }

        public void SetStartEndDataTopCripples(JoinedFrameOpening jOpening, Document doc)
        {
            SetFromJoins(jOpening.GetAllTopCrippleSegments().SelectMany(x => x.GetAllBeams(doc)).ToList(), doc, true, false);
        }

        /// <summary>
        /// The members of the profile curve. With attachToAllJoins an end that meets nothing has its
        /// data set to zero; setMinusFlange writes the flanges negative.
        /// </summary>
        public void SetFromJoins(ProfileCurve profile, Document doc, bool attachToAllJoins, bool setMinusFlange)
        {
            SetFromJoins(profile?.GetAllBeams(doc) ?? new List<FamilyInstance>(), doc, attachToAllJoins, setMinusFlange);
        }

        internal void SetFromJoins(List<FamilyInstance> beams, Document doc, bool attachToAllJoins, bool setMinusFlange)
        {
            var candidates = (_joinCandidates ?? _frame?.GetAllFrameBeams(doc) ?? new List<FamilyInstance>())
                .Where(x => x != null && x.IsValidObject && x.Location is LocationCurve).ToList();
            foreach (var beam in beams.Where(x => x != null && x.IsValidObject))
            {
                var line = (beam.Location as LocationCurve)?.Curve;
                if (line == null || !line.IsBound)
                {
                    continue;
                }
                var atStart = GetJoinedAt(beam, line.GetEndPoint(0), candidates);
                if (atStart != null || attachToAllJoins)
                {
                    beam.SetStartData(atStart, atStart != null, false, atStart == null, setMinusFlange);
                }
                var atEnd = GetJoinedAt(beam, line.GetEndPoint(1), candidates);
                if (atEnd != null || attachToAllJoins)
                {
                    beam.SetEndData(atEnd, atEnd != null, false, atEnd == null, setMinusFlange);
                }
            }
        }

        /// <summary>
        /// The member, other than the beam and those parallel to it, whose box holds the point;
        /// the one whose line passes nearest when there are several.
        /// </summary>
        public static FamilyInstance GetJoinedAt(FamilyInstance beam, XYZ point, IEnumerable<FamilyInstance> candidates)
        {
            var direction = ((beam.Location as LocationCurve)?.Curve as Line)?.Direction;
            return candidates
                .Where(x => x.Id != beam.Id && IsInBox(x.get_BoundingBox(null), point))
                .Where(x => direction == null || !(((x.Location as LocationCurve).Curve as Line)?.Direction.CrossProduct(direction).IsZeroLength() ?? false))
                .OrderBy(x => ((LocationCurve)x.Location).Curve.Distance(point))
                .FirstOrDefault();
        }

        private static bool IsInBox(BoundingBoxXYZ box, XYZ point)
        {
            return box != null
                   && point.X >= box.Min.X - JoinTolerance && point.X <= box.Max.X + JoinTolerance
                   && point.Y >= box.Min.Y - JoinTolerance && point.Y <= box.Max.Y + JoinTolerance
                   && point.Z >= box.Min.Z - JoinTolerance && point.Z <= box.Max.Z + JoinTolerance;
        }
    }
}
