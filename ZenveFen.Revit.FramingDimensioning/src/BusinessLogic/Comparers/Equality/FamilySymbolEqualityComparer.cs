/*
 * Treats family symbols as equal when their element ids match and hashes the integer id, so two
 * references to one type count once.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class FamilySymbolEqualityComparer : IEqualityComparer<FamilySymbol>
    {
        public bool Equals(FamilySymbol symbol1, FamilySymbol symbol2)
        {
            return symbol1.Id.IntegerValue == symbol2.Id.IntegerValue;
        }

        public int GetHashCode(FamilySymbol symbol)
        {
            return symbol.Id.IntegerValue.GetHashCode();
        }
    }
}
