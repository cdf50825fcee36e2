/*
 * Builds EasyFrame (.ezf) file names from the first frame's host name, taken from an element name
 * provider. For each further frame it appends an underscore and that host's sort mark from
 * CNCElementCollection.GetFM_SortMark. It adds no repeat suffix, and element 0 is read directly,
 * so the list must hold at least one frame.
 */
using System.Collections.Generic;
using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions.StorageClasses.CNC;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public class FileNameProviderEasyFrameOld : IFileNameProvider
    {
        public string FileExtention { get; set; } = ".ezf";
        private List<string> _generatedNames = new List<string>();
        private INameProvider<Autodesk.Revit.DB.Element> _nameProvider;

        public FileNameProviderEasyFrameOld(INameProvider<Autodesk.Revit.DB.Element> nameProvider)
        {
            _nameProvider = nameProvider;
        }

        /// <summary> Фунция реализует метод генерации имени файла </summary>
        public string GenerateFileName(List<IParsedHost> parsedFrames)
        {
            string fileName;

            fileName = _nameProvider.Provide(parsedFrames[0].Frame.HostElement);
            for (int i = 1; i < parsedFrames.Count; i++)
            {
                // Example: a provider name P followed by frames with sort marks 2 and 3 gives
                // P_2_3.ezf.
                fileName += "_" + CNCElementCollection.GetFM_SortMark(parsedFrames[i].Frame.HostElement, true);
            }

            fileName += FileExtention;
            return fileName;
        }

        /// <summary> Функция очищает кэшированные имена, можно вызывать после отработки этой фомулы </summary>
        public void ClearNames() => _generatedNames = new List<string>();
    }
}
