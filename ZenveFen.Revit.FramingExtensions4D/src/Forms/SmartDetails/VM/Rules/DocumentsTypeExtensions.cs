/*
 * Tells whether a DocumentsType covers linked documents or the current document;
 * LikedAndCurrentDocuments passes both checks, LinkedDocuments and CurrentDocument only their own.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public static class DocumentsTypeExtensions
    {
        public static bool IncludesLinkedDocuments(this DocumentsType docType)
        {
            return docType == DocumentsType.LinkedDocuments || docType == DocumentsType.LikedAndCurrentDocuments;
        }

        public static bool IncludesCurrentDocument(this DocumentsType docType)
        {
            return docType == DocumentsType.CurrentDocument || docType == DocumentsType.LikedAndCurrentDocuments;
        }
    }
}
