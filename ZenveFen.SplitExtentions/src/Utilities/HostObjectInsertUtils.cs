/*
 * Turns openings and hosted elements into "host inserts", which are ranges along a wall's
 * projection line, and uses them to move, keep or drop wall split points. Each opening outline's
 * minimum and maximum points are projected onto the line to give a location line that points the
 * same way as the projection line. Each insert also gets a category, a split distance and a width
 * flag from the settings. Overlapping inserts are cut into non-overlapping pieces with merged
 * properties. Candidate split points are then matched, in sorted order, against each insert's
 * range widened by its split distance, and are kept, shifted clear of it or discarded, with a
 * final gap filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.SplitExtentions.Models;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.Extentions;
using ZenveFen.SplitExtentions.Persistance;
using ZenveFen.Revit.Extentions.ExplodeWall;
using ZenveFen.Utilities;
using ZenveFen.SplitExtentions.Enums;
using ZenveFen.SplitExtentions.SplitBusinessLogic;

namespace ZenveFen.SplitExtentions.Utilities
{
	public class HostObjectInsertUtils
	{
		/// <summary>
		/// Maps each family opening's category to a door, window or generic insert, taking that
		/// category's split distance and minimum width from the settings. Every insert starts with
		/// both sides original and the Arround splitting type.
		/// </summary>
		public static List<HostInsert> GetHostInserts(List<OpeningInformation> openings, SplitByElementsSettings config, Curve projectionLine)
		{
			var inserts = new List<HostInsert>();

			foreach (var openingInfo in openings)
			{
				try
				{
					InsertCategory insertCategory;
					double splitDistance;
					double minLength;

					// The cast throws for an item that is not a FamilyInstanceInformation, and the
					// catch below then leaves that item out.
					switch (((FamilyInstanceInformation)openingInfo).Category.Id.IntegerValue)
					{
						case (int)BuiltInCategory.OST_Doors:
							insertCategory = InsertCategory.Door;
							splitDistance = config.DoorSplitDistance;
							minLength = config.MinSplittingDoorWidth;
							break;
						case (int)BuiltInCategory.OST_Windows:
							insertCategory = InsertCategory.Window;
							splitDistance = config.WindowSplitDistance;
							minLength = config.MinSplittingWindowWidth;
							break;
						default:
							insertCategory = InsertCategory.Generic;
							splitDistance = config.GenericSplitDistance;
							minLength = config.MinSplittingGenericWidth;
							break;
					}

					// The insert's length along the wall is the distance between the projected
					// outline minimum and maximum, and that length is what is checked against the
					// minimum width.
					var locationLine = GetLocationLineBasedOnOutline(openingInfo.OpeningOutline, projectionLine);
					// An opening narrower than minLength still becomes an insert, but it is
					// flagged as not proper width, so later steps do not shift split points around
					// it.
					var widthOk = locationLine.Length.IsMoreOrEqual(minLength);

					var hostInsert = new HostInsert(locationLine, insertCategory, splitDistance, isLeftSideOriginal:true,
						isRightSideOriginal:true, isProperWidth: widthOk, splittingType:InsertSplittingType.Arround);

					inserts.Add(hostInsert);
				}
				catch (Exception)
				{
					// do not add this opening, if this silly code has a problem with it, go forward
				}
			}

			return inserts;
		}

		/// <summary>
		/// Gets host inserts based on bounding box.
		/// </summary>
		public static List<HostInsert> GetHostInserts(List<Revit.Extentions.ExplodeWall.SystemOpeningInformation> openings, SplitByElementsSettings config, Curve projectionLine)
		{
			var inserts = new List<HostInsert>();

			foreach (var openingInfo in openings)
			{
				// System openings reuse the generic split distance and generic minimum width, and
				// they are categorised as Generic, not System.
				var splitDistance = config.GenericSplitDistance;
				var locationLine = GetLocationLineBasedOnOutline(openingInfo.OpeningOutline, projectionLine);
				var widthOk = locationLine.Length.IsMoreOrEqual(config.MinSplittingGenericWidth);

				var hostInsert = new HostInsert(locationLine, InsertCategory.Generic, splitDistance, isLeftSideOriginal: true,
					isRightSideOriginal: true, isProperWidth: widthOk, splittingType: InsertSplittingType.Arround);

				inserts.Add(hostInsert);
			}

			return inserts;
		}

		/// <summary>
		/// Gets host inserts based on bounding box.
		/// </summary>
		public static List<HostInsert> GetHostInserts(List<Revit.Extentions.ExplodeWall.ProfileOpeningInformation> openings, SplitByElementsSettings config, Curve projectionLine)
		{
			var inserts = new List<HostInsert>();

			foreach (var openingInfo in openings)
			{
				// Profile openings are the only source of System inserts here. Later gap checks
				// treat System inserts differently, counting a gap that only touches their end.
				var splitDistance = config.SystemSplitDistance;
				var locationLine = GetLocationLineBasedOnOutline(openingInfo.OpeningOutline, projectionLine);
				var widthOk = locationLine.Length.IsMoreOrEqual(config.MinSplittingSystemWidth);

				var hostInsert = new HostInsert(locationLine, InsertCategory.System, splitDistance, isLeftSideOriginal: true,
					isRightSideOriginal: true, isProperWidth: widthOk, splittingType: InsertSplittingType.Arround);

				inserts.Add(hostInsert);
			}

			return inserts;
		}

		/// <summary>
		/// Hosted elements become Other inserts with zero split distance, always proper width and
		/// the Throught type, so split points that fall inside them are kept where they are.
		/// </summary>
		private static List<HostInsert> GetHostInserts(List<HostedElementInformation> elementInfos, SplitByElementsSettings config, Curve projectionLine)
		{
			var inserts = new List<HostInsert>();

			foreach (var elemInfo in elementInfos)
			{
				var locationLine = GetLocationLineBasedOnOutline(elemInfo.ElementOutline, projectionLine);

				var hostInsert = new HostInsert(locationLine, InsertCategory.Other, 0, isLeftSideOriginal: true,
					isRightSideOriginal: true, isProperWidth: true, splittingType: InsertSplittingType.Throught);

				inserts.Add(hostInsert);
			}

			return inserts;
		}

		/// <summary>
		/// Works on a clone, so making the line unbound does not change the caller's
		/// projectionLine. The unbound line lets outline corners beyond the wall's ends still
		/// project. Example: a line from (0,0,0) to (10,0,0) and an outline from (2,-1,0) to
		/// (4,1,3) give a line from (2,0,0) to (4,0,0).
		/// </summary>
		public static Curve GetLocationLineBasedOnOutline(Outline outline, Curve projectionLine)
		{
			Curve locationLine = null;
			var projectionLineUnbound = projectionLine.Clone();
			projectionLineUnbound.MakeUnbound();

			var startPointProj = ProjectionUtils.GetPointProjectedPerpendicular(projectionLineUnbound, outline.MinimumPoint);
			var endPointProj = ProjectionUtils.GetPointProjectedPerpendicular(projectionLineUnbound, outline.MaximumPoint);
			// The min/max corners can project in the reverse order of the wall, for example when
			// the wall runs toward -X. The line is then flipped, so every location line shares the
			// projection line's direction, which later start/end comparisons depend on.
			locationLine = LineUtils.NewLineBound(startPointProj, endPointProj);			

			//it's a line (in this case must be), so reversing should be safe
			if (!VectorUtils.IsVectorsEqual(VectorUtils.GetVectorOfCurve(locationLine), VectorUtils.GetVectorOfCurve(projectionLine)))
				locationLine = (Line)locationLine.CreateReversed();

			return locationLine;
		}

		/// <summary>
		/// Sorts the inserts along the first insert's direction, then folds them in one at a time.
		/// Each insert is cut against the pieces gathered so far, so the result covers the same
		/// ranges with no two pieces overlapping.
		/// </summary>
		public static List<HostInsert> GetHostInsertSplitedByIntersections(List<HostInsert> inserts)
		{
			var result = new List<HostInsert>();

			if (inserts.Count == 0)
				return result;

			if (inserts.Count == 1)
			{
				result.Add(inserts[0]);
				return result;
			}

			//order by overlapping
			var comparer = new CurveByDirectionComparer(VectorUtils.GetVectorOfCurve(inserts[0].LocationLine));
			var orderedInserts = inserts.OrderBy(k => k.LocationLine,comparer).ToList();

			for (int i = 0; i < orderedInserts.Count; i++)
			{
				// Result is replaced on every pass. The incoming insert is merged into the pieces
				// built from all the inserts before it.
				result = GetHostInsertSplittedByIntersection(result, orderedInserts[i]);
			}

			return result;
		}

		/// <summary>
		/// Walks the existing pieces while actualInsert holds the not-yet-placed remainder of the
		/// incoming insert. Once it has been fully consumed (null), the remaining pieces are copied
		/// through unchanged. Any remainder left after the walk is appended at the end.
		/// </summary>
		private static List<HostInsert> GetHostInsertSplittedByIntersection(List<HostInsert> insertToSplit, HostInsert splittingInsert)
		{
			var result = new List<HostInsert>();
			var actualInsert = splittingInsert;
			
			for (int i = 0; i < insertToSplit.Count; i++)
			{
				if (actualInsert != null)
				{
					var intersect = GetLineIntersection(actualInsert.LocationLine, insertToSplit[i].LocationLine);

					if (intersect.IntersectionLine == null)
					{
						result.Add(insertToSplit[i]);
					}
					else
					{
						// A left remainder of either line is cut on its right, so its right side
						// is no longer original. Its left side keeps the original flag.
						if (intersect.Line1LeftReminder != null)
						{
							result.Add(new HostInsert(intersect.Line1LeftReminder, actualInsert.Category, actualInsert.SplitDistance,
							actualInsert.IsLeftSideOriginal, false, actualInsert.IsProperWidth, actualInsert.SplittingType));
						}

						if (intersect.Line2LeftReminder != null)
						{
							result.Add(new HostInsert(intersect.Line2LeftReminder, insertToSplit[i].Category, insertToSplit[i].SplitDistance,
							insertToSplit[i].IsLeftSideOriginal, false, insertToSplit[i].IsProperWidth, insertToSplit[i].SplittingType));
						}

						InsertCategory insertCategory; double splitDistance; bool isProperWidth; InsertSplittingType splittingType;

						// Overlap of the same category keeps the category and the incoming split
						// distance. It is proper width only if both are. Differing splitting types
						// make the overlap DoNotSplit.
						if (actualInsert.Category == insertToSplit[i].Category)
						{
							insertCategory = actualInsert.Category;
							splitDistance = actualInsert.SplitDistance;
							isProperWidth = actualInsert.IsProperWidth && insertToSplit[i].IsProperWidth;
							if (actualInsert.SplittingType == insertToSplit[i].SplittingType)
							{
								splittingType = actualInsert.SplittingType;
							}
							else
							{
								splittingType = InsertSplittingType.DoNotSplit;
							}
						} else
						{
							// Different categories make a Mixed piece with no split distance that
							// is never split around.
							insertCategory = InsertCategory.Mixed;
							splitDistance = 0;
							isProperWidth = false;
							splittingType = InsertSplittingType.DoNotSplit;
						}
						
						// The overlap is bounded by cuts on both sides, so neither side counts as
						// original.
						result.Add(new HostInsert (intersect.IntersectionLine, insertCategory, splitDistance, false, false,
							isProperWidth, splittingType));

						// The incoming insert's right remainder is carried on to the next pieces,
						// not added yet, because it may overlap them too. Its left side is now a
						// cut.
						if (intersect.Line1RightReminder != null)
						{
							actualInsert = new HostInsert(intersect.Line1RightReminder, actualInsert.Category, actualInsert.SplitDistance,
								false, actualInsert.IsRightSideOriginal, actualInsert.IsProperWidth, actualInsert.SplittingType);
						} else
						{
							actualInsert = null;
						}

						if (intersect.Line2RightReminder != null)
						{
							result.Add(new HostInsert(intersect.Line2RightReminder, insertToSplit[i].Category, insertToSplit[i].SplitDistance,
							false, insertToSplit[i].IsRightSideOriginal, insertToSplit[i].IsProperWidth, insertToSplit[i].SplittingType));
						}
					}
				} else
				{
					result.Add(insertToSplit[i]);
				}
			}
			
			if (actualInsert != null)
			{
				result.Add(actualInsert);
			}			

			return result;
		}

		/// <summary>
		/// Treats endpoint 0 as start and endpoint 1 as end along line1's direction. Example: line1
		/// from 0 to 4 and line2 from 2 to 6 give an intersection from 2 to 4, a Line1 left part
		/// from 0 to 2 and a Line2 right part from 4 to 6.
		/// </summary>
		private static LineIntersectionResult GetLineIntersection(Curve line1, Curve line2)
		{
			LineIntersectionResult result = new LineIntersectionResult();
			var comparer = new XYZ_ByDirectionComparer(VectorUtils.GetVectorOfCurve(line1));

			var startl1 = CurveUtils.GetEndPoint(line1, 0);
			var endl1 = CurveUtils.GetEndPoint(line1, 1);
			var startl2 = CurveUtils.GetEndPoint(line2, 0);
			var endl2 = CurveUtils.GetEndPoint(line2, 1);

			// Lines that only meet end-to-start are not counted as intersecting, so adjacent
			// inserts stay separate pieces.
			if (!(PointUtils.IsTwoPointsEqual(endl1, startl2))// end one is line on start of second
				&& !(PointUtils.IsTwoPointsEqual(endl2, startl1)) // end of second is on start of first
				&& comparer.Compare(startl1, endl2) <= 0 // start of first is earlier than end of second
				&& comparer.Compare(endl1, startl2) >= 0) // end of first is later than start second
			{
				//the lines are intersecting

				//get the overlap line
				var startInt = comparer.IsGreater(startl1, startl2) ? startl1 : startl2; // the later start
				var endInt = comparer.IsGreater(endl1, endl2) ? endl2 : endl1; // earlier end

				result.IntersectionLine = LineUtils.NewLineBound(startInt, endInt);

				//get more reminder lines
				if (comparer.Compare(startl1, startInt) < 0)
					result.Line1LeftReminder = LineUtils.NewLineBound(startl1, startInt);

				if (comparer.Compare(endl1, endInt) > 0)
					result.Line1RightReminder = LineUtils.NewLineBound(endInt, endl1);

				if (comparer.Compare(startl2, startInt) < 0)
					result.Line2LeftReminder = LineUtils.NewLineBound(startl2, startInt);

				if (comparer.Compare(endl2, endInt) > 0)
					result.Line2RightReminder = LineUtils.NewLineBound(endInt, endl2);
			}
			else
			{
				// With no overlap, both whole lines are returned as left remainders and
				// IntersectionLine stays null, which the caller uses to keep the existing piece
				// unchanged.
				result.Line1LeftReminder = line1;
				result.Line2LeftReminder = line2;
			}

			return result;
		}		

		/// <summary>
		/// Searches from lastInsertIdx for the first insert whose range strictly contains
		/// splittingPoint. The range is the location line widened by SplitDistance and clamped so
		/// it does not reach into the neighbouring inserts or past the wall's start and end. On a
		/// match, lastInsertIdx is updated through ref, so a caller passing points in sorted order
		/// does not rescan earlier inserts. Returns null if nothing matches. Inserts must be sorted
		/// along direction.
		/// </summary>
		public static HostInsert GetIntersectingHostInsert(List<HostInsert> inserts, ref int lastInsertIdx, XYZ splittingPoint, XYZ_ByDirectionComparer comparer, XYZ direction, XYZ startPoint, XYZ endPoint)
		{
			HostInsert result = null;
			for (int i = lastInsertIdx; i < inserts.Count; i++)
			{
				var closedEndPoints = CurveUtils.GetEndPoints(new List<Curve>() { inserts[i].LocationLine });
				closedEndPoints.Sort(comparer);
				var startPointFromCurve = closedEndPoints.First();
				var endPointFromCurve = closedEndPoints.Last();
				// Example: an insert from 5 to 7 with split distance 0.5 gives 4.5 to 7.5. If the
				// previous insert ends at 4.8, the start is clamped to 4.8.
				var startPt = startPointFromCurve + direction.Negate() * inserts[i].SplitDistance;
				var endPt = endPointFromCurve + direction * inserts[i].SplitDistance;

				if (i > 0) // if it is MiddleOrLast one, only move it behind previous insert
				{
					var closedEndPointPrev = CurveUtils.GetEndPoints(new List<Curve>() { inserts[i - 1].LocationLine });
					closedEndPointPrev.Sort(comparer);
					var endPointFromCurvePrev = closedEndPointPrev.Last();
					if (comparer.IsGreater(endPointFromCurvePrev, startPt))
						startPt = endPointFromCurvePrev;
				} else // if it is first, clamp it on start
				{
					if (comparer.IsGreater(startPoint, startPt))
						startPt = startPoint;
				}

				if (i < inserts.Count - 1) // if it is FirstOrMiddle one, only move it before next insert
				{
					var closedEndPointsNext = CurveUtils.GetEndPoints(new List<Curve>() { inserts[i + 1].LocationLine});
					closedEndPointsNext.Sort(comparer);
					var startPointFromCurveNext = closedEndPointsNext.First();
					if (comparer.IsGreater(endPt, startPointFromCurveNext))
						endPt = startPointFromCurveNext;
				}
				else // if it is last, clamp it on end
				{
					if (comparer.IsGreater(endPt, endPoint))
						endPt = endPoint;
				}

				// The range test excludes its ends, so a point exactly at a clamped boundary
				// belongs to no insert.
				var rect = LineUtils.NewLineBound(startPt, endPt);
				if (CurveUtils.IsPointOnMiddleOfCurveNotOnEnds(rect, splittingPoint))
				{
					lastInsertIdx = i;
					result = inserts[i];
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Pushes a point out of the insert on the side of the insert's midpoint it lies on, by
		/// SplitDistance past that end. Returns null when that side is a cut, not original.
		/// Example: for an insert from 5 to 7 with split distance 0.5, a point at 6.4 becomes 7.5.
		/// A point exactly at the midpoint 6 counts as the left side and becomes 4.5.
		/// </summary>
		public static XYZ GetModifiedPointByHostInsert(XYZ point, HostInsert insert, XYZ direction)
		{
			XYZ result = null;
			var comparer = new XYZ_ByDirectionComparer(direction);

			var insertMid = CurveUtils.GetMiddlePointOfCurve(insert.LocationLine);

			var closedEndPoints = CurveUtils.GetEndPoints(new List<Curve>() { insert.LocationLine });
			closedEndPoints.Sort(comparer);
			var startPoint = closedEndPoints.First();
			var endPoint = closedEndPoints.Last();

			if (insert.IsRightSideOriginal && comparer.IsGreater(point, insertMid))
			{
				result = endPoint + direction * insert.SplitDistance;
			}
			else if (insert.IsLeftSideOriginal && !comparer.IsGreater(point, insertMid))
			{
				result = startPoint + direction.Negate() * insert.SplitDistance;
			}

			return result;
		}

		/// <summary>
		/// Same widened range as GetIntersectingHostInsert but without clamping to neighbours or
		/// wall ends, and the ends again do not count.
		/// </summary>
		private static bool DoesPointIntersectWithHostInsert(XYZ point, HostInsert insert, XYZ direction, XYZ_ByDirectionComparer comparer)
		{
			var closedEndPoints = CurveUtils.GetEndPoints(new List<Curve>() { insert.LocationLine });
			closedEndPoints.Sort(comparer);
			var startPointFromCurve = closedEndPoints.First();
			var endPointFromCurve = closedEndPoints.Last();
			var startPt = startPointFromCurve + direction.Negate() * insert.SplitDistance;
			var endPt = endPointFromCurve + direction * insert.SplitDistance;
						
			var rect = LineUtils.NewLineBound(startPt, endPt);

			return CurveUtils.IsPointOnMiddleOfCurveNotOnEnds(rect, point);
		}

		/// <summary>
		/// Tests every insert except the one at insertIdx, so a shifted point is rejected if it
		/// lands in any other insert's widened range.
		/// </summary>
		public static bool DoesPointIntersectWithNeighbourHostInsert(XYZ newPoint, int insertIdx, List<HostInsert> insert, XYZ direction, XYZ_ByDirectionComparer comparer)
		{
			// idx - 1, idx - 2 ...
			for (int i = insertIdx - 1; i >= 0; i--)
			{
				if (DoesPointIntersectWithHostInsert(newPoint, insert[i], direction, comparer))
					return true;
			}

			// idx + 1, idx + 2 ...
			for (int i = insertIdx + 1; i < insert.Count; i++)
			{
				if (DoesPointIntersectWithHostInsert(newPoint, insert[i], direction, comparer))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Adjusts split points along the wall line. Points not covered by any insert, or covered
		/// by a proper-width Throught insert, stay unchanged. Points covered by an insert that
		/// qualifies for Arround are shifted clear of it. All other covered points are dropped.
		/// Surviving points then go through the gap filter.
		/// </summary>
		private static List<XYZ> GetPointsModifiedByHostInserts(List<XYZ> points, List<HostInsert> inserts, Line locationLine, IntersectingSplitAction splitAction, List<InsertCategory> splittingCategories, double minLength, double gap)
		{
			var result = new List<XYZ>();

			// Without inserts the points come back as a copy, unsorted and with no gap filtering.
			if (inserts.Count == 0)
				return new List<XYZ>(points);

			var direction = locationLine.Direction;

			// The inserts list is re-sorted into a new list, but points.Sort below reorders the
			// caller's list in place.
			inserts = inserts.OrderBy(i => i.LocationLine, new CurveByDirectionComparer(direction)).ToList();
			var comparer = new XYZ_ByDirectionComparer(direction);
			points.Sort(comparer);

			var lineStart = CurveUtils.GetEndPoint(locationLine, 0);
			var lineEnd = CurveUtils.GetEndPoint(locationLine, 1);

			int lastInsertIdx = 0;

			// lastPoint is the last accepted point. Each shifted point must lie strictly after it,
			// which keeps the result ordered and free of duplicates when two points shift to the
			// same place.
			XYZ lastPoint = lineStart;
			for (int j = 0; j < points.Count; j++)
			{
				var point = points[j]; // original point on the original wall split line
				var insert = GetIntersectingHostInsert(inserts, ref lastInsertIdx, points[j], comparer, direction, lineStart, lineEnd);

				if (insert == null || insert.SplittingType == InsertSplittingType.Throught && insert.IsProperWidth)
				{
					result.Add(point);
					lastPoint = point;
					continue;
				}

				// An insert that is DoNotSplit, Mixed, in an excluded category, too narrow, or
				// skipped by Ignore_Location fails this test, and its point is dropped without
				// being added.
				if (splitAction != IntersectingSplitAction.Ignore_Location &&
				insert.SplittingType == InsertSplittingType.Arround &&
				splittingCategories.Contains(insert.Category) && // split options are not set to "ignore [door/window]"
				insert.IsProperWidth) // window is OK
				{
					var newPoint = GetModifiedPointByHostInsert(point, insert, direction); // modified point

					if (newPoint == null || !comparer.IsGreater(newPoint, lastPoint)) // direction of point //must be unic, otherwise go away
						continue;

					bool condition;
					// The shifted point must still come before the next original point and leave
					// at least minLength plus gap to it. Example: with minLength 1 and gap 0.2, a
					// next point 1.1 away is rejected.
					if (j < points.Count - 1) // if it is not the last one, it cannot be to close to next one
					{
						condition = comparer.IsGreater(points[j + 1], newPoint) &&
							(PointUtils.GetDistance(points[j + 1], newPoint, 0).IsMoreOrEqual(minLength + gap));
					}
					else
					{
						condition = true; // when it is an last point, the min length condition is always fulfilled
					}

					if (condition)
					{
						if (DoesPointIntersectWithNeighbourHostInsert(newPoint, lastInsertIdx, inserts, direction, comparer))
							continue;

						// A shift can push the point off the wall's bound line near its ends. Such
						// points are dropped, using a 0.001 tolerance.
						if (CurveUtils.IsOnCurve(locationLine, newPoint, 0.001))
						{
							result.Add(newPoint);
							lastPoint = newPoint;
						}
					}
				}
			}

			// now check if any of points are in gap range, then drop it
			if (result.Count > 0)
			{
				result = GetPointsWhichGapDontIntersectAnyInsert(result, gap, inserts, direction);
			}

			return result;
		}

		/// <summary>
		/// Keeps only the points whose gap, a segment of length gap centred on the point, does not
		/// overlap any insert. Both are compared after projection onto an unbound line through the
		/// origin along direction. Example: with gap 0.2, a point at 3 covers 2.9 to 3.1. An insert
		/// starting at 3.1 only touches it, which drops the point for a System insert but keeps it
		/// for a door.
		/// </summary>
		public static List<XYZ> GetPointsWhichGapDontIntersectAnyInsert
			(List<XYZ> points, double gap, List<HostInsert> inserts, XYZ direction)
		{
			var result = new List<XYZ>();
			var dummyLocationLine = LineUtils.NewLineUnbound(XYZ.Zero, direction);

			List<Line> dummyLinesForInserts = new List<Line>();
			foreach (var insert in inserts)
			{
				// Projected lines are flipped to match direction, so endpoint 0 is always the
				// earlier end for the overlap test. This list is indexed in parallel with inserts.
				var newLocationLine = ProjectionUtils.LineProjectationOnLine(insert.LocationLine, dummyLocationLine);
				if (!VectorUtils.IsVectorsEqual(newLocationLine.Direction, direction))
					newLocationLine = (Line)newLocationLine.CreateReversed();

				dummyLinesForInserts.Add(newLocationLine);
			}

			var comparer = new XYZ_ByDirectionComparer(direction); 

			for (int i = 0; i < points.Count; i++)
			{
				var point = points[i];
				var ptProj = ProjectionUtils.GetPointProjectedPerpendicular(dummyLocationLine, point);
				var ptStart = ptProj + direction.Negate() * (gap / 2);
				var ptEnd = ptProj + direction * (gap / 2);

				bool gapOverlaps = false;

				//check it against all the inserts (if gap touches the insert and overlaps)
				for (int j = 0; j < inserts.Count; j++)
				{
					var insertLocationLine = dummyLinesForInserts[j];
					var insert = inserts[j];

					var insertStart = LineUtils.GetEndPoint(insertLocationLine, 0);
					var insertEnd = LineUtils.GetEndPoint(insertLocationLine, 1);

					// the gap has to overlap the insert. Touching only at an end counts for system openings only
					if ((comparer.Compare(ptEnd, insertStart) >= 0)
						&& (comparer.Compare(ptEnd, insertStart) != 0 || insert.Category == InsertCategory.System)
						&& (comparer.Compare(insertEnd, ptStart) >= 0)
						&& (comparer.Compare(insertEnd, ptStart) != 0 || insert.Category == InsertCategory.System))
					{
						gapOverlaps = true;
						break;
					}
				}

				// when the gap doesn't overlap any insert, add it
				if (!gapOverlaps)
				{
					result.Add(point);
				}
			}

			return result;
		}

		/// <summary>
		/// Gives at most one split point on each side of a proper-width Arround insert, and only on
		/// sides that are original. With no neighbour on a side, the point is measured from the
		/// wall end. With a neighbour, it is placed in the space between the two inserts.
		/// </summary>
		public static List<XYZ> GetSplitPointsAroundHostInsert(HostInsert hostInsert, HostInsert prevHostInsert, HostInsert nextHostInsert, Curve wallLocationLine)
		{
			var result = new List<XYZ>();

			if (!hostInsert.IsProperWidth || hostInsert.SplittingType != InsertSplittingType.Arround)
				return result;

			if (prevHostInsert == null)
			{
				// A null projection of the insert end onto the bound wall line is taken to mean
				// the end lies beyond the wall, and then no point is made on that side.
				if (hostInsert.IsLeftSideOriginal && !DoesExceedWallLineBoundaries(wallLocationLine, hostInsert, 0))
				{
					var pt = GetSplitPointByWallLocationEndPoint(hostInsert, wallLocationLine, 0);
					if (pt != null)
						result.Add(pt);
				}
			}
			else
			{
				if (hostInsert.IsLeftSideOriginal)
				{
					var pt = GetSplitPointByAdjacentHostInsert(hostInsert, prevHostInsert);
					if (pt != null)
						result.Add(pt);
				}
			}

			if (nextHostInsert == null)
			{
				if (hostInsert.IsRightSideOriginal && !DoesExceedWallLineBoundaries(wallLocationLine, hostInsert, 1))
				{
					var pt = GetSplitPointByWallLocationEndPoint(hostInsert, wallLocationLine, 1);
					if (pt != null)
						result.Add(pt);
				}
			}
			else
			{
				if (hostInsert.IsRightSideOriginal)
				{
					var pt = GetSplitPointByAdjacentHostInsert(hostInsert, nextHostInsert);
					if (pt != null)
						result.Add(pt);
				}				
			}

			return result;
		}

		private static bool DoesExceedWallLineBoundaries(Curve wallLocationLine, HostInsert insert, int endPointIdx)
		{
			var pt = CurveUtils.GetEndPoint(insert.LocationLine, endPointIdx);
			return ProjectionUtils.GetPointProjectedPerpendicular(wallLocationLine, pt) == null;
		}

		/// <summary>
		/// Offsets the insert end outward by SplitDistance, but only if the distance from the
		/// matching wall end is strictly greater than SplitDistance. Example: with split distance
		/// 0.5, an insert start 0.5 from the wall start gives null.
		/// </summary>
		private static XYZ GetSplitPointByWallLocationEndPoint(HostInsert insert, Curve wallLocationLine, int endPointIdx)
		{
			XYZ result = null; 
			var pt = CurveUtils.GetEndPoint(insert.LocationLine, endPointIdx);
			var dist = PointUtils.GetDistance(CurveUtils.GetEndPoint(wallLocationLine, endPointIdx), pt, VectorUtils.GetVectorOfCurve(wallLocationLine));

			XYZ direction = null;
			if (endPointIdx == 0)
				direction = VectorUtils.GetVectorOfCurve(insert.LocationLine).Negate(); 
			else
				direction = VectorUtils.GetVectorOfCurve(insert.LocationLine);

			if (dist > insert.SplitDistance)
			{
				result = pt + direction * insert.SplitDistance;
			} 

			return result;
		}

		/// <summary>
		/// Picks the insert end that faces the neighbour, which is endpoint 1 when the insert comes
		/// first. It then checks the free space, which is the distance between them minus both
		/// split distances.
		/// </summary>
		private static XYZ GetSplitPointByAdjacentHostInsert(HostInsert insert, HostInsert adjacentInsert)
		{
			XYZ result = null;
			var comparer = new CurveByDirectionComparer(VectorUtils.GetVectorOfCurve(insert.LocationLine));

			int endPointInd;
			if (comparer.Compare(insert.LocationLine, adjacentInsert.LocationLine) < 0)
				endPointInd = 1;
			else
				endPointInd = 0;

			var pt = CurveUtils.GetEndPoint(insert.LocationLine, endPointInd);
			var dist = LineUtils.Distance(insert.LocationLine, adjacentInsert.LocationLine); // without sign
			// Positive free space gives a point. Zero free space gives a point only from the
			// earlier insert's end 1. Example: a distance of 1 with split distances of 0.5 each
			// makes both offsets land on the same spot, and only one point is produced.
			if (((DoubleUtilities.IsDoublesEqual(0, dist - insert.SplitDistance - adjacentInsert.SplitDistance)) && (endPointInd == 1))
				|| ((!DoubleUtilities.IsDoublesEqual(0, dist - insert.SplitDistance - adjacentInsert.SplitDistance)) &&
				(dist - insert.SplitDistance - adjacentInsert.SplitDistance) > 0))
			{
				XYZ direction;
				if (endPointInd == 0)
					direction = VectorUtils.GetVectorOfCurve(insert.LocationLine).Negate();
				else
					direction = VectorUtils.GetVectorOfCurve(insert.LocationLine);

				result = pt + direction * insert.SplitDistance;
			}

			return result;
		}

		/// <summary>
		/// True when the midpoint of any window, door, generic or Other insert lies strictly inside
		/// the gap segment centred on splitPoint, within a 0.0001 tolerance. System and Mixed
		/// inserts are not checked, and a gap of zero or less always gives false.
		/// </summary>
		public static bool IsGapAroundAnyInsertLocation(XYZ splitPoint, double gap, List<HostInsert> inserts)
		{
			if (gap > 0)
			{
				foreach (var insert in inserts)
				{
					if (insert.Category == InsertCategory.Window 
						|| insert.Category == InsertCategory.Door
						|| insert.Category == InsertCategory.Generic
						|| insert.Category == InsertCategory.Other)
					{
						var locLineMid = CurveUtils.GetMiddlePointOfCurve(insert.LocationLine);
						var direction = VectorUtils.GetVectorOfCurve(insert.LocationLine);
						var endGapPt = splitPoint + direction * (gap / 2);
						var startGapPt = splitPoint + direction.Negate() * (gap / 2);

						if (CurveUtils.IsOnCurveAndNotEndPoint(LineUtils.NewLineBound(endGapPt, startGapPt), locLineMid, 0.0001))
							return true;
					}
				}
			}

			return false; 
		}

		/// <summary>
		/// Checks only System inserts, using an inclusive overlap of the insert's range with the
		/// gap segment. There is no gap check, so with a zero gap a point inside the range or on
		/// its ends still counts.
		/// </summary>
		public static bool IsGapAroundAnyProfileOpening(XYZ splitPoint, double gap, List<HostInsert> inserts)
		{
			foreach (var insert in inserts)
			{
				if (insert.Category == InsertCategory.System)
				{
					var direction = VectorUtils.GetVectorOfCurve(insert.LocationLine);
					var prof1 = CurveUtils.GetEndPoint(insert.LocationLine,0);
					var prof2 = CurveUtils.GetEndPoint(insert.LocationLine,1);

					var startGapPt = splitPoint + direction.Negate() * gap / 2;
					var endGapPt = splitPoint + direction * (gap / 2);

					// Endpoints 0 and 1 are taken as start and end along the insert's own
					// direction, so both comparisons use the same ordering.
					var xyzcomparer = new XYZ_ByDirectionComparer(direction);

					// prof overlaps with gap when prof doesnt start behind gap end and prof doesnt end before gap start
					if ((xyzcomparer.Compare(prof1,endGapPt)<=0) // prof doesnt start behind gap end
						&& (xyzcomparer.Compare(prof2, startGapPt) >= 0)) // prof doesnt end before gap start
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
