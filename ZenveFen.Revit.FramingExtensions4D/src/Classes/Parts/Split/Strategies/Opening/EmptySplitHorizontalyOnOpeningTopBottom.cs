/*
 * Null-object strategy that yields no opening splitting curves; the factory returns it when no
 * frames are given.
 */
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening;

public class EmptySplitHorizontalyOnOpeningTopBottom : ISplitHorizontalyOnOpeningTopBottom
{
    public List<SplittingCurve> Generate()
    {
        return new List<SplittingCurve>();
    }
}
