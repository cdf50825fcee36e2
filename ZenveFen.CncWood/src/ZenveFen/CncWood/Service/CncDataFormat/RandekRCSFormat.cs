using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// The Randek RCS file format (".rcs"). No file of the project shows how an RCS file is laid
    /// out, so it formats nothing: no frame is written and both steps report failure.
    /// </summary>
    public class RandekRCSFormat : ICncFormat
    {
        public DocumentContainer DocH { get; set; }
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;

        public RandekRCSFormat(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            DocH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
        }

        /// <summary>
        /// Whether the saw can make the member's cuts: not when cuts lie on both of two opposite
        /// sides (top and bottom, or front and back). The transform is the turn that would bring
        /// the cuts to the side the saw works on; no file shows that side, so none is given (null).
        /// </summary>
        public static bool CheckForOpositeCutsAndCheckIfRotationNeeded(IParsedBeam parsedBeam, out Transform transform)
        {
            transform = null;
            var positions = parsedBeam.InitialCutouts?.Select(x => x.Position).ToList() ?? new List<CutPosition>();
            return !(positions.Contains(CutPosition.Top) && positions.Contains(CutPosition.Bottom)) &&
                   !(positions.Contains(CutPosition.Front) && positions.Contains(CutPosition.Back));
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
