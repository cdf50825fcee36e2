/*
 * Pairs a trimmer stud manager with a custom top/bottom trimmer type that has separate Left and
 * Right connection definitions, and answers size questions for either side. One dimension analyzer
 * per side is built at construction from the current layer width, and each measuring method picks
 * the analyzer by side; any side other than Left uses the Right one. Most dimensions are measured
 * along the frame vectors passed in, and several add the spacing of the side's first counted item.
 * Beam queries are passed on to the wrapped manager.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class CustomTopBottomTrimmerStudManager
    {
        public TrimmerStudManager TopBottomTrimmerStudManager;
        public CustomTopBottomTrimmerType CustomType;
        /// <summary>
        /// Frame direction vectors, fixed at construction, along which the block dimensions are
        /// measured.
        /// </summary>
        private readonly GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;
        /// <summary>
        /// Built once per side from the custom type's Left and Right definitions, so later changes
        /// to the layer width do not reach them.
        /// </summary>
        private readonly FramingExtensions4D.Classes.Framing.CustomJoins.CustomJoinDimensionAnalyzer _analyzerLeft;
        private readonly FramingExtensions4D.Classes.Framing.CustomJoins.CustomJoinDimensionAnalyzer _analyzerRight;
        private double _currentLayerWidth;

        public CustomTopBottomTrimmerStudManager(TrimmerStudManager topBottomTrimmerStudManager, CustomTopBottomTrimmerType customType, Document doc, double currentLayerWidth, GeometryAnalyzer.ValueObjects.FrameVectorBase  fv)
        {
            _currentLayerWidth = currentLayerWidth;
            TopBottomTrimmerStudManager = topBottomTrimmerStudManager;
            CustomType = customType;
            _fv = fv;
            _analyzerLeft = new Framing.CustomJoins.CustomJoinDimensionAnalyzer(customType.Left, currentLayerWidth, doc);
            _analyzerRight = new Framing.CustomJoins.CustomJoinDimensionAnalyzer(customType.Right, currentLayerWidth, doc);
        }

        /// <summary>
        /// Returns only the flange value from the out parameter and drops the distance; on failure
        /// the result is 0.0.
        /// </summary>
        public double GetLastConnectableElementFlange(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side)
        {
            var surroundingObjDepth = 0.0;
            GetToLastConnectableMidPoint(side, out surroundingObjDepth);
            return surroundingObjDepth;
        }

        /// <summary>
        /// Distance from the join end to the pass-through point plus the first-item spacing; unlike
        /// the other measurements it uses the fixed X and Y basis vectors instead of the frame
        /// vectors. Any exception returns 0.0.
        /// </summary>
        public double GetToLastConnectableMidPoint(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side, out double flangeOfElementThatStopsPassThrough)
        {
            // Preset so the out value already holds 0.0 before the analyzer call.
            flangeOfElementThatStopsPassThrough = 0.0;
            try
            {
                var analyzer = _analyzerLeft;

                if (side != Frame.FrameSide.Left)
                {
                    analyzer = _analyzerRight;
                }

                int counter;
                var res = analyzer.GetPassThroughFromJoinEnd(Autodesk.Revit.DB.XYZ.BasisX, Autodesk.Revit.DB.XYZ.BasisY,
                    out flangeOfElementThatStopsPassThrough, out counter);

                // adds first item spacing
                var resWithSpacing = res + GetFirstItemSpacing(side);
                return resWithSpacing;
            }
            catch
            {
            }

            return 0.0;
        }

        /// <summary>
        /// Example: a dimension of 0.5 with a first-item spacing of 0.1 gives 0.6, or 0.5 when the
        /// spacing is left out. There is no try block, so analyzer exceptions reach the caller,
        /// unlike BlockAnalyzer.
        /// </summary>
        public double GetBlockWidth(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side, bool withFirstItemSpacing = true)
        {
            double res;

            if (side == ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left)
            {
                res = _analyzerLeft.GetCustomDimension(_fv.LeftToRight, _fv.BottomToTop, false);
            }
            else
            {
                res = _analyzerRight.GetCustomDimension(_fv.LeftToRight, _fv.BottomToTop, false);
            }

            if (withFirstItemSpacing)
            {
                res += GetAdditionalOffset(side);
            }

            return res;
        }



        /// <summary>
        /// Dimension of the block without its first item; no spacing is added.
        /// </summary>
        public double GetWidthWithoutFirstElement(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side)
        {
            double res;
            if (side == ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left)
            {
                res = _analyzerLeft.GetCustomDimensionWithoutFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            }
            else
            {
                res = _analyzerRight.GetCustomDimensionWithoutFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            }

            return res;
        }

        /// <summary>
        /// Right now the offset is exactly the first-item spacing; GetBlockWidth and
        /// GetDistanceToLastKingCenter both add it.
        /// </summary>
        internal double GetAdditionalOffset(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side)
        {
            return GetFirstItemSpacing(side);
        }

        /// <summary>
        /// For the chosen side, the spacing of the first item whose definition has Count above
        /// zero, or 0.0 when no item qualifies.
        /// </summary>
        public double GetFirstItemSpacing(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side)
        {
            if (side == ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left)
            {
                var res = CustomType.Left.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.JoinItemDefinition.Spacing;
                if (res != null) return res.Value;
            }
            else
            {
                var res = CustomType.Right.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.JoinItemDefinition.Spacing;
                if (res != null) return res.Value;
            }

            return 0.0;
        }

        /// <summary>
        /// Distance to the midpoint of the last item plus the first-item spacing, measured along
        /// the frame vectors.
        /// </summary>
        public double GetDistanceToLastKingCenter(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side)
        {
            double res;

            if (side == ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left)
            {
                res = _analyzerLeft.GetCustomDimensionToLastMidPoint(_fv.LeftToRight, _fv.BottomToTop);
            }
            else
            {
                res = _analyzerRight.GetCustomDimensionToLastMidPoint(_fv.LeftToRight, _fv.BottomToTop);
            }

            return res + GetAdditionalOffset(side);
        }

        public double GetFirstItemDimension(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side)
        {
            double res;
            if (side == ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left)
            {
                res = _analyzerLeft.GetCustomDimensionFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            }
            else
            {
    
                res = _analyzerRight.GetCustomDimensionFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            }

            return res;
        }

        public double GetLastItemDimension(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side)
        {
            double res;
            if (side == ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left)
            {
                res = _analyzerLeft.GetCustomDimensionLastItem(_fv.LeftToRight, _fv.BottomToTop);
            }
            else
            {
                res = _analyzerRight.GetCustomDimensionLastItem(_fv.LeftToRight, _fv.BottomToTop);
            }

            return res;
        }

        /// <summary>
        /// True when the side's definition holds at least one beam; any side other than Left is
        /// checked against Right.
        /// </summary>
        public bool HasCount(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side)
        {
            if (side == ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left)
            {
                return CustomType.Left.Definition.GetTotalBeamCount() > 0;
            }
            else
            {
                return CustomType.Right.Definition.GetTotalBeamCount() > 0;
            }
        }

        /// <summary>
        /// True when either side has at least one beam.
        /// </summary>
        public bool HasCount()
        {
            return this.HasCount(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left) || this.HasCount(ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Right);
        }

        /// <summary>
        /// Passes a null filter, so beams from both stud groups of the wrapped manager are
        /// returned.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return TopBottomTrimmerStudManager.GetAllBeams(doc, null);
        }
    }
}
