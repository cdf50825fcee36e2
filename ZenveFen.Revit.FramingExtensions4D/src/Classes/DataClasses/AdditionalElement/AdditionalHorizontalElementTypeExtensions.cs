namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public static class AdditionalHorizontalElementTypeExtensions
    {
        /// <summary>An element of the model taken into the frame as an added horizontal element.</summary>
        public static bool IsExternal(this AdditionalHorizontalElementType type) => type == AdditionalHorizontalElementType.AddedAsExternalElement;
    }
}
