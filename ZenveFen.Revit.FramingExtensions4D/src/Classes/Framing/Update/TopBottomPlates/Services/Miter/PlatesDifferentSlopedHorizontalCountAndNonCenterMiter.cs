/*
 * Miters the joint between adjacent plate segments when exactly one of the two has a non-center
 * block and the plates are not symmetrical. For each such pair, the current segment's end and the
 * next segment's start are each cut by a plane through their own end point. Each plane is oriented
 * by the other segment's curve face plane normal, with a zero external flange. The per-segment
 * test is PlatesDifferentBlocksHelper.IsSegmentNonCenter, held as a delegate bound to the plate
 * type.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class PlatesDifferentSlopedHorizontalCountAndNonCenterMiter : PlatesEndPointMiterBase, IPlatesMiter
    {
        protected readonly TotalFrame _frame;
        /// <summary>
        /// Built in the constructor; the lambda reads _plateType each time it is invoked.
        /// </summary>
        private readonly Func<TotalFrame, ProfileSegment, bool> _isSegmentNonCenter;

        private readonly StudType _plateType;

        public PlatesDifferentSlopedHorizontalCountAndNonCenterMiter(TotalFrame frame, StudType plateType) : base(frame)
        {
            _plateType = plateType;
            _frame = frame;
            _isSegmentNonCenter = (f, p) => PlatesDifferentBlocksHelper.IsSegmentNonCenter(f, p, _plateType);
        }

        /// <summary>
        /// Pairs where both or neither segment is non-center are left untouched, so lengthens set
        /// earlier at those joints are kept.
        /// </summary>
        public void Miter<T>(List<T> segments, bool fallbackRotateBySlope) where T : ProfileSegment
        {
            try
            {
                for (var i = 0; i < segments.Count - 1; i++)
                {
                    var currentSegment = segments[i];
                    var nextSegment = segments[i + 1];

                    var currentSegmentShouldBeMitered = _isSegmentNonCenter.Invoke(_frame, currentSegment);

                    var nextSegmentShouldBeMitered = _isSegmentNonCenter.Invoke(_frame, nextSegment);

                    // The two branches set the same values, so together they act as an
                    // exclusive-or on the two tests.
                    if (currentSegmentShouldBeMitered && !nextSegmentShouldBeMitered)
                    {
                        // The normal comes through null-conditional access, so a segment without a
                        // curve face plane hands a null normal to EndLengthen.
                        currentSegment.RightLengthen = new EndLengthen(nextSegment.CurveFacePlane?.Plane?.Normal,
                            currentSegment.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile);

                        // A mitered joint leaves no flange on either side.
                        currentSegment.EndFlange = 0;

                        //always external for profile

                        currentSegment.EndFlangeType = StartFlangeType.External;

                        nextSegment.LeftLengthen = new EndLengthen(currentSegment.CurveFacePlane?.Plane?.Normal,
                            nextSegment.ProfileCurve.GetStartPoint(), EndLengthenType.AutoCalculatedFromProfile);

                        nextSegment.StartFlange = 0;

                        //always external for profile

                        nextSegment.StartFlangeType = StartFlangeType.External;
                    }

                    if (nextSegmentShouldBeMitered && !currentSegmentShouldBeMitered)
                    {
                        currentSegment.RightLengthen = new EndLengthen(nextSegment.CurveFacePlane?.Plane?.Normal,
                            currentSegment.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile);

                        currentSegment.EndFlange = 0;

                        //always external for profile

                        currentSegment.EndFlangeType = StartFlangeType.External;

                        nextSegment.LeftLengthen = new EndLengthen(currentSegment.CurveFacePlane?.Plane?.Normal,
                            nextSegment.ProfileCurve.GetStartPoint(), EndLengthenType.AutoCalculatedFromProfile);

                        nextSegment.StartFlange = 0;

                        //always external for profile

                        nextSegment.StartFlangeType = StartFlangeType.External;
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
