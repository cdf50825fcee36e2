using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The setter of left and right ends for the plates of a profile.
    /// </summary>
    public static class LeftRightSetterFactory
    {
        public static ILeftRightSetter Create(bool bottom, bool rotateBySlope, XYZ bottomToTopDirection, bool mitterPlates,
            bool insertRidges, bool applyMitterOffToWallToolMitterTopBottomPlates)
        {
            return new LeftRightSetter();
        }

        /// <summary>
        /// A plate end against a perpendicular segment is flagged as a left or right end, so that
        /// it is extended and joined as one at a side stud.
        /// </summary>
        private class LeftRightSetter : ILeftRightSetter
        {
            public void CurrentIsPerpendicularSetNext(ProfileSegment current, ProfileSegment next)
            {
                next.IsEndLeft = true;
            }

            public void NextIsPerpendicularSetCurrent(ProfileSegment current, ProfileSegment next)
            {
                current.IsEndRight = true;
            }
        }
    }
}
