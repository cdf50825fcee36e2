/*
 * Carries a nullable yes/no outcome together with a string, with no behavior of its own.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    public class SMResult
    {
        public bool? ShowResult;
        public string Last;
    }
}
