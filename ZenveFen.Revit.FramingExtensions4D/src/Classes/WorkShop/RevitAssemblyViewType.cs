/*
 * Names the kinds of assembly view. Members take implicit values in listed order starting at 0, so
 * inserting or reordering one changes the numbers of all members after it.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The kinds of view that an assembly has.
    /// </summary>
    public enum RevitAssemblyViewType
    {
        /// <summary>
        /// Because it is 0, Invalid is the default of any unset field of this type.
        /// </summary>
        Invalid,
        ElevationTop,
        ElevationBottom,
        ElevationLeft,
        ElevationRight,
        ElevationFront,
        ElevationBack,
        DetailSectionA,
        DetailSectionABack,
        DetailSectionB,
        DetailSectionBRight,
        PlanDetail,
        PlanDetailUp,
        TreeDOrtho,
        SchedulePartList,
        ScheduleMaterialakeoff,
        SingleCategorySchedule,
        Legend,
        Sheet,
    }
}
