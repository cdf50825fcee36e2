namespace ZenveFen.Revit.Extentions.BIDGUI.ElementViewController
{
    /// <summary>
    /// Isolates, hides and shows elements in the active view of a document.
    /// </summary>
    public class ElementViewControl
    {
    }
}
