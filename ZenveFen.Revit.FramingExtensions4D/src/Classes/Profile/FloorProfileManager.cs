/*
 * Splits a floor's layer profile loop into top, bottom, left-side and right-side curve groups and
 * packs them into a ProfileCurveModel. GetProfileCurveModel projects each curve's midpoint onto a
 * left-to-right line to find the two outermost side curves, then treats the remaining curves as
 * top and bottom and decides which is which by height. A three-curve loop takes its own path that
 * keeps a single side curve. Both paths pass the bottom group to RecalculateProfileBottomCurves,
 * and the general path passes the top group too, so pieces from the profile with openings replace
 * whole curves when openings change the curve count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Utilities;
using ZenveFen.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    public class FloorProfileManager : BaseProfileManager
    {
        /// <summary>
        /// Any exception inside the try stops the work and returns the model as filled so far, so
        /// callers can receive partly populated or empty curve groups.
        /// </summary>
        public static ProfileCurveModel GetProfileCurveModel(Document doc, CeilingAndFloor floor,
            HostObjectProfileInLayer floorsProfile, XYZ leftDir)
        {
            var model = new ProfileCurveModel();
            var profileOfWall = floorsProfile.Profile;

            var curves = new List<Curve>();
            
            try
            {
                var lcDir = floorsProfile.ProfilePlane.LeftToRight;
                // An unbound line through the origin lets every midpoint be projected to a
                // position along the layer's left-to-right axis.
                var lineLc = LineUtils.NewLineUnbound(XYZ.Zero, lcDir);
                
                //first - find middle point from projected  points of the floor along left dir
                var fencePoint = CurveUtils.GetMiddlePointOfCurve(LocationUtils.GetLocationCurveCurve(floor));
                var points = new List<XYZ>();
                foreach (Curve curve in profileOfWall)
                {
                    var projectedPoint = ProjectionUtils.GetPointProjected(lineLc, CurveUtils.GetMiddlePointOfCurve(curve));
                    if(projectedPoint != null)
                        points.Add(projectedPoint);
                }
                // Ordering by distance to a point 1000 units behind the origin sorts the
                // projections along lcDir, so First and Last are the two extremes and fencePoint
                // becomes the centre of the profile's span.
                points = points.OrderBy(x => x.DistanceTo(XYZ.Zero + lcDir * -1000)).ToList();
                fencePoint = PointUtils.GetMiddlePoint(points.First(), points.Last());
                
                
                // Both trackers start at double.MinValue so the first candidate on each side is
                // always taken, and with >= a later curve at an equal distance replaces an earlier
                // one.
                double checkLength = double.MinValue;
                double checkDotProduct = double.MinValue;
                Curve leftSide = null;
                Curve rightSide = null;

                foreach (Curve curve in profileOfWall)
                {
                    curves.Add(curve);

                    var midP = ProjectionUtils.GetPointProjected(lineLc, CurveUtils.GetMiddlePointOfCurve(curve));
                    if(midP == null)
                        continue;

                    //get direction from fence point to curve middle point projected on left to right direction
                    XYZ direction = VectorUtils.GetVector(fencePoint, midP);
                    // Only a vector pointing along the line's direction counts toward leftSide;
                    // every other result, including one from a midpoint that lands on fencePoint,
                    // counts toward rightSide.
                    if (direction.IsAlmostEqualTo(lineLc.Direction))
                    {
                        if (fencePoint.DistanceTo(midP) >= checkLength)
                        {
                            checkLength = fencePoint.DistanceTo(midP);
                            leftSide = curve;
                        }
                    }
                    //vector opposite direction to lc line
                    else
                    {
                        if (fencePoint.DistanceTo(midP) >= checkDotProduct)
                        {
                            checkDotProduct = fencePoint.DistanceTo(midP);
                            rightSide = curve;
                        }
                    }
                }

                // A three-curve loop has only one vertical-ish side, so this path picks one side
                // curve and splits the other two into top and bottom.
                if (profileOfWall.Size == 3)
                {
                    int leftIndex = -1;
                    if (leftSide != null)
                    {
                        try
                        {
                            // FindIndex leaves -1 when no curve matches, and that value drives the
                            // fallback below.
                            leftIndex = curves.FindIndex(x => IsCurvesEqual(x, leftSide));
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    int rightIndex = -1;
                    if (rightSide != null)
                    {
                        try
                        {
                            rightIndex = curves.FindIndex(x => IsCurvesEqual(x, rightSide));
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    
                    //find the most right/left curve in the profile, then add two other curves to top and bottom sides
                    //in the collection
                    bool prove = true;
                    if (leftIndex == -1)
                    {
                        prove = false;
                    }

                    try
                    {
                        // With rightIndex at -1 the indexer throws and the empty catch leaves
                        // prove unchanged.
                        var line = profileOfWall[rightIndex] as Line;
                        if (line != null)
                        {
                            // A vertical right-side line is treated as the side, so the code
                            // switches to rightIndex even when leftSide was found.
                            if (line.Direction.IsAlmostEqualTo(XYZ.BasisZ) ||
                                line.Direction.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                            {
                                prove = false;
                            }
                        }
                    }
                    catch 
                    {
                        // ignored
                    }

                    var mostLeftCurveIndex = leftIndex;
                    if (!prove)
                    {
                        mostLeftCurveIndex = rightIndex;
                    }

                    // The two curves other than the side curve become provisional top and bottom
                    // in loop order; an index of -1 matches no branch and adds nothing.
                    if (mostLeftCurveIndex == 0)
                    {
                        model.TopCurves.Add(curves[1]);
                        model.BottomCurves.Add(curves[2]);
                    }
                    else if (mostLeftCurveIndex == 1)
                    {
                        model.TopCurves.Add(curves[0]);
                        model.BottomCurves.Add(curves[2]);
                    }
                    else if (mostLeftCurveIndex == 2)
                    {
                        model.TopCurves.Add(curves[0]);
                        model.BottomCurves.Add(curves[1]);
                    }

                    //compare average heights of curves to recognize top and bottom ones
                    double zDelta = model.TopCurves.Sum(x => AverageZOfCurve(x));
                    double zDelta1 = model.BottomCurves.Sum(x => AverageZOfCurve(x));

                    // With one curve per group, this compares the two curves' average Z values,
                    // and the higher one ends up in TopCurves.
                    if (zDelta < zDelta1)
                    {
                        var top = model.TopCurves;
                        model.TopCurves = model.BottomCurves;
                        model.BottomCurves = top;
                    }
                    
                    // BottomCurvesUnCut keeps the list from before the openings are applied.
                    model.BottomCurvesUnCut = model.BottomCurves;
                    model.BottomCurves = RecalculateProfileBottomCurves(floorsProfile, model.BottomCurves, doc);
                    
                    model.LeftSideCurves.Add(curves[mostLeftCurveIndex]);
                }
                else
                {
                    //get the indexes of the most left and right curves in the collection
                    int mostLeftCurveIndex = curves.FindIndex(x => IsCurvesEqual(x, leftSide));
                    // Each curve between the two side indices in loop order goes to one group and
                    // each curve outside them to the other. Example with four curves, left 0 and
                    // right 2: curve 1 goes to bottom and curve 3 to top. When both indices are 0
                    // nothing is distributed.
                    int mostRightCurveIndex = curves.FindIndex(x => IsCurvesEqual(x, rightSide));
                    
                    //if the most left or right curve is not the first one in the collection, distribute the other curves to top and bottom
                    if(mostLeftCurveIndex != 0 || mostRightCurveIndex != 0)
                    {
                        for (var i = 0; i < curves.Count; i++)
                        {
                            if (i != mostLeftCurveIndex && i != mostRightCurveIndex)
                            {
                                // When the right index comes first in the loop, the ranges flip,
                                // so the curves outside the pair still end up in TopCurves.
                                if (mostRightCurveIndex > mostLeftCurveIndex)
                                {
                                    if (i > mostRightCurveIndex || i < mostLeftCurveIndex)
                                    {
                                        model.TopCurves.Add(curves[i]);
                                    }
                                    else if (i > mostLeftCurveIndex || i < mostRightCurveIndex)
                                    {
                                        model.BottomCurves.Add(curves[i]);
                                    }
                                }
                                else
                                {
                                    if (i > mostLeftCurveIndex || i < mostRightCurveIndex)
                                    {
                                        model.BottomCurves.Add(curves[i]);
                                    }
                                    else if (i > mostRightCurveIndex || i < mostLeftCurveIndex)
                                    {
                                        model.TopCurves.Add(curves[i]);
                                    }
                                }
                            }
                        }
                    }
                    
                    //botPlane calculations

                    var profile2Dn2DToUp = floorsProfile.ProfilePlane.BottomToTop;
                    // Only the first curve of each group is compared, by its start point along
                    // BottomToTop; a comparer result of -1 swaps the two groups.
                    var planeSortComparer = new XYZ_ByDirectionComparer(profile2Dn2DToUp);
                    //if the bottom one of top list is higher than the top one of the bottom collection, then swap them
                    if (planeSortComparer.Compare(CurveUtils.GetEndPoint(model.TopCurves[0], 0),
                            CurveUtils.GetEndPoint(model.BottomCurves[0], 0)) == -1)
                    {
                        var tempCurves = model.TopCurves;
                        model.TopCurves = model.BottomCurves;
                        model.BottomCurves = tempCurves;
                    }
                    // When no openings change the curve count, RecalculateProfileBottomCurves
                    // returns the same list, so these uncut references share the later in-place
                    // sort and reversals.
                    model.BottomCurvesUnCut = model.BottomCurves;
                    model.TopCurvesUnCut = model.TopCurves;

                    var lc = LineUtils.NewLineUnbound(XYZ.Zero, lcDir);
                    var curve1 = curves[mostLeftCurveIndex];
                    var curve2 = curves[mostRightCurveIndex];

                    var lMidPoint = ProjectionUtils.GetPointProjected(lc, CurveUtils.GetMiddlePointOfCurve(curve1));
                    var rMidPoint = ProjectionUtils.GetPointProjected(lc, CurveUtils.GetMiddlePointOfCurve(curve2));

                    // The side curves are relabelled by where their projected midpoints fall along
                    // lcDir, so LeftSideCurves comes first in that direction.
                    if (VectorUtils.GetVector(lMidPoint, rMidPoint).IsAlmostEqualTo(lcDir))
                    {
                        model.LeftSideCurves.Add(curves[mostLeftCurveIndex]);
                        model.RightSideCurves.Add(curves[mostRightCurveIndex]);
                    }
                    else
                    {
                        model.LeftSideCurves.Add(curves[mostRightCurveIndex]);
                        model.RightSideCurves.Add(curves[mostLeftCurveIndex]);
                    }

                    model.BottomCurves = RecalculateProfileBottomCurves(floorsProfile, model.BottomCurves, doc);
                    model.TopCurves = RecalculateProfileBottomCurves(floorsProfile, model.TopCurves, doc);

                    // Sorting by leftDir puts the curves in the order in which the reversal flags
                    // below are applied.
                    var planeProfileSortComparer = new CurveByDirectionComparer(leftDir, false);
                    model.TopCurves.Sort(planeProfileSortComparer);
                    model.BottomCurves.Sort(planeProfileSortComparer);

                    // A curve running against leftDir is reversed. A perpendicular curve (dot
                    // product 0) is reversed only after an earlier curve in the group was
                    // reversed. Example with dot values -0.8, 0 and 0.5: the first two are
                    // reversed and the third is kept.
                    bool hasReversedCurve = false;
                    //reverse other top curves according to the reversed curve
                    for (var i = 0; i < model.TopCurves.Count; i++)
                    {
                        //get direction of curve along left direction
                        var direction = VectorUtils.GetVectorOfCurve(model.TopCurves[i]).DotProduct(leftDir);
                        if (DoubleUtilities.IsDoublesEqual(direction, 0))
                        {
                            if(hasReversedCurve)
                                model.TopCurves[i] = CurveUtils.ReverseCurve(model.TopCurves[i]);
                        }
                        else if (direction < 0)
                        {
                            model.TopCurves[i] = CurveUtils.ReverseCurve(model.TopCurves[i]);
                            hasReversedCurve = true;
                        }
                    }
                    
                    // The flag is reset so the bottom group's reversals do not depend on the top
                    // group's.
                    hasReversedCurve = false;
                    //reverse other bottom curves according to the reversed curve
                    for (var i = 0; i < model.BottomCurves.Count; i++)
                    {
                        //get direction of curve along left direction
                        var direction = VectorUtils.GetVectorOfCurve(model.BottomCurves[i]).DotProduct(leftDir);
                        if (DoubleUtilities.IsDoublesEqual(direction, 0))
                        {
                            if (hasReversedCurve)
                                model.BottomCurves[i] = CurveUtils.ReverseCurve(model.BottomCurves[i]);
                        }
                        else if (direction < 0)
                        {
                            model.BottomCurves[i] = CurveUtils.ReverseCurve(model.BottomCurves[i]);
                            hasReversedCurve = true;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            return model;
        }

        /// <summary>
        /// Applies to any curve group, not only bottom curves. It returns the input list unchanged
        /// unless the opening profile has a different curve count.
        /// </summary>
        public static List<Curve> RecalculateProfileBottomCurves(HostObjectProfileInLayer wallsProfile, List<Curve> bottomCurves, Document doc)
        {
            var result = bottomCurves;
            try
            {
                // A different size means openings split the outline, so each opening-profile curve
                // that Intersect reports as Subset of a given curve replaces the whole curves. A
                // piece matching two given curves is added twice.
                if(wallsProfile.Profile.Size != wallsProfile.ProfileWithOpenings.Size)
                {
                    result = new List<Curve>();
                    foreach (Curve wallProfile in wallsProfile.ProfileWithOpenings)
                    {
                        foreach (var bottomCurve in bottomCurves)
                        {
                            SetComparisonResult rezult = wallProfile.Intersect(bottomCurve);
                            if (rezult == SetComparisonResult.Subset)
                            {
                                result.Add(wallProfile);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            // After an exception, whatever result held is returned: the input list, or the partly
            // filled new one.
            return result;
        }
    }
}
