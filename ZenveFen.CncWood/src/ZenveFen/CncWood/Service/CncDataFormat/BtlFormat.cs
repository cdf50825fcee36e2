using System.Collections.Generic;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// The BTL file format (".btl") of the BTL machines, whose cut types are named by the export
    /// configuration's cut namings. No file of the project shows how a BTL file is laid out, so it
    /// formats nothing: no frame is written and both steps report failure.
    /// </summary>
    public class BtlFormat : ICncFormat
    {
        public DocumentContainer DocH { get; set; }
        private CutTypeNamingCachedFactory _cutTypeNamingFactory;
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;

        public BtlFormat(DocumentContainer docH, CutTypeNamingCachedFactory cutTypeNamingFactory, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            DocH = docH;
            _cutTypeNamingFactory = cutTypeNamingFactory;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
        }

        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            return false;
        }

        public bool PersistData()
        {
            return false;
        }
    }
}
