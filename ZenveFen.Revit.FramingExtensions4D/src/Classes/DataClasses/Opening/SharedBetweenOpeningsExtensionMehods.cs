/*
 * Extension methods on SharedBetweenOpenings<Line> that test whether two shared lines lie close
 * enough to merge, merge them into one line whose owner list is the union of both, and lengthen a
 * line at its ends. CanJoinWith is the test and JoinWith builds a new object from two inputs.
 * ApplyEndOffsets is the only method that changes its argument, by replacing SharedItem. No state
 * is kept between calls.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Utilities;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class SharedBetweenOpeningsExtensionMehods
    {
        /// <summary>
        /// Checks if on ToleranceVector direction current  can be joined with neibour
        /// </summary>
        public static bool CanJoinWith(this
            SharedBetweenOpenings<Line> current,
            SharedBetweenOpenings<Line> neighbour,
            double joinNeihboursTolerance,
            XYZ toleranceVector,
            FrameVectorBase fv,
            bool joinOnlySameDirectionLines = true)
        {
            bool result = false;
            // With joinOnlySameDirectionLines set, both items must exist and their directions must
            // be parallel, whether they point the same way or opposite ways; with it cleared, any
            // pair of directions passes.
            bool canJoin = (joinOnlySameDirectionLines && current?.SharedItem != null && neighbour?.SharedItem != null && VectorUtils.IsVectorsEqualAnySide(current.SharedItem.Direction, neighbour.SharedItem.Direction)) || !joinOnlySameDirectionLines;
            if (current != null && neighbour != null && current.SharedItem != null && neighbour.SharedItem != null && canJoin)
            {
                // The distance is measured from current's start point to that point projected onto
                // the neighbour's line, so only the gap between the two lines counts, not how far
                // apart they are along their length.
                XYZ start = CurveUtils.GetEndPoint(current.SharedItem, 0);
                XYZ projStart = neighbour.SharedItem.GetPointProjected(start);
                // The distance is taken with respect to toleranceVector, so a gap in other
                // directions can still be accepted.
                double distance = PointUtils.GetDistance(start, projStart, toleranceVector);
                // The tolerance is inclusive: a distance equal to it within DoubleUtilities'
                // floating-point comparison still joins.
                result = distance < joinNeihboursTolerance || DoubleUtilities.IsDoublesEqual(distance, joinNeihboursTolerance);

                if (!result)
                {
                    // Second try: direction × fv.Normal is perpendicular to both the line and the
                    // frame normal, so the gap is measured across the line within the frame plane.
                    distance = PointUtils.GetDistance(start, projStart, current.SharedItem.Direction.CrossProduct(fv.Normal));
                    result = distance < joinNeihboursTolerance || DoubleUtilities.IsDoublesEqual(distance, joinNeihboursTolerance);
                }
            }
            return result;
        }

        /// <summary>
        /// Joins current and neibour banyou join line and join Sheared betwin him in anoher variable so a only thaiy endpoins unchanged
        /// </summary>
        /// <param name="joinedLinePossitionVector">vector to find point that must stay at same place after join</param>
        /// <param name="normalOfPlaneLinesLiesOn">normal of joined line with joinedLinePossitionVector</param>
        public static SharedBetweenOpenings<Line> JoinWith(
            this SharedBetweenOpenings<Line> current,
            SharedBetweenOpenings<Line> neighbour,
            XYZ joinedLinePossitionVector,
            XYZ normalOfPlaneLinesLiesOn
            )
        {
            List<string> joinedSharedBetwens = new List<string>();
            joinedSharedBetwens.AddRange(neighbour.SharedBetween);
            joinedSharedBetwens.AddRange(current.SharedBetween);
            // Distinct keeps the first occurrence of each id, so neighbour's owners come first,
            // then any new ids from current, with duplicates dropped.
            joinedSharedBetwens = joinedSharedBetwens.Distinct().ToList();

            Line joinedLine;
            CurveByDirectionComparer lineByDirectionComparer = new CurveByDirectionComparer(joinedLinePossitionVector);
            // The comparer orders the two lines along joinedLinePossitionVector, and that order
            // sets which line JoinLines gets first; only a result of 1 puts current first, and 0
            // or -1 put neighbour first.
            if (lineByDirectionComparer.Compare(current.SharedItem, neighbour.SharedItem) == 1)
            {
                joinedLine = LineUtils.JoinLines(current.SharedItem, neighbour.SharedItem, normalOfPlaneLinesLiesOn);
            }
            else
            {
                joinedLine = LineUtils.JoinLines(neighbour.SharedItem, current.SharedItem, normalOfPlaneLinesLiesOn);
            }

            // A new object is returned; current and neighbour keep their own lines and owner
            // lists.
            return new SharedBetweenOpenings<Line>(joinedLine, joinedSharedBetwens);
        }

        /// <summary>
        /// Aplies offset oneach  end poin
        /// </summary>
        public static void ApplyEndOffsets(this SharedBetweenOpenings<Line> current, double leftOffset, double rightOffset)
        {
            // Any exception from LengthenLine is swallowed and SharedItem keeps its previous line,
            // so a failed offset is silent.
            try
            {
                current.SharedItem = LineUtils.LengthenLine(current.SharedItem, leftOffset, rightOffset);
            }
            catch
            {
            }
        }
    }
}
