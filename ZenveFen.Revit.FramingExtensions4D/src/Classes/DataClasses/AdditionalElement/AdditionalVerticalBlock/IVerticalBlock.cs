/*
 * Lets a vertical block give the line of its start segment for a given document and frame.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    using Autodesk.Revit.DB;

    public interface IVerticalBlock
    {
        Line GetStartSegmentLine(Document doc, TotalFrame frame);
    }
}
