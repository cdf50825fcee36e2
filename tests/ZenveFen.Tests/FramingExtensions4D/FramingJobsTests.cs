/*
 * Runs the framing jobs one at a time against an in-memory Document and checks what each leaves in
 * the document or in the frame's data. Each test builds its elements, usually through
 * FramedWall.Create, which gives a wall whose stored frame holds a stud, a plate and a brace. It
 * then selects elements through StandInFraming and runs the job inside
 * FramingElementJobsTests.InTransaction. Where a job goes on to update or store the frame, the
 * test calls the job's inner step by reflection, so the run ends before that. Frames read back
 * from their host lack a framed frame's vectors, tool settings and configuration, so the tests set
 * these themselves. Static flags set by a test are reset in finally blocks, so later tests see
 * their defaults.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features.Numbering;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Calculation;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>
    /// The framing jobs as FramingCore runs them once the licence is granted.
    /// </summary>
    public class FramingJobsTests
    {
        [Fact]
        public void DisassembleAnyAssembly_TakesTheSelectedAssemblyApart_AndKeepsItsMembers()
        {
            var doc = new Document();
            FamilySymbol type = StandInFraming.FramingType(doc, 45, 145);
            FamilyInstance a = StandInFraming.Member(doc, type, XYZ.Zero, new XYZ(10, 0, 0));
            FamilyInstance b = StandInFraming.Member(doc, type, new XYZ(0, 2, 0), new XYZ(10, 2, 0));
            AssemblyInstance assembly;
            // The assembly is created and committed in its own transaction, so the job later finds
            // an assembly that already exists in the document.
            using (var t = new Transaction(doc, "assembly"))
            {
                t.Start();
                assembly = AssemblyInstance.Create(doc, new List<ElementId> { a.Id, b.Id }, a.Category.Id);
                t.Commit();
            }
            // Makes the assembly the active document's current selection, which the job reads
            // instead of prompting for a pick.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, assembly);

            // InTransaction runs the job inside an open transaction because disassembling modifies
            // the document; it hands back the job's Result.
            Result result = FramingElementJobsTests.InTransaction(doc, () => new AssemblyDissassembler(uiApp.ActiveUIDocument).PrompToDisassembleAnyAssembly());

            Assert.Equal(Result.Succeeded, result);
            // Only the assembly element is gone; Assert.Same then checks that each member is the
            // very instance created above, not a new element.
            Assert.Null(doc.GetElement(assembly.Id));
            Assert.Same(a, doc.GetElement(a.Id));
            Assert.Same(b, doc.GetElement(b.Id));
        }

        [Fact]
        public void SelectHostsInGroup_SelectsTheSelectedGroupsWalls_AndNotItsOtherMembers()
        {
            var doc = new Document();
            // The wall gets a location line and the walls category, which is what lets the
            // selector tell it apart from the framing member in the same group.
            var wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };
            doc.AddElement(wall);
            FamilyInstance beam = StandInFraming.Member(doc, StandInFraming.FramingType(doc, 45, 145), new XYZ(0, 2, 0), new XYZ(10, 2, 0));
            Group group;
            using (var t = new Transaction(doc, "group"))
            {
                t.Start();
                // The group holds both the wall and the beam, so the test can show that the beam
                // is filtered out.
                group = doc.Create.NewGroup(new List<ElementId> { wall.Id, beam.Id });
                t.Commit();
            }
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, group);

            Result result = new HostInGroupSelector(uiApp.ActiveUIDocument).PromptToSelectHostObejectsInGroup();

            Assert.Equal(Result.Succeeded, result);
            // Sequence equality fails if the selection holds anything besides the wall, so the
            // beam must not be selected.
            Assert.Equal(new[] { wall.Id }, uiApp.ActiveUIDocument.Selection.GetElementIds());
        }

        [Fact]
        public void CalculateMass_WritesEachMemberOfTheSelectedWallsFrameItsMass()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out _);
            // Creating the property set element modifies the document, so it runs inside a
            // transaction; the asset's density of 14 is what the expected masses are built from.
            ElementId asset = FramingElementJobsTests.InTransaction(doc, () => PropertySetElement.Create(doc, new StructuralAsset("Timber", StructuralAssetClass.Wood) { Density = 14 }).Id);
            var timber = new Material { Name = "Timber", StructuralAssetId = asset };
            doc.AddElement(timber);
            foreach (FamilyInstance member in new[] { stud, plate })
            {
                // Each member gets the timber material and an empty mass parameter of 0.0; the job
                // writes its result into that parameter, and without it LookupParameter would find
                // nothing.
                member.StructuralMaterialId = timber.Id;
                member.AddParameter(new Parameter("Framing Member Mass", StorageType.Double, 0.0));
            }
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            Result result = FramingElementJobsTests.InTransaction(doc, () => FrameElementMassCalculatorService.PromptToCalculalateMassForFrameElements(uiApp.ActiveUIDocument, "Mass"));

            Assert.Equal(Result.Succeeded, result);
            foreach (FamilyInstance member in new[] { stud, plate })
            {
                // The expected mass is density times the member's timber volume; for example, a
                // member holding 2 units of volume should read 28.
                Assert.Equal(14 * member.GetMaterialVolume(timber.Id), member.LookupParameter("Framing Member Mass").AsDouble(), 9);
            }
            // The plate holds more timber than the stud, so their expected masses differ and a
            // single value written to both members would fail one of the checks.
            Assert.True(plate.GetMaterialVolume(timber.Id) > stud.GetMaterialVolume(timber.Id));
        }

        [Fact]
        public void DeleteBrace_DeletesTheSelectedBraceOfTheFrame_AndKeepsItsOtherMembers()
        {
            var doc = new Document();
            FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);
            // The brace is the selection the job deletes; the stud and plate stay unselected.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, brace);

            Result result = FramingElementJobsTests.InTransaction(doc, () => MultiHostBracingService.PromptToDeleteBrace(uiApp.ActiveUIDocument));

            Assert.Equal(Result.Succeeded, result);
            Assert.Null(doc.GetElement(brace.Id));
            // Deletion must touch only the brace: the stud and plate are still the same instances
            // in the document.
            Assert.Same(stud, doc.GetElement(stud.Id));
            Assert.Same(plate, doc.GetElement(plate.Id));
        }

        [Fact]
        public void DeleteBrace_TakesTheDeletedBraceOffTheFramesBraces()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out _, out _, out FamilyInstance brace);
            // WallAndFrames.Get reads the frame stored on the wall; the test changes this object,
            // not the wall's stored copy.
            TotalFrame frame = WallAndFrames.Get(wall).Frames[0];

            // The step of Delete Brace for each selected brace; the job then updates the frame, which reaches WPF types.
            FramingElementJobsTests.InTransaction(doc, () =>
            {
                // DeleteBrace is private and static, so it is invoked with a null target; its
                // arguments are, in order, the frame's brace segment found by the beam's unique
                // id, the document, that id and the frame.
                typeof(MultiHostBracingService).GetMethod("DeleteBrace", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { frame.BracingManager.GetBraceByBeamUid(brace.UniqueId), doc, brace.UniqueId, frame });
                return Result.Succeeded;
            });

            Assert.Null(doc.GetElement(brace.Id));
            // FramedWall's frame holds this one brace, so its brace list must end empty once the
            // deleted brace is taken off it.
            Assert.Empty(frame.BracingManager.Braces);
        }

        [Fact]
        public void AddCopiedElement_ToAFrameReadBackFromItsHost_AddsTheCopyToTheFramesCopiedElements()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out _, out _);
            TotalFrame frame = WallAndFrames.Get(wall).Frames[0];
            // The copy reuses the stud's type and stands vertically at x = 3, as a copied stud
            // would.
            FamilyInstance copy = StandInFraming.Member(doc, stud.Symbol, new XYZ(3, 0, 0), new XYZ(3, 0, 8));

            // The step of Add Copied Element before it stores the frame, which reaches the frame ends' WPF-typed join items.
            using (var t = new Transaction(doc, "job"))
            {
                t.Start();
                StudInfo.GetStudInfoFromElement(stud).PersistOn(copy); // a copy keeps its source's stud info
                // AddCopiedElement is private and static; it runs inside the open transaction,
                // before the commit.
                typeof(AddCopiedElementService).GetMethod("AddCopiedElement", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { frame, copy });
                t.Commit();
            }

            // GetAllBeams resolves the frame's stored additional elements back through the
            // document, and the result must be exactly the copy.
            Assert.Equal(new[] { copy }, frame.ExternalAdditionalFrameElements.GetAllBeams(doc));
        }

        [Fact]
        public void ReverseOpeningFrameEnd_FlipsAnOpeningAsItStarts_ToDeleteOpeningElements_AndBack()
        {
            // The flip of Reverse Opening Frame End; the job stores the opening on its host, which reaches WPF-typed join items.
            MethodInfo flip = typeof(ReverseOpeningFrameEndIntersectionService).GetMethod("Flip", BindingFlags.NonPublic | BindingFlags.Instance);
            // Flip is reached without any document, so the service is built with null.
            var service = new ReverseOpeningFrameEndIntersectionService(null);
            var opening = new FrameOpening();

            // The flip starts from the setting a new opening has, and this first flip must yield
            // DeleteOpeningElements.
            var flipped = (OpeningFrameEndIntersectsResolveType)flip.Invoke(service, new object[] { opening.InstanceSettings.FrameEndIntersectionResolveType });

            Assert.Equal(OpeningFrameEndIntersectsResolveType.DeleteOpeningElements, flipped);
            // Flipping the flipped value must give back the opening's starting setting, so Flip
            // switches between exactly these two values.
            Assert.Equal(opening.InstanceSettings.FrameEndIntersectionResolveType, flip.Invoke(service, new object[] { flipped }));
        }

        [Fact]
        public void ModifyBrace_TheBraceUpdatedAfterTheDialog_HasTheNewTypeAndOffsets()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);
            TotalFrame frame = WallAndFrames.Get(wall).Frames[0];
            // A FramingHost built from the wall supplies the frame vector Fv that the frame is
            // given below.
            var host = new FramingHost(wall);
            // What a framed frame has and FramedWall's (put together, not framed) lacks: its vectors, tool settings and
            // configuration, the ridge settings set as ProfileTopCenterPointTests sets them (migrating them reaches WPF types).
            frame.DefaultFrameInfo = new DefaultFrameInfo { RidgeSettings = new FrameRidgeSettings { MiddleStudRidge = new MiddleStudBlock() } };
            frame.CommonWallFrameInfo.FrameV = host.Fv;
            frame.CommonWallFrameInfo.ToolsSettings = new ToolSettings();
            DiagonalFrameSegment segment = frame.BracingManager.Braces[0];
            // The brace starts on the plate, picked as a horizontal member at the origin, and ends
            // on the stud, picked as a vertical member at (2, 0, 8) at the top.
            segment.StartInfo = new BracingPickedPointInfo(plate) { PickedSegmentType = BracePickedType.Horizontal, IntersectionPoint = XYZ.Zero };
            segment.EndInfo = new BracingPickedPointInfo(stud) { PickedSegmentType = BracePickedType.Vertical, IntersectionPoint = new XYZ(2, 0, 8) };
            // What the dialog writes: another type, and offsets off the corners.
            FamilySymbol newType = StandInFraming.FramingType(doc, 45, 95);
            // The dialog's values: the new 45x95 type and offsets of 0.5 along the plate and 1
            // along the stud.
            segment.BracingSettings = new BracingInfo { TypeUID = newType.UniqueId, HorizontalOffset = 0.5, VerticalOffset = 1 };
            // Applies the segment's new BracingSettings to it within this frame, before the
            // updater reads the segment.
            segment.SetBraceSettings(frame);
            WallFramingManager manager = WallFramingManager.GetFrameManager(host, frame);

            bool stopped = false, needDeletion = false;
            // UpdateBraceSegment returns whether the update stopped, and reports through
            // needDeletion whether the brace has to be deleted; both must be false.
            FramingElementJobsTests.InTransaction(doc, () => { stopped = new BraceUpdater(manager).UpdateBraceSegment(segment, frame, FrameBoxes.GetOpeningBoxesNoHeightWidth(manager), out needDeletion); return Result.Succeeded; });

            Assert.False(stopped || needDeletion);
            Assert.Equal(newType.Id, brace.GetTypeId());
            Line line = (Line)((LocationCurve)brace.Location).Curve;
            // Each end moves off its corner by its offset: the start (0, 0, 0) moves 0.5 along the
            // plate to (0.5, 0, 0), and the end (2, 0, 8) moves 1 down the stud to (2, 0, 7).
            Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(0.5, 0, 0)) && line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(2, 0, 7)));
        }

        [Fact]
        public void BracingBetweenTwo_LaysAGroupOfDiagonalsZigZagBetweenThePickedStuds()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out _, out _);
            // The second picked stud stands at x = 6, 4 ft from FramedWall's stud at x = 2.
            FamilyInstance stud2 = StandInFraming.Member(doc, stud.Symbol, new XYZ(6, 0, 0), new XYZ(6, 0, 8));
            TotalFrame frame = WallAndFrames.Get(wall).Frames[0];
            var host = new FramingHost(wall);
            // What a framed frame has and FramedWall's lacks: its vectors and configuration (brace groups' diagonals at most 4 ft apart),
            // here with a start spacing, which moves only the first diagonal's foot.
            frame.DefaultFrameInfo = new DefaultFrameInfo();
            // A start spacing of 1 raises the first diagonal's foot from the stud's base at z = 0
            // to z = 1.
            frame.DefaultFrameInfo.DefaultBracingGroupSettings.StartSpacing = 1;
            frame.CommonWallFrameInfo.FrameV = host.Fv;

            // The step after the picks, up to the studs' type of the configuration (WPF-typed join items), which the braces are made with.
            new BracingBetweenTwoCreator(new UIDocument(doc)).CreateBracingBetweenTwo(frame, host, stud, stud2);

            // The job must create exactly one brace group.
            BraceGroup group = Assert.Single(frame.BracingGroupManager.Groups);
            Line[] diagonals = group.Items.Select(x => x.ProfileCurve.GetLine()).ToArray();
            Assert.Equal(2, diagonals.Length);
            // The first diagonal rises from (2, 0, 1) to (6, 0, 4).
            Assert.True(diagonals[0].GetEndPoint(0).IsAlmostEqualTo(new XYZ(2, 0, 1)) && diagonals[0].GetEndPoint(1).IsAlmostEqualTo(new XYZ(6, 0, 4)));
            // The second diagonal starts where the first ends and climbs back to the first stud's
            // top at (2, 0, 8), which gives the zig-zag.
            Assert.True(diagonals[1].GetEndPoint(0).IsAlmostEqualTo(new XYZ(6, 0, 4)) && diagonals[1].GetEndPoint(1).IsAlmostEqualTo(new XYZ(2, 0, 8)));
        }

        [Fact]
        public void AddCornerBrace_LaysTheBraceFromThePickedPlateToThePickedStud_OffTheirCorners()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out _);
            TotalFrame frame = WallAndFrames.Get(wall).Frames[0];
            FamilyInstance stud2 = StandInFraming.Member(doc, stud.Symbol, new XYZ(6, 0, 0), new XYZ(6, 0, 8));
            var segment = new VerticalFrameSegment(Line.CreateBound(new XYZ(6, 0, 0), new XYZ(6, 0, 8)));
            // The second stud is registered as a framing beam of a new vertical segment in the
            // frame's first group, so the frame counts it among its studs.
            segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(stud2));
            frame.VerticalSegmentGroups[0].Segments.Add(segment);
            // What a framed frame has and FramedWall's lacks, set as ModifyBrace sets it; the corner brace settings come from the configuration.
            frame.DefaultFrameInfo = new DefaultFrameInfo { RidgeSettings = new FrameRidgeSettings { MiddleStudRidge = new MiddleStudBlock() } };
            frame.CommonWallFrameInfo.FrameV = new FramingHost(wall).Fv;
            frame.CommonWallFrameInfo.ToolsSettings = new ToolSettings();
            // Corner-brace settings that use the stud's own type, with a horizontal offset of 1
            // and a vertical offset of 3.
            var settings = new BracingInfo { TypeUID = stud.Symbol.UniqueId, IsCornerBrace = true, HorizontalOffset = 1, VerticalOffset = 3 };
            UIApplication uiApp = StandInFraming.Open(doc);
            // Queues the stud pick that the job's prompt will return, at (2, 0, 3) on FramedWall's
            // stud.
            uiApp.ActiveUIDocument.Selection.AddPick(new Reference(stud) { GlobalPoint = new XYZ(2, 0, 3) });

            // The job's step after the plate's pick, the stud picked; it lays the brace, then stops at the frame's updater (the configuration's WPF-typed join items).
            FramingElementJobsTests.InTransaction(doc, () => { BraceUtils.AddBrace(uiApp.ActiveUIDocument, WallAndFrames.Get(new FramingHost(wall), frame), plate, new XYZ(5, 0, 0), out _, out _, BraceAddPossiton.ToExternalSide, settings); return Result.Succeeded; });

            // Skip(1) passes over FramedWall's own brace, and Assert.Single requires that the job
            // added exactly one more.
            Line line = Assert.Single(frame.BracingManager.Braces.Skip(1)).ProfileCurve.GetLine();
            // The new brace runs from the plate's picked point (5, 0, 0) to the stud's picked
            // point (2, 0, 3).
            Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(5, 0, 0)) && line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(2, 0, 3)));
        }

        [Fact]
        public void CheckIfResultCanceled_ACancelledJobCountsAsDone_OnlyAfterTheMessageThatTypeCreationIsDisabled()
        {
            try
            {
                // Until the disabled-type-creation message has been shown, a cancelled result
                // stays Cancelled.
                Assert.Equal(Result.Cancelled, MultiHostMiscServices.CheckIfResultCanceled(Result.Cancelled));
                FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = true;
                // Once that flag is set, Cancelled is turned into Succeeded, while Failed passes
                // through unchanged.
                Assert.Equal(Result.Succeeded, MultiHostMiscServices.CheckIfResultCanceled(Result.Cancelled));
                Assert.Equal(Result.Failed, MultiHostMiscServices.CheckIfResultCanceled(Result.Failed));
            }
            finally
            {
                // The flag is static, so it is reset whatever the asserts do, and other tests
                // start from false.
                FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = false;
            }
        }

        [Fact]
        public void FindFamilySymbolInFamily_TakesTheFamilysTypeOfTheRequiredHeight_NotTheFirstTypesHeight()
        {
            var doc = new Document();
            FamilySymbol stud145 = StandInFraming.FramingType(doc, 45, 145);
            // A second type of the same family, as a framing family holds several sizes.
            var stud195 = new FamilySymbol(stud145.Family) { Name = "45x195", Category = stud145.Category };
            stud195.AddParameter(new Parameter("b", StorageType.Double, 45 * StandInFraming.Mm));
            stud195.AddParameter(new Parameter("h", StorageType.Double, 195 * StandInFraming.Mm));
            doc.AddElement(stud195);

            // Assert.Same checks that the lookup returns the sibling of the required sizes that
            // already exists, not a new type.
            Assert.Same(stud195, FramingSymbolUtils.FindFamilySymbolInFamily(stud145, 45 * StandInFraming.Mm, 195 * StandInFraming.Mm));
        }

        [Fact]
        public void CreateNewType_NamesTheNewTypeOfAMetricDocumentInMillimetres()
        {
            // Metric display units decide that the new type's name is written in millimetres.
            var doc = new Document { DisplayUnitSystem = DisplayUnit.METRIC };
            FamilySymbol stud145 = StandInFraming.FramingType(doc, 45, 145);

            // Creating a type modifies the document, so it runs inside a transaction.
            FamilySymbol stud195 = FramingElementJobsTests.InTransaction(doc, () => FramingSymbolUtils.CreateNewType(stud145, 45 * StandInFraming.Mm, 195 * StandInFraming.Mm));

            // The name is b "x" h in whole millimetres: 45 and 195 give "45x195".
            Assert.Equal("45x195", stud195.Name);
        }

        [Fact]
        public void SpecialStudNumberingFromBothSides_NumbersTheStudsInTheirOrderAlongTheFrame_NotAsTheFrameKeepsThem()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out _, out _);
            TotalFrame frame = WallAndFrames.Get(wall).Frames[0];
            // A second stud of the frame's left half, at 6 ft, kept after the one at 2 ft; the frame runs left to right from 10 ft to 0.
            FamilyInstance stud6 = StandInFraming.Member(doc, stud.Symbol, new XYZ(6, 0, 0), new XYZ(6, 0, 8));
            var segment = new VerticalFrameSegment(Line.CreateBound(new XYZ(6, 0, 0), new XYZ(6, 0, 8)));
            segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(stud6));
            frame.VerticalSegmentGroups[0].Segments.Add(segment);
            frame.CommonWallFrameInfo.FrameV = new FramingHost(wall).Fv;
            // Spacing from both ends lets the numbering order the studs from the frame's start.
            frame.CommonWallFrameInfo.StudSpacingType = SpacingType.Both;
            // Turns special numbering on and cripple alignment off, so the numbering step does not
            // try to align cripples.
            frame.CommonWallFrameInfo.ToolsSettings = new ToolSettings { SpecialStudNumbering = true, AutoAllignCripplesWithStuds = false };
            // An integer FM Number parameter starting at 0, into which the numbering step writes.
            foreach (FamilyInstance member in new[] { stud, stud6 }) member.AddParameter(new Parameter("FM Number", StorageType.Integer, 0));

            // The numbering step of the frame's update (internal), once the studs are laid.
            var numbering = new VerticalElementNumbering();
            // SortVerticalElements is a private instance method, so it is invoked on the
            // VerticalElementNumbering object.
            FramingElementJobsTests.InTransaction(doc, () => { typeof(VerticalElementNumbering).GetMethod("SortVerticalElements", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(numbering, new object[] { frame, doc }); return Result.Succeeded; });

            // The frame starts at x = 10, so the stud at 6 (4 ft from the start) comes before the
            // stud at 2 (8 ft from it) and is numbered 1, even though the frame keeps it second.
            Assert.Equal(1, stud6.LookupParameter("FM Number").AsInteger());
            Assert.Equal(2, stud.LookupParameter("FM Number").AsInteger());
        }
    }
}
