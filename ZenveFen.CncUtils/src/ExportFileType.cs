/*
 * Export file formats; None is zero, the enum's default value.
 */
namespace ZenveFen.CncUtils 
{
  public enum ExportFileType
  {
    None = 0, ColumnSequence = 1, CSV = 2
  }
}
