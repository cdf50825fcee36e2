using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Removes the members of frames that no longer stand: frames whose host, or whose record on the
    /// host, is gone.
    /// </summary>
    public static class DeleteInvalidFrame
    {
        /// <summary>
        /// Deletes every member of the frames that the invalid studs belong to (the studs included).
        /// </summary>
        public static void DeleteInvalidFrameStuds(Document doc, List<StudInfo> invalidStuds)
        {
            var frameUids = new HashSet<string>((invalidStuds ?? new List<StudInfo>())
                .Where(x => x != null && !string.IsNullOrEmpty(x.FrameUID)).Select(x => x.FrameUID));
            if (doc == null || frameUids.Count == 0)
            {
                return;
            }

            var ids = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance))
                .Where(x => frameUids.Contains(StudInfo.GetStudInfoFromElement(x)?.FrameUID ?? ""))
                .Select(x => x.Id).ToList();
            if (ids.Count > 0)
            {
                doc.Delete(ids);
            }
        }
    }
}
