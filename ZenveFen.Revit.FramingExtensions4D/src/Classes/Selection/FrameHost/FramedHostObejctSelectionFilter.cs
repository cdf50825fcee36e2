/*
 * Accepts framing hosts themselves. The element must have a category in the tool's built-in list
 * and pass the global frame-host predicate. It must then either carry frame info naming itself,
 * or, with CheckParts set and no frame info of its own, have a part carrying frame info. With the
 * framed-wall check skipped, any host passing the first two checks is accepted.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.ElementUtils.PartUtilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost
{
    /// <summary>
    /// Allow FramingHost only, it will search Frame by UniqueId.
    /// </summary>
    public class FramedHostObejctSelectionFilter : ISelectionFilter
    {
        private readonly bool _skipFramedWallChecking;
        private readonly List<int> _builtinCategoriesOfToolInt;
        private readonly System.Predicate<Element> _frameTypePredicate = GLOBAL_STATE.IsValidFrameHostPredicate();

        public IEnumerable<ElementId> ExcludeIDs { get; set; }

        public bool CheckParts { get; set; }

        public FramedHostObejctSelectionFilter(bool skipFramedWallChecking = false)
        {
            _skipFramedWallChecking = skipFramedWallChecking;
            // The category list is read once per filter instance.
            _builtinCategoriesOfToolInt = GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false);
        }
        public bool AllowElement(Element element)
        {
            if (element == null)
                return false;

            if (element.Category == null)
                return false;

            if (!_builtinCategoriesOfToolInt.Contains(element.Category.Id.IntegerValue))
                return false;

            if (_frameTypePredicate(element))
            {
                // With skipping on, ExcludeIDs is not consulted, so excluded hosts are still
                // accepted.
                if (_skipFramedWallChecking)
                    return true;

                if (ExcludeIDs != null)
                    if (ExcludeIDs.Any(x => x == element.Id))
                        return false;

                try
                {
                    // Frame info that names another host rejects the element, and its parts are
                    // then not examined.
                    if (element.HasFrameInfo(out string frameHostUid))
                    {
                        if (element.UniqueId == frameHostUid)
                            return true;

                    }
                    //IN ELSE ONLY FOR PARTS!
                    else if (CheckParts)
                    {
                        // Any one part with frame info is enough; exceptions thrown while reading
                        // frame info or parts give false.
                        foreach (Part item in element.GetAllParts())
                        {
                            if (new FramingHost(item).HasFrameInfo(out frameHostUid))
                                return true;
                        }
                    }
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
    }
}
