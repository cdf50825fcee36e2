/*
 * Two switches for adding grids and levels to a measure, both off by default; HasIncludes is true
 * when either one is on.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class IncludeToMeasureSettings
    {
        public IncludeToMeasureSettings()
        {
        }

        public bool IncludeGrids { get; set; }
        public bool IncludeLevels { get; set; }

        public bool HasIncludes() => this.IncludeGrids || this.IncludeLevels;
    }
}
