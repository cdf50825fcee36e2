/*
 * Holds the line along which a stud or cripple is to be inserted, and lets that data be moved by a
 * Revit Transform. StudInsertLineData carries only the line. CrippleInsertLineData adds flange
 * values, top and bottom segment ids, intersection and join points, and a keep flag. Transform
 * never changes the receiver; it returns a new object whose line is the transformed copy.
 */
using Autodesk.Revit.DB;
using JetBrains.Annotations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
  public class StudInsertLineData : IInsertLineData
  {
    [NotNull]
    public Line InsertLine { get; set; }

    public StudInsertLineData(Line insertLine)
    {
      InsertLine = insertLine;
    }

    public IInsertLineData Transform(Transform t)
    {
      // CreateTransformed returns a Curve, so the cast gives a Line only when the transformed
      // curve is one, and null otherwise.
      return new StudInsertLineData(InsertLine.CreateTransformed(t) as Line);
    }
  }

  public class CrippleInsertLineData : IInsertLineData
  {
    [NotNull]
    public Line InsertLine { get; set; }

    public double BottomFlange;

    public double TopFlange;

    public string TopUID;

    public string BottomUID;


    public ZenveFen.ElementUtils.StorageClasses.PointAndElement TopIntersectCustom;

    public ZenveFen.ElementUtils.StorageClasses.PointAndElement BottomIntersectCustom;

    public ZenveFen.ElementUtils.StorageClasses.PointAndElement JoinsOnStart;

    public ZenveFen.ElementUtils.StorageClasses.PointAndElement JoinsOnEnd;
    
    public bool DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes;

    /// <summary>
    /// Leaves every field at its default, InsertLine included; callers fill the fields through the
    /// property and the public fields.
    /// </summary>
    public CrippleInsertLineData()
    {
    }

    /// <summary>
    /// TopUID, BottomUID, BottomIntersectCustom and JoinsOnEnd stay null here, and the keep flag
    /// stays false.
    /// </summary>
    public CrippleInsertLineData(Line insertLine, double bottomFlange, double topFlange,
      ZenveFen.ElementUtils.StorageClasses.PointAndElement topIntersectCustom, ZenveFen.ElementUtils.StorageClasses.PointAndElement joinsOnStart)
    {
      InsertLine = insertLine;

      BottomFlange = bottomFlange;

      TopFlange = topFlange;

      TopIntersectCustom = topIntersectCustom;

      JoinsOnStart = joinsOnStart;
    }
    
    /// <summary>
    /// Copies the five values the constructor above takes, then the remaining fields.
    /// </summary>
    public CrippleInsertLineData(CrippleInsertLineData data) : this(data.InsertLine, data.BottomFlange, data.TopFlange,
      data.TopIntersectCustom, data.JoinsOnStart)
    {
      TopUID = data.TopUID;
      BottomUID = data.BottomUID;
      BottomIntersectCustom = data.BottomIntersectCustom;
      JoinsOnEnd = data.JoinsOnEnd;
      DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = data.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes;
    }
    
    public IInsertLineData Transform(Transform t)
    {
      // The object initializer runs after the copy constructor, so the transformed line replaces
      // the copied one. The intersection and join points are carried over as they are and are not
      // transformed.
      return new CrippleInsertLineData(this)
      {
        InsertLine = InsertLine.CreateTransformed(t) as Line
      };
    }
  }
}
