namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>The parameters every sort-mark run uses: the one the numbers are written into.</summary>
    public class SMPredefinedParameters
    {
        public SMParameter ParameterSortMark { get; set; } = new SMParameter();
    }
}
