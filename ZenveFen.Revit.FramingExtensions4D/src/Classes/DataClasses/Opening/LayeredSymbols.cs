using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The beam types of a layered element (a header, a sill), one per layer of members.
    /// </summary>
    public class LayeredSymbols
    {
        public List<FamilySymbol> Symbols { get; set; } = new List<FamilySymbol>();
    }
}
