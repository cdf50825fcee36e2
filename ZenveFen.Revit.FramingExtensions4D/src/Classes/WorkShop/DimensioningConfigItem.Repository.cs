/*
 * Builds the pick list of smart dimensioning configurations for a document as id-and-name pairs,
 * plus a localized none entry, sorted by name.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public partial class DimensioningConfigItem
    {
        /// <summary>
        /// The smart dimensioning configurations of the document's repository, and none ("-1"),
        /// by name.
        /// </summary>
        public static List<GuidAndName> GetAllDimensioningConfigs(Document doc)
        {
            var result = new List<GuidAndName>();
            // Any failure while reading the repository is swallowed, so the caller then gets a
            // list holding only the none entry instead of an exception.
            try
            {
                var repository = SmartDimensionConfigurationRepository.GetRepository(doc);
                result.AddRange(repository.Get().Select(x => new GuidAndName(x.ID.ToString(), x.Name)));
            }
            catch
            {
            }

            // Added after the real entries and then sorted by name with them, so it is not kept at
            // the top of the list.
            result.Add(new GuidAndName(NoneGuid, Ac.Mui.Localization.GetString("globalListItemNone", "-- None --")));
            return result.OrderBy(x => x.Name).ToList();
        }
    }
}
