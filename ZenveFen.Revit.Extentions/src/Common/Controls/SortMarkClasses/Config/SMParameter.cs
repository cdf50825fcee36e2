namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>A parameter that a sort-mark configuration reads or writes, by its name.</summary>
    public class SMParameter
    {
        public SMParameter()
        {
        }

        public SMParameter(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; set; } = string.Empty;

        /// <summary>For a sort parameter: larger values come first.</summary>
        public bool Descending { get; set; }
    }
}
