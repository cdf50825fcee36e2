/*
 * Holds the custom trimmer type of an opening's trimmers and answers width, pass-through,
 * dimension and beam-binding queries for its left and right side. Most queries go to a
 * CustomTypeLeftRightSideAnalyzer that InitCustomTypeAnalyzer builds from CustomTrimmerType. The
 * type must be set and the analyzer built before any of those methods is called, because until
 * then they throw on the null analyzer. Widths are the analyzer's width plus the spacing of the
 * type's first item.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer
{
    
    public class SingleTrimmerStudManager : TrimmerStudManager
    {
        /// <summary>
        /// Read when the analyzer is built, and read directly by the count, spacing and clearing
        /// methods, so those need it non-null.
        /// </summary>
        public CustomTrimmerType CustomTrimmerType;
        /// <summary>
        /// Null until InitCustomTypeAnalyzer runs; each later call replaces it.
        /// </summary>
        private CustomTypeLeftRightSideAnalyzer _customTypeAnalyzer;

        public bool IsPreassembled { get; set; }

        public string InBetweenUid { get; set; }


        public TrimmerType InternalSecondRowTrimmerType { get; set; } = TrimmerType.BottomFrameToTopFrame;

        public SingleTrimmerStudManager()
        {
        }

        public SingleTrimmerStudManager(int count) : base(count)
        {
        }

        /// <summary>
        /// Builds from CustomTrimmerType as it is at this moment, and throws if it is null.
        /// </summary>
        public void InitCustomTypeAnalyzer(double currentLayerWidth, Document doc, FrameVectorBase fv)
        {
            _customTypeAnalyzer = new CustomTypeLeftRightSideAnalyzer(CustomTrimmerType, currentLayerWidth, doc, fv);
        }




        public bool GetPassThroughDistanceTop(Document doc, out double distance, out double lastElementsB, StudType topStudType, FrameSide side)
        {
            return _customTypeAnalyzer.GetPassThroughDistanceTop(doc, out distance, out lastElementsB, topStudType, side);
        }

        public bool GetPassThroughDistanceBottom(Document doc, out double distance, out double lastElementsB, FrameSide side)
        {
            return _customTypeAnalyzer.GetPassThroughDistanceBottom(doc, out distance, out lastElementsB, side);
        }

        /// <summary>Whether the trimmers of the side pass the header of the stud type, as the pass-through analysis says.</summary>
        public bool TopCanPassThrough(Document doc, StudType topStudType, FrameSide side)
        {
            // Passing out double selects the overload that returns the stopping flange, so the
            // stopping instance is not looked up in the segments.
            return GetPassThroughDistanceTop(doc, out _, out double _, topStudType, side);
        }

        /// <summary>Whether the trimmers of the side pass the sill, as the pass-through analysis says.</summary>
        public bool BottomCanPassThrough(Document doc, FrameSide side)
        {
            return GetPassThroughDistanceBottom(doc, out _, out double _, side);
        }

        public bool GetPassThroughDistanceTop(Document doc, out double distance, out FamilyInstance lastElement, StudType topStudType, FrameSide side)
        {
            return _customTypeAnalyzer.GetPassThroughDistanceTop(doc, out distance, out lastElement, topStudType, side, this);
        }

        public virtual bool GetPassThroughDistanceBottom(Document doc, out double distance, out FamilyInstance lastElement, FrameSide side)
        {
            return _customTypeAnalyzer.GetPassThroughDistanceBottom(doc, out distance, out lastElement, side, this);
        }

        /// <summary>
        /// Stamps every segment with the temporary trimmer tag, which changes the segments
        /// themselves, and pairs each with the opening uid this manager is attached to. If an
        /// exception occurs partway, the pairs gathered so far are returned.
        /// </summary>
        internal List<System.Tuple<VerticalFrameSegment, string>> GetAllSegmentsWithOpeningUid()
        {
            var seg = new List<System.Tuple<VerticalFrameSegment, string>>();
            try
            {
                foreach (var s in GetAllSegments())
                {
                    s.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG;
                    seg.Add(new System.Tuple<VerticalFrameSegment, string>(s, AttachedToOpeningUid));
                }
            }
            catch
            {

            }

            return seg;
        }


        public bool HasCount(FrameSide side)
        {
            return CustomTrimmerType.HasCount(side); 
        }

        /// <summary>
        /// True when either side's custom type reports a count through CustomTrimmerType.HasCount.
        /// </summary>
        public bool HasTrimmers()
        {
            return HasCount(FrameSide.Left)||HasCount(FrameSide.Right);
        }

        /// <summary>
        /// Example: an analyzer width of 0.5 and a first item spacing of 0.1 give 0.6; when the
        /// definition has no items, the spacing adds 0.
        /// </summary>
        public double GetOffsetWidth(FrameSide side)
        {
            return _customTypeAnalyzer.GetWidthBySide(side) + GetFirstItemSpacing(side);


        }

        public double GetWidthLeft()
        {
            var offset = _customTypeAnalyzer.GetWidthLeft() + GetFirstItemSpacing(FrameSide.Left);
            return offset;
        }

        /// <summary>
        /// The parameter is a side. FrameSide.Left clears the left count and the left custom type's
        /// beam count, and any other value clears the right ones.
        /// </summary>
        public void ClearStudCount(FrameSide left)
        {
            if (left == FrameSide.Left)
            {
                CountLeft = 0;
                CustomTrimmerType.CustomTypeLeft.NullifyBeamCount();
            }
            else
            {
                CustomTrimmerType.CustomTypeRight.NullifyBeamCount();
                CountRight = 0;
            }
        }

        /// <summary>
        /// Spacing of the first item in the side's custom type definition, or 0 when there are no
        /// items. Definition and Items are read without null checks.
        /// </summary>
        private double GetFirstItemSpacing(FrameSide side)
        {

            double? resultPre = null;
            if (side == FrameSide.Left)
            {
                resultPre = CustomTrimmerType.CustomTypeLeft.Definition.Items.FirstOrDefault()?.JoinItemDefinition.Spacing;
            }
            else
            {
                resultPre = CustomTrimmerType.CustomTypeRight.Definition.Items.FirstOrDefault()?.JoinItemDefinition.Spacing;
            }
            if (resultPre != null)
            {
                return resultPre.Value;
            }

            return 0;

        }

        public double GetFirstItemDimension(FrameSide side)
        {
            return _customTypeAnalyzer.GetFirstItemDimension(side);
        }

        public double GetLastItemDimension(FrameSide side)
        {
            return _customTypeAnalyzer.GetLastItemDimension(side);
        }

        /// <summary>
        /// For each side's stud segments that have a profile curve, binds all framing beams of that
        /// curve to the items of that side's custom type and collects each instance with its beam
        /// and item. Null stud groups and segments without a profile curve are skipped. An
        /// exception stops the gathering and returns what was collected so far.
        /// </summary>
        public List<System.Tuple<FamilyInstance, System.Tuple<FramingBeam, ItemInJoinVm>>> GetAllBeamsAndFramingBeamsOnlyCurrentLayer(Document doc)
        {
            var result = new List<System.Tuple<FamilyInstance, System.Tuple<FramingBeam, ItemInJoinVm>>>();
            try
            {
                if (LeftStuds != null)
                {
                    foreach (var s in LeftStuds?.Segments)
                    {
                        if (s?.ProfileCurve != null)
                        {
                            var studsAndFb =
                                CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(s?.ProfileCurve?.GetAllFramingBeams(),
                                    CustomTrimmerType.CustomTypeLeft, doc);
                            result.AddRange(studsAndFb);
                        }

                    }
                }

                if (RightStuds != null)
                {
                    foreach (var s in RightStuds?.Segments)
                    {
                        
                        if (s?.ProfileCurve != null)
                        {
                            var studsAndFb =
                                CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(s?.ProfileCurve?.GetAllFramingBeams(),
                                    CustomTrimmerType.CustomTypeRight, doc);

                            result.AddRange(studsAndFb);
                        }

                    }
                }
            }
            catch
            {

            }

            return result;

        }

    }
}
