/*
 * Holds the CNC export configuration: the file format, the CNC type, a list of command entries and
 * several plain settings. GetCncCommandInfo and SetCalulateScrews both search CncCommands with
 * First and swallow the exception thrown when no entry matches. The first lookup then returns
 * null, and the second leaves the list unchanged.
 */
using System;
using System.Linq;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses
{
    public class CncConfig : XmlConfigurationBase
    {
        private CncExportFileFormat exportFileFormat;
        private CncType cnc_Type;
        public ObservableCollectionWithItemChangeEvent<CncCommandInfo> CncCommands
        {
            get
            {
                return cncCommands;
            }
            set
            {
                cncCommands = value;
            }
        }

        public CncType CNC_Type
        {
            get
            {
                return cnc_Type;
            }
            set
            {
                cnc_Type = value;
            }
        }

        public CncExportFileFormat ExportFileFormat
        {
            get
            {
                return exportFileFormat;
            }
            set
            {
                exportFileFormat = value;
            }
        }


        /// <summary>
        /// Starts as an empty collection so the lookups below work before anything is loaded, but
        /// the CncCommands setter can replace it with any value, including null.
        /// </summary>
        private ObservableCollectionWithItemChangeEvent<CncCommandInfo> cncCommands=new ObservableCollectionWithItemChangeEvent<CncCommandInfo>();
        public string AdditionalCutParameter=String.Empty;
        public bool EndToEndJoinOnSameLine;
        public double NumberOfScrewsCoeficient = 1;
        public string DefaultSeparator = ",";
        public string DefaultProfile = "DEFAULT_PROFILE";

        public CncConfig()
        {
            
        }
        /// <summary>
        /// Returns the first entry whose Command equals the argument, so a duplicate later in the
        /// list is never seen. When no entry matches, or the collection is null, the exception is
        /// caught and the method returns null, so callers must check for null.
        /// </summary>
        public CncCommandInfo GetCncCommandInfo(CncCommand command)
        {
            try
            {
                return CncCommands.First((x) => x.Command==command);
            }
            catch
            {
                // ignored;
            }
            return null;
        }

        public bool IsEndToEndOnSameLineConnetionEnabled()
        {
            return EndToEndJoinOnSameLine;
        }

        /// <summary>
        /// Sets the code of the first NumberOfScrews entry to "SCREW_COUNT"; with no such entry the
        /// method does nothing.
        /// </summary>
        public void SetCalulateScrews()
        {
            try
            
            {
                CncCommands.First((x) => x.Command == CncCommand.NumberOfScrews).CommandCode = "SCREW_COUNT";
            }
            catch
            {
                // ignored
            }
        }

        
    }
}
