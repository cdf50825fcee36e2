/*
 * Holds the Revit AddInId that the derived add-in info classes pass when they register or
 * unregister their updaters; the constructor stores the id it is given.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    public class ToolAddinInfo
    {
        private AddInId _currentAddInId;
        public AddInId CurrentAddInId
        {
            get { return _currentAddInId; }
            set { _currentAddInId = value; }
        }
        public ToolAddinInfo(AddInId addinId)
        {
            CurrentAddInId = addinId;
        }
    }
}
