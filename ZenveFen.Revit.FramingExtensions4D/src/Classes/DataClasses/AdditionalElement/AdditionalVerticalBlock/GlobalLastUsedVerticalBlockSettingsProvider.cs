/*
 * Loads and saves the last used additional vertical block as one XML file in the application data
 * location, and Save overwrites that file.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock {
    public class GlobalLastUsedVerticalBlockSettingsProvider : ISingularRepositoryWithMaybe<AdditionalVerticalBlock> {
        private const string _fileName = "LastUsedVerticalBlockSettings.xml";

        public Maybe<AdditionalVerticalBlock> Get() {
            // Whatever the as cast yields is passed to Some, including null when the file's
            // content is not an AdditionalVerticalBlock.
            return Maybe<AdditionalVerticalBlock>.Some(AppDomainUtils.ApplicationData.DeserializeXml(typeof(AdditionalVerticalBlock), _fileName) as AdditionalVerticalBlock);
        }

        public void Save(AdditionalVerticalBlock item) {
            AppDomainUtils.ApplicationData.SerializeXml(item, _fileName);
        }
    }
}
