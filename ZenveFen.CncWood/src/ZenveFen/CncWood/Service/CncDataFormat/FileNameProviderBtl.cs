/*
 * Builds a CNC export file name for a group of parsed hosts: the injected name provider names the
 * first host's element, each further host adds its sort mark after an underscore, and the
 * extension goes last.
 */
using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;
using System.Collections.Generic;


namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public class FileNameProviderBtl : IFileNameProvider
    {
        INameProvider<Element> _nameProvider;
        public string FileExtention { get; set; } = ".btl";

        List<string> _generatedNames = new List<string>();

        public FileNameProviderBtl(INameProvider<Element> nameProvider)
        {
            _nameProvider = nameProvider;
        }


        public string GenerateFileName(List<IParsedHost> parsedFrames)
        {
            // Index 0 is read unchecked, so an empty list throws here.
            string fileName = _nameProvider.Provide(parsedFrames[0].Frame.HostElement); 

            for (int i = 1; i < parsedFrames.Count; i++)
            {
                // Three hosts give "Name_MarkB_MarkC" before the extension.
                fileName+= "_" + CNCElementCollection.GetFM_SortMark(parsedFrames[i].Frame.HostElement, true);
            }


            // The extension is settable and defaults to ".btl".
            fileName += FileExtention;
            return fileName;
        }

        public void ClearNames()
        {
            _generatedNames = new List<string>();
        }
    }
}
