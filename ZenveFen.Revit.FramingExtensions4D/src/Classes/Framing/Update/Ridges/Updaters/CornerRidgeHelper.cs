/*
 * Holds the higher and lower profile segments meeting at a corner ridge together with a vector
 * toward the lower side, and maps a join item position to the segment it connects to: the higher
 * segment for positions on the ridge's higher side, the lower segment for every other position.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.Updaters
{
    public class CornerRidgeHelper
    {
        public readonly ProfileSegment HigherSegment;
        public readonly ProfileSegment LowerSegment;
        public readonly XYZ VectorToLowerSide;

        public CornerRidgeHelper(ProfileSegment higherSegment, ProfileSegment lowerSegment, XYZ vectorToLowerSide)
        {
            HigherSegment = higherSegment;
            LowerSegment = lowerSegment;
            VectorToLowerSide = vectorToLowerSide;
        }

        public ProfileSegment GetConnectingSegment(JoinItemPossition position)
        {
            if (position.IsRidgeHigherSide())
                return HigherSegment;

            return LowerSegment;
        }
    }
}
