// Stand-in for Autodesk.Revit.DB.UpdaterId (Revit API): an updater's id, the add-in's id and the updater's own GUID.
using System;

namespace Autodesk.Revit.DB
{
    public class UpdaterId
    {
        private readonly AddInId _addInId;
        private readonly Guid _guid;

        public UpdaterId(AddInId addInId, Guid guid)
        {
            _addInId = addInId;
            _guid = guid;
        }

        public AddInId GetAddInId() => _addInId;

        public Guid GetGUID() => _guid;

        /// <summary>Stand-in: two ids of the same add-in and GUID are the same id, as Revit compares them.</summary>
        public override bool Equals(object obj) =>
            obj is UpdaterId other && other._guid == _guid && other._addInId?.GetGUID() == _addInId?.GetGUID();

        public override int GetHashCode() => _guid.GetHashCode();
    }
}
