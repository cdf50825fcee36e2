/*
 * Holds the sheathing measurements at a frame end and turns them into one distance from the wall
 * end to the sheet end. The parameterless constructor leaves the three nullable values null. They
 * must be set before GetDistanceFromWallEndToSheetEnd is called, because its Value reads on a null
 * value throw InvalidOperationException.
 */
using ZenveFen.CompoundStructureExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Repository;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class FrameEndPreviousSheathingState
    {
        public double? SheathingOffset = null;
        public double? ConnectedCoreWidth = null;
        public double? Offset = null;

        public double DistanceFromWallEndToSideOfCore;

        /// <summary>
        /// Decides how SheathingOffset is used: with true, the default, it is added on top of the
        /// core distance; with false, it already counts from the wall end.
        /// </summary>
        public bool IsSheathingOffsetMeasurableFormConnectedCoreOtherSide = true;

        public FrameEndPreviousSheathingState()
        {
        }

        public FrameEndPreviousSheathingState(double sheathingOffset, double connectedCoreWidth, double offset,
            double distanceFromWallEndToSideOfCore, bool isSheathingOffsetMeasurableFormConnectedCoreOtherSide)
        {
            SheathingOffset = sheathingOffset;
            ConnectedCoreWidth = connectedCoreWidth;
            Offset = offset;
            DistanceFromWallEndToSideOfCore = distanceFromWallEndToSideOfCore;
            IsSheathingOffsetMeasurableFormConnectedCoreOtherSide =
                isSheathingOffsetMeasurableFormConnectedCoreOtherSide;


        }

        /// <summary>
        /// Core distance = Offset + DistanceFromWallEndToSideOfCore + ConnectedCoreWidth, e.g. 10 +
        /// 5 + 20 = 35. With the flag true and SheathingOffset 50, the result is 35 + 50 = 85. With
        /// the flag false, the core distance is subtracted and then added back, 50 - 35 + 35 = 50,
        /// so the result always equals SheathingOffset.
        /// </summary>
        public double GetDistanceFromWallEndToSheetEnd()
        {
            double distanceFromWallEndToSideOfCore = Offset.Value + DistanceFromWallEndToSideOfCore + ConnectedCoreWidth.Value;

            double distanceCoreToSheetEnd = SheathingOffset.Value;

            // Revit Calculates Offset From the end not the totall as user see 
            // so when I add this does not specify any offset from closest core then I need to remove ConnectedCoreWidth and prevOffset  
            if (!this.IsSheathingOffsetMeasurableFormConnectedCoreOtherSide)
            {
                distanceCoreToSheetEnd -= distanceFromWallEndToSideOfCore;
            }
            


            double fullDistanceFromWallEndToSheetEnd = distanceFromWallEndToSideOfCore + distanceCoreToSheetEnd;

            return fullDistanceFromWallEndToSheetEnd;
        }

    }

}
