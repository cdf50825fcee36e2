/*
 * Pairs a custom connection with ridge block settings, and adds extensions that test whether the
 * connection's definition holds any beams and, when it holds none, set the first item's count to
 * one.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class RidgeBlock
    {
        public RidgeBlockSettings BlockSettings { get; set; } = new RidgeBlockSettings();

        public RidgeBlock()
        {
        }

        public CustomConnectionBase Block { get; set; }
    }

    public static class RidgeBlockExtensions
    {
        /// <summary>
        /// Any null along the chain makes the lifted comparison false, so a missing block counts as
        /// having no ridges.
        /// </summary>
        public static bool HasRidges(this RidgeBlock ridgeBlock) => ridgeBlock?.Block?.Definition?.GetTotalBeamCount() > 0;

        /// <summary>
        /// Does nothing when beams already exist or when the definition has no items.
        /// </summary>
        public static void SetAtLeastOneBeamIfNoBeamsSet(this RidgeBlock ridgeBlock)
        {
            if (!HasRidges(ridgeBlock))
            {
                var jiv = ridgeBlock?.Block?.Definition?.Items?.FirstOrDefault()?.JoinItemDefinition;
                if (jiv != null) jiv.Count = 1;
            }
        }
    }
}
