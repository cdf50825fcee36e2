using System;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings
{
    /// <summary>
    /// Keeps the virtual layer settings with the project (on its project information), so that
    /// every tool framing the project's hosts adds the same virtual layers. Tool settings that
    /// still carry these settings hand them over the first time.
    /// </summary>
    public class ProjectVirtualLayerSettingsManager
    {
        private static readonly GeneralElementSchema<ProjectVirtualLayerSettings> Schema =
            new GeneralElementSchema<ProjectVirtualLayerSettings>(new Guid("7D3E2A91-4B6C-4F0E-A8D5-C1E94B27F6A3"),
                "tools4Revit_ProjectVirtualLayerSettings", "Virtual layer settings of the project.", "Info");

        private readonly Document _doc;

        public ProjectVirtualLayerSettingsManager(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// The project's settings; for a project that keeps none yet, those of the tool settings.
        /// </summary>
        public ProjectVirtualLayerSettings Get(ToolSettings toolSettings)
        {
            return GetStored() ?? FromToolSettings(toolSettings);
        }

        /// <summary>
        /// Keeps the tool settings' values as the project's.
        /// </summary>
        public void ToolSettingsChangedSyncWithProjectSettings(ToolSettings toolSettings)
        {
            try
            {
                Schema.SaveInfo(_doc.ProjectInformation, FromToolSettings(toolSettings));
            }
            catch
            {
            }
        }

        /// <summary>
        /// A project without settings takes the tool settings' values; a project with settings
        /// gives them to the tool settings.
        /// </summary>
        public void MigrateSettingsFromDepricatedToolSettings(ToolSettings toolSettings)
        {
            var stored = GetStored();
            if (stored == null)
            {
                ToolSettingsChangedSyncWithProjectSettings(toolSettings);
                return;
            }
            toolSettings.AddVirtualExternalLayerToFrameHostLink = stored.AddVirtualExternalLayerToExternalWalls;
            toolSettings.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink = stored.AddBothVirtualLayersForInternalWalls;
        }

        private ProjectVirtualLayerSettings GetStored()
        {
            try
            {
                return _doc?.ProjectInformation == null ? null : Schema.GetInfo(_doc.ProjectInformation);
            }
            catch
            {
                return null;
            }
        }

        private static ProjectVirtualLayerSettings FromToolSettings(ToolSettings toolSettings)
        {
            return new ProjectVirtualLayerSettings
            {
                AddVirtualExternalLayerToExternalWalls = toolSettings.AddVirtualExternalLayerToFrameHostLink,
                AddBothVirtualLayersForInternalWalls = toolSettings.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink
            };
        }
    }
}
