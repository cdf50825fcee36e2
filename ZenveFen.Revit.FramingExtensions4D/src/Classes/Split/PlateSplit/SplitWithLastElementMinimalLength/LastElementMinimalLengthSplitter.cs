/*
 * Holds a class whose only member is an empty parameterless constructor.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit.SplitWithLastElementMinimalLength
{
    public class LastElementMinimalLengthSplitter
    {
        public LastElementMinimalLengthSplitter()
        {

        }
    }
}
