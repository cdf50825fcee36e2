/*
 * Registers the floor framing tool: FramingCore runs its commands with FrameHostType.FloorFrame
 * and uses this Component for the licence check, library setup and transaction naming.
 */
using Ac.Products;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// The framing tool for floors.
    /// </summary>
    public class FloorFramingStartup : FramingStartup
    {
        /// <summary>
        /// Static, so every instance hands FramingCore the same Component, and its Definition.Id is
        /// the id passed to the licence check.
        /// </summary>
        private static readonly Component ToolComponent = new Component
        {
            Definition = new ProductDefinition { Id = "FloorFraming", VersionMajor = 24 },
            DisplayName = "Floor Framing"
        };

        public override FrameHostType FrameHostType => FrameHostType.FloorFrame;

        public override Component Component => ToolComponent;
    }
}
