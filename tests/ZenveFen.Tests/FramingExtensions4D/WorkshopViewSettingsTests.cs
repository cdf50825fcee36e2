/*
 * Checks two settings of workshop-drawing views. GraphicsConfig.SetView switches a section view
 * between structural and architectural discipline, and between shaded-with-edges and hidden-line
 * display. ViewTags writes an assembly view's tags into a string parameter on the view and reads
 * them back.
 */
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>The settings that the workshop drawings' views get and keep.</summary>
    public class WorkshopViewSettingsTests
    {
        [Fact]
        public void TheGraphicsSettings_GiveAViewItsDisciplineAndDisplayStyle_ButLeaveAViewThatATemplateGoverns()
        {
            var document = new Document();
            var view = new ViewSection { ViewType = ViewType.Section };
            // This view has a template id set. SetView leaves such a view as created, so it keeps
            // the Architectural discipline and HLR style checked below.
            var governed = new ViewSection { ViewType = ViewType.Section, ViewTemplateId = new ElementId(77) };
            document.AddElement(view);
            document.AddElement(governed);

            new GraphicsConfig { StructuralDiscipline = true, ShadedDisplayStyle = true }.SetView(view);
            new GraphicsConfig { StructuralDiscipline = true, ShadedDisplayStyle = true }.SetView(governed);
            Assert.Equal(ViewDiscipline.Structural, view.Discipline);
            Assert.Equal(DisplayStyle.ShadingWithEdges, view.DisplayStyle);
            Assert.Equal(ViewDiscipline.Architectural, governed.Discipline);
            Assert.Equal(DisplayStyle.HLR, governed.DisplayStyle);

            // Turning both flags off sets the view back, so SetView writes the false values too,
            // not only the true ones.
            new GraphicsConfig { StructuralDiscipline = false, ShadedDisplayStyle = false }.SetView(view);
            Assert.Equal(ViewDiscipline.Architectural, view.Discipline);
            Assert.Equal(DisplayStyle.HLR, view.DisplayStyle);
        }

        [Fact]
        public void TheTagsOfAnAssemblyView_AreKeptOnTheView_AndReadBack()
        {
            var view = new ViewSection();
            // ViewTags keeps its data in the AssemblyTags string parameter, which must exist on
            // the view. It starts empty, which GetViewTags reads as no tags.
            view.AddParameter(new Parameter("AssemblyTags", StorageType.String, ""));
            var tags = new ViewTags();
            tags.TagInstances.Add(new ViewTagInstance { TagName = "Stud tag", TagID = 12 });

            Assert.Empty(ViewTags.GetViewTags(view).TagInstances);
            // Persist writes the tag list into that parameter; the name and id then read back
            // unchanged.
            tags.Persist(view);
            var read = ViewTags.GetViewTags(view);

            Assert.Single(read.TagInstances);
            Assert.Equal("Stud tag", read.TagInstances[0].TagName);
            Assert.Equal(12, read.TagInstances[0].TagID);
        }
    }
}
