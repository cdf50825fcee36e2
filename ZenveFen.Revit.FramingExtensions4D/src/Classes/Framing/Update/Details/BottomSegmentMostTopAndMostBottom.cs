/*
 * Pairs each most-top beam with the most-bottom beam at the same list index and keeps the given
 * bottom-segment intersection list next to those pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details;

public class BottomSegmentMostTopAndMostBottom
{
    public List<Tuple<XYZ, CurveAndVerticalSegment>> BottomSegmentsAndVerticalIntersections;
    public List<MostTopBeamAnndMostBottomUnderIt> MostTopBeamsWithMostBottomUnder;
    
    public BottomSegmentMostTopAndMostBottom(List<FamilyInstance> mostTopBeams, List<FamilyInstance> mostBottomBeams,List<Tuple<XYZ,CurveAndVerticalSegment>> segmentsAndVerticalIntersections)
    {
        BottomSegmentsAndVerticalIntersections = segmentsAndVerticalIntersections;
        MostTopBeamsWithMostBottomUnder =new List<MostTopBeamAnndMostBottomUnderIt>();
        // Pairing is purely by index. With 3 top beams and 2 bottom beams, the third top beam gets
        // an empty MostBottomBeamsUnder list. Bottom beams past the last top-beam index are never
        // used.
        for (int k = 0; k < mostTopBeams.Count; k++)
        {
            MostTopBeamAnndMostBottomUnderIt bottomSegmentMostTopAndMostBottom = new MostTopBeamAnndMostBottomUnderIt();
            bottomSegmentMostTopAndMostBottom.MostTopBeam = mostTopBeams[k];
            bottomSegmentMostTopAndMostBottom.MostBottomBeamsUnder = new List<FamilyInstance>();
            if (k < mostBottomBeams.Count)
            {
                bottomSegmentMostTopAndMostBottom.MostBottomBeamsUnder.Add(mostBottomBeams[k]);
            }
            
            MostTopBeamsWithMostBottomUnder.Add(bottomSegmentMostTopAndMostBottom);
        }
    }
}
