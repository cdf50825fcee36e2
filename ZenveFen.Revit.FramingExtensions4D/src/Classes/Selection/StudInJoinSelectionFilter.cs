/*
 * Narrows another selection filter to studs that sit in a T-join or in an end segment of their
 * frame. An element must first pass the wrapped filter. Its frame is then read from the stud and
 * searched by the stud's unique id. Any exception, or a frame without common wall frame info,
 * rejects the element.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public class StudInJoinSelectionFilter : ISelectionFilter
    {
        private  ISelectionFilter _studFilter;
        
        public StudInJoinSelectionFilter( ISelectionFilter studFilter)
        {
            _studFilter = studFilter;
        }
        
        public bool AllowElement(Element elem)
        {
            try
            {
                if (_studFilter.AllowElement(elem))
                {
                    try
                    {
                        var frameS = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                        if(frameS != null && frameS.CommonWallFrameInfo != null)
                        {
                            // A stud found in a T-join is enough, and the end-segment search runs
                            // only when this lookup returns null.
                            TJoinInfo res = frameS.FindTJoinByStud(elem.UniqueId);
                            if (res != null)
                            {
                                return true;
                            }
                            // The sub-index output is not used here; a non-null segment alone
                            // decides the result.
                            ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.EndFrameSegment resAtEnds = frameS.FindEndSegmentByStud(elem.UniqueId, out int subIndex);
                            if (resAtEnds != null)
                            {
                                return true;
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
            return false;
        }

        public  bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

    }
}
