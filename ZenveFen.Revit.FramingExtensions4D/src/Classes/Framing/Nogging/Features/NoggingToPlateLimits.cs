/*
 * Minimum nogging-to-plate gap, and whether it is measured between axes.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;

public class NoggingToPlateLimits
{
    public double MinimalDistance { get; set; }
    public bool MeasureDistanceBetweenAxis { get; set; } = true;
}
