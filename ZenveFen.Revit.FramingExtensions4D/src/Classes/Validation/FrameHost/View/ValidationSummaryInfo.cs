namespace ZenveFen.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// How many hosts a check before framing looked at, and how many of them passed or were
    /// warned about.
    /// </summary>
    public class ValidationSummaryInfo
    {
        public int TotalCount { get; set; }

        public int OkCount { get; set; }

        public int WarningCount { get; set; }
    }
}
