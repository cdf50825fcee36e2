/*
 * Finds, for a point and a direction, the closest vertical frame line lying ahead of the point in
 * that direction. The factory returns a king-based finder for OnNearestKing and a general
 * vertical-element finder otherwise; NearestStudFinder is a further variant that works on stud
 * segments and also requires beams. Each finder fetches its candidate lines once in its
 * constructor and reuses them on every call. All three score candidates by signed distance along
 * the direction and drop those behind or level with the point. They return the closest one, or
 * null when none remains or an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.OtherElements;

public class SplitPartsNearestStudByOpeningFactory
{
    public static INearestStudFinder Create(TotalFrame frame,Document doc,
                                                                         SplitVerticalyNearOpeningType splitType)
    {
        // Every other split type gets the vertical-element finder.
        if (splitType == SplitVerticalyNearOpeningType.OnNearestKing)
            return new NearestKingFinder(frame,doc);
        return new NearestVerticalElementFinder(frame,doc);
    }
}

public class NearestStudFinder : INearestStudFinder
{
    private readonly Document _doc;
    private readonly List<Tuple<VerticalFrameSegment,double>> _studSegments;
        public NearestStudFinder(TotalFrame frame,Document doc)
        {
            _doc = doc;
            _studSegments = frame.GetStudAndAdditionalStudSegments(_doc, null);
        }
        
        public Line FindNearest(XYZ point, XYZ side)
        {
            Line result = null;

            try
            {
                // Each candidate is scored by the signed distance from the query point to its
                // segment's start point, measured along side.
                var withDistances = _studSegments.Select(x=> new {Segment = x, x.Item2,
                                                                  Distance = PointUtils.GetDistanceInVerctorWithSign(
                                                                                                                      point,
                                                                                                                      x.Item1.ProfileCurve.GetStartPoint(),
                                                                                                                      side)}).ToList();
                // Keeping only positive scores leaves segments ahead in the side direction. A
                // segment level with the point, within tolerance, is dropped too, so a split end
                // already on a stud reaches past it to the next one.
                withDistances.RemoveAll(x=>x.Distance <0 || x.Distance.IsDoublesEqual(0));
                // Unlike the other finders, this one also drops segments whose profile curve has
                // no beams in the document.
                withDistances.RemoveAll(x=>!x.Segment.Item1.ProfileCurve.HasBeams(_doc));
                // Ascending order makes the first entry the closest one ahead; OrderBy is stable,
                // so equal distances keep list order.
                withDistances = withDistances.OrderBy(x=>x.Distance).ToList();
                Tuple<VerticalFrameSegment, double> studSegment = withDistances.FirstOrDefault()?.Segment;
                if (studSegment != null)
                {
                    result = studSegment.Item1.ProfileCurve.GetLine();
                }    
            }
            catch
            {
            }

            return result;
        }
    }

public class NearestVerticalElementFinder : INearestStudFinder
{
    private readonly Document _doc;
    private readonly List<LineBeamAndSegmentUID> _studSegments;
        public NearestVerticalElementFinder(TotalFrame frame,Document doc)
        {
            _doc = doc;
            // Candidates are the vertical segments that ExtendOpeningUtils returns for extending
            // openings to.
            _studSegments = ExtendOpeningUtils.GetVerticalSegmentToExtendOpeningsTo(frame, doc);
        }
        
        public Line FindNearest(XYZ point, XYZ side)
        {
            Line result = null;

            try
            {
                var withDistances = _studSegments.Select(x=> new {Line = x.SegmentLine, Distance = PointUtils.GetDistanceInVerctorWithSign(point,x.SegmentLine.GetEndPoint(0),side)}).ToList();
                // Same ahead-only filter as the stud finder but with no beam check, so any
                // vertical segment with a positive distance qualifies.
                withDistances.RemoveAll(x=>x.Distance <0 || x.Distance.IsDoublesEqual(0));
                withDistances = withDistances.OrderBy(x=>x.Distance).ToList();
                Line studSegment = withDistances.FirstOrDefault()?.Line;
                if (studSegment != null)
                {
                    result = studSegment;
                }    
            }
            catch
            {
            }

            return result;
        }
    }
    
    public class NearestKingFinder : INearestStudFinder
    {
        private readonly Document _doc;
        private readonly List<LineBeamAndSegmentUID> _studSegments;
        
        public NearestKingFinder(TotalFrame frame,Document doc)
        {
            _doc = doc;
            _studSegments = GetKings(frame,doc);
        }

       
        public Line FindNearest(XYZ point, XYZ side)
        {
            Line result = null;

            try
            {
                var withDistances = _studSegments.Select(x=> new {Line = x.SegmentLine, Distance = PointUtils.GetDistanceInVerctorWithSign(point,x.SegmentLine.GetEndPoint(0),side)}).ToList();
                // Filtering and ranking match the other finders, applied to the king lines fetched
                // in the constructor.
                withDistances.RemoveAll(x=>x.Distance <0 || x.Distance.IsDoublesEqual(0));
                withDistances = withDistances.OrderBy(x=>x.Distance).ToList();
                Line studSegment = withDistances.FirstOrDefault()?.Line;
                
                if (studSegment != null)
                {
                    result = studSegment;
                }    
            }
            catch
            {
            }

            return result;
        }

        public static List<LineBeamAndSegmentUID> GetKings(TotalFrame frame, Document doc)
        {
            // Starts from settings with nothing selected, then enables kings and clears the None
            // flag, so the fetch is asked for king lines and their beams.
            FetchVerticalLinesAndBeamsSettings settingsFrameElements = FetchVerticalLinesAndBeamsSettings.GetNoneSettings();
            settingsFrameElements.OpeningSettings.King = true; settingsFrameElements.OpeningSettings.None = false;
            
           
            List<LineBeamAndSegmentUID> lineAndBeams =  frame.GetVerticalLinesAndBeams(doc,null,settingsFrameElements);

            return lineAndBeams;
        }
    }
