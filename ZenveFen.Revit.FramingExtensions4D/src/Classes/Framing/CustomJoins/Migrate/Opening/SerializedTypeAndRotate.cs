/*
 * Holds a serialized by-depth type together with a flag for whether it is rotated by 180 degrees,
 * both as public mutable fields.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;

public class SerializedTypeAndRotate
{
    public SerializedTypeByDepth Type;
    public bool Rotate180;


    public SerializedTypeAndRotate(SerializedTypeByDepth type, bool rotate180)
    {
        Type = type;
        Rotate180 = rotate180;
    }
}
