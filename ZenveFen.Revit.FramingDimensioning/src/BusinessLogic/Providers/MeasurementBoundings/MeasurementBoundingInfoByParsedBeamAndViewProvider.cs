/*
 * Builds the rectangular frame used to measure a parsed beam in a view. The beam side that faces
 * the view and the two sides flanking it are found, and these planes, together with the beam's
 * left and right planes, are sorted into Left, Right, Bottom and Top. The sort uses where the
 * planes cut the view's axes. Each plane is then intersected with the view plane to give the four
 * boundary lines. Any missing piece or any exception yields null rather than a partial result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;

using ZenveFen.Common.ValueProviders.Interfaces;

using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;

using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs;
using ZenveFen.ElementExtentions;
using ZenveFen.Utilities.GenericUtils;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.MeasurementBoundings
{
    public class MeasurementBoundingInfoByParsedBeamAndViewProvider : IValueProvider<IMeasurementBoundingLinesArgs, MeasurementBoundingInfo>
    {
        private DocumentContainer _docH;

        public MeasurementBoundingInfoByParsedBeamAndViewProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Only ParsedBeamMeasurementBoundingLinesArgs are handled; a null item or any other args
        /// type returns null.
        /// </summary>
        public MeasurementBoundingInfo Provide(IMeasurementBoundingLinesArgs item)
        {
            MeasurementBoundingInfo result = null;

            if (item != null)
            {
                try
                {
                    if (item is ParsedBeamMeasurementBoundingLinesArgs args)
                    {
                        View view = item.V;

                        var bp = args.B.BP;
                        // Takes the first side plane whose normal is parallel to the view
                        // direction in either sense, within 0.0001. A view not square to any beam
                        // side finds none, and the result stays null.
                        var facingPlane = bp.SidePlanes.Find(sp => sp.Normal.IsVectorsEqualAnySideByPointCompare(view.ViewDirection, 0.0001));

                        if (facingPlane != null)
                        {
                            Plane sideLeft = null;
                            Plane sideRight = null;
                            bp.FindLeftRightSidePlanesForCutPossition(facingPlane, out sideLeft, out sideRight);

                            if (sideLeft != null && sideRight != null)
                            {
                                // The beam's left and right planes are passed as the pair cut by
                                // the horizontal axis, and the flanking side planes as the pair
                                // cut by the vertical axis.
                                MeasurementBoundingPlanes planes = SortBoundingPlanesByView(view, facingPlane, bp.Left, bp.Right, sideLeft, sideRight);

                                if (planes != null)
                                {
                                    // The view plane passes through the view origin with the view
                                    // direction as its normal, so each plane-plane intersection is
                                    // a bounding plane's trace on the view.
                                    Plane viewPlane = PlaneUtils.NewPlane(view.ViewDirection, view.Origin);

                                    Line leftLine = IntersectionUtils.PlanePlaneIntersection(planes.Left, viewPlane);
                                    Line rightLine = IntersectionUtils.PlanePlaneIntersection(planes.Right, viewPlane);
                                    Line bottomLine = IntersectionUtils.PlanePlaneIntersection(planes.Bottom, viewPlane);
                                    Line topLine = IntersectionUtils.PlanePlaneIntersection(planes.Top, viewPlane);

                                    if (leftLine != null && rightLine != null && bottomLine != null && topLine != null)
                                    {
                                        result = new MeasurementBoundingInfo()
                                        {
                                            Planes = planes,

                                            Lines = new MeasurementBoundingLines
                                            {
                                                Left = leftLine,
                                                Right = rightLine,
                                                Bottom = bottomLine,
                                                Top = topLine
                                            }
                                        };
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }
            }

            return result;
        }

        private MeasurementBoundingPlanes SortBoundingPlanesByView(View view, Plane beamFacingPlane, Plane leftP, Plane rightP, Plane bottomP, Plane topP)
        {
            MeasurementBoundingPlanes result = null;

            // Unbounded axes through the view origin along the view's right and up directions.
            // Each axis is intersected with one pair of planes.
            Line lineX = LineUtils.NewLineUnbound(view.Origin, view.RightDirection);
            Line lineY = LineUtils.NewLineUnbound(view.Origin, view.UpDirection);

            // When the right plane's normal lies along the up direction, the left and right planes
            // run horizontally in the view, so the axes are swapped. After the swap, Left and
            // Right are ordered along the up direction, and Bottom and Top along the right
            // direction.
            if (view.UpDirection.IsVectorsEqualAnySideByPointCompare(rightP.Normal, 0.0001))
            {
                SwapUtills.Swap(ref lineX, ref lineY);
            }

            var leftPInt = IntersectionUtils.CurvePlaneIntersection(lineX, leftP, true);
            var rightPInt = IntersectionUtils.CurvePlaneIntersection(lineX, rightP, true);
            var bottomPInt = IntersectionUtils.CurvePlaneIntersection(lineY, bottomP, true);
            var topPInt = IntersectionUtils.CurvePlaneIntersection(lineY, topP, true);

            // If any of the four cuts comes back null, no planes are returned.
            if (leftPInt != null && rightPInt != null && bottomPInt != null && topPInt != null)
            {
                var computedX = new List<Tuple<XYZ, Plane>>();
                {
                    computedX.Add(Tuple.Create(leftPInt, leftP));
                    computedX.Add(Tuple.Create(rightPInt, rightP));

                    // XYZ_ByDirectionComparer orders the two cut points along the axis direction.
                    // The plane of the first point becomes Left and the second Right; the lineY
                    // pair is handled the same way for Bottom and Top.
                    computedX = computedX.OrderBy(x => x.Item1, new XYZ_ByDirectionComparer(lineX.Direction))
                                         .ToList();
                }

                var computedY = new List<Tuple<XYZ, Plane>>();
                {
                    computedY.Add(Tuple.Create(bottomPInt, bottomP));
                    computedY.Add(Tuple.Create(topPInt, topP));

                    computedY = computedY.OrderBy(x => x.Item1, new XYZ_ByDirectionComparer(lineY.Direction))
                                         .ToList();
                }

                // ViewPlane holds the beam face that faces the view, not the plane built from the
                // view itself.
                result = new MeasurementBoundingPlanes
                {
                    ViewPlane = beamFacingPlane,

                    Left = computedX[0].Item2,
                    Right = computedX[1].Item2,

                    Bottom = computedY[0].Item2,
                    Top = computedY[1].Item2
                };
            }

            return result;
        }
    }
}
