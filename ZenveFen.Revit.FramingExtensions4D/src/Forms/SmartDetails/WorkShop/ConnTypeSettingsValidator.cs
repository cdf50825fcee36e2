/*
 * Pins a connection settings object to a consistent category: each LT-join type and the floor
 * perimeter type forces CategoryId to a fixed Revit category, then the allowed-category list can
 * replace it, and finally a shared migration step runs. The order matters, because the
 * allowed-category check compares against the value the fixed-category pass has just written.
 */
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public class ConnTypeSettingsValidator
    {
        /// <summary>
        /// Changes the passed object in place. A null argument throws at the first property access,
        /// because the fixed-category checks sit outside the try.
        /// </summary>
        public void Validate(ConnTypeSettings connTypeSettings)
        {
            if (connTypeSettings.ConnectionType == ConnectionType.WallJoins &&
                connTypeSettings.CategoryId != new ElementId(BuiltInCategory.OST_Walls))
                connTypeSettings.CategoryId = new ElementId(BuiltInCategory.OST_Walls);

            if (connTypeSettings.ConnectionType == ConnectionType.PartJoins &&
                connTypeSettings.CategoryId != new ElementId(BuiltInCategory.OST_Parts))
                connTypeSettings.CategoryId = new ElementId(BuiltInCategory.OST_Parts);

            if (connTypeSettings.ConnectionType == ConnectionType.StrFramingJoins &&
                connTypeSettings.CategoryId != new ElementId(BuiltInCategory.OST_StructuralFraming))
                connTypeSettings.CategoryId = new ElementId(BuiltInCategory.OST_StructuralFraming);

            // Column-to-framing joins are stored under the structural framing category rather than
            // structural columns, the same target that ConnectionEnumUtils maps a column host to.
            if (connTypeSettings.ConnectionType == ConnectionType.StrColumnToStrFramingJoins &&
                connTypeSettings.CategoryId != new ElementId(BuiltInCategory.OST_StructuralFraming))
                connTypeSettings.CategoryId = new ElementId(BuiltInCategory.OST_StructuralFraming);

            if (connTypeSettings.ConnectionType == ConnectionType.FloorPerimeter &&
                connTypeSettings.CategoryId != new ElementId(BuiltInCategory.OST_Floors))
                connTypeSettings.CategoryId = new ElementId(BuiltInCategory.OST_Floors);

            try
            {
                // If GetAllowedCategories returns a non-empty list that lacks the current category, its
                // first entry replaces CategoryId. An empty result leaves CategoryId as it is. An
                // exception here keeps the corrections made above.
                var x = SearchingCategoriesConverter.GetAllowedCategories(connTypeSettings.ConnectionType,
                    connTypeSettings.ConnectionDirection, BuiltInCategory.INVALID);

                if (x.Any() && x.All(x0 => x0 != (BuiltInCategory) connTypeSettings.CategoryId.IntegerValue))
                    connTypeSettings.CategoryId = new ElementId(x.FirstOrDefault());
            }
            catch
            {
            }

            MigrateConnectionTypeFromDepricatedVersions.IfOwnNestedLocToTopBottomLeftRight(connTypeSettings);
        }
    }
}
