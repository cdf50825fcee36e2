/*
 * Sets up a custom join view model for top/bottom trimmer studs on one side of a standard opening.
 * It passes the join, stud type, filters and side to the shared base with an F wall join. Its only
 * own work is the display name, which the constructor builds from fixed text, a localized caption
 * and the side.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.ComponentModel;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    public class CustomTopBottomTrimmerVmBase : CustomJoinVmBase
    {
        public CustomTopBottomTrimmerVmBase(CustomConnectionBase customConnection,
            bool extendEndsEnabed, StudType studType,
            bool isInstanceConfiguration, TypesFilter typesFilter,
            Document doc, bool isLeft, IEventAggregator eventAggregator)
            : base(customConnection, extendEndsEnabed, studType,
                isInstanceConfiguration, typesFilter, doc, isLeft, eventAggregator,
                FrameOpeningType.StandardOpening, WallJoinType.F, false)
        {
            DisplayName = "Custom ";
            GroupName = "TB Trimmer";
            // The localized caption goes between "Custom " and "TB", with no space before "TB",
            // and the side suffix follows. For isLeft true this gives "Custom <caption>TB Left".
            DisplayName = DisplayName + FramingLocalizationUtils.GetString(globalConstants.globalCaptionKingTabName) + "TB";

            if (isLeft)
            {
                DisplayName = DisplayName + " Left";
            }
            else
            {
                DisplayName = DisplayName + " Right";
            }
        }


    }
}
