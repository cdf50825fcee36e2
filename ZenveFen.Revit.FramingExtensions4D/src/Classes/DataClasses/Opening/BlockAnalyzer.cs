/*
 * Measures the width of a custom connection block inside a frame. The constructor builds a
 * dimension analyzer from the connection type and the frame's current layer width, and widths are
 * measured along the frame's left-to-right and bottom-to-top vectors. The width can include the
 * spacing of the first item that has a count, and any failure yields 0.0.
 */
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class BlockAnalyzer
    {
        public CustomConnectionBase CustomType;
        private readonly GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;
        private readonly CustomJoinDimensionAnalyzer _analyzer;
        private double _currentLayerWidth;
        private Document _doc;

        public BlockAnalyzer(CustomConnectionBase customType, TotalFrame frame, Document doc)
        {
            CustomType = customType;
            _currentLayerWidth = frame.GetCurrentLayerWidth();
            _fv = frame.CommonWallFrameInfo.FrameV;
            _doc = doc;
            _analyzer = new CustomJoinDimensionAnalyzer(customType, _currentLayerWidth, doc);
        }

        /// <summary>
        /// Example: a measured dimension of 0.5 and a first-item spacing of 0.1 give 0.6, or 0.5
        /// with withFirstItemSpacing false; any exception returns 0.0.
        /// </summary>
        public double GetBlockWidth(bool withFirstItemSpacing = true)
        {
            try
            {
                var res = _analyzer.GetCustomDimension(_fv.LeftToRight, _fv.BottomToTop, false);

                if (withFirstItemSpacing)
                {
                    res += GetFirstItemSpacing();
                }

               
                return res;
            }
            catch
            {
            }

            return 0.0;
        }

        public double GetFirstItemSpacing()
        {
            try
            {
                // Takes the first item whose definition has Count above zero, skipping null items;
                // with counts 0 and 2, the spacing of the second item is used. With no such item
                // the result is 0.0.
                var res = CustomType.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.JoinItemDefinition.Spacing;
                if (res != null) return res.Value;
            }
            catch
            {
            }

            return 0.0;
        }
    }
}
