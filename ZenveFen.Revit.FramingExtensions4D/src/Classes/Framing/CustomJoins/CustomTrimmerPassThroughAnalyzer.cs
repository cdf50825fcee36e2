/*
 * Finds how far framing can run through a custom trimmer join along the x axis before an item's
 * trimmer type blocks it. It also measures the join's width and the size of its first and last
 * items. The constructor stores the axes and initializes the analyzer once. GetPassThrough relies
 * on that state without setting it again. The two GetCustomDimension methods set the analyzer to
 * the axes they are given, and those axes stay in effect for later GetPassThrough calls until
 * GetWidth restores the stored ones.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomTrimmerPassThroughAnalyzer
    {
        private readonly CustomJoinAnalyzer _analyzer;
        /// <summary>
        /// Stored axes used by GetPassThrough and GetWidth. The per-call axes of the dimension
        /// methods do not replace these fields.
        /// </summary>
        private XYZ _xAxis;
        private XYZ _yAxis;

        public CustomTrimmerPassThroughAnalyzer(CustomConnectionBase customConnection,
            double currentLayerWidth, Document doc,
            XYZ xAxis,XYZ yAxis)
        {
            _analyzer = new CustomJoinAnalyzer(customConnection, currentLayerWidth, doc);
            _xAxis = xAxis;
            _yAxis = yAxis;
            _analyzer.InitAxis(_xAxis, _yAxis);
        }
        
        
        /// <summary>
        /// The header-level variant. Whether a trimmer type lets the given stud type through is
        /// decided by IsTrimmerAllowingToPassAtHeaderLevel.
        /// </summary>
        public bool GetPassThroughTopFromJoinStart(out double passThroughDistance, out double flangeOfElementThatStopsPassThrough,out int indexOfStopingElement, StudType passThroughStudType)
        {
            return GetPassThrough(out passThroughDistance, out flangeOfElementThatStopsPassThrough, out indexOfStopingElement,
                trimmerType => trimmerType.IsTrimmerAllowingToPassAtHeaderLevel(passThroughStudType));
        }
        
        /// <summary>
        /// The sill-level variant. Its predicate ignores stud type.
        /// </summary>
        public bool GetPassThroughBottomFromJoinStart(out double passThroughDistance, out double flangeOfElementThatStopsPassThrough, out int indexOfStopingElement)
        {
            return GetPassThrough(out passThroughDistance, out flangeOfElementThatStopsPassThrough, out indexOfStopingElement,
                trimmerType => trimmerType.IsTrimmerAllowingToPassAtSillLevel());
        }

        /// <summary>
        /// Returns false when an item blocks pass-through, and true when all items allow it. When
        /// true, the distance is the full join extent plus the first item's spacing. When false,
        /// the out values describe the blocking item.
        /// </summary>
        public bool GetPassThrough(out double passThroughDistance, out double flangeOfElementThatStopsPassThrough, out int indexOfStopingElement, Predicate<TrimmerType> trimmerTypeAllowsPassThrough)
        {
            var stopStopsPassThrough = true;
            flangeOfElementThatStopsPassThrough = 0;
            passThroughDistance = 0;
            indexOfStopingElement = -1;
            try
            {
                //get all analyed items
                var analyedItems = _analyzer.AnalyzeZZ(XYZ.Zero, _xAxis);
                var index = 0;
                foreach (var item in analyedItems)
                {
                    //store it
                    flangeOfElementThatStopsPassThrough = _analyzer.GetDimensionInXAxis(item.Item, item.Symbol);
                    indexOfStopingElement = index;
                    //check if we can stop it
                    if(!trimmerTypeAllowsPassThrough(item.Item.JoinItemDefinition.TrimmerData.TrimmerType))
                        //no pass through
                    {
                        // Gives the near face of the blocking item. The item's offset along xAxis
                        // is reduced by half its dimension along x. For example, an offset of 10
                        // with a dimension of 2 gives 10 - 1 = 9.
                        passThroughDistance = (item.TranslationFromZeroXAxis - _xAxis *flangeOfElementThatStopsPassThrough/2)
                            .DotProduct(_xAxis);
                        stopStopsPassThrough = false;
                        indexOfStopingElement = index;
                        return stopStopsPassThrough;
                    }
                    index++;
                }

                // Only reached when every item passes. The spacing of the first item in analysis
                // order is added to the extent. With no items, the spacing stays 0.
                var translation = 0.0;
                var spacingNullable = analyedItems.FirstOrDefault()?.Item.JoinItemDefinition.Spacing;
                if (spacingNullable != null)
                {
                    translation = spacingNullable.Value;
                }
                var allPoints = analyedItems.SelectMany(x => x.GetPoints()).ToList();
                allPoints.Sort(new XYZ_ByDirectionComparer(_xAxis));

                var startPoint = allPoints.FirstOrDefault();
                var endPoint = allPoints.LastOrDefault();
                passThroughDistance = startPoint.GetDistance(endPoint, _xAxis) + translation;
            }
            catch
            {
                // ignored
            }

            return stopStopsPassThrough;
        }
        
        public double GetWidth()
        {
            var result = 0.0;
            try
            {
                // Sets the stored axes again, because a dimension call may have left the analyzer
                // on different ones.
                _analyzer.InitAxis(_xAxis, _yAxis);
                //get all analyed items
                var analyedItems = _analyzer.AnalyzeZZ(XYZ.Zero, _xAxis);
                var allPoints = analyedItems.SelectMany(x => x.GetPoints()).ToList();
                //prendo punti più a destra e più a sinistra
                //sorto i punti
                allPoints.Sort(new XYZ_ByDirectionComparer(_xAxis));
                var startPoint = allPoints.FirstOrDefault();
                var endPoint = allPoints.LastOrDefault();
                result = startPoint.GetDistance(endPoint, _xAxis);
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Unlike the other class's method of the same name, this picks the item that contains the
        /// lowest sorted point, so the result follows position rather than analysis order.
        /// </summary>
        public double GetCustomDimensionFirstItem(XYZ xAxis, XYZ yAxis)
        {
            var result = 0.0;
            try
            {
                _analyzer.InitAxis(xAxis, yAxis);
                var analyedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
                var allPoints = analyedItems.SelectMany(x => x.GetPoints()).ToList();
                allPoints.Sort(new XYZ_ByDirectionComparer(xAxis));
                var startPoint = allPoints.FirstOrDefault();
                var item = analyedItems.Find(x =>  x.ContainsPoint(startPoint));
                result = item.StartPoint.GetDistance(item.EndPoint, xAxis);
            }
            catch
            {
                // ignored
            }
            
            return result;
        }
        
        /// <summary>
        /// Measures the item holding the farthest point along xAxis, between its own start and end
        /// points. The call leaves the analyzer set to the given axes.
        /// </summary>
        public double GetCustomDimensionLastItem(XYZ xAxis, XYZ yAxis)
        {
            var result = 0.0;
            try
            {
                _analyzer.InitAxis(xAxis, yAxis);
                var analyedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
                var allPoints = analyedItems.SelectMany(x => x.GetPoints()).ToList();
                allPoints.Sort(new XYZ_ByDirectionComparer(xAxis));
                var endPoint = allPoints.LastOrDefault();
                var item = analyedItems.Find(x =>  x.ContainsPoint(endPoint));
                result = item.StartPoint.GetDistance(item.EndPoint, xAxis);
            }
            catch
            {
                // ignored
            }

            return result;
        }
        
    }
}
