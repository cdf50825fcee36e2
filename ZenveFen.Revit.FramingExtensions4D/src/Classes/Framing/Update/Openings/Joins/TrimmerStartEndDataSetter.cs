using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    /// <summary>
    /// Writes on a joined opening's trimmers what they start and end on among the members of the
    /// sill and the header above and below them.
    /// </summary>
    public static class TrimmerStartEndDataSetter
    {
        public static void SetForTrimmerManager(SingleTrimmerStudManager trimmerManager, SharedSegmentAndHeader header,
            SharedSegmentAndSill sill, Document doc, XYZ normal)
        {
            if (trimmerManager == null)
            {
                return;
            }
            var candidates = new List<FamilyInstance>();
            candidates.AddRange(header?.Header?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            candidates.AddRange(sill?.Sill?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            new StartEndDataSetter(null, candidates.Where(x => x != null).ToList())
                .SetFromJoins(trimmerManager.GetAllBeams(doc), doc, false, false);
        }
    }
}
