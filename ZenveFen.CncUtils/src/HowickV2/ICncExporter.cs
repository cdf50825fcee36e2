/*
 * Contract for writing a list of CNC elements for a given CNC type. Because filePath is passed by
 * reference, an implementation can change it for the caller.
 */
using System.Collections.Generic;

namespace ZenveFen.CncUtils.HowickV2
{
  public interface ICncExporter
  {
    void ExportData<T>(List<T> trussMembers, ref string filePath, string exportFolderName, ElementExtentions.StorageClasses.CNC.DataClasses.CncType cncType) where T : ElementExtentions.StorageClasses.CNC.CNCElement;
  }
}
