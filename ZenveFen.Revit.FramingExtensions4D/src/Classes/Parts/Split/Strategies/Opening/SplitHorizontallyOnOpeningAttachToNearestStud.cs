/*
 * Builds the base class's top and bottom opening split lines, then stretches each straight one
 * sideways until it meets the nearest vertical frame element on each side. The finder is chosen by
 * split type through SplitPartsNearestStudByOpeningFactory. Both the finder and the frame vectors
 * come from the first frame and are set once in the constructor, then reused for every line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.OtherElements;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening;

public class SplitHorizontallyOnOpeningAttachToNearestStud : SplitHorizontalyOnOpeningTopBottomBase,ISplitHorizontalyOnOpeningTopBottom
{
    private readonly INearestStudFinder _finder;
    
    private readonly ZenveFen.GeometryAnalyzer.ValueObjects.FrameVectorBase
        _fv;

    public SplitHorizontallyOnOpeningAttachToNearestStud(IEnumerable<SplitByFrame> splitByFrames, Document doc,
                                                                                SplitVerticalyNearOpeningType splitType,  OpeningOffsets additionalOffsets = null) : base
        (splitByFrames,additionalOffsets)
    {
        _finder = SplitPartsNearestStudByOpeningFactory.Create(splitByFrames.FirstOrDefault()?.Frame,doc,splitType);
        _fv = splitByFrames.FirstOrDefault()?.Frame.CommonWallFrameInfo.FrameV;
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
        // An exception stops the loop; lines already replaced keep their new geometry, and the
        // rest are returned as built.
        try
        {
            foreach (var splittingCurve in result)
            {
                if (splittingCurve.SplitCurve is Line splitLine)
                {
                    // The start point searches towards -LeftToRight and the end point towards
                    // +LeftToRight, so the start is treated as the left end.
                    Line leftNearestStudSide = _finder.FindNearest(splittingCurve.SplitCurve.GetEndPoint(0),_fv.LeftToRight.Negate());
                    Line rightNearestStudSide = _finder.FindNearest(splittingCurve.SplitCurve.GetEndPoint(1),_fv.LeftToRight);
               
                    splittingCurve.SplitCurve = Lengthen(splittingCurve.SplitCurve as Line, leftNearestStudSide, rightNearestStudSide);
                }
            }
        }
        catch (Exception e)
        {
        }

        return result;
    }
    
    private Line Lengthen(Line splitLine, Line studOnLeft, Line studOnRight)
    {
        try
        {
           
            // Intersections are computed in the plane through the line's start point that has the
            // frame normal as its normal.
            Plane planeCutting = Plane.CreateByNormalAndOrigin(_fv.Normal, splitLine.GetEndPoint(0));

            // One copy, extended by 1000 at each end, serves both sides, so studs beyond the
            // original ends can still be hit.
            Line studCuttingLeft = LineUtils.LengthenLine(splitLine, 1000, 1000);

            if (studOnLeft != null)
            {
                XYZ intersectionOnLeftStud = IntersectionUtils.GetLinesIntersectionPointOnPlane(planeCutting,studOnLeft , studCuttingLeft);
                if (intersectionOnLeftStud != null) 
                    splitLine = LineUtils.NewLineBound(intersectionOnLeftStud, splitLine.GetEndPoint(1));
            }

            if (studOnRight != null)
            {
                // Each end moves only when a stud was found and an intersection exists. For
                // example, a line from x=2 to x=8 with studs at x=0 and x=10 becomes 0 to 10,
                // while a missing right stud leaves it 0 to 8.
                XYZ  intersectionOnRightStud = IntersectionUtils.GetLinesIntersectionPointOnPlane(planeCutting,studOnRight , studCuttingLeft);
                if (intersectionOnRightStud != null) 
                    splitLine = LineUtils.NewLineBound(splitLine.GetEndPoint(0), intersectionOnRightStud);
            }
        }
        catch
        {
        }

        return splitLine;
    }
    
    
}
