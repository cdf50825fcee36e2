// Stand-in for Autodesk.Revit.DB.MEPConnectorInfo (Revit API): what kind of connector of its owner a
// connector is. In the stand-in the connector at the start of a curve is the primary one and the one
// at its end the secondary one.
namespace Autodesk.Revit.DB
{
    public class MEPConnectorInfo
    {
        internal MEPConnectorInfo(bool isPrimary, bool isSecondary)
        {
            IsPrimary = isPrimary;
            IsSecondary = isSecondary;
        }

        public bool IsPrimary { get; }

        public bool IsSecondary { get; }
    }
}
