/*
 * Pairs a string-keyed grouping of vertical create-data items with one chosen main item, and
 * gathers the Revit beams those items have produced. AdditionlStudGroup holds
 * AdditionalVerticalCreateData and SupportStudGroup holds
 * AdditionalVerticalAdditionalStudCreateData, and their GetAllBeams methods work the same way. The
 * main item is only stored and plays no part in collecting beams.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class AdditionlStudGroup
    {

        /// <summary>
        /// Stored exactly as passed to the constructor, with no null check, and never read by
        /// GetAllBeams.
        /// </summary>
        public AdditionalVerticalCreateData MainGroupSegment;
        /// <summary>
        /// The items were grouped by this string key, and GetAllBeams walks them in the grouping's
        /// own order.
        /// </summary>
        public IGrouping<string, AdditionalVerticalCreateData> Group;

        public AdditionlStudGroup(AdditionalVerticalCreateData mainGroupSegment, IGrouping<string, AdditionalVerticalCreateData> group)
        {
            this.MainGroupSegment = mainGroupSegment;
            this.Group = group;

        }

        /// <summary>
        /// Items whose CreatedSegment is null are skipped. If any call throws, the loop stops and
        /// the beams collected so far are returned instead of an error.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();

            try
            {
                foreach (var item in this.Group)
                {
                    if (item.CreatedSegment != null)
                        allBeams.AddRange(item.CreatedSegment.GetAllBeams(doc));
                }

            }
            catch
            {
            }

            return allBeams;
        }

    }

    public class SupportStudGroup
    {

        public AdditionalVerticalAdditionalStudCreateData MainGroupSegment;
        public IGrouping<string, AdditionalVerticalAdditionalStudCreateData> Group;

        public SupportStudGroup(AdditionalVerticalAdditionalStudCreateData mainGroupSegment, IGrouping<string, AdditionalVerticalAdditionalStudCreateData> group)
        {
            this.MainGroupSegment = mainGroupSegment;
            this.Group = group;

        }

        /// <summary>
        /// Works like AdditionlStudGroup.GetAllBeams: items with a null CreatedSegment are skipped,
        /// and an exception ends the loop and returns the partial list.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();

            try
            {
                foreach (var item in this.Group)
                {
                    if (item.CreatedSegment != null)
                        allBeams.AddRange(item.CreatedSegment.GetAllBeams(doc));
                }

            }
            catch
            {
            }

            return allBeams;
        }

    }
}
