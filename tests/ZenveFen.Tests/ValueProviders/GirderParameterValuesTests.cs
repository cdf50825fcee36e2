/*
 * Tests the girder value providers against a document built in the test. One test checks which
 * side beam's sort mark the inserted girder receives; the other checks how the common rafter
 * filter recognises a joist. Beam creates a family instance together with its own family symbol,
 * adds both to the DocumentContainer's document, and attaches the given parameters to the instance
 * only. Mark creates the "FM HostMemberSortMark" parameter, which is shared by default through a
 * fresh GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Parameters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;

namespace ZenveFen.Tests.ValueProviders
{
    /// <summary>
    /// The girder job reads the rafters' parameters through the value providers: a shared sort
    /// mark by name, the "Usage" of the member's type.
    /// </summary>
    public class GirderParameterValuesTests
    {
        /// <summary>
        /// One container per test instance; Beam, Mark and the filter all work on its
        /// CurrentProjectDocument.
        /// </summary>
        private readonly DocumentContainer _docH =
            new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(new Document()) });

        private FamilyInstance Beam(string familyName, params Parameter[] parameters)
        {
            var doc = _docH.CurrentProjectDocument;
            var symbol = new FamilySymbol(new Family { Name = familyName });
            doc.AddElement(symbol);
            // TypeId links the instance to its symbol, and the type-level Usage is found through
            // that link in the second test.
            var beam = new FamilyInstance(symbol) { TypeId = symbol.Id };
            doc.AddElement(beam);
            foreach (var p in parameters) beam.AddParameter(p);
            return beam;
        }

        /// <summary>
        /// A null GUID makes the parameter non-shared.
        /// </summary>
        private static Parameter Mark(string value, bool shared = true) =>
            new Parameter("FM HostMemberSortMark", StorageType.String, value, shared ? Guid.NewGuid() : (Guid?)null);

        [Fact]
        public void SortMark_IsTheSharedNonBlankMarkOfACommonRafter_BeforeThatOfAnotherBeam()
        {
            // From side: a common rafter with a blank mark, then a Roof Beam marked F1. To side: a
            // common rafter with non-shared X, then one with shared C1. Only C1 is shared,
            // non-blank and on an M_Common Rafter, and it is chosen over F1 even though F1 comes
            // first.
            var sides = new GirderSideBeams
            {
                FromBeam = new GirderSideBeam { Beams = new List<Element> { Beam("M_Common Rafter", Mark("  ")), Beam("Roof Beam", Mark("F1")) } },
                ToBeam = new GirderSideBeam { Beams = new List<Element> { Beam("M_Common Rafter", Mark("X", shared: false)), Beam("M_Common Rafter", Mark("C1")) } },
            };

            var values = new ParametersWithValuesForInsertedGirderProvider(_docH)
                .Provide(new GirderInsertionData { GirderInstance = Beam("Girder Beam"), SideBeams = sides });

            // Only the first provided value is checked; it carries the chosen sort mark.
            Assert.Equal("C1", values.First().Value);
        }

        [Fact]
        public void CommonRafterFilter_TakesAJoistByTheUsageOfItsType_NotOfTheInstance()
        {
            var filter = GirderSideBeamsProvider.ConstructCommonRafterFilter(_docH);
            var joistByInstance = Beam("Roof Beam", new Parameter("Usage", StorageType.String, "Joist"));
            var joistByType = Beam("Roof Beam");
            // Usage is put on the beam's family symbol, which is found through the instance's type
            // id.
            _docH.CurrentProjectDocument.GetElement(joistByType.GetTypeId()).AddParameter(new Parameter("Usage", StorageType.String, "Joist"));

            // Usage = Joist on the instance alone does not make the beam a common rafter.
            Assert.False(filter.Belongs(joistByInstance));
            Assert.True(filter.Belongs(joistByType));
        }
    }
}
