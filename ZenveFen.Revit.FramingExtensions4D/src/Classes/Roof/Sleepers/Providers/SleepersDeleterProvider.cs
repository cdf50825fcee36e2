/*
 * Builds a deleter for inserted sleepers by reusing InsertedRaftersDeleter and giving it
 * sleeper-specific lookups: a selection-based provider that gathers all inserted sleepers,
 * wrapping a provider for picking a single one. Both lookups get the same
 * SleeperPersistanceSchemaProvider, so they read data stored under the sleeper schema. Localized
 * texts supply the message for when nothing is found and the selection prompt.
 */
using ZenveFen.CommonControls;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers
{
    public class SleepersDeleterProvider : IProvider<InsertedRaftersDeleter>
    {
        private DocumentContainer _docH;

        public SleepersDeleterProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public InsertedRaftersDeleter Provide()
        {
            var sleeperPersistanceSchemaProvider = new SleeperPersistanceSchemaProvider();

            // A new deleter and lookup chain is built on every Provide call; only the document
            // container is kept between calls.
            return new InsertedRaftersDeleter(_docH,
                                        Localization.GetString("messageNoInsertedSleepersFound"),
                                        new AllInsertedSleepersBySelectionProvider(
                                            _docH,
                                            sleeperPersistanceSchemaProvider,
                                            new InsertedSleeperProvider(_docH,
                                                                        sleeperPersistanceSchemaProvider,
                                                                        0,
                                                                        Localization.GetString("messageSelectInsertedSleeper", "Please select insterted Sleeper."))));
        }
    }
}
