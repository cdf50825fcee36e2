/*
 * Builds EasyFrame (.ezf) file names for one or more parsed frames, using a parameter-based naming
 * rule. It records every name it produces so that repeated names get a numeric suffix. The record
 * lives as long as the instance and is reset only by ClearNames, so suffix numbering carries on
 * across all GenerateFileName calls until then.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.BimCore.Models.NamingPartInfo;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public class FileNameProviderEasyFrame : IFileNameProvider
    {
        public string FileExtention { get; set; } = ".ezf";
        private List<string> _generatedNames = new List<string>();
        private NamingRuleByParameter _nameProvider;

        public FileNameProviderEasyFrame(NamingRuleByParameter nameProvider)
        {
            _nameProvider = nameProvider;
        }

        /// <summary> Фунция реализует метод генерации имени файла </summary>
        public string GenerateFileName(List<IParsedHost> parsedFrames)
        {
            string fileName = "";

            // With a single frame, the whole naming rule is applied to its host. If that gives
            // blank text, the host's category name is used.
            if (parsedFrames.Count == 1)
            {
                fileName = _nameProvider.GenerateName(parsedFrames[0].Frame.HostElement, "");
                if (string.IsNullOrWhiteSpace(fileName))
                    fileName = parsedFrames[0].Frame.HostElement.Category.Name;
            }
            else
            {
                // With several frames, each naming part collects the distinct non-blank values
                // across all hosts, joins them with underscores and wraps them in that part's
                // prefix and suffix. Example: host values 1, 2, 1 with prefix W and suffix - give
                // W1_2-.
                foreach (var prefix in _nameProvider.PartsWithParam)
                {
                    List<string> wasElement = new List<string>();
                    for (int i = 0; i < parsedFrames.Count; i++)
                    {
                        string name = _nameProvider.GetValueByNamingPart(parsedFrames[i].Frame.HostElement, prefix, "");
                        if (!string.IsNullOrWhiteSpace(name))
                            if (wasElement.All(x => x != name))
                                wasElement.Add(name);
                    }

                    // If no host had a value for this part, the first host's category name is used
                    // instead.
                    if (CollectionUtils.IsNullOrEmptyIList(wasElement))
                        wasElement.Add(parsedFrames[0].Frame.HostElement.Category.Name);

                    fileName += prefix.Prefix + string.Join("_", wasElement) + prefix.Suffix;
                }
            }

            _generatedNames.Add(fileName); // кэшируем имя, нужно для того, чтобы имена не повторялись
            // The count includes the name just added, and the suffix goes on the name before the
            // extension. So the first A stays A.ezf, the second becomes A(1).ezf and the third
            // A(2).ezf.
            int count = _generatedNames.FindAll(x => x == fileName).Count;
            if (count > 1)
                fileName = $"{fileName}({count - 1})";

            fileName += FileExtention;
            return fileName;
        }

        /// <summary> Функция очищает кэшированные имена, можно вызывать после отработки этой фомулы </summary>
        public void ClearNames() => _generatedNames = new List<string>();
    }
}
