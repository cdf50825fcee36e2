/*
 * Checks HipValleyInsertedData.DeleteWithInvalidHostUid with two records, each persisted to its
 * own DataStorage. One record's HostGuid is an existing element's UniqueId, and the other's
 * matches no element. After the cleanup runs in its own transaction, the stale record, the beam it
 * lists and its storage element are gone. The kept record, its beam and its storage remain.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ExtensibleStorage;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley;

namespace ZenveFen.Tests.FramingExtensions4D.Roof
{
    public class HipValleyInsertedDataTests
    {
        [Fact]
        public void DeleteWithInvalidHostUid_RemovesTheRecordAndBeamsOfARoofNoLongerThere_AndKeepsTheOthers()
        {
            var doc = new Document();
            // Plain Wall elements take the roof and beam roles, and the records refer to them only
            // by UniqueId.
            var roof = new Wall();
            var keptBeam = new Wall();
            var staleBeam = new Wall();
            doc.AddElement(roof);
            doc.AddElement(keptBeam);
            doc.AddElement(staleBeam);
            var kept = new HipValleyInsertedData { HostGuid = roof.UniqueId };
            kept.InsertedHipValleyBeams.Add(new HipValleyBeamInsertedData { BeamUid = keptBeam.UniqueId });
            FramingElementJobsTests.InTransaction(doc, () => { kept.Persist(doc, DataStorage.Create(doc)); return Result.Succeeded; });
            // This host id matches no element in the document, which makes the record stale.
            var stale = new HipValleyInsertedData { HostGuid = "a roof since deleted" };
            stale.InsertedHipValleyBeams.Add(new HipValleyBeamInsertedData { BeamUid = staleBeam.UniqueId });
            FramingElementJobsTests.InTransaction(doc, () => { stale.Persist(doc, DataStorage.Create(doc)); return Result.Succeeded; });

            FramingElementJobsTests.InTransaction(doc, () => { HipValleyInsertedData.DeleteWithInvalidHostUid(doc); return Result.Succeeded; });

            // Only the record whose host still exists is read back.
            Assert.Equal(new[] { roof.UniqueId }, HipValleyPeristance.GetAllPersisted<HipValleyInsertedData>(doc).Select(x => x.HostGuid));
            Assert.NotNull(doc.GetElement(keptBeam.Id));
            Assert.Null(doc.GetElement(staleBeam.Id));
            // With a single DataStorage left, the stale record's storage element was deleted, not
            // just emptied.
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(DataStorage)));
        }
    }
}
