/*
 * Opening dimensioning settings, in which openings are included by default with a base offset of
 * 1.5.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class OpeningSettings
    {
        public OpeningSettings()
        {
            this.IncludeOpenings = true;
            this.BaseOffset = 1.5;
        }

        public double BaseOffset { get; set; }

        public bool IncludeOpenings { get; set; }
    }
}
