/*
 * Accepts elements that pass a wrapped stud filter and are beams of one given frame, with an
 * option to exclude brace beams. The frame is fixed at construction and is searched for any
 * segment that holds the element's unique id. Exceptions from the wrapped filter are not caught
 * here, while exceptions from the frame search reject the element.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public  class StudInNeededFrameSelectionFilter : ISelectionFilter
    {
        private ISelectionFilter  _studFilter;
        private TotalFrame _neededFrame;

        /// <summary>
        /// Off by default; when it is set, a beam that is the first framing beam of any brace
        /// profile curve is rejected, even though the frame contains it.
        /// </summary>
        public bool DontAcceptBraceBeams = false;
        
        public StudInNeededFrameSelectionFilter(TotalFrame neededFrame, ISelectionFilter  studFilter )
        {
            _studFilter = studFilter;
            _neededFrame = neededFrame;
        }


        public  bool AllowElement(Element elem)
        {
            if (_studFilter.AllowElement(elem ))
            {
                try
                {
                    StudType type;
                    if (_neededFrame.FindAnySegmentByBeamUid(elem.UniqueId , out type) != null)
                    {
                        if (!DontAcceptBraceBeams)
                        {
                            return true;
                        }
                        else
                        {
                            // An exception while scanning the braces falls through to acceptance,
                            // because the beam is already known to belong to the frame.
                            try
                            {
                                if (_neededFrame.BracingManager?.Braces != null && _neededFrame.BracingManager.Braces.Any(x => x.ProfileCurve.FramingBeamsMngr.FramingBeams[0].UID == elem.UniqueId))
                                {
                                    return false;
                                }
                            }
                            catch { }
                            return true;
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

    }
}
