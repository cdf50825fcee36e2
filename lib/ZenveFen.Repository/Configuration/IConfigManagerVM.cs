namespace ZenveFen.Repository.Configuration
{
    /// <summary>
    /// Manages the configurations that a configuration window shows.
    /// </summary>
    public interface IConfigManagerVM<T>
    {
        /// <summary>The view model of the configuration selected.</summary>
        T GetCurentConfigVM();

        /// <summary>Saves the configuration selected and makes it the default.</summary>
        void SaveAndSetDefaultConfig();
    }
}
