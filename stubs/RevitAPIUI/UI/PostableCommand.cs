// Stand-in for Autodesk.Revit.UI.PostableCommand (Revit API): the host commands that an add-in can post.
namespace Autodesk.Revit.UI
{
    public enum PostableCommand
    {
        TransferProjectStandards = 33153,
    }
}
