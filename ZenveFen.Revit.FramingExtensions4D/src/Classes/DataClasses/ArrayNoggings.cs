using System;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// One array of noggings: from which end of the frame it runs, how many rows, the spacing
    /// between them and the offset of the first row, and how the offset is measured on a sloped
    /// frame (along the slope, vertically or horizontally; at the centre, top or bottom of the
    /// layer).
    /// </summary>
    public partial class ArrayNoggings
    {
        public ArrayNoggings()
        {
        }

        public ArrayNoggings(ArrayNoggings other)
        {
            if (other == null)
            {
                return;
            }
            ArrayDirection = other.ArrayDirection;
            Number = other.Number;
            Spacing = other.Spacing;
            Offset = other.Offset;
            MeasureOffsetsTo = other.MeasureOffsetsTo;
            AttachToTopBottomPlateSide = other.AttachToTopBottomPlateSide;
            AttachToSideAdditionalOffset = other.AttachToSideAdditionalOffset;
            AsStudSpacingAndOffset = other.AsStudSpacingAndOffset;
            OffsetCalculationType = other.OffsetCalculationType;
            OffsetMeasurementLevel = other.OffsetMeasurementLevel;
            AdditionalSlopedOffsetType = other.AdditionalSlopedOffsetType;
            CutType = other.CutType;
            ArrayInRows = other.ArrayInRows;
        }

        public ArrayFromTopBottom ArrayDirection { get; set; } = ArrayFromTopBottom.None;

        /// <summary>The number of rows.</summary>
        public int Number { get; set; } = 1;

        public double Spacing { get; set; } = 2;

        /// <summary>The distance of the first row from the end the array starts at.</summary>
        public double Offset { get; set; } = 4;

        /// <summary>The edge of the nogging that the offset is measured to.</summary>
        public MeasureTo MeasureOffsetsTo { get; set; } = MeasureTo.Center;

        /// <summary>The first row sits on the top or bottom plate instead of at the offset.</summary>
        public bool AttachToTopBottomPlateSide { get; set; }

        public double AttachToSideAdditionalOffset { get; set; }

        /// <summary>A single vertical nogging takes the spacing and offset of the studs.</summary>
        public bool AsStudSpacingAndOffset { get; set; }

        /// <summary>How offset and spacing are measured on a sloped frame.</summary>
        public OffsetType OffsetCalculationType { get; set; } = OffsetType.BySlope;

        /// <summary>The face of the layer at which a vertical offset is measured.</summary>
        public ArrayNoggingOffsetType OffsetMeasurementLevel { get; set; } = ArrayNoggingOffsetType.OnLayerCenter;

        public AdditionalSlopedOffsetType AdditionalSlopedOffsetType { get; set; } = AdditionalSlopedOffsetType.None;

        public BridgingCutType CutType { get; set; }

        /// <summary>The noggings stand in rows one over another instead of along the frame.</summary>
        public bool ArrayInRows { get; set; }

        /// <summary>
        /// The distance along the frame (up the slope) that an offset measured in this array's way
        /// covers: a vertical rise divided by the sine of the slope, a horizontal run by its
        /// cosine. On a frame that is not sloped the distance is the offset itself.
        /// </summary>
        public double RecalculateOffsetByCalculationType(double offset, double frameHostSlope)
        {
            switch (OffsetCalculationType)
            {
                case OffsetType.Vertically:
                    double sin = Math.Sin(frameHostSlope);
                    return Math.Abs(sin) < 1e-9 ? offset : offset / sin;
                case OffsetType.Horizontally:
                    double cos = Math.Cos(frameHostSlope);
                    return Math.Abs(cos) < 1e-9 ? offset : offset / cos;
                default:
                    return offset;
            }
        }

        /// <summary>The reverse of RecalculateOffsetByCalculationType: a distance along the slope in this array's measure.</summary>
        public double ConvertOffsetBySlopeToOffsetCalculationType(double offsetBySlope, double frameHostSlope)
        {
            switch (OffsetCalculationType)
            {
                case OffsetType.Vertically:
                    double sin = Math.Sin(frameHostSlope);
                    return Math.Abs(sin) < 1e-9 ? offsetBySlope : offsetBySlope * sin;
                case OffsetType.Horizontally:
                    return offsetBySlope * Math.Cos(frameHostSlope);
                default:
                    return offsetBySlope;
            }
        }

        /// <summary>
        /// The depth that a sloped frame adds to the offset: half or all of the depth of the
        /// nogging's section (its width when turned by 90 degrees); nothing on a frame that is not
        /// sloped.
        /// </summary>
        public double GetAdditionalOffsetBySlope(double frameHostSlope, FamilySymbol symbol, bool rotate90)
        {
            if (symbol == null || Math.Abs(frameHostSlope) < 1e-9 || AdditionalSlopedOffsetType == AdditionalSlopedOffsetType.None)
            {
                return 0;
            }
            double depth = rotate90 ? ZenveFen.ElementUtils.BeamUtils.GetB(symbol) : ZenveFen.ElementUtils.BeamUtils.GetH(symbol);
            return AdditionalSlopedOffsetType == AdditionalSlopedOffsetType.HalfDepth ? depth / 2 : depth;
        }

        /// <summary>
        /// Whether the offset must be moved to the face of the layer it is measured at: on a
        /// sloped frame, with a layer, measured at its top or bottom.
        /// </summary>
        public bool IsOffsetTypeRecalculationNeeded(TotalFrame frame, double currentLayerWidth)
        {
            double slope = frame?.CommonWallFrameInfo?.FrameHostSlope ?? 0;
            return Math.Abs(slope) > 1e-9 && currentLayerWidth > 1e-9 && OffsetMeasurementLevel != ArrayNoggingOffsetType.OnLayerCenter;
        }

        /// <summary>
        /// The offset moved from the face of the layer it was measured at to the layer's centre:
        /// a point measured vertically at the top face lies half the layer width times the tangent
        /// of the slope further along the slope than the point under it at the centre (nearer at the
        /// bottom face). Only offsets of noggings placed vertically move; towards the start of the
        /// array for an array from the top.
        /// </summary>
        public double ApplyOffsetLevelDelta(double currentLayerWidth, double frameHostSlope, ArrayNoggings arrayNoggings, ExternalInternalType externalInternalType, double offset)
        {
            ArrayNoggings array = arrayNoggings ?? this;
            if (externalInternalType != ExternalInternalType.Vertically)
            {
                return offset;
            }
            double level;
            switch (array.OffsetMeasurementLevel)
            {
                case ArrayNoggingOffsetType.OnLayerTop:
                    level = currentLayerWidth / 2;
                    break;
                case ArrayNoggingOffsetType.OnLayerBottom:
                    level = -currentLayerWidth / 2;
                    break;
                default:
                    return offset;
            }
            double delta = level * Math.Tan(frameHostSlope);
            return array.ArrayDirection.IsFromTop() ? offset - delta : offset + delta;
        }
    }
}
