// Stand-in for Autodesk.Revit.DB.AddInId (Revit API): the id of an add-in, its GUID.
using System;

namespace Autodesk.Revit.DB
{
    public class AddInId
    {
        private readonly Guid _guid;

        public AddInId(Guid val)
        {
            _guid = val;
        }

        public Guid GetGUID() => _guid;
    }
}
