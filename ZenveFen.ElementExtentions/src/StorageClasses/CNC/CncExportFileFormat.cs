namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// The file format of a CNC export, and how an export meets a file that is already there
    /// (appended to, or made anew).
    /// </summary>
    public enum CncExportFileFormat
    {
        Default,
        Txt,
        Csv,
        csvAsciiCrLfSingleFile,
        csvAsciiCrLfOnePerFile,
        Append,
        CreateNew
    }
}
