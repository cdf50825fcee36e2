/*
 * Miters the joint between adjacent plate segments when exactly one of the two has a plate block
 * with no beams and the plates are not symmetrical. For each such pair, the current segment's end
 * and the next segment's start are each cut by a plane through their own end point. Each plane is
 * oriented by the other segment's curve face plane normal, with zero external flanges. The test is
 * PlatesDifferentBlocksHelper.IsSegmentWithUnSymmetricEmptyBlock, held as a delegate bound to the
 * plate type.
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
    public class PlatesDifferentSlopedHorizontalCountMiter : PlatesEndPointMiterBase, IPlatesMiter
    {
        protected readonly TotalFrame _frame;
        /// <summary>
        /// Built in the constructor; the lambda reads _plateType each time it is invoked, and it
        /// returns false for a null segment or for symmetrical plates.
        /// </summary>
        private readonly Func<TotalFrame, ProfileSegment, bool> _isSegmentWithEmptyBlock;

        private readonly StudType _plateType;

        public PlatesDifferentSlopedHorizontalCountMiter(TotalFrame frame, StudType plateType) : base(frame)
        {
            _plateType = plateType;
            _frame = frame;
            _isSegmentWithEmptyBlock = (f, p) => PlatesDifferentBlocksHelper.IsSegmentWithUnSymmetricEmptyBlock(f, p, _plateType);
        }

        /// <summary>
        /// Only a pair where one segment is empty and the other is not gets new planes; a pair
        /// where both or neither is empty keeps whatever was set before.
        /// </summary>
        public void Miter<T>(List<T> segments, bool fallbackRotateBySlope) where T : ProfileSegment
        {
            try
            {
                for (var i = 0; i < segments.Count - 1; i++)
                {
                    var currentSegment = segments[i];
                    var nextSegment = segments[i + 1];

                    var currentSegmentShouldBeMitered = _isSegmentWithEmptyBlock.Invoke(_frame, currentSegment);

                    var nextSegmentShouldBeMitered = _isSegmentWithEmptyBlock.Invoke(_frame, nextSegment);

                    // The two branches write the same values, so the outcome does not depend on
                    // which segment of the pair is the empty one.
                    if (currentSegmentShouldBeMitered && !nextSegmentShouldBeMitered)
                    {
                        // The current segment's end is cut by a plane through its own end point,
                        // oriented by the next segment's curve face plane normal; the
                        // null-conditional access passes a null normal when that plane is missing.
                        currentSegment.RightLengthen = new EndLengthen(nextSegment.CurveFacePlane?.Plane?.Normal,
                            currentSegment.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile);

                        // A mitered joint leaves no flange on either side.
                        currentSegment.EndFlange = 0;
                        
                        //always external for profile
                        
                        currentSegment.EndFlangeType = StartFlangeType.External;

                        // The next segment's start is cut through its own start point, oriented by
                        // the current segment's face normal, so both segments share the joint.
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
