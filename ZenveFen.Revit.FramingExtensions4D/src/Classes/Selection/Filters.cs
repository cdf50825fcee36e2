/*
 * Revit selection filters that decide which elements a user may pick during interactive selection.
 * Each ISelectionFilter here returns false from AllowReference, so those filters admit whole
 * elements only, never references or faces. Some filters test only category, family hosting or the
 * direction of the location line. Others consult stored stud data or a TotalFrame passed in, so
 * that only studs, plates, or horizontal or vertical members of a frame can be picked. In several
 * filters an exception raised while testing is caught and counts as a rejection.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Builds its test from three predicates handed to PredicatesSelectionFilter. The element must
    /// be in an allowed category, must have a location curve, and must carry no stud info. This
    /// targets line-based beams that are not yet part of a frame.
    /// </summary>
    public class NonFrameLineBasedBeamSelectionFilter : NestedSelectionFilter
    {
        public NonFrameLineBasedBeamSelectionFilter()
        {
            Filter = new PredicatesSelectionFilter(new[]
            {
                new System.Predicate<Element>(e => GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(e.Category.Id.IntegerValue)),
                new System.Predicate<Element>(e => e.GetLocationCurve() != null),
                new System.Predicate<Element>(StudInfo.HasNoStudInfo),
            });
        }
    }

    /// <summary>
    /// Accepts only structural framing or structural connection family instances whose family is
    /// face-hosted. Elements without a category are rejected first, so the category id read later
    /// never comes from a null category.
    /// </summary>
    public class FaceBasedstructuralFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category == null)
                {
                    return false;
                }

                if (element is FamilyInstance)
                {
                    var fi = element as FamilyInstance;
                    if (fi != null)
                    {
                        if (fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming || fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructConnections)
                        {
                            // Reading Symbol.Family or its hosting behaviour may throw. Such
                            // elements fall through to rejection.
                            try
                            {
                                return fi.Symbol.Family.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face;
                            }
                            catch
                            {
                            }

                            return false;
                        }
                    }
                }

                return false;
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts elements with a straight location line whose direction passes IsVectorsEqualAnySide
    /// against the vector given at construction. Elements without such a line are rejected. Nothing
    /// here catches exceptions, so an error reaches the selection call.
    /// </summary>
    public class LocationLineByVectorSelectionFilter : ISelectionFilter
    {
        private readonly XYZ _vector;

        public LocationLineByVectorSelectionFilter(XYZ vector)
        {
            _vector = vector;
        }

        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                // The result is null for elements without a line location, and the null check
                // below turns that into a rejection.
                var curve = element.GetLocationCurveLineAsCopy();

                if (curve!=null)
                {
                    return curve.GetVectorOfCurve().IsVectorsEqualAnySide(_vector);
                }
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts elements whose location is a line. By default only family instances pass, under the
    /// public OnlyFamilyInstance field. Elements without a category are always rejected.
    /// </summary>
    public class LocationLineSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category == null)
                {
                    return false;
                }

                if (OnlyFamilyInstance)
                {
                    if (!(element is FamilyInstance))
                    {
                        return false;
                    }
                }

                try
                {
                    // A failure while reading the location line is caught and counted as a
                    // rejection.
                    return element.GetLocationCurveLineAsCopy() != null;
                }
                catch
                {
                }

                return false;
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }

        /// <summary>
        /// This public mutable field is read on every AllowElement call, so setting it to false
        /// admits non-family-instance elements from the next test on.
        /// </summary>
        public bool OnlyFamilyInstance = true;
    }

    /// <summary>
    /// Accepts every element that the given frame does not list as a vertical segment beam.
    /// Elements outside the frame also pass, while plates and horizontal studs are not checked. A
    /// null frame or element throws inside the try and is rejected.
    /// </summary>
    public class OnlyHorizontalStudSelectionFilter : ISelectionFilter
    {
        private readonly TotalFrame _neededFrame;

        public OnlyHorizontalStudSelectionFilter(TotalFrame neededFrame)
        {
            _neededFrame = neededFrame;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                return _neededFrame.FindVerticalSegmentByBeamUid(elem.UniqueId) == null;
            }
            catch
            {
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Resolves the frame per element from its stud data through GetFrameFromStud with the default
    /// predicate, rather than taking a fixed frame. The element passes only if that frame finds it
    /// as a horizontal stud in the filter's document. Each hover repeats the stud data and frame
    /// lookup.
    /// </summary>
    public class OnlyHorizontalStudWithFrameDataSelectionFilter : ISelectionFilter
    {
        private readonly Document _doc;

        public OnlyHorizontalStudWithFrameDataSelectionFilter(Document doc)
        {
            _doc = doc;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                if (elem != null)
                {
                    var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);

                    if (frame != null && frame.SearchAnyHorizontalStud(elem.UniqueId, _doc)!=null)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts elements whose UniqueId lies in any plate segment of the given frame. Any exception,
    /// such as one from a null frame, counts as a rejection.
    /// </summary>
    public class OnlyTopBottomPlateSelectionFilter : ISelectionFilter
    {
        private readonly TotalFrame _neededFrame;

        public OnlyTopBottomPlateSelectionFilter(TotalFrame neededFrame)
        {
            _neededFrame = neededFrame;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                return _neededFrame.IsInAnyPlateSegment(elem.UniqueId);
            }
            catch
            {
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Counterpart of OnlyHorizontalStudSelectionFilter: accepts only beams that the given frame
    /// lists as vertical segments. Any exception counts as a rejection.
    /// </summary>
    public class OnlyVerticalStudSelectionFilter : ISelectionFilter
    {
        private readonly Document _doc;
        private readonly TotalFrame _neededFrame;

        public OnlyVerticalStudSelectionFilter(Document doc, TotalFrame neededFrame)
        {
            _doc = doc;
            _neededFrame = neededFrame;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                return _neededFrame.FindVerticalSegmentByBeamUid(elem.UniqueId) != null;
            }
            catch
            {
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts family instances in an allowed category that belong to an assembly and carry stud
    /// info. The checks run from cheapest to costliest. The null-category check must come before
    /// the category id is read.
    /// </summary>
    public class StudSelectionInAssemblyFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category == null)
                {
                    return false;
                }

                if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntegerValue))
                {
                    return false;
                }

                // Elements that are not in any assembly have InvalidElementId here and are
                // rejected.
                if (element.AssemblyInstanceId == ElementId.InvalidElementId)
                {
                    return false;
                }

                if (element is FamilyInstance)
                {
                    var fi = element as FamilyInstance;
                    if (fi != null)
                    {
                        try
                        {
                            // An exception while reading stud info falls through to the false
                            // below.
                            if (StudInfo.HasStudInfo(fi))
                            {
                                return true;
                            }
                        }
                        catch
                        {
                        }

                        return false;
                    }
                }

                return false;
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts family instances whose location-line vector passes IsVectorsEqualAnySide against the
    /// BottomToTop vector of the host stored in their stud data. The host is resolved in the
    /// filter's document, so a null document rejects everything. Nothing here catches exceptions.
    /// </summary>
    public class VerticalJoistOrStudLineSelectionFilter : ISelectionFilter
    {
        private readonly Document _doc;

        public VerticalJoistOrStudLineSelectionFilter(Document doc)
        {
            this._doc = doc;
        }

        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category == null)
                {
                    return false;
                }

                if (element is FamilyInstance)
                {
                    var fi = element as FamilyInstance;
                    if (fi != null)
                    {
                        if (fi != null && this._doc != null)
                        {
                            var xvector = fi.GetVectorOfElementLocationLine();

                            if (xvector != null)
                            {
                                var info = StudInfo.GetStudInfoFromElement(fi);

                                if (info != null)
                                {
                                    var storedFramingHost = info.GetFrameHost(this._doc);

                                    if (storedFramingHost != null)
                                    {
                                        // An instance with no line vector, no stud info or no
                                        // resolvable host is rejected before this comparison.
                                        if (storedFramingHost.Fv.BottomToTop.IsVectorsEqualAnySide(xvector))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }

                        return false;
                    }
                }

                return false;
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts family instances whose location-line vector passes IsVertical, with no reference to
    /// stud data or frames. If the vector cannot be obtained or tested, the exception is caught and
    /// the element rejected.
    /// </summary>
    public class VerticalLocationLineSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category == null)
                {
                    return false;
                }

                if (element is FamilyInstance)
                {
                    var fi = element as FamilyInstance;
                    if (fi != null)
                    {
                        try
                        {
                            return fi.GetVectorOfElementLocationLine().IsVertical();
                        }
                        catch
                        {
                        }

                        return false;
                    }
                }

                return false;
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
