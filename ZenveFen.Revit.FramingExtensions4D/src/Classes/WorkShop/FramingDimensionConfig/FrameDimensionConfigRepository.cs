using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenveFen.Repository.Common;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig
{
    /// <summary>
    /// The frame dimensioning configurations, each kept as "&lt;name&gt;.xml" in the dimensioning
    /// configurations folder.
    /// </summary>
    public class FrameDimensionConfigRepository
    {
        public static string GetPathToDimensionConfigurations()
        {
            return GLOBAL_PARAMETERS.GetDimensioningConfigPath();
        }

        /// <summary>
        /// The configurations that the folder's files hold; with useCanDeserializeToCheck, files of
        /// another kind are passed over without being read. None when the folder does not exist.
        /// </summary>
        public List<MegaDimensioningConfig> GetConfigBaseInfo(bool useCanDeserializeToCheck)
        {
            string path = GetPathToDimensionConfigurations();
            if (!Directory.Exists(path))
            {
                return new List<MegaDimensioningConfig>();
            }

            return new SerializedTypeProvider(path).GetObjectsAndFileInfoFromPath<MegaDimensioningConfig>(useCanDeserializeToCheck)
                .Where(x => x?.Item != null).Select(x => x.Item).ToList();
        }
    }
}
