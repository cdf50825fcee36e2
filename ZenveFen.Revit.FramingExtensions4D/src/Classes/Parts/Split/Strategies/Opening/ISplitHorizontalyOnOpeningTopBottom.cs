using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening
{
    /// <summary>
    /// Gives the split lines of sheathing at the top and bottom of openings.
    /// </summary>
    public interface ISplitHorizontalyOnOpeningTopBottom
    {
        List<SplittingCurve> Generate();
    }
}
