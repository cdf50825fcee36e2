using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.Serialization;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    /// <summary>
    /// One analysed curtain wall: its wall, where its location line starts and runs, its grid
    /// lines, its frame and inside mullions and its panels. The insertion points of the mullions
    /// and panels are kept relative to the wall's origin, along the wall's direction.
    /// </summary>
    public class CurtainGridObject
    {
        /// <summary>How far originWithOffset lies from the origin, along the wall and up, so that it falls inside the wall.</summary>
        private const double OriginOffset = 0.01;

        public Wall CurtainGridWall { get; set; }

        public ElementId ElementId { get; set; }

        /// <summary>The start of the wall's location line.</summary>
        public XYZ origin { get; set; }

        /// <summary>The origin moved a little along the wall and up, to a point inside the wall.</summary>
        public XYZ originWithOffset { get; set; }

        /// <summary>The unit direction of the wall's location line.</summary>
        public XYZ LocationCurveDirection { get; set; }

        public List<GridLinesObject> GridLinesCollectionU { get; set; }

        public List<GridLinesObject> GridLinesCollectionV { get; set; }

        public List<MullionObject> FrameMullions { get; set; } = new List<MullionObject>();

        public List<MullionObject> Mullions { get; set; } = new List<MullionObject>();

        public List<PanelObject> Panels { get; set; } = new List<PanelObject>();

        public UIApplication uiApp { get; set; }

        public CurtainGridObject(Wall wall)
        {
            CurtainGridWall = wall;
            ElementId = wall.Id;
            Curve curve = (wall.Location as LocationCurve)?.Curve;
            if (curve != null)
            {
                origin = curve.GetEndPoint(0);
                LocationCurveDirection = (curve.GetEndPoint(1) - origin).Normalize();
                originWithOffset = origin + LocationCurveDirection * OriginOffset + XYZ.BasisZ * OriginOffset;
            }
        }

        /// <summary>Keeps the frame mullions, each with its beam family and its position (left/bottom or right/top) set.</summary>
        public void AddFrameMullionsAndDefineTypeFamily(List<MullionObject> frameMullions, List<MullionObject> insideMullions)
        {
            FrameMullions = DefineTypeFamilyAndPosition(frameMullions);
        }

        /// <summary>Keeps the inside mullions, each with its beam family and its position set.</summary>
        public void AddMullionsAndDefineTypeFamily(List<MullionObject> insideMullions, List<MullionObject> frameMullions)
        {
            Mullions = DefineTypeFamilyAndPosition(insideMullions);
        }

        public void AddPanels(List<PanelObject> panels)
        {
            Panels = panels;
        }

        /// <summary>
        /// Writes the insertion points of every mullion (its ends) and panel (its origin and
        /// corners) relative to the wall: moved by the origin and turned about Z so that the wall's
        /// direction runs along X. Nothing is written without an origin.
        /// </summary>
        public void RecalculateInertionPointsForAllCurtainGridElementsByOriginAndNorth()
        {
            if (origin == null || LocationCurveDirection == null)
            {
                return;
            }
            double angle = LocationCurveDirection.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ);
            Transform toWall = Transform.CreateRotation(XYZ.BasisZ, angle).Multiply(Transform.CreateTranslation(-origin));
            PelreLiaCutPoint OnWall(XYZ point) => point == null ? null : new PelreLiaCutPoint(toWall.OfPoint(point));

            foreach (MullionObject mullion in FrameMullions.Concat(Mullions).Where(x => x != null))
            {
                mullion.locStartXML = OnWall(mullion.locStart);
                mullion.locEndXML = OnWall(mullion.locEnd);
            }
            foreach (PanelObject panel in Panels.Where(x => x != null))
            {
                panel.OriginXML = OnWall(panel.Origin);
                panel.LLPXML = OnWall(panel.LLP);
                panel.LRPXML = OnWall(panel.LRP);
                panel.ULPXML = OnWall(panel.ULP);
                panel.URPXML = OnWall(panel.URP);
            }
        }

        private static List<MullionObject> DefineTypeFamilyAndPosition(List<MullionObject> mullions)
        {
            for (int i = 0; i < mullions.Count; i++)
            {
                MullionObject mullion = mullions[i];
                MullionObject.DefineTypeFamilyForMullion(ref mullion);
                MullionObject.DefinePositionForMullion(ref mullion);
            }
            return mullions;
        }
    }
}
