/*
 * Measures a custom framing join along a given x axis. Each public method first sets the axes on
 * the shared CustomJoinAnalyzer, then analyzes the join's items positioned from the origin along
 * xAxis. It collects the items' points and sorts them with XYZ_ByDirectionComparer, then measures
 * between selected points or item midpoints with GetDistance along the axis. Every public method
 * catches all exceptions and returns its initial values (0, and -1 for indices) when a step fails.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Wraps a CustomJoinAnalyzer built once per connection and layer width. It is reused by every
    /// call, and each call sets the axes again.
    /// </summary>
    public class CustomJoinDimensionAnalyzer
    {
        private readonly CustomJoinAnalyzer _analyzer;

        public CustomJoinDimensionAnalyzer(CustomConnectionBase customConnection, double currentLayerWidth, Document doc)
        {
            _analyzer = new CustomJoinAnalyzer(customConnection, currentLayerWidth, doc);
        }
        
        /// <summary>
        /// Returns the distance from the origin to the midpoint of the item that ends pass-through
        /// at the join end. This is the last non-rotated item in analysis order, or else the first
        /// rotated one. Its flange and index come back through the out parameters.
        /// </summary>
        public double GetPassThroughFromJoinEnd(XYZ xAxis, XYZ yAxis, out double flangeOfElementThatStopsPassThrough, out int indexOfElementThatStopsPassThrough)
        {
            flangeOfElementThatStopsPassThrough = 0;
            var result = 0.0;
            indexOfElementThatStopsPassThrough = -1;
            try
            {
                // InitAxis has to run before AnalyzeZZ so items are laid out in the requested
                // axes.
                _analyzer.InitAxis(xAxis, yAxis);
                //get all analyed items
                var analyedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
                var allPoints= analyedItems.SelectMany(x => x.GetPoints()).ToList();
                allPoints.Sort(new XYZ_ByDirectionComparer(xAxis));
                var startPoint = allPoints.FirstOrDefault();
                var endPoint = allPoints.LastOrDefault();
                var length = startPoint.GetDistance(endPoint, xAxis);

                // Distances are measured from the join origin, not from the extreme point found
                // above.
                startPoint = XYZ.Zero;
                // Non-rotated items report flange B. The rotated fallback below reports H, because
                // a 90-degree turn swaps which section dimension lies along the axis.
                var lastNonAngle = analyedItems.LastOrDefault(x => !x.Item.JoinItemDefinition.Rotate90);
                if (lastNonAngle != null)
                {
                    result = startPoint.GetDistance(lastNonAngle.MidPoint, xAxis);
                    flangeOfElementThatStopsPassThrough = lastNonAngle.Symbol.B;
                    indexOfElementThatStopsPassThrough = lastNonAngle.Index;
                }
                else
                {
                    // Only reached when every item is rotated. With no items at all, the result
                    // stays 0 and the index stays -1.
                    var firstAngle = analyedItems.FirstOrDefault(x => x.Item.JoinItemDefinition.Rotate90);
                    if (firstAngle != null)
                    {
                        result = startPoint.GetDistance(firstAngle.MidPoint, xAxis);
                        flangeOfElementThatStopsPassThrough = firstAngle.Symbol.H;
                        indexOfElementThatStopsPassThrough = firstAngle.Index;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }
        
         /// <summary>
         /// Mirrors GetPassThroughFromJoinEnd, but it picks the first non-rotated item instead of
         /// the last. For example, with items [rotated, plain, plain] it returns index 1 and that
         /// item's B.
         /// </summary>
         public double GetPassThroughFromJoinStart(XYZ xAxis, XYZ yAxis, out double flangeOfElementThatStopsPassThrough, out int indexOfElementThatStopsPassThrough)
        {
            flangeOfElementThatStopsPassThrough = 0;
            indexOfElementThatStopsPassThrough = -1;
            var result = 0.0;
            try
            {
                _analyzer.InitAxis(xAxis, yAxis);
                //get all analyed items
                var analyedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
                var allPoints= analyedItems.SelectMany(x => x.GetPoints()).ToList();
                allPoints.Sort(new XYZ_ByDirectionComparer(xAxis));
                var startPoint = allPoints.FirstOrDefault();
                var endPoint = allPoints.LastOrDefault();
                var length = startPoint.GetDistance(endPoint, xAxis);

                startPoint = XYZ.Zero;
                var firstNonAngle = analyedItems.FirstOrDefault(x => !x.Item.JoinItemDefinition.Rotate90);
                if (firstNonAngle != null)
                {
                    result = startPoint.GetDistance(firstNonAngle.MidPoint, xAxis);
                    flangeOfElementThatStopsPassThrough = firstNonAngle.Symbol.B;
                    indexOfElementThatStopsPassThrough = firstNonAngle.Index;
                }
                else
                {
                    var firstAngle = analyedItems.FirstOrDefault(x => x.Item.JoinItemDefinition.Rotate90);
                    if (firstAngle != null)
                    {
                        result = startPoint.GetDistance(firstAngle.MidPoint, xAxis);
                        flangeOfElementThatStopsPassThrough = firstAngle.Symbol.H;
                        indexOfElementThatStopsPassThrough = firstAngle.Index;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }
        
       
         

        /// <summary>
        /// Returns the full extent of the join along xAxis, from the lowest sorted point to the
        /// highest. It can optionally add the analyzer's spacing before the first item.
        /// </summary>
        public double GetCustomDimension(XYZ xAxis, XYZ yAxis, bool addFirstItemSpacing = false)
        {
            var result = 0.0;
            try
            {
                var allPoints = GetAllPoints(xAxis, yAxis, out List<CustomJoinItemAnalyzedData> analyzedItems);
                
                var startPoint = allPoints.FirstOrDefault();
                var endPoint = allPoints.LastOrDefault();
                result = startPoint.GetDistance(endPoint, xAxis);
                if (addFirstItemSpacing)
                {
                    result += _analyzer.GetFirstItemSpacing();
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Shared preparation for most measurements. It sets the axes, analyzes the items and
        /// returns all their points sorted along xAxis, so the first and last entries are the
        /// extremes. The analyzed items are handed back for callers that need per-item data.
        /// </summary>
        private List<XYZ> GetAllPoints(XYZ xAxis, XYZ yAxis, out List<CustomJoinItemAnalyzedData> analyzedItems)
        {
            _analyzer.InitAxis(xAxis, yAxis);
            //get all analyed items
            analyzedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
            var allPoints = analyzedItems.SelectMany(x => x.GetPoints()).ToList();
            allPoints.Sort(new XYZ_ByDirectionComparer(xAxis));
            return allPoints;
        }

        /// <summary>
        /// Measures from the lowest point of any item to the farthest item midpoint. This excludes
        /// the outer half of the last item. Midpoints are sorted separately because analysis order
        /// need not match position along the axis.
        /// </summary>
        public double GetCustomDimensionToLastMidPoint(XYZ xAxis, XYZ yAxis)
        {
            var result = 0.0;
            try
            {
                var allPoints = GetAllPoints(xAxis, yAxis, out List<CustomJoinItemAnalyzedData> analyzedItems);
                var midPoints = analyzedItems.Select(x => x.MidPoint).ToList();
                midPoints.Sort(new XYZ_ByDirectionComparer(xAxis));
                var startPoint = allPoints.FirstOrDefault();
                var endPoint = midPoints.LastOrDefault();
                result = startPoint.GetDistance(endPoint, xAxis);
            }
            catch
            {
                // ignored
            }

            return result;
        }
        
        /// <summary>
        /// Like GetCustomDimension, but the points of the first item in analysis order are dropped
        /// before the extremes are taken.
        /// </summary>
        public double GetCustomDimensionWithoutFirstItem(XYZ xAxis, XYZ yAxis)
        {
            var result = 0.0;
            try
            {
                _analyzer.InitAxis(xAxis, yAxis);
                //get all analyed items
                var analyedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
                var allPoints = analyedItems.Skip(1).SelectMany(x => x.GetPoints()).ToList();
                //prendo punti più a destra e più a sinistra
                //sorto i punti
                allPoints.Sort(new XYZ_ByDirectionComparer(xAxis));

                var startPoint = allPoints.FirstOrDefault();
                var endPoint = allPoints.LastOrDefault();
                result = startPoint.GetDistance(endPoint, xAxis);
                
            }
            catch
            {
                // ignored
            }

            return result;
        }
        
        /// <summary>
        /// Returns the width along xAxis of the item that owns the farthest point, measured between
        /// that item's own start and end points.
        /// </summary>
        public double GetCustomDimensionLastItem(XYZ xAxis, XYZ yAxis)
        {
            var result = 0.0;
            try
            {
                var allPoints = GetAllPoints(xAxis, yAxis, out List<CustomJoinItemAnalyzedData> analyzedItems);
                var endPoint = allPoints.LastOrDefault();
                var item = analyzedItems.Find(x =>  x.ContainsPoint(endPoint));
                result = item.StartPoint.GetDistance(item.EndPoint, xAxis);
            }
            catch
            {
                // ignored
            }

            return result;
        }
        
        /// <summary>
        /// Uses the first item in analysis order, not the item holding the lowest point.
        /// CustomTrimmerPassThroughAnalyzer.GetCustomDimensionFirstItem picks by position instead.
        /// </summary>
        public double GetCustomDimensionFirstItem(XYZ xAxis, XYZ yAxis)
        {
            var result = 0.0;
            try
            {
                var allPoints = GetAllPoints(xAxis, yAxis, out List<CustomJoinItemAnalyzedData> analyzedItems);
                var item = analyzedItems.FirstOrDefault();
                result = item.StartPoint.GetDistance(item.EndPoint, xAxis);
            }
            catch
            {
                // ignored
            }
            
            return result;
        }
        
         
       
        

        

        /// <summary>
        /// Splits the join extent around the origin. The bottom delta is measured from the origin
        /// to the lowest point along the negated axis, and the top delta from the origin to the
        /// highest point along xAxis.
        /// </summary>
        public void GetDistanceFromCenter(XYZ xAxis, XYZ yAxis, out double deltaFromCenterToTop, out double deltaFromCenterToBottom)
        {
            deltaFromCenterToBottom = 0;
            deltaFromCenterToTop = 0;

            try
            {
                var allPoints = GetAllPoints(xAxis, yAxis, out List<CustomJoinItemAnalyzedData> _);
                var startPoint = allPoints.FirstOrDefault();
                var endPoint = allPoints.LastOrDefault();
                deltaFromCenterToBottom = XYZ.Zero.GetDistance(startPoint, xAxis.Negate());
                deltaFromCenterToTop = XYZ.Zero.GetDistance(endPoint, xAxis);
            }
            catch
            {
                // ignored
            }
            
        }
    }
}
