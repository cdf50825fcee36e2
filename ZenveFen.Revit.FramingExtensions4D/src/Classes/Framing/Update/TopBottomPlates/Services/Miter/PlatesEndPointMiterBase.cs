/*
 * Computes the cut planes where a chain of plate profile segments meets end to end, plus plain
 * cuts at the chain's two outer ends. A derived class holding a frame builds the ordered chain
 * with GetSegmentsInSequence, then passes it to EndPointToEndPointMiter, which writes lengthen and
 * half-plane values onto each segment. Lengthen values already marked as externally lengthened by
 * other elements are kept instead of replaced.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class PlatesEndPointMiterBase
    {
        /// <summary>
        /// Frame whose wall axes and slope settings drive every cut direction.
        /// </summary>
        protected readonly TotalFrame _frameToMiter;

        protected PlatesEndPointMiterBase(TotalFrame frame)
        {
            _frameToMiter = frame;
        }

        /// <summary>
        /// An empty list skips both the joint loop and the end steps, and a single segment gets
        /// only its end cuts. Any exception is swallowed, so segments handled before a failure keep
        /// their new values.
        /// </summary>
        protected void EndPointToEndPointMiter<T>(List<T> segments, bool fallbackRotateBySlope)
            where T : ProfileSegment
        {
            try
            {
                var axisBottomToTop = _frameToMiter.CommonWallFrameInfo.FrameV.BottomToTop;
                var axisLeftToRight = _frameToMiter.CommonWallFrameInfo.FrameV.LeftToRight;

                // Do connections
                for (var i = 0; i < segments.Count - 1; i++)
                {
                    // The joint pitch is the mean of the two neighbours' pitches, e.g. 0.2 and 0.4
                    // give 0.3, so the cut splits the angle between them.
                    var pitch = segments[i].GetRealPitch(_frameToMiter.IsRotateBySlope(segments[i], fallbackRotateBySlope), axisBottomToTop) + 
                        segments[i + 1].GetRealPitch(_frameToMiter.IsRotateBySlope(segments[i + 1], fallbackRotateBySlope), axisBottomToTop);
                    pitch /= 2;

                    var rotationAxis = _frameToMiter.CommonWallFrameInfo.FrameV.Normal;
                    // When neither segment follows the slope, the axes are flattened to horizontal
                    // and rotation turns about world Z; the flattened axes carry over to later
                    // pairs because the variables are not reset.
                    if (!_frameToMiter.IsRotateBySlope(segments[i], fallbackRotateBySlope) &&
                        !_frameToMiter.IsRotateBySlope(segments[i + 1], fallbackRotateBySlope))
                    {
                        axisBottomToTop = axisBottomToTop.GetXYZWithZ(0).Normalize();
                        axisLeftToRight = axisLeftToRight.GetXYZWithZ(0).Normalize();
                        rotationAxis = XYZ.BasisZ;
                    }

                    // Turning LeftToRight by 90 degrees plus pitch, then crossing with the axis,
                    // gives the cut direction; with pitch 0 this lands back along LeftToRight, a
                    // square cut.
                    var halfRotation = Transform.CreateRotation(rotationAxis, Math.PI / 2 + pitch);
                    var findDirectionVector = halfRotation.OfVector(axisLeftToRight);
                    var direction = findDirectionVector.CrossProduct(rotationAxis).Normalize();

                    // Both sides of the joint use segment i's end point, so the two segments meet
                    // on one shared plane.
                    segments[i].RightLengthen = Set(segments[i].RightLengthen, 
                        new EndLengthen(direction, segments[i].ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile));

                    segments[i + 1].LeftLengthen = Set(segments[i + 1].LeftLengthen,
                        new EndLengthen(direction, segments[i].ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile));

                    // Half planes are always overwritten, unlike the lengthen values, which go
                    // through Set.
                    segments[i].RightHalfPlane = new EndLengthen(direction, segments[i].ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile);
                    segments[i + 1].LeftHalfPlane = new EndLengthen(direction, segments[i].ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile);
                }

                // Do ends
                var firstPlate = segments.FirstOrDefault();
                // The outer ends use the unrotated LeftToRight axis, giving square cuts at the
                // chain's start and finish.
                if (firstPlate != null)
                {
                    firstPlate.LeftLengthen = Set(firstPlate.LeftLengthen, 
                        new EndLengthen(_frameToMiter.CommonWallFrameInfo.FrameV.LeftToRight, firstPlate.ProfileCurve.GetStartPoint(), EndLengthenType.AutoCalculatedFromProfile));
                }

                var lastPlate = segments.LastOrDefault();
                if (lastPlate != null)
                {
                    lastPlate.RightLengthen = Set(lastPlate.RightLengthen, 
                        new EndLengthen(_frameToMiter.CommonWallFrameInfo.FrameV.LeftToRight, lastPlate.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// An externally lengthened value wins; a null or auto-calculated one is replaced by the
        /// new value.
        /// </summary>
        private EndLengthen Set(EndLengthen existing, EndLengthen newly)
        {
            if (existing != null && existing.LengthenType == EndLengthenType.ExternallyLengthenedByOtherElements)
            {
                return existing;
            }
            return newly;
        }

        /// <summary>
        /// Left segments keep their order and right segments follow reversed, e.g. left [A, B] and
        /// right [C, D] give [A, B, D, C]. Reversing a ToList copy leaves the group itself
        /// unchanged.
        /// </summary>
        protected static List<T> GetSegmentsInSequence<T>(LeftProfileSegmentGroup<T> bottomLeftSegmentGroup,
            RightProfileSegmentGroup<T> bottomRightSegmentGroup) where T : ProfileSegment
        {
            var leftSegments = bottomLeftSegmentGroup.Segments.ToList();
            var rightSegments = bottomRightSegmentGroup.Segments.ToList();
            rightSegments.Reverse();
            leftSegments.AddRange(rightSegments);
            var segments = leftSegments;
            return segments;
        }
    }
}
