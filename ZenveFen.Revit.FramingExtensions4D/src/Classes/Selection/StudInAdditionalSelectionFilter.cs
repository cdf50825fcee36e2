/*
 * Restricts stud selection to studs that belong to an additional element of their frame. An
 * element must first pass the wrapped stud filter. Its frame is then taken from a cache of frames
 * already built, or found with GetFrameFromStud, and IsValid decides based on the additional
 * element type, the optional type filter and the horizontal splitting-stud setting. Frames whose
 * stud was rejected are cached, so later studs in the same frame skip the frame lookup.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public class StudInAdditionalSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _studFilter;
        private readonly bool _useFilter;
        private readonly AdditionalElementType _filter;
        private readonly bool _allowAdditionalHorizontalSplittingStuds;
        /// <summary>
        /// Holds only frames whose checked stud failed validation; frames of accepted studs are not
        /// added.
        /// </summary>
        private readonly List<TotalFrame> _cache = new List<TotalFrame>();

        public StudInAdditionalSelectionFilter(ISelectionFilter studFilter, bool useFilter = false, AdditionalElementType filter = AdditionalElementType.Horizontal, bool allowAdditionalHorizontalSplittingStuds = true)
        {
            _allowAdditionalHorizontalSplittingStuds = allowAdditionalHorizontalSplittingStuds;
            _studFilter = studFilter;
            _useFilter = useFilter;
            _filter = filter;
        }

        public bool AllowElement(Element elem)
        {
            if (_studFilter.AllowElement(elem))
            {
                try
                {
                    // When any cached frame contains the stud, no fresh frame lookup is made, so
                    // the cached verdict stands even if it is a rejection.
                    if (CheckInCache(elem, out bool continueSearch)) return true;
                    if (continueSearch)
                    {
                        var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                        if (frame != null && frame.CommonWallFrameInfo != null)
                        {
                            if (IsValid(frame, elem)) return true;
                            _cache.Add(frame);
                        }
                    }
                }
                catch { }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        private bool CheckInCache(Element elem, out bool continueSearch)
        {
            continueSearch = true;
            try
            {
                foreach (TotalFrame frame in _cache)
                {
                    if (frame.FindAnySegmentByBeamUid(elem.UniqueId, out _) != null)
                    {
                        continueSearch = false;
                        if (IsValid(frame, elem)) return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Exceptions and studs with no additional element give false. A horizontal element of
        /// external type is always rejected. When splitting studs are disallowed, a horizontal
        /// element that splits crossed studs is rejected too.
        /// </summary>
        public bool IsValid(TotalFrame frame, Element elem)
        {
            try
            {
                var additionalElementObject = frame.FindAdditionalElementByStud(elem.UniqueId, out var additionalElementType);
                if (additionalElementObject != null && Allowed(additionalElementType))
                {
                    if (additionalElementType == AdditionalElementType.Horizontal && additionalElementObject is AdditionalElementCreateData data)
                    {
                        if (data.HorizontalAdditionalElementType.IsExternal()) return false;
                        if (!_allowAdditionalHorizontalSplittingStuds)
                        {
                            return !data.SplitCrossedStuds;
                        }
                    }
                    return true;
                }
            }
            catch { }
            return false;
        }

        private bool Allowed(AdditionalElementType additionalElementType)
        {
            // With _useFilter false every type passes; otherwise only _filter, which defaults to
            // Horizontal.
            return _useFilter == false || additionalElementType == _filter;
        }
    }
}
