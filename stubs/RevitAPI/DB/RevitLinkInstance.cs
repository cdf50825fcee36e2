// Stand-in for Autodesk.Revit.DB.RevitLinkInstance (Revit API): a placed link to another model; it gives the linked document.
namespace Autodesk.Revit.DB
{
    public class RevitLinkInstance : Instance
    {
        private readonly Document _linkDocument;

        /// <summary>Stand-in: the link of the document; Revit places links from a link type.</summary>
        public RevitLinkInstance(Document linkDocument)
        {
            _linkDocument = linkDocument;
        }

        /// <summary>The linked document; null when the link is not loaded.</summary>
        public Document GetLinkDocument() => _linkDocument;
    }
}
