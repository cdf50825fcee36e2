// Stand-in for Autodesk.Revit.DB.BasePoint (Revit API): the project base point and the survey point
// of a document. A document has one of each; the stand-in adds it at the origin on first use.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class BasePoint : Element
    {
        public bool IsShared { get; private set; }

        public XYZ Position { get; set; } = XYZ.Zero;

        public static BasePoint GetProjectBasePoint(Document document) => Get(document, false);

        public static BasePoint GetSurveyPoint(Document document) => Get(document, true);

        private static BasePoint Get(Document document, bool shared)
        {
            var point = document.Elements.OfType<BasePoint>().FirstOrDefault(p => p.IsShared == shared);
            if (point == null)
            {
                point = new BasePoint { IsShared = shared };
                document.AddElement(point);
            }
            return point;
        }
    }
}
