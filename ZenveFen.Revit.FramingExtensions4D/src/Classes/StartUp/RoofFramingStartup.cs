/*
 * Roof variant of FramingStartup: it reports RoofFrame as the host type and returns one shared
 * Component that carries the tool's product definition and display name.
 */
using Ac.Products;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// The framing tool for roofs.
    /// </summary>
    public class RoofFramingStartup : FramingStartup
    {
        /// <summary>
        /// Static readonly, so every instance returns this same object from Component.
        /// </summary>
        private static readonly Component ToolComponent = new Component
        {
            Definition = new ProductDefinition { Id = "RoofFraming", VersionMajor = 24 },
            DisplayName = "Roof Framing"
        };

        public override FrameHostType FrameHostType => FrameHostType.RoofFrame;

        public override Component Component => ToolComponent;
    }
}
