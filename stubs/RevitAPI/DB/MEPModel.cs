// Stand-in for Autodesk.Revit.DB.MEPModel (Revit API): the MEP side of a family instance.
namespace Autodesk.Revit.DB
{
    public class MEPModel
    {
        /// <summary>Stand-in: the model of the instance with its connectors at the given points.</summary>
        public MEPModel(FamilyInstance owner, params XYZ[] connectorPoints)
        {
            var connectors = new System.Collections.Generic.List<Connector>();
            foreach (XYZ point in connectorPoints) connectors.Add(new Connector(owner, ConnectorType.End, point));
            ConnectorManager = new ConnectorManager(owner, connectors);
        }

        public ConnectorManager ConnectorManager { get; }
    }
}
