namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public class JoinedOpeningCalculationModel
    {
    }
}
