using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Lays out the members of a custom join from an origin: the members of each entry side by side
    /// along the x axis, the entry's spacing before its first member, and each member moved across
    /// the layer along the y axis as its rotated position puts it. Distances along x and y may be
    /// recalculated (for members laid by a slope) by the methods given to the constructor.
    /// </summary>
    public class CustomJoinAnalyzer
    {
        private readonly CustomConnectionBase _connection;
        private readonly double _currentLayerWidth;
        private readonly Document _doc;
        private readonly Func<double, double> _xPlaceTransformMethod;
        private readonly Func<double, double> _yPlaceTransformMethod;
        private Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> _yAxisSymbolSizeRecalculator;
        private XYZ _xAxis = XYZ.BasisX;
        private XYZ _yAxis = XYZ.BasisY;

        public CustomJoinAnalyzer(CustomConnectionBase connection, double currentLayerWidth, Document doc,
            Func<double, double> xPlaceTransformMethod = null, Func<double, double> yPlaceTransformMethod = null)
        {
            _connection = connection;
            _currentLayerWidth = currentLayerWidth;
            _doc = doc;
            _xPlaceTransformMethod = xPlaceTransformMethod;
            _yPlaceTransformMethod = yPlaceTransformMethod;
        }

        /// <summary>For the frame that the manager frames: its current layer width and its document.</summary>
        public CustomJoinAnalyzer(CustomConnectionBase connection, WallFramingManager frameManager,
            Func<double, double> xPlaceTransformMethod = null, Func<double, double> yPlaceTransformMethod = null)
            : this(connection, frameManager.Frame.GetCurrentLayerWidth(), frameManager.FrameHost.Document, xPlaceTransformMethod, yPlaceTransformMethod)
        {
        }

        public void InitAxis(XYZ xAxis, XYZ yAxis)
        {
            _xAxis = xAxis;
            _yAxis = yAxis;
        }

        /// <summary>
        /// Gives the depth that a member takes along the y axis instead of its symbol's size.
        /// </summary>
        public void SetYAxisSymbolSizeRecalculator(Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> recalculator)
        {
            _yAxisSymbolSizeRecalculator = recalculator;
        }

        /// <summary>
        /// The member's size along the x axis: its H when rotated 90 degrees, else its B.
        /// </summary>
        public double GetDimensionInXAxis(CustomJoinItemWithType item, FamilySymbolAndDimensionData symbol)
        {
            if (symbol == null)
            {
                return 0;
            }
            return TransformX(item?.JoinItemDefinition?.Rotate90 == true ? symbol.H : symbol.B);
        }

        /// <summary>
        /// The member's size along the y axis: its B when rotated 90 degrees, else its H.
        /// </summary>
        public double GetDimensionInYAxis(CustomJoinItemWithType item, FamilySymbolAndDimensionData symbol)
        {
            if (symbol == null)
            {
                return 0;
            }
            if (_yAxisSymbolSizeRecalculator != null)
            {
                return _yAxisSymbolSizeRecalculator(item, symbol);
            }
            return TransformY(item?.JoinItemDefinition?.Rotate90 == true ? symbol.B : symbol.H);
        }

        /// <summary>
        /// The spacing before the first entry that places members.
        /// </summary>
        public double GetFirstItemSpacing()
        {
            var first = GetItems().FirstOrDefault(x => x.JoinItemDefinition.Count > 0);
            return first == null ? 0 : TransformX(first.JoinItemDefinition.Spacing);
        }

        /// <summary>
        /// The members laid from the origin along the x axis, with the y axis of InitAxis.
        /// </summary>
        public List<CustomJoinItemAnalyzedData> AnalyzeZZ(XYZ origin, XYZ xAxis)
        {
            return Lay(origin, xAxis, _yAxis, _yAxis, 0, -1);
        }

        /// <summary>
        /// The members of a join at a frame end: laid from the origin along the x axis (only those
        /// of the entry of that index, when it is not negative).
        /// </summary>
        public List<CustomJoinItemAnalyzed> AnalyzeEnd(XYZ origin, XYZ xAxis, XYZ yAxis, int index = -1)
        {
            InitAxis(xAxis, yAxis);
            return Lay(origin, xAxis, yAxis, yAxis, 0, index).Cast<CustomJoinItemAnalyzed>().ToList();
        }

        /// <summary>
        /// The members of a join in a T (a block on a line): laid along the x axis and centred on the
        /// origin, the external side along externalAxis, all moved along y by extraTranslationY.
        /// </summary>
        public List<CustomJoinItemAnalyzed> AnalyzeT(XYZ origin, XYZ xAxis, XYZ yAxis, XYZ externalAxis, double extraTranslationY = 0)
        {
            InitAxis(xAxis, yAxis);
            var items = Lay(origin, xAxis, yAxis, externalAxis, extraTranslationY, -1);
            if (items.Count > 0)
            {
                double start = (items.First().StartPoint - origin).DotProduct(xAxis);
                double end = (items.Last().EndPoint - origin).DotProduct(xAxis);
                XYZ shift = xAxis * (-(start + end) / 2);
                foreach (var item in items)
                {
                    item.StartPoint += shift;
                    item.MidPoint += shift;
                    item.EndPoint += shift;
                    item.TranslationFromZeroXAxis += shift;
                }
            }
            return items.Cast<CustomJoinItemAnalyzed>().ToList();
        }

        private List<CustomJoinItemAnalyzedData> Lay(XYZ origin, XYZ xAxis, XYZ yAxis, XYZ externalAxis, double extraTranslationY, int entryIndex)
        {
            var result = new List<CustomJoinItemAnalyzedData>();
            var items = GetItems();
            double cursor = 0;
            int index = 0;
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var definition = item.JoinItemDefinition;
                if (definition.Count <= 0 || (entryIndex >= 0 && entryIndex != i))
                {
                    continue;
                }
                var symbol = new FamilySymbolAndDimensionData(item.TypeDefinition?.GetSymbol(_doc, _currentLayerWidth));
                double size = GetDimensionInXAxis(item, symbol);
                var translations = new RotatedYCustomJoinItemTranslations(definition.RotatedPosition);
                translations.SetIsExternalInternal(externalAxis, yAxis);
                XYZ yTranslation = yAxis * (GetYOffset(item, symbol, translations.IsExternalInternal) + extraTranslationY);
                cursor += TransformX(definition.Spacing);
                for (int inGroup = 0; inGroup < definition.Count; inGroup++)
                {
                    double mid = cursor + size / 2;
                    result.Add(new CustomJoinItemAnalyzedData
                    {
                        Item = item,
                        Symbol = symbol,
                        Index = index++,
                        IndexInGroup = inGroup,
                        IsExternalInternal = translations.IsExternalInternal,
                        StartPoint = origin + xAxis * cursor,
                        MidPoint = origin + xAxis * mid,
                        EndPoint = origin + xAxis * (cursor + size),
                        TranslationFromZeroXAxis = xAxis * mid,
                        TranslationFromXAxisToYAxis = yTranslation,
                    });
                    cursor += size;
                }
            }
            return result;
        }

        /// <summary>
        /// How far the member's centre lies from the layer's middle along the y axis. An upright
        /// member fills the layer from its middle; one laid flat (rotated 90 degrees) lies at the
        /// face of its rotated position (or outside it, or against the middle line). yAxisSide says
        /// whether the y axis points to the external side (External), away from it (Internal) or
        /// across it (Center).
        /// </summary>
        private double GetYOffset(CustomJoinItemWithType item, FamilySymbolAndDimensionData symbol, JoinItemRotatedPositionType yAxisSide)
        {
            var definition = item.JoinItemDefinition;
            if (!definition.Rotate90 || yAxisSide == JoinItemRotatedPositionType.Center)
            {
                return 0;
            }
            double depth = GetDimensionInYAxis(item, symbol);
            double halfLayer = TransformY(_currentLayerWidth) / 2;
            double offset;
            switch (definition.RotatedPosition)
            {
                case JoinItemRotatedPositionType.External:
                    offset = halfLayer - depth / 2;
                    break;
                case JoinItemRotatedPositionType.Internal:
                    offset = -(halfLayer - depth / 2);
                    break;
                case JoinItemRotatedPositionType.ExternalOutside:
                    offset = halfLayer + depth / 2;
                    break;
                case JoinItemRotatedPositionType.InternalOutside:
                    offset = -(halfLayer + depth / 2);
                    break;
                case JoinItemRotatedPositionType.CenterExternal:
                    offset = depth / 2;
                    break;
                case JoinItemRotatedPositionType.CenterInternal:
                    offset = -depth / 2;
                    break;
                default:
                    offset = 0;
                    break;
            }
            return yAxisSide == JoinItemRotatedPositionType.External ? offset : -offset;
        }

        private List<CustomJoinItemWithType> GetItems()
        {
            var items = _connection?.Definition?.Items;
            return items == null
                ? new List<CustomJoinItemWithType>()
                : items.Where(x => x?.JoinItemDefinition != null).ToList();
        }

        private double TransformX(double distance) => _xPlaceTransformMethod?.Invoke(distance) ?? distance;

        private double TransformY(double distance) => _yPlaceTransformMethod?.Invoke(distance) ?? distance;
    }
}
