// Stand-in for Autodesk.Revit.DB.View (RevitAPI.dll): a view with its directions and scale.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        /// <summary>
        /// The stand-in's way of creating a view: its right and up directions, and its scale.
        /// </summary>
        public View(Document document, XYZ rightDirection, XYZ upDirection, int scale) : base(document)
        {
            RightDirection = rightDirection.Normalize();
            UpDirection = upDirection.Normalize();
            Scale = scale;
        }

        public XYZ RightDirection { get; }
        public XYZ UpDirection { get; }

        /// <summary>
        /// Points toward the viewer.
        /// </summary>
        public XYZ ViewDirection => RightDirection.CrossProduct(UpDirection);

        public int Scale { get; set; }
    }
}
