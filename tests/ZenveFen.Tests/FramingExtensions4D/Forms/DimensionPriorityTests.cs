/*
 * Checks the priority list's move commands, and that GetCopy gives copies of priority lists and
 * settings objects that change independently of their source. The commands act on whichever item
 * has IsSelected set.
 */
using System.Linq;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;

namespace ZenveFen.Tests.FramingExtensions4D.Forms
{
    public class DimensionPriorityTests
    {
        [Fact]
        public void TheSelectedItem_MovesOnePlaceDownOrUp_AndNotPastEitherEnd()
        {
            var priorities = new DimensionableItemPrioritys(true);
            var order = priorities.Priority.Select(x => x.Item).ToList();
            // The second item is chosen so it can move both down and up.
            var item = priorities.Priority[1];
            item.IsSelected = true;

            priorities.MoveDown.Execute(null);
            // Index 1 swaps with index 2: [o0, o1, o2] becomes [o0, o2, o1].
            Assert.Equal(new[] { order[0], order[2], order[1] }, priorities.Priority.Take(3).Select(x => x.Item).ToArray());

            priorities.MoveUp.Execute(null);
            // Two moves up take the item from index 2 to 1 and then to 0.
            priorities.MoveUp.Execute(null);
            Assert.Same(item, priorities.Priority[0]);
            // At the top MoveUp is disabled, while MoveDown stays enabled.
            Assert.False(priorities.MoveUp.CanExecute(null));
            Assert.True(priorities.MoveDown.CanExecute(null));
            // GetPriority returns the shown order reversed, so the item at the top of the list
            // comes last from it.
            Assert.Equal(priorities.Priority.Select(x => x.Item).Reverse().ToArray(), priorities.GetPriority().Select(x => x.Item).ToArray());
        }

        [Fact]
        public void ACopyMadeAfterTheButtonsWereShown_MovesItsOwnItems_AndLeavesTheSource()
        {
            var priorities = new DimensionableItemPrioritys(true);
            // The commands are read on the source before copying; the copy's commands must still
            // act on the copy's own list.
            Assert.NotNull(priorities.MoveDown);
            Assert.NotNull(priorities.MoveUp);
            var order = priorities.Priority.Select(x => x.Item).ToList();
            var copy = priorities.GetCopy();
            copy.Priority[0].IsSelected = true;

            copy.MoveDown.Execute(null);

            Assert.Equal(new[] { order[1], order[0] }, copy.Priority.Take(2).Select(x => x.Item).ToArray());
            Assert.Equal(order, priorities.Priority.Select(x => x.Item).ToList());
        }

        [Fact]
        public void EditingACopiedConfiguration_LeavesTheSourcesOpeningSettings()
        {
            var source = new SmartAssembliesSettingsVM();
            var copy = source.GetCopy();

            copy.OpeningSettings.CreateHorizontalOpeningDimensions = false;

            // The source keeps its default of true after the copy is changed.
            Assert.True(source.OpeningSettings.CreateHorizontalOpeningDimensions);
        }

        [Fact]
        public void TurningOffBothDirectionsOnACopiedStraightBarSetting_ChangesTheCopyOnly()
        {
            var source = new RebarsStraightBarDimensioningSettings();
            var copy = source.GetCopy();
            copy.PutDimensionOnStraigthBarOutsideHostFaces = true;

            // With both Horizontal and Vertical off, the copy clears
            // PutDimensionOnStraigthBarOutsideHostFaces, as the assertion below expects.
            copy.Horizontal = false;
            copy.Vertical = false;

            Assert.False(copy.PutDimensionOnStraigthBarOutsideHostFaces);
            Assert.False(source.PutDimensionOnStraigthBarEnabled);
        }
    }
}
