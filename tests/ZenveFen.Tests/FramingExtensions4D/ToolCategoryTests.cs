/*
 * Checks that the Revit categories the framing tool works on follow the run-wide frame host type.
 * For each host type the test checks three things: the single main category, the full category
 * list joined by spaces, and that asking for the list with parts ends it with OST_Parts.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Tests.Utilities;

namespace ZenveFen.Tests.FramingExtensions4D
{
    [Collection(AppDomainSettingsCollection.Name)] // GLOBAL_STATE.FRAME_HOST_TYPE is shared by the run, as the CLT panel export tests' settings are
    public class ToolCategoryTests
    {
        /// <summary>
        /// A CLT frame's main category is walls, yet its list holds all four host categories in the
        /// order floors, ceilings, roofs, walls. A floor frame's list also takes ceilings.
        /// </summary>
        [Theory]
        [InlineData(FrameHostType.WallFrame, BuiltInCategory.OST_Walls, "OST_Walls")]
        [InlineData(FrameHostType.FloorFrame, BuiltInCategory.OST_Floors, "OST_Floors OST_Ceilings")]
        [InlineData(FrameHostType.RoofFrame, BuiltInCategory.OST_Roofs, "OST_Roofs")]
        [InlineData(FrameHostType.CltFrame, BuiltInCategory.OST_Walls, "OST_Floors OST_Ceilings OST_Roofs OST_Walls")]
        public void TheToolsCategoriesFollowTheFrameHostType(FrameHostType host, BuiltInCategory main, string all)
        {
            // The host type in force before the test is saved so it can be restored.
            var before = GLOBAL_STATE.FRAME_HOST_TYPE;
            try
            {
                GLOBAL_STATE.FRAME_HOST_TYPE = host;

                Assert.Equal(main, GLOBAL_STATE.GetBuiltinCategoryOfTool());
                Assert.Equal(all, string.Join(" ", GLOBAL_STATE.GetBuiltinCategoriesOfTool(false)));
                Assert.Equal(BuiltInCategory.OST_Parts, GLOBAL_STATE.GetBuiltinCategoriesOfTool(true).Last());
            }
            finally
            {
                // Restoring in finally means later tests in the run see the host type they started
                // with, even when an assertion above throws.
                GLOBAL_STATE.FRAME_HOST_TYPE = before;
            }
        }
    }
}
