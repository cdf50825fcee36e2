/*
 * Builds a .wup file name for a group of parsed frames by joining the first frame's host name with
 * the sort marks of the other frames' hosts.
 */
using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public class FileNameProviderWup : IFileNameProvider
    {
        public INameProvider<Element> _nameProvider { get; set; }
        public string FileExtention { get; set; } = ".wup";
        private List<string> _generatedNames = new List<string>();
        public FileNameProviderWup(INameProvider<Element> nameProvider)
        {
            _nameProvider = nameProvider;
        }

        /// <summary>
        /// Expects at least one frame, because the base name always comes from index 0. Only the
        /// first host goes through the name provider, and every later host adds "_" plus its sort
        /// mark in list order. For example, a base name "W1" with sort marks "A" and "B" gives
        /// "W1_A_B.wup". The extension is appended last, so a changed FileExtention is used on the
        /// next call.
        /// </summary>
        public string GenerateFileName(List<IParsedHost> parsedFrames)
        {
            string fileName = _nameProvider.Provide(parsedFrames[0].Frame.HostElement);
            for (int i = 1; i < parsedFrames.Count; i++)
            {
                string sortMark = CNCElementCollection.GetFM_SortMark(parsedFrames[i].Frame.HostElement, true);

                fileName = fileName + "_" + sortMark;
            }
            fileName = fileName + FileExtention;
            return fileName;
        }

        public void ClearNames()
        {
            _generatedNames = new List<string>();
        }
    }
}
