using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Library
{
    /// <summary>
    /// Loads the framing families of the installed library (the "Library" folder of the unit
    /// system's library) into the active document.
    /// </summary>
    public class LoadFramingTypesFromLibraryService
    {
        /// <summary>
        /// The folder of the framing member families.
        /// </summary>
        public const string MainFamilies = "Main Families";

        /// <summary>
        /// The folder of the gravity point and grid families of the workshop drawings.
        /// </summary>
        public const string GravityPointAndGridFamilies = "Gravity Point And Grid Families";

        private readonly UIApplication _uiApplication;
        private readonly Transaction _transaction;

        /// <param name="transaction">The transaction to load in (started when it is not); it is
        /// committed when the families are loaded, and the caller starts it again if it needs
        /// it.</param>
        public LoadFramingTypesFromLibraryService(UIApplication uiApplication, Transaction transaction = null)
        {
            _uiApplication = uiApplication;
            _transaction = transaction;
        }

        /// <summary>
        /// The folder that the families are loaded from.
        /// </summary>
        public string FamiliesFolder =>
            Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial() ?? string.Empty, "Library", MainFamilies);

        /// <summary>
        /// Loads every family file (*.rfa) of the folder, its subfolders included, that the
        /// document has not loaded yet. Failed when there is no active document or no such
        /// folder, Succeeded otherwise (also when every family was loaded before).
        /// </summary>
        public Result LoadFamiliesFromLibrary()
        {
            Document doc = _uiApplication?.ActiveUIDocument?.Document;
            string folder = FamiliesFolder;
            if (doc == null || !Directory.Exists(folder))
            {
                return Result.Failed;
            }

            if (_transaction != null && !_transaction.HasStarted())
            {
                _transaction.Start();
            }

            foreach (string file in Directory.GetFiles(folder, "*.rfa", SearchOption.AllDirectories))
            {
                doc.LoadFamily(file, out _);
            }

            if (_transaction != null && _transaction.HasStarted())
            {
                _transaction.Commit();
            }

            return Result.Succeeded;
        }
    }
}
