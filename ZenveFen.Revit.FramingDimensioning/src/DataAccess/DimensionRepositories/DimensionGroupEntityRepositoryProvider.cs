/*
 * Creates the repository that stores dimension groups. It builds a fresh repository on every call
 * against the active UI document. Groups are stored under the "DimensionRepository" schema and
 * keyed by the group's ID.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Service;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;
using ZenveFen.Revit.FramingDimensioning.DataAccess.EntityRepository;

using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    public class DimensionGroupEntityRepositoryProvider : IProvider<DimensionGroupEntityRepository>
    {
        private UIApplication _uiApp;

        public DimensionGroupEntityRepositoryProvider(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// A new instance is made per call because EntityRepository resolves its element in its
        /// constructor, so each call picks up the active document as it is at that moment.
        /// </summary>
        public DimensionGroupEntityRepository Provide()
        {

            return new DimensionGroupEntityRepository(
                           new ActiveViewProvider(_uiApp.ActiveUIDocument),
                           new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")),
                           (dg) => dg.ID);
        }
    }
}
