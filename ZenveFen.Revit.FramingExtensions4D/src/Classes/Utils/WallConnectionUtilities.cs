using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Revit.Extentions.BID.WallJoins.Enums;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// How walls meet. Walls join at an end of one of them where joining is allowed: an end that
    /// comes within the two walls' half widths of the other wall's line. Where ends of both meet,
    /// the walls make an L; where the end of one meets the side of the other, a T, in which the
    /// first wall ends and the other runs through.
    /// </summary>
    public static class WallConnectionUtilities
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// How far from a wall a neighbour is looked for: the wall's width.
        /// </summary>
        public static double GetAllowedOffset(Wall wall)
        {
            return wall?.Width ?? 0d;
        }

        /// <summary>
        /// How far the end of the first wall may lie from the crossing of the two walls' lines for
        /// the walls, not joined, to count as an L: their half widths together.
        /// </summary>
        public static double GetAllowedOffsetForNotConnectedLJoin(Wall wall0, Wall wall1)
        {
            return ((wall0?.Width ?? 0d) + (wall1?.Width ?? 0d)) / 2;
        }

        /// <summary>
        /// The walls other than this one whose boxes meet the wall's box grown by the offset.
        /// </summary>
        public static IList<Element> GetNearWallsByBbox(Document doc, Wall wall, double offset)
        {
            BoundingBoxXYZ box = wall?.get_BoundingBox(null);
            if (doc == null || box == null)
            {
                return new List<Element>();
            }

            var grow = new XYZ(offset, offset, offset);
            var filter = new BoundingBoxIntersectsFilter(new Outline(box.Min - grow, box.Max + grow));
            return new FilteredElementCollector(doc).OfClass(typeof(Wall)).WherePasses(filter)
                .Where(x => x.Id != wall.Id).ToList();
        }

        /// <summary>
        /// Whether the two walls are joined at an end. The ends are those of wall0 and wall1 at the
        /// join; a T's ending wall and through wall, an L's walls in the order given. Ends where
        /// joining is disallowed count only with includeDisallowedEnds.
        /// </summary>
        public static bool ConnectingByEndsCallOnlyPrechecked(Wall wall0, Wall wall1, out int wall0End, out int wall1End,
            out WallConnectionType connectionType, out Wall endingWall, out Wall throughWall, bool includeDisallowedEnds)
        {
            wall0End = -1;
            wall1End = -1;
            connectionType = WallConnectionType.No;
            endingWall = null;
            throughWall = null;
            Curve curve0 = GetCurve(wall0);
            Curve curve1 = GetCurve(wall1);
            if (curve0 == null || curve1 == null || wall0.Id == wall1.Id)
            {
                return false;
            }

            int end0 = GetJoinedEnd(wall0, wall1, includeDisallowedEnds);
            int end1 = GetJoinedEnd(wall1, wall0, includeDisallowedEnds);
            if (end0 >= 0 && end1 >= 0)
            {
                connectionType = WallConnectionType.L;
                wall0End = end0;
                wall1End = end1;
                endingWall = wall0;
                throughWall = wall1;
                return true;
            }
            if (end0 >= 0)
            {
                connectionType = WallConnectionType.T;
                wall0End = end0;
                wall1End = NearestEnd(curve1, curve0.GetEndPoint(end0));
                endingWall = wall0;
                throughWall = wall1;
                return true;
            }
            if (end1 >= 0)
            {
                connectionType = WallConnectionType.T;
                wall1End = end1;
                wall0End = NearestEnd(curve0, curve1.GetEndPoint(end1));
                endingWall = wall1;
                throughWall = wall0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The join of the wall with the first of the candidates joined to it, one joined at
        /// wallEnd first. joinedWall is that candidate.
        /// </summary>
        public static bool ConnectingByEndsCallOnlyPrechecked(Wall wall, IList<Wall> candidates, int wallEnd, out int wall0End, out int wall1End,
            out WallConnectionType connectionType, out Wall endingWall, out Wall throughWall, out Wall joinedWall, bool includeDisallowedEnds)
        {
            wall0End = -1;
            wall1End = -1;
            connectionType = WallConnectionType.No;
            endingWall = null;
            throughWall = null;
            joinedWall = null;
            bool found = false;
            foreach (Wall candidate in candidates ?? new List<Wall>())
            {
                if (!ConnectingByEndsCallOnlyPrechecked(wall, candidate, out int end0, out int end1, out WallConnectionType type,
                    out Wall ending, out Wall through, includeDisallowedEnds))
                {
                    continue;
                }
                if (!found || end0 == wallEnd)
                {
                    found = true;
                    wall0End = end0;
                    wall1End = end1;
                    connectionType = type;
                    endingWall = ending;
                    throughWall = through;
                    joinedWall = candidate;
                }
                if (end0 == wallEnd)
                {
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// The walls that end on the side of this wall (T joins), each with its end there, as the
        /// join of that wall (wall0, ending) with this one (wall1, through). With a
        /// stud width given, only walls whose cores take a stud of it.
        /// </summary>
        public static List<WallAndInteger> GetTTypeConnectionsFromWall(Document doc, Wall wall, double verticalStudB = 0)
        {
            var result = new List<WallAndInteger>();
            foreach (Wall other in GetNearWallsByBbox(doc, wall, GetAllowedOffset(wall)).OfType<Wall>())
            {
                if (verticalStudB > 0 && !WallCoreConnectionUtilities.IsConnectionValidAgainstRules(wall, other, verticalStudB))
                {
                    continue;
                }
                if (ConnectingByEndsCallOnlyPrechecked(wall, other, out int wallEnd, out int otherEnd, out WallConnectionType type,
                        out Wall ending, out Wall through, false)
                    && type == WallConnectionType.T && ending.Id == other.Id)
                {
                    result.Add(new WallAndInteger(other, wall, WallConnectionType.T, WallJoinType.T, WallJoinType.F, WallJoinType.T, otherEnd, wallEnd));
                }
            }
            return result;
        }

        /// <summary>
        /// T joins whose walls meet this wall at one place (from its two sides) become one cross
        /// join: the first of them, marked as a cross join, holding them all.
        /// </summary>
        public static List<WallAndInteger> CombineCrossTTypeJoins(List<WallAndInteger> joins)
        {
            var members = (joins ?? new List<WallAndInteger>()).Where(x => x?.Wall != null).Select(x =>
            {
                Curve core = HostObjectProfileUtilities.GetCoreLayerCurve(x.Wall, out double coreWidth);
                return new TJoinCrossMember(coreWidth, core, x);
            }).ToList();

            var result = new List<WallAndInteger>();
            var taken = new HashSet<TJoinCrossMember>();
            foreach (TJoinCrossMember member in members)
            {
                if (!taken.Add(member))
                {
                    continue;
                }
                var cross = new List<TJoinCrossMember> { member };
                foreach (TJoinCrossMember other in members.Where(x => !taken.Contains(x)))
                {
                    if (member.IsIntersecting(other) || other.IsIntersecting(member))
                    {
                        cross.Add(other);
                        taken.Add(other);
                    }
                }
                if (cross.Count > 1)
                {
                    member.Info.IsCrossJoin = true;
                    member.Info.CrossJoins = cross;
                }
                result.Add(member.Info);
            }
            return result;
        }

        /// <summary>
        /// The wall joined at the end of this wall (nearest the end, within the half widths and
        /// the tolerance) and the direction of its location line; null when none is.
        /// </summary>
        public static XYZ GetVectorOfConnectingWall(this Wall wall, int wallEnd, double tolerance, out Wall connectingWall)
        {
            connectingWall = null;
            Curve curve = GetCurve(wall);
            if (curve == null)
            {
                return null;
            }

            XYZ end = curve.GetEndPoint(wallEnd);
            double nearest = double.MaxValue;
            foreach (Wall other in GetNearWallsByBbox(wall.Document, wall, GetAllowedOffset(wall) + tolerance).OfType<Wall>())
            {
                Curve otherCurve = GetCurve(other);
                double distance = otherCurve?.Distance(end) ?? double.MaxValue;
                if (distance <= (wall.Width + other.Width) / 2 + tolerance && distance < nearest)
                {
                    nearest = distance;
                    connectingWall = other;
                }
            }
            Curve connecting = GetCurve(connectingWall);
            return connecting == null ? null : (connecting.GetEndPoint(1) - connecting.GetEndPoint(0)).Normalize();
        }

        private static Curve GetCurve(Wall wall)
        {
            return (wall?.Location as LocationCurve)?.Curve;
        }

        /// <summary>
        /// The end of wall0 at which wall1 is joined: the end nearest wall1's line within their
        /// half widths; -1 for none.
        /// </summary>
        private static int GetJoinedEnd(Wall wall0, Wall wall1, bool includeDisallowedEnds)
        {
            Curve curve0 = GetCurve(wall0);
            Curve curve1 = GetCurve(wall1);
            double reach = (wall0.Width + wall1.Width) / 2 + Tolerance;
            int joinedEnd = -1;
            double nearest = double.MaxValue;
            for (int end = 0; end < 2; end++)
            {
                if (!includeDisallowedEnds && !WallUtils.IsWallJoinAllowedAtEnd(wall0, end))
                {
                    continue;
                }
                double distance = curve1.Distance(curve0.GetEndPoint(end));
                if (distance <= reach && distance < nearest)
                {
                    nearest = distance;
                    joinedEnd = end;
                }
            }
            return joinedEnd;
        }

        private static int NearestEnd(Curve curve, XYZ point)
        {
            return curve.GetEndPoint(0).DistanceTo(point) <= curve.GetEndPoint(1).DistanceTo(point) ? 0 : 1;
        }
    }
}
