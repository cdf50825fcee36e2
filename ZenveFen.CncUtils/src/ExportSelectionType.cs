/*
 * Export scope; FromSelection is zero, so it is the default.
 */
namespace ZenveFen.CncUtils 
{
  public enum ExportSelectionType
  {
    FromSelection = 0, All = 1
  }
}
