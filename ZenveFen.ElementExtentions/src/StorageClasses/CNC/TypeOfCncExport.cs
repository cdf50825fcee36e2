namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// Where a CNC export goes: into the machine's files (the exporter's default), into the
    /// members' comments, or only into the count of screws.
    /// </summary>
    public enum TypeOfCncExport
    {
        ExportToFile = 0,
        /// <summary>The file export, as the CSV exporters name it.</summary>
        CSV_FILE = ExportToFile,
        AsComment,
        CalculateScrews
    }
}
