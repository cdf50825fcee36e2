/*
 * Lists the faces and edges where something can be inserted: top or bottom faces, front and rear
 * edges, closed and open faces, and flange faces. None sits in the middle with value 4, so
 * reordering shifts the later values.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    using System.ComponentModel;

    public enum InsertLocation
    {
        [Description("Top Face")]
        Top,
        [Description("Bottom Face")]
        Bottom,
        [Description("Top Face Rear Edge")]
        TopAndRearEdge,
        [Description("Bottom Face Rear Edge")]
        BottomAndRearEdge,
        [Description("None")]
        None,

        /// <summary>
        /// ClosedFace, OpenFace, ExternalFlangeFace and InternalFlangeFace have no Description
        /// text.
        /// </summary>
        ClosedFace,

        OpenFace,

        [Description("Bottom Face Front Edge")]
        BottomAndFrontEdge,

        [Description("Top Face Front Edge")]
        TopAndFrontEdge,

        ExternalFlangeFace,

        InternalFlangeFace,
    }
}
