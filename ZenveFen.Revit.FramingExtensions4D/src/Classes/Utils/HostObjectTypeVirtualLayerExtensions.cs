using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>Which virtual layers the hosts of a type get, by the project's virtual layer settings.</summary>
    public static class HostObjectTypeVirtualLayerExtensions
    {
        /// <summary>An exterior wall's type where the project adds the external layer to exterior walls; an interior wall's where it adds both layers to interior walls.</summary>
        public static bool IsAdditionalVirtualExternalLayerNeeded(this HostObjAttributes hostType)
        {
            if (!(hostType is WallType wallType))
            {
                return false;
            }
            var settings = GetSettings(hostType);
            return wallType.Function == WallFunction.Exterior
                ? settings.AddVirtualExternalLayerToExternalWalls
                : wallType.Function == WallFunction.Interior && settings.AddBothVirtualLayersForInternalWalls;
        }

        /// <summary>An interior wall's type where the project adds both layers to interior walls.</summary>
        public static bool IsAdditionalVirtualInternalLayerNeeded(this HostObjAttributes hostType)
        {
            return hostType is WallType wallType && wallType.Function == WallFunction.Interior && GetSettings(hostType).AddBothVirtualLayersForInternalWalls;
        }

        private static ProjectVirtualLayerSettings GetSettings(HostObjAttributes hostType)
        {
            return new ProjectVirtualLayerSettingsManager(hostType.Document).Get(ToolSettings.GetConfig());
        }
    }
}
