/*
 * Plain opening split strategy: takes the base class's top and bottom lines and extends each
 * straight one by 1000 at both ends, without looking for studs.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening;

public class SplitHorizontalyOnOpeningTopBottom : SplitHorizontalyOnOpeningTopBottomBase,ISplitHorizontalyOnOpeningTopBottom
{
    public SplitHorizontalyOnOpeningTopBottom(IEnumerable<SplitByFrame> splitByFrames, OpeningOffsets additionalOffsets = null):base(splitByFrames,additionalOffsets)
    {
    }

    public List<SplittingCurve> Generate()
    {
        return CreateOpeningSplitLines();
    }
    
    protected override List<SplittingCurve> CreateOpeningSplitLines()
    {
        var result = base.CreateOpeningSplitLines();
        return Lengthen(result);
       
    }
    
    private List<SplittingCurve> Lengthen(List<SplittingCurve> result)

    {
        try
        {
            foreach (var splittingCurve in result)
            {
                if (splittingCurve.SplitCurve is Autodesk.Revit.DB.Line splitLine)
                {
                    // Curves that are not Lines pass through unchanged; an exception stops further
                    // lengthening, but the list is still returned.
                    splittingCurve.SplitCurve = LineUtils.LengthenLine(splitLine, 1000, 1000);
                }
            }
        }
        catch (Exception e)
        {
        }

        return result;
    }
    
}
