namespace ZenveFen.CncWood
{
    /// <summary>
    /// Errors of the add-in as a whole that keep every command from starting. None is recorded
    /// anywhere, so commands always start.
    /// </summary>
    public static class GlobalErrorHandler
    {
        public static bool HaveGlobalErrors() => false;
    }
}
