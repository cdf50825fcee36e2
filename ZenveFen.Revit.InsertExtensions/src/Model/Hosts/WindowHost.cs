/*
 * Treats a window as a host, but initializes the base with the window's host element rather than
 * the window itself. Facing and dimension faces come from the window. Window is assigned only in
 * Initialize, so Initialize must run before facing or dimension faces are read.
 */
using System.Collections.Generic;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class WindowHost: ElementHost
    {
        public WindowHost(FamilyInstance window):base(window, false, false)
        {
            
        }

        public FamilyInstance Window { get; set; }

        protected override List<Face> DimensionFaces => Window.GetFacesAll();

        public override bool IsFacesInsideHost => true;

        public override XYZ GetFacingOrientation()
        {
            return Window.FacingOrientation;
        }

        public override Line GetLocationLine()
        {
            // Throws if the element's location isn't a LocationCurve, because the cast result is
            // dereferenced; a curve that isn't straight gives null.
            return (_element.Location as LocationCurve).Curve as Line;
        }

        protected override void SetDimensionLines()
        {
            base.SetDimensionLines();
        }

        public override XYZ GetLocationLineDirection()
        {
            return GetLocationLine().Direction;
        }


        protected override void Initialize(Element element)
        {
            Window = (FamilyInstance) element;
            base.Initialize(Window.Host);
        }
        private Opening FindOpening(FamilyInstance window)
        {
            Wall wall = (Wall) window.Host;
            IList<ElementId> Ids = wall.FindInserts(true, false, false, false);
            List<Element> allelements = new List<Element>();
            foreach (ElementId id in Ids)
            {
                allelements.Add(_element.Document.GetElement(id));
            }

            return null;
        }
    }
}
