using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Where a member of a custom join lies from the join's origin: its centre, start and end.
    /// </summary>
    public class CustomJoinItemTranslations
    {
        public XYZ TranslationToCenter { get; set; } = XYZ.Zero;

        public XYZ TranslationToStart { get; set; } = XYZ.Zero;

        public XYZ TranslationToEnd { get; set; } = XYZ.Zero;
    }
}
