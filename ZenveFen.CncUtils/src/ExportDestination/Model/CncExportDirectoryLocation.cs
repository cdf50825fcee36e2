/*
 * Where CNC exports go; GetPath returns null for ProjectDirectory.
 */
namespace ZenveFen.CncUtils.ExportDestination.Model
{
  public enum CncExportDirectoryLocation
  {
    ProjectDirectory,
    CustomDirectory
  }
}
