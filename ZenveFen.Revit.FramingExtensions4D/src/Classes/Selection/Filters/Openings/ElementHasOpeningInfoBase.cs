/*
 * Base for filters that accept family instances whose stud info names an opening and that the
 * cache predicate then matches. AllowElement screens by validity and allowed category, then reads
 * the stud info and checks the cache. On a miss, if the host is not cached yet, it adds the host
 * and checks once more. Subclasses supply the predicate through the constructor and may override
 * AllowElement.
 */
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.Openings
{
    public class ElementHasOpeningInfoBase : CachedFramesFilter, ISelectionFilter
    {
        public ElementHasOpeningInfoBase(Func<TotalFrame, Element, bool> existInFrame): base(existInFrame)
        {
        }

        /// <summary>
        /// Non-family instances, elements without a category and categories missing from
        /// GLOBAL_PARAMETERS.allowedCategoriesInt are rejected before any stud info is read.
        /// </summary>
        public virtual bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.IsValidObject
                    && element.Category != null
                    && GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntegerValue))
                {
                    if (element is FamilyInstance fi)
                    {
                        try
                        {
                            var studInfo = StudInfo.GetStudInfoFromElement(element);
                            var openingId = studInfo?.OpeningUID;
                            if (!string.IsNullOrWhiteSpace(openingId))
                            {
                                // A cache hit answers before the frame host is resolved.
                                if (CheckInCache(element))
                                    return true;
                                FramingHost frameHost = studInfo.GetFrameHost(element.Document);
                                // A host that is already cached is not loaded again, so a miss on
                                // that host is final.
                                if (frameHost != null && !IsInCache(frameHost.UniqueId))
                                {
                                    AddToCache(frameHost);
                                    return CheckInCache(element);
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Reached when there is no opening id, no host, an already-cached host, or
                        // an exception while reading stud info.
                        return false;
                    }
                    return false;
                }
            }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
