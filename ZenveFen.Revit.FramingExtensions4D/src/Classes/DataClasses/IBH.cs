/*
 * Exposes two settable double properties, B and H.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public interface IBH
    {
        double B { get; set; }

        double H { get; set; }
    }
}
