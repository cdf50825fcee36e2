/*
 * Holds four groups of added elements as settable collections and gathers their FamilyInstance
 * members from a document. Every gatherer copes with a group set to null and skips null entries,
 * so callers get an empty list instead of an exception. The settings object is only stored here.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// The elements added to a frame: horizontal ones, upright ones, support studs and blocks of
    /// upright members, with the settings new upright elements are made with.
    /// </summary>
    public class AdditionalElementManager
    {
        public AdditionalElementManager()
        {
        }

        public List<AdditionalElementCreateData> Horizontal { get; set; } = new List<AdditionalElementCreateData>();

        public List<AdditionalVerticalCreateData> Vertical { get; set; } = new List<AdditionalVerticalCreateData>();

        public List<AdditionalVerticalAdditionalStudCreateData> VerticalSupportStuds { get; set; } = new List<AdditionalVerticalAdditionalStudCreateData>();

        public AdditionalVerticalBlockManager AdditionalVerticalBlocksManager { get; set; } = new AdditionalVerticalBlockManager();

        public AdditionalVerticalInfo AdditionalVerElementSettings { get; set; }

        public List<AdditionalElementCreateData> GetAllHorizontal()
        {
            // This returns a new list, so changing it does not change Horizontal.
            return (Horizontal ?? new List<AdditionalElementCreateData>()).Where(x => x != null).ToList();
        }

        public List<FamilyInstance> GetAllHorBeams(Document doc)
        {
            return GetAllHorizontal().SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        /// <summary>The members of every added element.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            // GetAllHorBeams returns a fresh list, so adding to it leaves the stored groups alone.
            // The order is horizontal, upright, support studs, then blocks, and a member reached
            // from two groups appears twice, since nothing removes duplicates.
            var result = GetAllHorBeams(doc);
            result.AddRange((Vertical ?? new List<AdditionalVerticalCreateData>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)));
            result.AddRange((VerticalSupportStuds ?? new List<AdditionalVerticalAdditionalStudCreateData>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)));
            // A null blocks manager adds nothing.
            result.AddRange(AdditionalVerticalBlocksManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            return result;
        }
    }
}
