namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class BeamZJustificationExtensions
    {
        /// <summary>Every justification is offered, whichever tool runs.</summary>
        public static bool IsValidForCurrentTool(BeamZJustification justification)
        {
            return true;
        }
    }
}
