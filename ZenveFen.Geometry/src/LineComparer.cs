using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace ZenveFen.Geometry
{
  public class LineComparer : IEqualityComparer<Line>
  {
    public bool Equals(Line x, Line y) { return LineUtils.AreLinesEqual(x, y); }
    public int GetHashCode(Line obj) 
    { 
      // Equality allows a tolerance and either order of the ends, so bound lines share one
      // hash and Equals decides.
      if (obj.IsBound) return 0;
      
      // Unbound lines use the object's own hash.
      return obj.GetHashCode(); 
    }
  }
}
