namespace ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions.EnumerationExtension
{
    /// <summary>
    /// An enum value as an item of a list, with the text shown for it.
    /// </summary>
    public class EnumerationMember
    {
        public object Value { get; set; }

        public string Description { get; set; }
    }
}
