/*
 * Kinds of CNC export with fixed numbers; None is zero, the default.
 */
namespace ZenveFen.CncUtils
{
  public enum ExportType
  {
    None = 0, Truss = 1, Wall = 2, TrussWall = 3, Packs = 4, Floor = 5, Roof = 6, Rafter = 7, ScheduleView = 8, SelectedBeams = 9
  }
}
