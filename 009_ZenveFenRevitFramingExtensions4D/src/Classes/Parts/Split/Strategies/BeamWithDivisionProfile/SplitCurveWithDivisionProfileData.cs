namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.BeamWithDivisionProfile
{
    /// <summary>
    /// A split curve and the element whose division profile it takes.
    /// </summary>
    public class SplitCurveWithDivisionProfileData
    {
    }
}
