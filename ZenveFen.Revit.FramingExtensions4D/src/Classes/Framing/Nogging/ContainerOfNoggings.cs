using System;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// The space between two vertical sides, each a curve with its segment, in which noggings are
    /// arrayed.
    /// </summary>
    public class ContainerOfNoggings
    {
        public CurveAndVerticalSegment SideOneOfContainer;
        public CurveAndVerticalSegment SideTwoOfContainer;



        public ContainerOfNoggings()
        {
        }

        /// <summary>
        /// The side whose start point comes first along minToMaxDirection becomes the min. When the
        /// dot product is zero, side two is taken as the min. Both points are then adjusted against
        /// the two planes.
        /// </summary>
        internal void GetMinMaxOfContainer(XYZ minToMaxDirection, Plane tspPlane, Plane tspPlane2, out XYZ minOfContainer,
            out XYZ maxOfContainer)
        {
            XYZ start1 = SideOneOfContainer.C.GetEndPoint(GeometryConstants.CurveStartEnd.CurveStart);
            XYZ start2 = SideTwoOfContainer.C.GetEndPoint(GeometryConstants.CurveStartEnd.CurveStart);

            if (start1.GetVector(start2).DotProduct(minToMaxDirection) > 0)
            {
                minOfContainer = start1;
                maxOfContainer = start2;
            }
            else
            {
                minOfContainer = start2;
                maxOfContainer = start1;
            }

            DistanceToPlaneUtils.FixLowestHighest(minToMaxDirection, ref minOfContainer, ref maxOfContainer, tspPlane, tspPlane2);
        }

        /// <summary>
        /// calculate number of elements in container
        /// </summary>
        /// <param name="currentArray"></param>
        /// <param name="containersLimits"></param>
        /// <param name="containersSpacing"></param>
        /// <param name="minSpacing"></param>
        /// <returns></returns>
        public static int CalculateNumberOfElements(ArrayNoggings currentArray,
            ArrayNoggingsLimits containersLimits, ref double containersSpacing, double minSpacing)
        {
            // Stays at the array's own Number when minSpacing is zero or an exception is thrown, and
            // is 1 when the free space is not negative but holds no full spacing.
            // In those cases containersSpacing is left unchanged.
            int numberOfElementsInArray = currentArray.Number;

            try
            {
                if (!DoubleUtilities.IsDoublesEqual(minSpacing, 0))
                {
                    double totalLength = containersLimits.StartPoint.DistanceTo(containersLimits.MaxPoint);

                    // The offset is taken off at both ends of the length.
                    double freeArraySpace = totalLength - currentArray.Offset - currentArray.Offset;

                    // number of elements fitting into the free space, rounded down

                    var numberOfElementsInFreeSpace = freeArraySpace / minSpacing;

                    // Example: length 3000, offset 100, minSpacing 600. Free space is 2800, and
                    // 2800 / 600 = 4.67, which floors to 4.
                    numberOfElementsInArray = (int)Math.Floor(numberOfElementsInFreeSpace);
                    if (numberOfElementsInArray == 0)
                    {
                        return 1;
                    }

                    // elements goes full. then we have element less and we need recalculate elements spacing

                    var defaultDistanceLength = numberOfElementsInArray * minSpacing +
                                                currentArray.Offset + currentArray.Offset;

                    // get free space
                    var freeSpace = totalLength - defaultDistanceLength;

                    // divide free space by  number of array elements into equal spaces for one noggin place
                    var freeSpaceForOneElement = freeSpace / numberOfElementsInArray;

                    // The leftover is spread evenly over the spaces so they fill the length
                    // exactly. Example: 4 * 600 + 200 = 2600, leaving 400, which gives 100 per
                    // space and a spacing of 700. Check: 100 + 4 * 700 + 100 = 3000. The returned
                    // count is 5.
                    containersSpacing = minSpacing + freeSpaceForOneElement;

                    // + 1, because number of noggins are equal number of elements + 1 

                    numberOfElementsInArray++;
                }
            }
            catch
            {
                // ignore
            }

            return numberOfElementsInArray;
        }



    }
}
