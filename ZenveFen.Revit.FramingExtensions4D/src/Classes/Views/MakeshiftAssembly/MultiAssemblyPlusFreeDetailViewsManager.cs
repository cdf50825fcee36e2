using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// The free detail views of the frame hosts of an assembly, made and updated as those of a
    /// makeshift assembly, and linked to the assembly rather than to each host.
    /// </summary>
    public class MultiAssemblyPlusFreeDetailViewsManager
    {
        private readonly UIDocument _uiDoc;
        private readonly AssemblyInstance _assembly;
        private readonly DefaultWorkShopmanager _configuration;

        public MultiAssemblyPlusFreeDetailViewsManager(UIDocument uiDoc, AssemblyInstance assembly, DefaultWorkShopmanager configuration)
        {
            _uiDoc = uiDoc;
            _assembly = assembly;
            _configuration = configuration;
        }

        /// <summary>Makes the free detail views of the hosts.</summary>
        public Result Create(List<WallAndFrames> frameHosts)
        {
            var creator = new DetailViewMakeshiftAssemblyCreator(_uiDoc);
            creator.SetMainElementForLinkBetweenViewAndElement(_assembly);
            return creator.MakeVirtualAssemblies(frameHosts);
        }

        /// <summary>Updates the free detail views of the hosts by the configuration.</summary>
        public Result Update(List<WallAndFrames> frameHosts)
        {
            var updater = new DetailViewMakeshiftAssemblyUpdater(_uiDoc, _configuration);
            updater.SetMainElementForLinkBetweenViewAndElement(_assembly);
            return updater.UpdateVirtualAssemblies(frameHosts);
        }
    }
}
