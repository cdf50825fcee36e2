/*
 * Wall variant of FramingStartup: it reports WallFrame as the host type and hands out one shared
 * Component with the tool's product definition and display name.
 */
using Ac.Products;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// The framing tool for walls.
    /// </summary>
    public class WallFramingStartup : FramingStartup
    {
        /// <summary>
        /// Built once for the type, so all instances share this object through Component.
        /// </summary>
        private static readonly Component ToolComponent = new Component
        {
            Definition = new ProductDefinition { Id = "WallFraming", VersionMajor = 24 },
            DisplayName = "Wall Framing"
        };

        public override FrameHostType FrameHostType => FrameHostType.WallFrame;

        public override Component Component => ToolComponent;
    }
}
