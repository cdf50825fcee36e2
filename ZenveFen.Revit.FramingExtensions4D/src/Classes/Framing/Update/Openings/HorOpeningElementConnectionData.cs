using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// How one end of an opening's horizontal member (sill or header) meets the member beside
    /// it, and how far that end is lengthened.
    /// </summary>
    public class HorOpeningElementConnectionData
    {
        public double Lengthen { get; set; }

        public TwoElementsConnectionType Connection { get; set; }
    }
}
