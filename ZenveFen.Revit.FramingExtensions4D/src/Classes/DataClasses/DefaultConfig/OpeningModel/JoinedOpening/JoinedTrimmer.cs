using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    /// <summary>
    /// The trimmers between two joined openings: those of the left opening, those in the middle
    /// (upright and turned) and those of the right opening. The older layered settings of each
    /// group stand beside the custom joints made from them.
    /// </summary>
    public class JoinedTrimmer
    {
        private JoinedTrimmerLayeredTypes<SerializedTrimmerItem> _left = new JoinedTrimmerLayeredTypes<SerializedTrimmerItem>();
        private JoinedTrimmerLayeredTypes<SerializedTrimmerItem> _center = new JoinedTrimmerLayeredTypes<SerializedTrimmerItem>();
        private JoinedTrimmerLayeredTypes<SerializedTrimmerItem> _right = new JoinedTrimmerLayeredTypes<SerializedTrimmerItem>();
        private JoinedTrimmerLayeredTypes<SerializedTrimmerItem> _centerRotated = new JoinedTrimmerLayeredTypes<SerializedTrimmerItem>();
        private CustomTrimmerType _leftCustom;
        private CustomTrimmerType _centerCustom;
        private CustomTrimmerType _rightCustom;
        private CustomTrimmerType _centerCustomRotated;

        /// <summary>
        /// Whether the offsets of the openings' sides count in the gap between them.
        /// </summary>
        public bool IncludeOpeningSideOffsets { get; set; } = true;

        public bool IsPreassembled { get; set; }

        /// <summary>
        /// The type that the trimmers take when one type is set for them all.
        /// </summary>
        public SerizlizedMainTrimmerType MainTrimmerType { get; set; }

        public JoinedTrimmerLayeredTypes<SerializedTrimmerItem> Left
        {
            get => WithOneType(_left);
            set => _left = value;
        }

        public JoinedTrimmerLayeredTypes<SerializedTrimmerItem> Center
        {
            get => WithOneType(_center);
            set => _center = value;
        }

        public JoinedTrimmerLayeredTypes<SerializedTrimmerItem> Right
        {
            get => WithOneType(_right);
            set => _right = value;
        }

        public JoinedTrimmerLayeredTypes<SerializedTrimmerItem> CenterRotated
        {
            get => WithOneType(_centerRotated);
            set => _centerRotated = value;
        }

        /// <summary>
        /// The custom trimmers of the left opening; until set, those made from Left.
        /// </summary>
        public CustomTrimmerType LeftCustom
        {
            get => _leftCustom ?? (_leftCustom = new CustomTrimmerType(Left, false));
            set => _leftCustom = value;
        }

        public CustomTrimmerType CenterCustom
        {
            get => _centerCustom ?? (_centerCustom = new CustomTrimmerType(Center, false));
            set => _centerCustom = value;
        }

        public CustomTrimmerType RightCustom
        {
            get => _rightCustom ?? (_rightCustom = new CustomTrimmerType(Right, false));
            set => _rightCustom = value;
        }

        public CustomTrimmerType CenterCustomRotated
        {
            get => _centerCustomRotated ?? (_centerCustomRotated = new CustomTrimmerType(CenterRotated, true));
            set => _centerCustomRotated = value;
        }

        /// <summary>
        /// How far a sill passes into the trimmers of one opening (the left one with left, seen
        /// from the gap): false when a trimmer stops it, and then distanceToStop reaches that
        /// trimmer's near face, lengthen is its width, and the sill meets it in an L at the first
        /// trimmer and in a T further in. True when nothing stops it, with distanceToStop across
        /// all of them. wholeElementsWidth is the width of all the trimmers.
        /// </summary>
        public bool GetPassThroughDistanceBottom(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween, Document doc, ToolSettings toolSettings,
            double coreLayerWidth, out double distanceToStop, out double lengthen, out double wholeElementsWidth,
            out TwoElementsConnectionType connection, bool left, bool fromJoinStart = true)
        {
            var analyzer = GetAnalyzer(fv, inBetween, doc, coreLayerWidth, left, fromJoinStart);
            bool passes = analyzer.GetPassThroughBottomFromJoinStart(out distanceToStop, out lengthen, out int stoppingIndex);
            wholeElementsWidth = analyzer.GetWidth();
            connection = GetConnection(passes, stoppingIndex);
            return passes;
        }

        /// <summary>
        /// As GetPassThroughDistanceBottom, for a header of the given stud type.
        /// </summary>
        public bool GetPassThroughDistanceTop(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween, Document doc, ToolSettings toolSettings,
            double coreLayerWidth, out double distanceToStop, out double lengthen, out double wholeElementsWidth, StudType headerStudType,
            out TwoElementsConnectionType connection, bool left, bool fromJoinStart = true)
        {
            var analyzer = GetAnalyzer(fv, inBetween, doc, coreLayerWidth, left, fromJoinStart);
            bool passes = analyzer.GetPassThroughTopFromJoinStart(out distanceToStop, out lengthen, out int stoppingIndex, headerStudType);
            wholeElementsWidth = analyzer.GetWidth();
            connection = GetConnection(passes, stoppingIndex);
            return passes;
        }

        /// <summary>
        /// The distance from the outer face of the side trimmers to the outer face of the middle
        /// ones: the spacing that the middle trimmers keep from those before them.
        /// </summary>
        public double GetDistanceFromSideOuterToOuterMiddle(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween, Document doc, double coreLayerWidth)
        {
            var items = CenterCustom?.CustomTypeLeft?.Definition?.Items;
            return items != null && items.Count > 0 ? items[0].JoinItemDefinition?.Spacing ?? 0 : 0;
        }

        private CustomTrimmerPassThroughAnalyzer GetAnalyzer(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween, Document doc, double coreLayerWidth, bool left, bool fromJoinStart)
        {
            bool useLeft = inBetween != null && inBetween.InsertFromRight ? !left : left;
            CustomTrimmerConnection connection = (useLeft ? LeftCustom : RightCustom)?.CustomTypeLeft;
            XYZ xAxis = left == fromJoinStart ? fv.LeftToRight : fv.LeftToRight.Negate();
            return new CustomTrimmerPassThroughAnalyzer(connection, coreLayerWidth, doc, xAxis, fv.Normal);
        }

        private static TwoElementsConnectionType GetConnection(bool passes, int stoppingIndex)
        {
            if (passes)
            {
                return TwoElementsConnectionType.None;
            }

            return stoppingIndex <= 0 ? TwoElementsConnectionType.L : TwoElementsConnectionType.T;
        }

        private static JoinedTrimmerLayeredTypes<SerializedTrimmerItem> WithOneType(JoinedTrimmerLayeredTypes<SerializedTrimmerItem> layeredTypes)
        {
            if (layeredTypes.Types == null)
            {
                layeredTypes.Types = new List<SerializedTrimmerItem>();
            }

            if (layeredTypes.Types.Count == 0)
            {
                layeredTypes.Types.Add(new SerializedTrimmerItem());
            }

            return layeredTypes;
        }
    }
}
