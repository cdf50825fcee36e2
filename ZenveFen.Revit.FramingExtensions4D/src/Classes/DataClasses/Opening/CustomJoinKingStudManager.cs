/*
 * Gives dimensions for king studs built from custom join definitions, one definition for each side
 * of the opening. The constructor builds one CustomJoinDimensionAnalyzer per side from the left or
 * right custom type and the current layer width. Each method measures with the stored frame
 * vectors. The offset-based results add the wrapped KingStudManager's extra side offset plus the
 * spacing of the first join item that has a count. For every side test, Left selects the left
 * definition and any other FrameSide value, Undefined included, selects the right one.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.GeometryAnalyzer;
using System;
using System.Linq;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class CustomJoinKingStudManager
    {
        public KingStudManager KingStudManager;
        public CustomKingType CustomKingType;

        private readonly FrameVectorBase _fv;

        private readonly CustomJoinDimensionAnalyzer _analyzerLeft;
        private readonly CustomJoinDimensionAnalyzer _analyzerRight;

        public CustomJoinKingStudManager(KingStudManager kingStudManager, CustomKingType customKingType, Document doc, Double currentLayerWidth, FrameVectorBase fv)
        {
            this.KingStudManager = kingStudManager;
            this.CustomKingType = customKingType;
            this._fv = fv;

            this._analyzerLeft = new CustomJoinDimensionAnalyzer(customKingType.CustomKingTypeLeft, currentLayerWidth, doc);
            this._analyzerRight = new CustomJoinDimensionAnalyzer(customKingType.CustomKingTypeRight, currentLayerWidth, doc);
        }


        /// <summary>
        /// Example: an analyzer dimension of 0.5, an additional left offset of 0.1 and a first item
        /// spacing of 0.05 give 0.65 for the left side.
        /// </summary>
        public double GetOffsetWidth(FrameSide side)
        {
            double ret;

            if (side == FrameSide.Left)
            {
                ret = this._analyzerLeft.GetCustomDimension(_fv.LeftToRight, _fv.BottomToTop, false);
            }
            else
            {
                ret = this._analyzerRight.GetCustomDimension(_fv.LeftToRight, _fv.BottomToTop, false);
            }

            ret += GetAdditionalOffset(side);


            return ret;
        }

        /// <summary>
        /// Unlike GetOffsetWidth, this adds no additional offset; it is the raw analyzer measure
        /// without the first item.
        /// </summary>
        public double GetWidthWithoutFirstElement(FrameSide side)
        {
            double ret;

            if (side == FrameSide.Left)
            {
                ret = this._analyzerLeft.GetCustomDimensionWithoutFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            }
            else
            {
                ret = this._analyzerRight.GetCustomDimensionWithoutFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            }

            return ret;
        }


        /// <summary>
        /// Adds the manual king offset stored on KingStudManager for this side to the spacing of
        /// the first join item that has a count.
        /// </summary>
        internal double GetAdditionalOffset(FrameSide side)
        {
            return KingStudManager.GetAdditionalOffset(side) + this.GetFirstItemSpacing(side);
        }

        /// <summary>
        /// Items that are null, lack a JoinItemDefinition, or have a count of zero or less are
        /// skipped. If none is left, the spacing is 0.
        /// </summary>
        private double GetFirstItemSpacing(FrameSide side)
        {
            double? firstDimension;
            if (side == FrameSide.Left)
            {
                firstDimension =
                    CustomKingType.CustomKingTypeLeft.Definition.Items.FirstOrDefault(x =>
                        x?.JoinItemDefinition?.Count > 0)?.JoinItemDefinition.Spacing;
            }
            else
            {
                firstDimension =
                    CustomKingType.CustomKingTypeRight.Definition.Items.FirstOrDefault(x =>
                        x?.JoinItemDefinition?.Count > 0)?.JoinItemDefinition.Spacing;
            }

            if (firstDimension.HasValue)
            {
                return firstDimension.Value;
            }

            return 0;
        }


        /// <summary>
        /// Distance to the middle of the last king item, shifted by the same additional offset that
        /// GetOffsetWidth uses.
        /// </summary>
        public double GetDistanceToLastKingCenter(FrameSide side)
        {
            double ret;

            if (side == FrameSide.Left)
            {
                ret = this._analyzerLeft.GetCustomDimensionToLastMidPoint(_fv.LeftToRight, _fv.BottomToTop);
            }
            else
            {
                ret = this._analyzerRight.GetCustomDimensionToLastMidPoint(_fv.LeftToRight, _fv.BottomToTop);
            }

            ret += GetAdditionalOffset(side);

            return ret;
        }

        /// <summary>
        /// This measure and GetLastItemDimension return the analyzer values as they are, with no
        /// additional offset.
        /// </summary>
        public double GetFirstItemDimension(FrameSide side)
        {
            double ret;

            if (side == FrameSide.Left)
            {
                ret = this._analyzerLeft.GetCustomDimensionFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            }
            else
            {
                ret = this._analyzerRight.GetCustomDimensionFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            }

            return ret;
        }

        public double GetLastItemDimension(FrameSide side)
        {
            double ret;

            if (side == FrameSide.Left)
            {
                ret = this._analyzerLeft.GetCustomDimensionLastItem(_fv.LeftToRight, _fv.BottomToTop);
            }
            else
            {
                ret = this._analyzerRight.GetCustomDimensionLastItem(_fv.LeftToRight, _fv.BottomToTop);
            }

            return ret;
        }

        /// <summary>
        /// A side counts as present when its join definition produces at least one beam in total.
        /// </summary>
        public bool HasCount(FrameSide side)
        {
            if (side == FrameSide.Left)
            {
                return this.CustomKingType.CustomKingTypeLeft.Definition.GetTotalBeamCount() > 0;
            }

            return this.CustomKingType.CustomKingTypeRight.Definition.GetTotalBeamCount() > 0;
        }

        /// <summary>
        /// True if either side has at least one beam.
        /// </summary>
        public bool HasCount()
        {
            if (this.HasCount(FrameSide.Left))
            {
                return true;
            }

            if (this.HasCount(FrameSide.Right))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Beam lookup is handed to the wrapped KingStudManager, so only beams that manager tracks
        /// are returned.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return KingStudManager.GetAllBeams(doc);
        }



    }
}
