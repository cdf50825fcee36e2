/*
 * Builds a small Revit document in each test, selects one element through
 * StandInFraming.OpenWithSelected, runs one framing job and checks the result code and the
 * elements left afterwards. The helpers build on each other. ConfiguredWallType and TypedWall feed
 * Room and WallWithParts. FramedWallForViews feeds the detail-view tests, and
 * DimensionedFramedWallForViews builds on it. FramedRoom feeds the same-profile tests. Most jobs
 * run inside InTransaction, and the ones whose tests say they open their own transactions are
 * called bare. Tests that persist a workshop configuration or write a family file delete those
 * files in finally blocks, so the files go even when an assertion fails.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.FrameHost;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Peristance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Select;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.StartUp;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.Tests.SortAndCope;
using ZenveFen.Tests.Utilities;
using ZenveFen.Tests.WorkshopDrawings;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>
    /// The framing jobs that work on plain elements (hosts, assemblies, groups, parts, views), as
    /// FramingCore runs them once the licence is granted.
    /// </summary>
    public class FramingElementJobsTests : AppDataTestBase
    {
        /// <summary>Runs the job in a transaction, as FramingCore does.</summary>
        internal static T InTransaction<T>(Document doc, System.Func<T> job)
        {
            // If the job throws, Commit is never reached and the exception passes to the test. The
            // using block still disposes the transaction on that path.
            using (var t = new Transaction(doc, "job"))
            {
                t.Start();
                // The job runs between Start and Commit, so every element it creates or deletes
                // falls inside the open transaction. The value is handed back only after the
                // commit, so the caller sees the committed state.
                T result = job();
                t.Commit();
                return result;
            }
        }

        /// <summary>
        /// Gives a wall with only a location and a mark: no type, level, height parameters or
        /// frame. It suits jobs that read nothing but the mark.
        /// </summary>
        internal static Wall PlainWall(Document doc, string mark)
        {
            // The wall runs 10 ft along X, from the origin to (10, 0, 0).
            var wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };
            // The mark is stored in ALL_MODEL_MARK. The assembly test expects this same string
            // back as the assembly's type name.
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, mark));
            // Until the wall is added, collectors and GetElement on this document cannot find it.
            doc.AddElement(wall);
            return wall;
        }

        [Fact]
        public void CreateFrameHostAssemblies_MakesAnAssemblyOfTheSelectedWall_NamedByItsMark()
        {
            // A fresh document per test means the collector asserts count only what this test
            // made.
            var doc = new Document();
            Wall wall = PlainWall(doc, "W1");
            // The selection holds the plain wall itself, not any frame member.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            // The job builds the assembly inside the helper's transaction, and its Result is
            // passed straight out for the assert.
            Result result = InTransaction(doc, () => new FrameHostAssemblyCreator(uiApp.ActiveUIDocument).CreateFrameHostAssemblies());

            Assert.Equal(Result.Succeeded, result);
            // Assert.Single fails on zero or on several assemblies and otherwise hands back the
            // only one.
            AssemblyInstance assembly = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>());
            // The assembly's sole member is the wall itself, so this job assembles the host rather
            // than framing members.
            Assert.Equal(new[] { wall.Id }, assembly.GetMemberIds());
            // "W1" here is the mark written by PlainWall, so the name comes from the mark.
            Assert.Equal("W1", assembly.AssemblyTypeName);
        }

        /// <summary>A wall type of a sheathing (exterior, +Y), a structure layer and a finish, its layers configured as the tool's defaults give.</summary>
        private static WallType ConfiguredWallType(Document doc)
        {
            // The layers are 0.05 + 0.3 + 0.05 = 0.4 ft thick, the same as the Width TypedWall
            // gives each wall.
            var type = new WallType();
            type.SetCompoundStructure(new Autodesk.Revit.DB.CompoundStructure(new List<CompoundStructureLayer>
            {
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Substrate, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.3, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Finish1, ElementId.InvalidElementId),
            }, 1, 1));
            // The type is added before its layer info is persisted and before any wall takes its
            // id through ChangeTypeId.
            doc.AddElement(type);
            // The layer info is persisted on the type, so every wall of this type shares one
            // configuration.
            new HostObjectAttrbutesAndLayerInfo(type).PersistOn(type);
            return type;
        }

        /// <summary>
        /// Draws a 10 ft wall along X at the given Y, at the level's elevation, with parts. For
        /// example, y = 5 on a level at 0 runs from (0, 5, 0) to (10, 5, 0).
        /// </summary>
        private static Wall WallWithParts(Document doc, WallType type, Level level, double y) =>
            TypedWall(doc, type, level, new XYZ(0, y, level.Elevation), new XYZ(10, y, level.Elevation), true);

        /// <summary>
        /// Makes a wall of the type, bound to the level, between the two points. It carries the
        /// base offset, height type and user height parameters, and gets parts only when withParts
        /// is true.
        /// </summary>
        private static Wall TypedWall(Document doc, WallType type, Level level, XYZ start, XYZ end, bool withParts = false)
        {
            // Height is 8 ft. Width 0.4 matches the sum of ConfiguredWallType's layers.
            var wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(start, end)), LevelId = level.Id, Width = 0.4, Height = 8 };
            wall.ChangeTypeId(type.Id);
            // Base offset is 0. The height type is the invalid id, so the wall has no top
            // constraint, and the user height repeats the wall's own 8 ft.
            wall.AddParameter(new Parameter(BuiltInParameter.WALL_BASE_OFFSET, StorageType.Double, 0.0));
            wall.AddParameter(new Parameter(BuiltInParameter.WALL_HEIGHT_TYPE, StorageType.ElementId, ElementId.InvalidElementId));
            wall.AddParameter(new Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, StorageType.Double, wall.Height));
            // The wall is added before parts are made, because CreateParts looks it up by id.
            doc.AddElement(wall);
            // Parts are made in a transaction of their own. The returned Result.Succeeded exists
            // only because InTransaction needs a value.
            if (withParts) InTransaction(doc, () => { PartUtils.CreateParts(doc, new List<ElementId> { wall.Id }); return Result.Succeeded; });
            return wall;
        }

        /// <summary>The four walls of a room 10 by 6 (feet), joined at its corners, drawn clockwise from the south wall.</summary>
        private static Wall[] Room(Document doc)
        {
            // The level keeps its default elevation.
            var level = new Level();
            doc.AddElement(level);
            WallType type = ConfiguredWallType(doc);
            // The corners are (0,0), (0,6), (10,6), (10,0). room[0] and room[2] run 6 ft along Y,
            // and room[1] and room[3] run 10 ft along X.
            var corners = new[] { XYZ.Zero, new XYZ(0, 6, 0), new XYZ(10, 6, 0), new XYZ(10, 0, 0) };
            // Wall i runs from corner i to corner (i + 1) % 4. For i = 3 that is from (10,0) back
            // to the origin, which closes the loop.
            return Enumerable.Range(0, 4).Select(i => TypedWall(doc, type, level, corners[i], corners[(i + 1) % 4])).ToArray();
        }

        /// <summary>
        /// A wall along X stacks its layers across Y, so sorting the parts by bounding-box Min.Y
        /// puts the structure layer second whichever side the substrate lies on. ElementAt(1)
        /// throws if the wall has fewer than two parts.
        /// </summary>
        private static Part StructurePart(Wall wall) => PartUtils.GetAssociatedParts(wall.Document, wall.Id, false, false)
            .Select(id => (Part)wall.Document.GetElement(id)).OrderBy(p => p.get_BoundingBox(null).Min.Y).ElementAt(1);

        [Theory]
        [InlineData("host")]
        [InlineData("level")]
        [InlineData("project")]
        public void SelectPartsByLayer_SelectsTheStructureLayersPartsOfTheScope_AndNoFinish(string scope)
        {
            var doc = new Document();
            // Two levels 10 ft apart let the scope choose between walls on the same level and
            // walls on another.
            var ground = new Level { Elevation = 0 };
            var first = new Level { Elevation = 10 };
            doc.AddElement(ground);
            doc.AddElement(first);
            WallType type = ConfiguredWallType(doc);
            // picked and sameLevel share the ground level, 5 ft apart in Y. otherLevel lies over
            // picked on the upper level.
            Wall picked = WallWithParts(doc, type, ground, 0);
            Wall sameLevel = WallWithParts(doc, type, ground, 5);
            Wall otherLevel = WallWithParts(doc, type, first, 0);
            // The selection is the structure part of picked, not the wall, so the jobs start from
            // a part and its layer.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, StructurePart(picked));
            var manager = new PartSelectionManager(uiApp.ActiveUIDocument);

            // The scope string picks one of the three manager methods. None runs in a transaction,
            // and the outcome is read from the selection.
            Result result = scope == "host" ? manager.SelectPartsByLayer() : scope == "level" ? manager.SelectPartsByLayerInLevel() : manager.SelectPartsByLayerInProject();

            Assert.Equal(Result.Succeeded, result);
            // The expected set widens with scope. "host" expects picked only, "level" adds
            // sameLevel, and "project" adds otherLevel, giving three parts.
            var expected = new List<Wall> { picked };
            if (scope != "host") expected.Add(sameLevel);
            if (scope == "project") expected.Add(otherLevel);
            // Both sides are ordered by IntegerValue, so the selection's order does not matter.
            // Only structure parts are expected, so any substrate or finish part in the selection
            // fails the test.
            Assert.Equal(expected.Select(w => StructurePart(w).Id).OrderBy(id => id.IntegerValue), uiApp.ActiveUIDocument.Selection.GetElementIds().OrderBy(id => id.IntegerValue));
        }

        [Fact]
        public void ResetParts_TakesBackTheDivisionOfTheSelectedWallsSheathing()
        {
            var doc = new Document();
            var level = new Level();
            doc.AddElement(level);
            Wall wall = WallWithParts(doc, ConfiguredWallType(doc), level, 0);
            // The part with the greatest Min.Y is the outermost on +Y, which the type's summary
            // names the sheathing.
            Part sheathing = PartUtils.GetAssociatedParts(doc, wall.Id, false, false).Select(id => (Part)doc.GetElement(id)).OrderBy(p => p.get_BoundingBox(null).Min.Y).Last();
            // The sheathing is cut by a vertical line at x = 5 running from z = -1 to 9. That
            // passes right through the 8 ft wall, on a sketch plane through the origin with normal
            // Y.
            InTransaction(doc, () => { SketchPlane plane = SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(XYZ.BasisY, XYZ.Zero)); PartUtils.DivideParts(doc, new List<ElementId> { sheathing.Id }, new List<ElementId>(), new List<Curve> { Line.CreateBound(new XYZ(5, 0, -1), new XYZ(5, 0, 9)) }, plane.Id); return Result.Succeeded; });
            // This checks the division took, leaving two parts made from the sheathing, before the
            // job runs.
            Assert.Equal(2, PartUtils.GetAssociatedParts(doc, sheathing.Id, false, false).Count);
            // The document gets an active view before the job is called.
            doc.ActiveView = new View();
            // The wall is selected, not the sheathing part, so the job has to find the wall's
            // divided parts itself.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            // SheathingManager is built on the document, while ResetParts receives the UI document
            // that holds the selection.
            Result result = InTransaction(doc, () => new SheathingManager(doc).ResetParts(uiApp.ActiveUIDocument));

            Assert.Equal(Result.Succeeded, result);
            // Afterwards the sheathing has no parts made from it and no part maker. The sheathing
            // part itself is still the same object, so only the division was removed.
            Assert.Empty(PartUtils.GetAssociatedParts(doc, sheathing.Id, false, false));
            Assert.Null(PartUtils.GetAssociatedPartMaker(doc, sheathing.Id));
            Assert.Same(sheathing, doc.GetElement(sheathing.Id));
        }

        [Fact]
        public void FindWithSameProfile_SelectsTheOppositeWallOfTheRoom_AndNotTheShorterOnes()
        {
            var doc = new Document();
            Wall[] room = Room(doc);
            // room[1] is the 10 ft wall along X at y = 6.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, room[1]);

            // No transaction is opened, and the outcome is read from the selection.
            Result result = FrameHostSameProfileFinder.FindWithSameProfile(uiApp.ActiveUIDocument);

            Assert.Equal(Result.Succeeded, result);
            // The 6 ft walls room[0] and room[2] are left out. The opposite 10 ft wall, room[3],
            // is added to the selected one.
            Assert.Equal(new[] { room[1].Id, room[3].Id }, uiApp.ActiveUIDocument.Selection.GetElementIds().OrderBy(id => id.IntegerValue));
        }

        [Fact]
        public void FindWithSameProfile_SelectsTheOppositeWall_WhenAPartitionMeetsBothInATee()
        {
            var doc = new Document();
            Wall[] room = Room(doc);
            // The partition runs from (5,0) to (5,6), meeting the two long walls at their
            // midpoints. It borrows room[0]'s type and level so that only its ends differ.
            TypedWall(doc, (WallType)doc.GetElement(room[0].GetTypeId()), (Level)doc.GetElement(room[0].LevelId), new XYZ(5, 0, 0), new XYZ(5, 6, 0));
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, room[1]);

            Result result = FrameHostSameProfileFinder.FindWithSameProfile(uiApp.ActiveUIDocument);

            Assert.Equal(Result.Succeeded, result);
            // The tee joins do not change the match: still only the two 10 ft walls, and not the 6
            // ft partition.
            Assert.Equal(new[] { room[1].Id, room[3].Id }, uiApp.ActiveUIDocument.Selection.GetElementIds().OrderBy(id => id.IntegerValue));
        }

        [Fact]
        public void DeleteGroupFrames_DeletesTheFrameOfTheSelectedGroupsWall()
        {
            var doc = new Document();
            // The frame's brace is discarded here because only the stud and plate are checked.
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out _);
            Group group;
            // The group is made and committed before the selection is opened, so the job sees an
            // existing group.
            using (var t = new Transaction(doc, "group"))
            {
                t.Start();
                group = doc.Create.NewGroup(new List<ElementId> { wall.Id });
                t.Commit();
            }
            // The selection is the group, not the wall inside it.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, group);

            // GroupDeleter receives MultiHostFrameDeleter's DeleteFrame as the action to apply.
            // PromptToCopyGroup receives "Delete" as given.
            Result result = InTransaction(doc, () => new GroupDeleter(uiApp.ActiveUIDocument, new MultiHostFrameDeleter(doc).DeleteFrame).PromptToCopyGroup("Delete"));

            Assert.Equal(Result.Succeeded, result);
            // The frame's members are gone, while the wall stays the same instance.
            Assert.Null(doc.GetElement(stud.Id));
            Assert.Null(doc.GetElement(plate.Id));
            Assert.Same(wall, doc.GetElement(wall.Id));
        }

        [Fact]
        public void CreatePartAssembly_MakesAnAssemblyOfTheSelectedFramedPart_AndItsFramesMembers()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);
            // Layer info is persisted on the wall's type before the parts are made from the wall.
            new HostObjectAttrbutesAndLayerInfo(wall.WallType).PersistOn(wall.WallType);
            Part part = null;
            InTransaction(doc, () =>
            {
                PartUtils.CreateParts(doc, new List<ElementId> { wall.Id });
                // Single throws unless the wall yields exactly one part.
                part = (Part)doc.GetElement(PartUtils.GetAssociatedParts(doc, wall.Id, false, false).Single());
                // The part is framed: it keeps the frame that FramedWall kept on the wall.
                part.SetEntity(wall.GetEntity(WallFrameDataPerisistance.GetSchema()));
                // The part gets its own mark, "P1".
                part.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, "P1"));
                return Result.Succeeded;
            });
            // The selection is the part, not the wall.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, part);

            // Run with no transaction open: the assembly is made in transaction groups of its own.
            Result result = new PartAssmeblyCreator(uiApp).CreatePartAssembly();

            Assert.Equal(Result.Succeeded, result);
            AssemblyInstance assembly = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>());
            // Both lists are sorted by IntegerValue, so the assembly must hold exactly the three
            // frame members plus the part, in any order.
            Assert.Equal(new[] { stud.Id, plate.Id, brace.Id, part.Id }.OrderBy(id => id.IntegerValue), assembly.GetMemberIds().OrderBy(id => id.IntegerValue));
        }

        /// <summary>A framed wall, its layers configured, in a document that has a detail view type; the configuration asks for a free detail section.</summary>
        private static Wall FramedWallForViews(Document doc, out DefaultWorkShopmanager configuration)
        {
            // The stud, plate and brace are not needed by the view tests, so all three outputs are
            // discarded.
            Wall wall = FramedWall.Create(doc, out _, out _, out _);
            new HostObjectAttrbutesAndLayerInfo(wall.WallType).PersistOn(wall.WallType);
            // A detail view family type is added to the document, in addition to the framed wall.
            doc.AddElement(new ViewFamilyType { ViewFamily = ViewFamily.Detail });
            configuration = AssemblyViewConfigRepository.GetDefaultConfig(doc);
            // First throws if the default configuration has no DetailSectionA item. Only that item
            // is switched on here, and the others keep what the default gives.
            configuration.AssemblyViewsConfig.AssemblyViewConfigItems.First(x => x.AssemblieViewType == RevitAssemblyViewType.DetailSectionA).CreateFreeView = true;
            return wall;
        }

        [Fact]
        public void CreateMakeshiftAssembly_MakesTheFreeDetailViewsTheSavedConfigurationAsksFor_OfTheSelectedFramedWall()
        {
            var doc = new Document();
            Wall wall = FramedWallForViews(doc, out DefaultWorkShopmanager configuration);
            // Persist writes the configuration to a file. The next line builds the same path so
            // finally can delete it.
            configuration.Persist();
            // The file name is the configuration's name plus ".xml" in the workshop drawing
            // configuration folder.
            string saved = System.IO.Path.Combine(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(), configuration.ConfigurationName + ".xml");
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);
            try
            {
                // Unlike the update tests, no configuration is passed. The job has only the saved
                // one to go on.
                Result result = InTransaction(doc, () => DetailViewMakeshiftAssemblyCreator.PromptToCreateMakeshiftAssembly(uiApp.ActiveUIDocument));

                Assert.Equal(Result.Succeeded, result);
                // Exactly one view hangs on the wall, matching the one item with CreateFreeView
                // set, and it is a detail view.
                View view = Assert.Single(DetailViewMakeshiftAssemblyUtils.GetHostViews(wall));
                Assert.Equal(ViewType.Detail, view.ViewType);
            }
            finally
            {
                // Deleting the file in finally removes it even when an assertion above fails.
                System.IO.File.Delete(saved);
            }
        }

        [Fact]
        public void UpdateMakeshiftAssembly_MakesTheFreeDetailViewsTheConfigurationAsksFor_OfTheSelectedFramedWall()
        {
            var doc = new Document();
            Wall wall = FramedWallForViews(doc, out DefaultWorkShopmanager configuration);
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            // The configuration is handed over directly and never persisted, so no file needs
            // deleting.
            Result result = InTransaction(doc, () => DetailViewMakeshiftAssemblyUpdater.PromptToUpdateMakeshiftAssembly(uiApp.ActiveUIDocument, configuration));

            Assert.Equal(Result.Succeeded, result);
            View view = Assert.Single(DetailViewMakeshiftAssemblyUtils.GetHostViews(wall));
            Assert.Equal(ViewType.Detail, view.ViewType);
        }

        [Fact]
        public void UpdateMakeshiftAssembly_ShowsTheFramedWallFromItsExterior_AsItsAssemblysFrontViewDoes()
        {
            var doc = new Document();
            Wall wall = FramedWallForViews(doc, out DefaultWorkShopmanager configuration);

            // The selection is opened inline, since the UI application is not used again.
            InTransaction(doc, () => DetailViewMakeshiftAssemblyUpdater.PromptToUpdateMakeshiftAssembly(StandInFraming.OpenWithSelected(doc, wall).ActiveUIDocument, configuration));

            // The free detail section A: right along the frame's left to right, towards a viewer on the exterior (a view's right × up).
            View view = Assert.Single(DetailViewMakeshiftAssemblyUtils.GetHostViews(wall));
            // Right × up equals the view direction, so the view's axes are right-handed.
            Assert.True(view.RightDirection.CrossProduct(view.UpDirection).IsAlmostEqualTo(view.ViewDirection));
            // The view direction equals the wall's Orientation, its exterior normal.
            Assert.True(view.ViewDirection.IsAlmostEqualTo(wall.Orientation));
        }

        [Fact]
        public void UpdateMakeshiftAssembly_DimensionsTheFramesMembersOfTheKindsThatEachViewsDimensioningConfigurationMeasures()
        {
            // A document with a dimension type, as Revit's always holds one.
            Document doc = new TextNoteTestModel().Doc;
            // The helper switches on DetailSectionA and PlanDetail, so two host views are
            // expected.
            Wall wall = DimensionedFramedWallForViews(doc, out DefaultWorkShopmanager configuration);
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            Result result = InTransaction(doc, () => DetailViewMakeshiftAssemblyUpdater.PromptToUpdateMakeshiftAssembly(uiApp.ActiveUIDocument, configuration));

            Assert.Equal(Result.Succeeded, result);
            // These are the distinct owner views of every dimension in the document, sorted.
            var dimensioned = new FilteredElementCollector(doc).OfClass(typeof(Dimension)).Select(d => d.OwnerViewId.IntegerValue).Distinct().OrderBy(id => id);
            // The two sorted lists must match. Every host view gets a dimension, and no dimension
            // lands in any other view.
            Assert.Equal(DetailViewMakeshiftAssemblyUtils.GetHostViews(wall).Select(v => v.Id.IntegerValue).OrderBy(id => id), dimensioned);
        }

        [Fact]
        public void UpdateMakeshiftAssembly_Again_TakesAwayTheDimensionsThatTheViewsHeld()
        {
            Document doc = new TextNoteTestModel().Doc;
            Wall wall = DimensionedFramedWallForViews(doc, out DefaultWorkShopmanager configuration);
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);
            // A first update makes the views and their dimensions.
            InTransaction(doc, () => DetailViewMakeshiftAssemblyUpdater.PromptToUpdateMakeshiftAssembly(uiApp.ActiveUIDocument, configuration));
            // A dimension that the user drew in one of the views.
            View view = DetailViewMakeshiftAssemblyUtils.GetHostViews(wall).First();
            // Both references point at the wall itself, enough to give the dimension two
            // references.
            var references = new ReferenceArray();
            references.Append(new Reference(wall));
            references.Append(new Reference(wall));
            // The dimension lies along a 1 ft line from the origin along X, in the first host
            // view.
            Dimension drawn = InTransaction(doc, () => doc.Create.NewDimension(view, Line.CreateBound(XYZ.Zero, XYZ.BasisX), references));

            // The second update runs on the same selection and configuration.
            Result result = InTransaction(doc, () => DetailViewMakeshiftAssemblyUpdater.PromptToUpdateMakeshiftAssembly(uiApp.ActiveUIDocument, configuration));

            Assert.Equal(Result.Succeeded, result);
            // The user's dimension no longer exists after the update.
            Assert.Null(doc.GetElement(drawn.Id));
        }

        /// <summary>FramedWallForViews, its elevation and plan dimensioned by configurations that measure the frame's members that lie so in the view, and no totals.</summary>
        private static Wall DimensionedFramedWallForViews(Document doc, out DefaultWorkShopmanager configuration)
        {
            Wall wall = FramedWallForViews(doc, out configuration);
            // A local function cannot capture an out parameter, so the configuration is copied to
            // a local first.
            DefaultWorkShopmanager views = configuration;
            // A configuration whose rule of the framing members measures those that lie so in the view, and no totals.
            void Dimension(RevitAssemblyViewType view, params ElementViewType[] kinds)
            {
                // The measure configuration is named after the view type, for example
                // "PlanDetail".
                MeasureConfiguration dimensioning = new DefaultMeasureConfigurationFactory(doc).Create(view.ToString());
                // The chained assignment sets both totals to false.
                dimensioning.Settings.TotalMeasureDetails.MeasureHorizontalTotal = dimensioning.Settings.TotalMeasureDetails.MeasureVerticalTotal = false;
                // Only details of the listed kinds in the first rule get horizontal and vertical
                // measuring switched on. Details of other kinds are left as the factory made them.
                foreach (MeasureDetails details in dimensioning.Rules[0].MeasureDetails.Where(d => kinds.Contains(d.ViewType)))
                    details.HorizontalDetails.Measure = details.VerticalDetails.Measure = true;
                // The configuration is saved to the document's repository, because the view item
                // refers to it by id.
                SmartDimensionConfigurationRepository.GetRepository(doc).Save(dimensioning);
                AssemblyViewConfigItem item = views.AssemblyViewsConfig.AssemblyViewConfigItems.First(x => x.AssemblieViewType == view);
                item.CreateFreeView = true;
                // The item links to the saved configuration through its id as a string and its
                // name.
                item.DimensioningTemplate.DimensioningGUID = new GuidAndName(dimensioning.ID.ToString(), dimensioning.Name);
            }
            // The stud stands upright and the brace slopes in the elevation; the plan sees the stud end-on.
            Dimension(RevitAssemblyViewType.DetailSectionA, ElementViewType.Vertical, ElementViewType.Diagonal);
            Dimension(RevitAssemblyViewType.PlanDetail, ElementViewType.Section);
            return wall;
        }

        [Fact]
        public void UpdateMakeshiftAssembly_WritesTheTextNoteOfANewRulesMeasurementBesideItsDimension()
        {
            // A document with text note and dimension types, as Revit's always holds them.
            Document doc = new TextNoteTestModel().Doc;
            Wall wall = FramedWallForViews(doc, out DefaultWorkShopmanager configuration);
            // The configuration is saved under "Notes" and linked to DetailSectionA below. That
            // item's CreateFreeView is already set by FramedWallForViews.
            MeasureConfiguration dimensioning = new DefaultMeasureConfigurationFactory(doc).Create("Notes");
            MeasureDetails elevation = dimensioning.Rules[0].MeasureDetails.First(d => d.ViewType == ElementViewType.Vertical);
            // Only the horizontal measurement of the vertical members is switched on, and it
            // carries the note text "Studs".
            elevation.HorizontalDetails.Measure = true;
            elevation.HorizontalDetails.TextNoteText.Text = "Studs";
            SmartDimensionConfigurationRepository.GetRepository(doc).Save(dimensioning);
            configuration.AssemblyViewsConfig.AssemblyViewConfigItems.First(x => x.AssemblieViewType == RevitAssemblyViewType.DetailSectionA)
                .DimensioningTemplate.DimensioningGUID = new GuidAndName(dimensioning.ID.ToString(), dimensioning.Name);
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            Result result = InTransaction(doc, () => DetailViewMakeshiftAssemblyUpdater.PromptToUpdateMakeshiftAssembly(uiApp.ActiveUIDocument, configuration));

            Assert.Equal(Result.Succeeded, result);
            // The document holds exactly one text note, reading "Studs".
            Assert.Equal(new[] { "Studs" }, new FilteredElementCollector(doc).OfClass(typeof(TextNote)).Cast<TextNote>().Select(n => n.Text));
        }

        [Fact]
        public void UpdateMakeshiftAssembly_DimensionsWithTheProjectsTypeOfTheConfiguredName_WhereTheConfiguredIdIsAnotherProjects()
        {
            Document doc = new TextNoteTestModel().Doc;
            // The project's own dimension type is named "Studs", the name the configuration asks
            // for below.
            doc.AddElement(new DimensionType { Name = "Studs" });
            Wall wall = FramedWallForViews(doc, out DefaultWorkShopmanager configuration);
            MeasureConfiguration dimensioning = new DefaultMeasureConfigurationFactory(doc).Create("Types");
            MeasureDetails elevation = dimensioning.Rules[0].MeasureDetails.First(d => d.ViewType == ElementViewType.Vertical);
            elevation.HorizontalDetails.Measure = true;
            // The DisplayModel carries an id string that matches no type in this project, together
            // with the name "Studs". Only the name can lead to the project's type.
            elevation.HorizontalDetails.DimensionType = new ZenveFen.Common.Model.DisplayModel("another project's type", "Studs");
            SmartDimensionConfigurationRepository.GetRepository(doc).Save(dimensioning);
            configuration.AssemblyViewsConfig.AssemblyViewConfigItems.First(x => x.AssemblieViewType == RevitAssemblyViewType.DetailSectionA)
                .DimensioningTemplate.DimensioningGUID = new GuidAndName(dimensioning.ID.ToString(), dimensioning.Name);
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            Result result = InTransaction(doc, () => DetailViewMakeshiftAssemblyUpdater.PromptToUpdateMakeshiftAssembly(uiApp.ActiveUIDocument, configuration));

            Assert.Equal(Result.Succeeded, result);
            // The dimensions' type names are sorted. Two carry "Smart dimension" and one carries
            // "Studs". A dimension with no type would give null, which fails the comparison.
            Assert.Equal(new[] { "Smart dimension", "Smart dimension", "Studs" }, new FilteredElementCollector(doc).OfClass(typeof(Dimension)).Cast<Dimension>().Select(d => d.DimensionType?.Name).OrderBy(n => n));
        }

        [Fact]
        public void DeleteMakeshiftAssembly_DeletesTheDetailViewsOfTheFramedWallOfTheSelectedWindow()
        {
            var doc = new Document();
            Wall wall = FramedWallForViews(doc, out DefaultWorkShopmanager configuration);
            // The first update makes the wall's single detail view.
            InTransaction(doc, () => DetailViewMakeshiftAssemblyUpdater.PromptToUpdateMakeshiftAssembly(StandInFraming.OpenWithSelected(doc, wall).ActiveUIDocument, configuration));
            View view = Assert.Single(DetailViewMakeshiftAssemblyUtils.GetHostViews(wall));
            // The window has no symbol and is hosted on the framed wall.
            var window = new FamilyInstance(null) { Category = new Category(BuiltInCategory.OST_Windows), Host = wall };
            doc.AddElement(window);
            // The selection is the window, not the wall, so the job must go from the window to its
            // host.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, window);

            Result result = InTransaction(doc, () => DetailViewMakeshiftAssemblyDeleter.PromptToDeleteMakeshiftAssembly(uiApp.ActiveUIDocument));

            Assert.Equal(Result.Succeeded, result);
            // The view is deleted and the wall stays the same instance.
            Assert.Null(doc.GetElement(view.Id));
            Assert.Same(wall, doc.GetElement(wall.Id));
        }

        [Fact]
        public void DisassembleAnyAssembly_DeletesTheFreeDetailViewsMadeForTheAssembly()
        {
            var doc = new Document();
            Wall wall = FramedWallForViews(doc, out DefaultWorkShopmanager configuration);
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);
            AssemblyInstance assembly = null;
            // The assembly's free detail views, linked to it, as Create Assembly and Update Assembly make them.
            InTransaction(doc, () =>
            {
                // The assembly is made of the wall's frame beams in the structural framing
                // category.
                assembly = AssemblyInstance.Create(doc, WallAndFrames.Get(wall).GetAllFrameBeams(doc).Select(m => m.Id).ToList(), new ElementId(BuiltInCategory.OST_StructuralFraming));
                // The manager links the free detail views to the assembly. Its Update result
                // becomes the helper's result, which goes unchecked here.
                return new MultiAssemblyPlusFreeDetailViewsManager(uiApp.ActiveUIDocument, assembly, configuration).Update(new List<WallAndFrames> { WallAndFrames.Get(wall) });
            });
            // The view is found through the assembly this time, not through the wall.
            View view = Assert.Single(DetailViewMakeshiftAssemblyUtils.GetHostViews(assembly));
            // The selection is set straight to the assembly, after its views exist.
            uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { assembly.Id });

            Result result = InTransaction(doc, () => new AssemblyDissassembler(uiApp.ActiveUIDocument).PrompToDisassembleAnyAssembly());

            Assert.Equal(Result.Succeeded, result);
            // Disassembling removes the assembly's free detail view.
            Assert.Null(doc.GetElement(view.Id));
        }

        /// <summary>
        /// A room 10 by 6 ft of FramedWall's type, drawn from (0, 0) anticlockwise, its walls joined
        /// at the corners: FramedWall's wall, and opposite it a twin framed alike (its members stay
        /// where FramedWall puts them).
        /// </summary>
        private static Wall FramedRoom(Document doc, out FamilyInstance stud, out Wall twin, out FamilyInstance twinStud)
        {
            Wall framed = FramedWall.Create(doc, out stud, out _, out _);
            // The twin is framed by the same helper, then given the first wall's type.
            twin = FramedWall.Create(doc, out twinStud, out _, out _);
            twin.ChangeTypeId(framed.GetTypeId());
            ((LocationCurve)twin.Location).Curve = Line.CreateBound(new XYZ(10, 6, 0), new XYZ(0, 6, 0));
            var walls = new List<Wall> { framed, twin };
            // The two 6 ft side walls, (10,0)–(10,6) and (0,6)–(0,0), are added. They have no
            // frame.
            foreach (var ends in new[] { new[] { new XYZ(10, 0, 0), new XYZ(10, 6, 0) }, new[] { new XYZ(0, 6, 0), XYZ.Zero } })
            {
                // Each side copies the framed wall's category, width and height.
                var side = new Wall { Category = framed.Category, Location = new LocationCurve(Line.CreateBound(ends[0], ends[1])), Width = framed.Width, Height = framed.Height };
                side.ChangeTypeId(framed.GetTypeId());
                doc.AddElement(side);
                walls.Add(side);
            }
            // All four walls get the height parameters TypedWall gives. Each also gets a mark
            // built from its id, "W" plus the integer value.
            foreach (Wall wall in walls)
            {
                wall.AddParameter(new Parameter(BuiltInParameter.WALL_BASE_OFFSET, StorageType.Double, 0.0));
                wall.AddParameter(new Parameter(BuiltInParameter.WALL_HEIGHT_TYPE, StorageType.ElementId, ElementId.InvalidElementId));
                wall.AddParameter(new Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, StorageType.Double, wall.Height));
                wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, "W" + wall.Id.IntegerValue));
            }
            return framed;
        }

        [Fact]
        public void CreateAssemblyForSimilar_MakesAnAssemblyForTheSelectedFramedWall_AndForTheFramedWallOppositeItOfTheSameProfile()
        {
            var doc = new Document();
            Wall wall = FramedRoom(doc, out FamilyInstance stud, out _, out FamilyInstance twinStud);
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);
            // The transaction is started and handed to GlobalTransaction.Transaction before the
            // job runs. The test never commits it.
            var t = new Transaction(doc, "job");
            t.Start();
            GlobalTransaction.Transaction = t;

            // FrameAssemblyCreator's CreateAssemblyMock is passed as the creator applied to each
            // matching wall.
            Result result = AssemblyCreatorForSimmilar.PromptToCreateAssemblyForSimilar(uiApp.ActiveUIDocument, new FrameAssemblyCreator(uiApp).CreateAssemblyMock);

            Assert.Equal(Result.Succeeded, result);
            var assemblies = new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().ToList();
            // There are two assemblies, for the selected wall and its twin. The unframed side
            // walls get none.
            Assert.Equal(2, assemblies.Count);
            Assert.Contains(assemblies, a => a.GetMemberIds().Contains(stud.Id));
            Assert.Contains(assemblies, a => a.GetMemberIds().Contains(twinStud.Id));
        }

        [Fact]
        public void DeleteIdenticalFrames_DeletesTheSelectedWallsFrame_AndThatOfTheWallOfTheSameProfile()
        {
            var doc = new Document();
            Wall wall = FramedRoom(doc, out FamilyInstance stud, out Wall twin, out FamilyInstance twinStud);
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            // SimilarHostDelter receives DeleteFrame as its action and "Delete" as given.
            Result result = InTransaction(doc, () => SimilarHostDelter.PromptToDeleteIdenticalFrames(uiApp.ActiveUIDocument, new MultiHostFrameDeleter(doc).DeleteFrame, "Delete"));

            Assert.Equal(Result.Succeeded, result);
            Assert.Null(doc.GetElement(stud.Id));
            Assert.Null(doc.GetElement(twinStud.Id));
            // Beyond the members being gone, the twin's frame record is emptied as well.
            Assert.Empty(WallAndFrames.Get(twin).Frames);
        }

        [Fact]
        public void DisassembleAssemblyForSimilar_TakesApartTheSelectedFramesAssembly_AndThatOfTheFrameOfTheSameProfile()
        {
            var doc = new Document();
            Wall wall = FramedRoom(doc, out FamilyInstance stud, out Wall twin, out _);
            var assemblies = new List<AssemblyInstance>();
            // One assembly is made per framed wall in a single transaction, in the stud's
            // category.
            using (var t = new Transaction(doc, "assemblies"))
            {
                t.Start();
                foreach (Wall framed in new[] { wall, twin })
                    assemblies.Add(AssemblyInstance.Create(doc, WallAndFrames.Get(framed).GetAllFrameBeams(doc).Select(m => m.Id).ToList(), stud.Category.Id));
                t.Commit();
            }
            // Only the first assembly is selected.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, assemblies[0]);

            Result result = InTransaction(doc, () => AssemblyCreatorForSimmilar.PromptToDisassembleAssemblyForSimilar(uiApp.ActiveUIDocument));

            Assert.Equal(Result.Succeeded, result);
            // Both assemblies are gone, while the stud itself is still in the document.
            Assert.All(assemblies, a => Assert.Null(doc.GetElement(a.Id)));
            Assert.Same(stud, doc.GetElement(stud.Id));
        }

        [Fact]
        public void SortMarkFramingAndPart_GivesTheFramesMembersTheirHostsMark_AndNumbersThemByTheLibrarysConfiguration()
        {
            var doc = new Document();
            // The members are made by FramingDataJobsTests for host mark "W7", with "Cut Length"
            // filled from each member's curve length.
            FamilyInstance[] members = FramingDataJobsTests.MarkableMembers(doc, "W7", "Cut Length", m => ((LocationCurve)m.Location).Curve.Length);
            // The sort mark library is written from the product's configuration of the given name,
            // for the same "Cut Length" parameter.
            string library = FramingDataJobsTests.SortMarkLibrary(Product, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByID.xml", "Cut Length");

            // The job sorts by id, with the flag false and "Sort" as given, over the valid frame
            // host types.
            Result result = InTransaction(doc, () => FramingSortMarkUtils.SortMarkFramingAndPart(doc, library, FramingSortMarkUtils.FrameSortType.ById, false, "Sort", ValidFrameHostTypes.GetValidFrameHostTypes()));

            Assert.Equal(Result.Succeeded, result);
            // Every member receives its host's mark, "W7".
            Assert.All(members, m => Assert.Equal("W7", m.LookupParameter("FM HostMemberSortMark").AsString()));
            // Sort marks are compared in the order MarkableMembers returns. The second member gets
            // F03 and the third F02.
            Assert.Equal(new[] { "F01", "F03", "F02" }, members.Select(m => m.LookupParameter("FM SortMark").AsString()));
        }

        [Fact]
        public void UpdateAssembly_TakesTheFramesMembersIntoTheSelectedFramingAssembly()
        {
            var doc = new Document();
            // The wall is not needed, only its frame members.
            FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);

            // The assembly starts with the stud alone.
            Result result = UpdateAssembly(doc, out ICollection<ElementId> members, stud);

            Assert.Equal(Result.Succeeded, result);
            // Superset here requires that the assembly's members include all three frame members,
            // while allowing others.
            Assert.Superset(new HashSet<ElementId> { stud.Id, plate.Id, brace.Id }, new HashSet<ElementId>(members));
        }

        /// <summary>
        /// A framed member hosted on a fitting of the frame's stud, already in the assembly, stays in
        /// it when the assembly is updated.
        /// </summary>
        [Fact]
        public void UpdateAssembly_KeepsAMemberHostedOnAFittingOfTheFramesStudInTheAssembly()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out _, out _);
            // The fitting is a half-foot member from x = 2 to 2.5 at height 4, hosted on the stud.
            FamilyInstance fitting = StandInFraming.Member(doc, stud.Symbol, new XYZ(2, 0, 4), new XYZ(2.5, 0, 4));
            fitting.Host = stud;
            // The block continues from x = 2.5 to 3 and is hosted on the fitting, giving the chain
            // stud → fitting → block.
            FamilyInstance block = StandInFraming.Member(doc, stud.Symbol, new XYZ(2.5, 0, 4), new XYZ(3, 0, 4));
            block.Host = fitting;
            // StudInfo ties the block to the wall's UniqueId, persisted inside a transaction.
            InTransaction(doc, () => { ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.StudInfo.PersistOn(block, wall.UniqueId); return Result.Succeeded; });

            // All three are in the assembly before the update.
            Result result = UpdateAssembly(doc, out ICollection<ElementId> members, stud, fitting, block);

            Assert.Equal(Result.Succeeded, result);
            // The block is still a member after the update.
            Assert.Contains(block.Id, members);
        }

        /// <summary>
        /// Update Assembly on a framing assembly of the members (the first's category), of the workshop
        /// configuration "Shop" (its file deleted after): the job's result, and the assembly's members after it.
        /// </summary>
        private static Result UpdateAssembly(Document doc, out ICollection<ElementId> members, params FamilyInstance[] assembled)
        {
            DefaultWorkShopmanager configuration = AssemblyViewConfigRepository.GetDefaultConfig(doc);
            // The name "Shop" ties three things together: the saved file, the SDC parameter below
            // and the path deleted in finally.
            configuration.ConfigurationName = "Shop";
            configuration.Persist();
            AssemblyInstance assembly = null;
            InTransaction(doc, () =>
            {
                // The assembly takes the first member's category, so assembled must not be empty
                // or indexing it throws.
                assembly = AssemblyInstance.Create(doc, assembled.Select(m => m.Id).ToList(), assembled[0].Category.Id);
                // The configuration data is persisted on the assembly through
                // FrameAssemblyInfo.Perist.
                new FrameAssemblyInfo(configuration.GetConfigurationData()).Perist(assembly);
                // The SDC parameter on the assembly names the "Shop" configuration saved above.
                assembly.AddParameter(new Parameter(GLOBAL_SETTINGS.SDC, StorageType.String, "Shop"));
                return Result.Succeeded;
            });
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, assembly);
            try
            {
                // The updater runs for FrameAssemblyType.Frame inside a transaction.
                Result result = InTransaction(doc, () => new AssemblyUpdater(uiApp, FrameAssemblyType.Frame).UpdateAssembly());
                // The assembly is looked up again by id, so its members are read after the update.
                members = ((AssemblyInstance)doc.GetElement(assembly.Id)).GetMemberIds();
                // Returning from the try still runs finally before the caller continues. members
                // is already assigned by then.
                return result;
            }
            finally
            {
                // The saved configuration file is deleted however the update ends.
                System.IO.File.Delete(System.IO.Path.Combine(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(), "Shop.xml"));
            }
        }

        [Fact]
        public void CreateAssembly_MakesAnAssemblyOfTheSelectedFramedWallsMembers_NamedByItsMark()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);
            // The mark is added to the framed wall, because the assembly takes its name from it.
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, "W1"));
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            // Run with no transaction open, as FramingCore commits its own first.
            Result result = new FrameAssemblyCreator(uiApp).CreateAssembly();

            Assert.Equal(Result.Succeeded, result);
            AssemblyInstance assembly = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>());
            // The assembly must hold all three frame members and may hold more.
            Assert.Superset(new HashSet<ElementId> { stud.Id, plate.Id, brace.Id }, new HashSet<ElementId>(assembly.GetMemberIds()));
            Assert.Equal("W1", assembly.AssemblyTypeName);
        }

        /// <summary>Create Assembly turns a wall's assembly to its frame: X left to right (up × exterior), -Y onto the exterior normal, Z up.</summary>
        [Fact]
        public void CreateAssembly_TurnsTheAssemblyToTheFramedWallsFrame()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out _, out _, out _);
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, "W1"));
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            // The job's result is not checked. Only the assembly's transform is.
            new FrameAssemblyCreator(uiApp).CreateAssembly();

            Transform axes = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>()).GetTransform();
            // For an exterior normal of (0,-1,0), Z × normal is (1,0,0), so X would run along +X.
            Assert.True(axes.BasisX.IsAlmostEqualTo(XYZ.BasisZ.CrossProduct(wall.Orientation)));
            // Continuing that example, Y would be (0,1,0), the opposite of the exterior normal,
            // and X × Y gives Z up.
            Assert.True(axes.BasisY.Negate().IsAlmostEqualTo(wall.Orientation));
            Assert.True(axes.BasisZ.IsAlmostEqualTo(XYZ.BasisZ));
        }

        /// <summary>A material "Timber" of a wood structural asset (density 14), made in a transaction.</summary>
        private static ElementId TimberMaterial(Document doc)
        {
            return InTransaction(doc, () =>
            {
                // Material.Create returns the new material's id, which is then looked up to attach
                // the asset.
                ElementId timber = Material.Create(doc, "Timber");
                ((Material)doc.GetElement(timber)).StructuralAssetId = PropertySetElement.Create(doc, new StructuralAsset("Timber", StructuralAssetClass.Wood) { Density = 14 }).Id;
                return timber;
            });
        }

        /// <summary>A framed wall of the mark, its stud, plate and brace of the material; its stud.</summary>
        private static Wall TimberFramedWall(Document doc, string mark, ElementId material, out FamilyInstance stud)
        {
            Wall wall = FramedWall.Create(doc, out stud, out FamilyInstance plate, out FamilyInstance brace);
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, mark));
            // The stud, plate and brace all share the one material id.
            foreach (FamilyInstance member in new[] { stud, plate, brace }) member.StructuralMaterialId = material;
            return wall;
        }

        /// <summary>The gravity-center family written into the library that the assembly job loads it from; its path, for the test to delete.</summary>
        private static string GravityCenterFamilyInLibrary()
        {
            string library = FramingStartupUtils.GetWorkshopGridAndGravityPointMainLibraryFilesLocation();
            // CreateDirectory does nothing if the folder already exists.
            System.IO.Directory.CreateDirectory(library);
            string family = System.IO.Path.Combine(library, "M_Gravity_Center.rfa");
            // WriteAllText replaces any file already at that path.
            System.IO.File.WriteAllText(family, "<Family Category=\"OST_GenericModel\"><Type Name=\"M_Gravity_Center\" /></Family>");
            return family;
        }

        /// <summary>Saves a workshop configuration of the name, asking for a gravity point or not.</summary>
        private static void SaveWorkshopConfiguration(Document doc, string name, bool insertGravityPoint)
        {
            DefaultWorkShopmanager configuration = AssemblyViewConfigRepository.GetDefaultConfig(doc);
            configuration.ConfigurationName = name;
            // Only InsertGravityPoint differs between the configurations these tests save.
            configuration.AssemblyViewsConfig.InsertGravityPoint = insertGravityPoint;
            configuration.Persist();
        }

        /// <summary>A project without the gravity-center family gets it from the library that the assembly job names.</summary>
        [Fact]
        public void CreateAssembly_InsertingTheGravityPoint_LoadsTheGravityCenterFamilyFromTheLibrary()
        {
            var doc = new Document();
            // TimberMaterial runs first, because the wall's members take its id.
            Wall wall = TimberFramedWall(doc, "W1", TimberMaterial(doc), out _);
            SaveWorkshopConfiguration(doc, "Gravity", true);
            // The SDC parameter goes on the wall's type, not the wall, and names the "Gravity"
            // configuration.
            doc.GetElement(wall.GetTypeId()).AddParameter(new Parameter(GLOBAL_SETTINGS.SDC, StorageType.String, "Gravity"));
            string family = GravityCenterFamilyInLibrary();
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);
            try
            {
                // The job is called with no transaction open, like the other CreateAssembly tests.
                Result result = new FrameAssemblyCreator(uiApp).CreateAssembly();

                Assert.Equal(Result.Succeeded, result);
                AssemblyInstance assembly = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>());
                // At least one assembly member is recognised by GravityPointManager as a gravity
                // point.
                Assert.Contains(assembly.GetMemberIds(), id => ZenveFen.Revit.Extentions.GravityPoint.GravityPointManager.IsElementPelreLiaGravityPoint(doc.GetElement(id)));
            }
            finally
            {
                // Both the family file and the "Gravity" configuration file are deleted even if an
                // assert fails.
                System.IO.File.Delete(family);
                System.IO.File.Delete(System.IO.Path.Combine(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(), "Gravity.xml"));
            }
        }
        /// <summary>
        /// Of walls made into assemblies at once, one whose type names no configuration takes the
        /// configuration found for the selection, not that of the wall before it: the wall after a
        /// wall of the "Gravity" configuration gets no gravity point.
        /// </summary>
        [Fact]
        public void CreateAssembly_OfWalls_GivesAWallWhoseTypeNamesNoConfigurationNotTheConfigurationOfTheWallBeforeIt()
        {
            var doc = new Document();
            // Three walls are made, each with its stud kept so its assembly can be found later.
            var walls = new Wall[3];
            var studs = new FamilyInstance[3];
            ElementId timber = TimberMaterial(doc);
            // The marks run W1, W2 and W3, and all walls share the timber material.
            for (int i = 0; i < walls.Length; i++)
                walls[i] = TimberFramedWall(doc, "W" + (i + 1), timber, out studs[i]);
            SaveWorkshopConfiguration(doc, "Plain", false);
            SaveWorkshopConfiguration(doc, "Gravity", true);
            // walls[0]'s type names "Plain" and walls[1]'s names "Gravity". No SDC parameter is
            // added for walls[2] here.
            doc.GetElement(walls[0].GetTypeId()).AddParameter(new Parameter(GLOBAL_SETTINGS.SDC, StorageType.String, "Plain"));
            doc.GetElement(walls[1].GetTypeId()).AddParameter(new Parameter(GLOBAL_SETTINGS.SDC, StorageType.String, "Gravity"));
            string family = GravityCenterFamilyInLibrary();
            // All three walls are selected at once, so one job run handles them in sequence.
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, walls);
            try
            {
                Result result = new FrameAssemblyCreator(uiApp).CreateAssembly();

                Assert.Equal(Result.Succeeded, result);
                var assemblies = new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().ToList();
                // Single requires exactly one assembly to hold the stud. The check then looks for
                // a gravity point among that assembly's members.
                bool HasGravityPoint(FamilyInstance stud) => assemblies.Single(a => a.GetMemberIds().Contains(stud.Id)).GetMemberIds()
                    .Any(id => ZenveFen.Revit.Extentions.GravityPoint.GravityPointManager.IsElementPelreLiaGravityPoint(doc.GetElement(id)));
                // The "Gravity" wall gets a gravity point, while the wall after it does not.
                // walls[0] is not checked.
                Assert.True(HasGravityPoint(studs[1]));
                Assert.False(HasGravityPoint(studs[2]));
            }
            finally
            {
                System.IO.File.Delete(family);
                // Both saved configuration files are deleted by name.
                foreach (string name in new[] { "Plain", "Gravity" })
                    System.IO.File.Delete(System.IO.Path.Combine(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(), name + ".xml"));
            }
        }
    }
}
