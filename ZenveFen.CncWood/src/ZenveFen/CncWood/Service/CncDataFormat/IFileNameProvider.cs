/*
 * Builds a file name for a list of parsed hosts using a settable FileExtention, and offers a
 * ClearNames reset call.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public interface IFileNameProvider
    {

        string FileExtention { get; set; }

        string GenerateFileName(List<IParsedHost> parsedFrames);

        void ClearNames();
    }
}
