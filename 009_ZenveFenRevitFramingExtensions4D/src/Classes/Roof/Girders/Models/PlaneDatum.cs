namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models
{
    public class PlaneDatum
    {
    }
}
