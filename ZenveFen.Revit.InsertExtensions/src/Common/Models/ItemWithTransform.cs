/*
 * Declares a generic model class that holds no members.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Common.Models
{
    public class ItemWithTransform<T>
    {
        
    }
}
