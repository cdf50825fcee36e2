using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace ZenveFen.Geometry
{
  public class LineComparer : IEqualityComparer<Line>
  {
    public bool Equals(Line x, Line y) { return LineUtils.AreLinesEqual(x, y); }
    public int GetHashCode(Line obj) 
    { 
      try 
      { 
        // Hash joins both endpoint strings, so lines with reversed endpoints may hash differently.
        return (CurveUtils.GetEndPoint(obj, 0).ToString() + CurveUtils.GetEndPoint(obj, 1).ToString()).GetHashCode();
      } 
      catch 
      { } 
      
      // Fallback when reading endpoints throws, using the object's own hash.
      return obj.GetHashCode(); 
    }
  }
}
