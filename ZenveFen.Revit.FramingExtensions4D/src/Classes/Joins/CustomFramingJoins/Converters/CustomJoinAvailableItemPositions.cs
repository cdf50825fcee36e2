using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Converters
{
    public static class CustomJoinAvailableItemPositions
    {
        /// <summary>
        /// The positions a join of the kind offers where only the standard position is valid
        /// (plates, custom headers and sills): the standard one alone.
        /// </summary>
        public static List<MultilangEnumerationExtension.EnumerationMember> GetValid(List<MultilangEnumerationExtension.EnumerationMember> allPositionTypes, CustomJoinTypeIdentity identity)
        {
            return allPositionTypes.Where(x => Enum.TryParse(x.Value?.ToString(), out JoinItemPossition position) && position == JoinItemPossition.Standart).ToList();
        }
    }
}
