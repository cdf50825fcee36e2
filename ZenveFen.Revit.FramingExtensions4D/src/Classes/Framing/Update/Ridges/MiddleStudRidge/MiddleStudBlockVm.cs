/*
 * View model for the middle stud ridge block settings. It is built on the shared custom join view
 * model from the block's Block connection, with editing enabled, and is placed in the RidgeBlock
 * group.
 */
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge
{
    /// <summary>
    /// Middle stud block view model.
    /// </summary>
    public class MiddleStudBlockVm : CustomJoinVmBase
    {
        /// <summary>
        /// Kept from the constructor; the base class receives only block.Block.
        /// </summary>
        private readonly MiddleStudBlock _block;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MiddleStudBlockVm(MiddleStudBlock block,
            bool extendEndsEnabed,
            StudType studType,
            bool isInstanceConfiguration,
            TypesFilter typesFilter,
            Document doc, IEventAggregator eventAggregator) :
            base(block.Block, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, false, eventAggregator)
        {
            _block = block;
            GroupName = @"RidgeBlock";
        }

        /// <inheritdoc />
        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt,
            bool isReadOnly = true)
        {
            // The middle stud block is always set up as a T connection. Base rule parameters are
            // always created with isReadOnly set to false, whatever value the caller passes in.
            _connectionType = WallJoinType.T;
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
        }
    }
}
