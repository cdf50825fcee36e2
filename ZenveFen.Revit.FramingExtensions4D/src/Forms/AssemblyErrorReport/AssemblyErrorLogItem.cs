namespace ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport
{
    /// <summary>
    /// One entry of the assembly report: what happened, to which assembly, in which project.
    /// </summary>
    public class AssemblyErrorLogItem
    {
        public ReportItemType TypeOfLogItem { get; set; }

        public string AssemblyName { get; set; } = string.Empty;

        public string Message { get; set; } = string.Empty;

        public string ProjectName { get; set; } = string.Empty;

        public string GetProjectName()
        {
            return ProjectName;
        }
    }
}
