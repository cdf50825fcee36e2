/*
 * Chooses the horizontal opening split strategy. It returns the empty one when no frames are
 * given. It returns the nearest-stud one when the layout's vertical split type requires a nearest
 * element and horizontal splitting on opening sides is enabled. Otherwise it returns the plain
 * lengthening one, and the optional offsets pass to either non-empty strategy.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening;

public static class SplitHorizontalyOnOpeningTopBottomFactory
{
    public static ISplitHorizontalyOnOpeningTopBottom Create(SheathingLayout sheathingLayout, IEnumerable<SplitByFrame> splitByFrames, Document doc, OpeningOffsets additionalOffsets = null)
    {
        if (splitByFrames.Any())
        {
            // Both conditions must hold; either one alone falls back to the plain strategy.
            if (sheathingLayout.SplitVerticalyNearOpeningType.IsNearestElementRequired() && sheathingLayout.HorizontalSplitOnOpeningSide)
                return new SplitHorizontallyOnOpeningAttachToNearestStud(splitByFrames, doc, sheathingLayout.SplitVerticalyNearOpeningType, additionalOffsets);
            return new SplitHorizontalyOnOpeningTopBottom(splitByFrames, additionalOffsets);
        }

        return new EmptySplitHorizontalyOnOpeningTopBottom();
    }
}
