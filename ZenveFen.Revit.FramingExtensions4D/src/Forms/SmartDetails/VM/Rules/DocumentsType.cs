namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// The documents whose elements a rule looks at: the current one, the linked ones, or both.
    /// </summary>
    public enum DocumentsType
    {
        CurrentDocument,
        LinkedDocuments,
        LikedAndCurrentDocuments
    }
}
