/*
 * Holds the mark settings for each framing member type (member name, description, member type,
 * mark code and CNC configuration) under one configuration type, and loads, reconciles and saves
 * them as XML. GetConfig reads the user file from the Mark Configurations folder; if that yields
 * nothing it calls Init, which tries a default file under the component library's Metric folder
 * and otherwise builds a built-in list. A loaded user file is reconciled with the built-in list by
 * RecheckVersions, and every returned config passes through Refresh, which stamps the
 * configuration type, layer descriptions and framing host string onto each entry. Persist stamps
 * the host string, validates floor configs and writes the file back; most failures are swallowed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.CompoundStructureExtensions.Classes;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities.AppDomainUtils;
using Config = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark
{
    public class MarkConfig
    {
        /// <summary>
        /// Parameterless constructor needed by XmlSerializer; it leaves the list null, so an
        /// instance must be filled by Init or by deserialization before StudsMarkParameters is
        /// used.
        /// </summary>
        public MarkConfig() { }

        /// <summary>
        /// The one list written to and read from XML; lookups by StudType go through it, and
        /// GetMarkParameters returns the first entry whose type matches.
        /// </summary>
        public List<StudMarkParameters> StudsMarkParameters
        {
            get { return _studsMarkParameters; }
            set { _studsMarkParameters = value; }
        }

        /// <summary>
        /// Excluded from XML, so it is not kept across save and load; Refresh sets it from the
        /// host's layer info when both a host and a layer are given.
        /// </summary>
        [XmlIgnore] public FrameLayerType FrameLinkInfoLayerType
        {
            get { return _frameLinkInfoLayerType; }
            set { _frameLinkInfoLayerType = value; }
        }

        /// <summary>
        /// Serialized with the list, but GetConfig overwrites it with the requested type after
        /// loading, so the value stored in a file does not decide which type a loaded config has.
        /// </summary>
        public Config.ConfigurationType FrameConfigurationType
        {
            get { return _frameConfigurationType; }
            set { _frameConfigurationType = value; }
        }

        /// <summary>
        /// Fills the list from a default file or from the built-in table below; passing empty skips
        /// the file so the built-in table alone is used, which is how RecheckVersions gets its
        /// reference list.
        /// </summary>
        public void Init(Config.ConfigurationType ct, bool empty = false)
        {
            // The list is replaced first, so a skipped or failed file load leaves an empty list
            // for the built-in entries to be added to.
            _studsMarkParameters = new List<StudMarkParameters>();
            MarkConfig defaultConfig = null;
            try
            {
                if (!empty)
                {
                    // For Siding, for example, the path becomes the component library folder, then
                    // Metric, then SidingMarkDefinitions.xml; a missing or unreadable file throws
                    // or yields null and falls through to the built-in entries.
                    var pathToFile = ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath();
                    pathToFile = Path.Combine(pathToFile, "Metric");
                    pathToFile = Path.Combine(pathToFile, GetFileName(ct));
                    defaultConfig =
                        ApplicationData.DeserializeXmlFromPath(typeof (MarkConfig), pathToFile) as MarkConfig;
                }
            }
            catch
            {
                // ignored
            }

            // A default file's list is adopted as it stands; it is not reconciled here, and its
            // entries are only stamped later by Refresh in GetConfig.
            if (defaultConfig != null)
            {
                _studsMarkParameters = defaultConfig.StudsMarkParameters;
                return;
            }

            /* -----Floor---------*/
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomStud,
                new MarkParameters("Bottom Plate",
                    "Bottom Plate",
                    "Plate",
                    "BP", "")));
            // BottomStud and TopStud are each added twice, once in the floor block and again in
            // the wall block; GetMarkParameters uses First, so it returns the floor-block copies.
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopStud,
                new MarkParameters(
                    "Top Plate",
                    "Top Plate",
                    "Plate",
                    "TP", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomPad,
                new MarkParameters(
                    "Bottom Plate",
                    "Bottom Plate",
                    "Plate",
                    "BP", "")));
            // BottomPad and TopCover carry the same values as the bottom and top plates; when they
            // are missing from a saved file, RecheckVersions copies them from that file's
            // BottomStud and TopStud instead of using these.
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopCover,
                new MarkParameters(
                    "Top Plate",
                    "Top Plate",
                    "Plate",
                    "TP", "")));
            /* -----Wall---------*/
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomStud,
                new MarkParameters(
                    "Bottom Plate",
                    "Bottom Plate",
                    "Plate",
                    "BP", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopStud,
                new MarkParameters(
                    "Top Plate",
                    "Top Plate",
                    "Plate",
                    "TP", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.WallEndLEnd,
                new MarkParameters(
                    "Vertical Stud",
                    "Vertical Stud",
                    "Stud",
                    "VS", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.WallEndFEnd,
                new MarkParameters(
                    "Vertical Stud",
                    "Vertical Stud",
                    "Stud",
                    "VS", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerticalStud,
                new MarkParameters(
                    "Vertical Stud",
                    "Vertical Stud",
                    "Stud",
                    "VS", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.KingStud,
                new MarkParameters(
                    "King Stud",
                    "King Stud",
                    "Stud",
                    "KS", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TrimmerStud,
                new MarkParameters(
                    "Trimmer",
                    "Trimmer",
                    "Stud",
                    "TS", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopTrimmerStud,
                new MarkParameters(
                    "Top Trimmer",
                    "Top Trimmer",
                    "Stud",
                    "TT", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomTrimmerStud,
                new MarkParameters(
                    "Bottom Trimmer",
                    "Bottom Trimmer",
                    "Stud",
                    "BT", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopCrippleStud,
                new MarkParameters(
                    "Top Cripple",
                    "Top Cripple",
                    "Stud",
                    "TC", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BottomCripleStud,
                new MarkParameters(
                    "Bottom Cripple",
                    "Bottom Cripple",
                    "Stud",
                    "BC", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.SillStud,
                new MarkParameters(
                    "Sill Plate",
                    "Sill Plate",
                    "Plate",
                    "SP", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.HeaderStud,
                new MarkParameters(
                    "Lintel",
                    "Lintel Beam",
                    "Beam",
                    "LB", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TopSupportHeaderStud,
                new MarkParameters(
                    "Top Header",
                    "Top Header",
                    "Plate",
                    "THP", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.TJoinStud,
                new MarkParameters(
                    "Vertical Stud",
                    "Vertical Stud",
                    "Stud",
                    "VS", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.RidgeStud,
                new MarkParameters(
                    "Ridge Stud",
                    "Ridge Stud",
                    "Stud",
                    "RS", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.NoggingStud,
                new MarkParameters(
                    "Nogging",
                    "Beam",
                    "Beam",
                    "NB", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerticalNoggingStud,
                new MarkParameters(
                    "Secondary Bridging/Nogging/Blocking",
                    "Beam",
                    "Beam",
                    "NB", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerticalFreeNoggingStud,
                new MarkParameters(
                    "Secondary Bridging/Nogging/Blocking",
                    "Beam",
                    "Beam",
                    "NB", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BracingStud,
                new MarkParameters(
                    "Brace",
                    "Brace",
                    "Brace",
                    "BB", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BracingGroupStud,
                new MarkParameters(
                    "Brace Group",
                    "Brace Group",
                    "Brace Group",
                    "BG", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.SheetingWallOrPart,
                new MarkParameters(
                    "Sheeting",
                    "Sheeting",
                    "Sheeting",
                    "SH", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.Assembly,
                new MarkParameters(
                    "Assembly",
                    "Assembly",
                    "Assembly",
                    "AS", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VJoinStud,
                new MarkParameters(
                    "Vertical Stud",
                    "Vertical Stud",
                    "Stud",
                    "VS", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.BlockStud,
                new MarkParameters(
                    "Block Stud",
                    "Block Stud",
                    "Stud",
                    "BS", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.CutOpeningStud,
                new MarkParameters(
                    "Cut Openings",
                    "Beam",
                    "Beam",
                    "CO", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.HorAdditionalElementStud,
                new MarkParameters(
                    "Support",
                    "Support",
                    "Support",
                    "SP", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerAdditionalElementStud,
                new MarkParameters(
                    "SupportV",
                    "SupportV",
                    "SupportV",
                    "SPV", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.VerHoleElement,
                new MarkParameters(
                    "Hole",
                    "Hole",
                    "Hole",
                    "HO", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.DetailsOnHorizontal,
                new MarkParameters(
                    "Connection",
                    "Connection",
                    "Connection",
                    "C", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.DetailsOnVerticalFace,
                new MarkParameters(
                    "Connection",
                    "Connection",
                    "Connection",
                    "C", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.DetailsOnStud,
                new MarkParameters(
                    "Connection",
                    "Connection",
                    "Connection",
                    "C", "")));

            // Sheeting2 copies every field from the SheetingWallOrPart entry just added, so the
            // two start identical; Find has a match here because that entry is already in the
            // list.
            var sheeting = _studsMarkParameters.Find(x => x.StudsType == StudType.SheetingWallOrPart);
            _studsMarkParameters.Add(new StudMarkParameters(StudType.Sheeting2,
                new MarkParameters(
                    sheeting.FramingMember,
                    sheeting.FramingMemberDescription,
                    sheeting.FramingMemberType,
                    sheeting.FramingMemberMark, sheeting.CncConfiguration)));

            _studsMarkParameters.Add(new StudMarkParameters(StudType.MainFramePart,
              new MarkParameters(
                  "Insulation",
                  "Insulation",
                  "Insulation",
                  "IN", "")));
            _studsMarkParameters.Add(new StudMarkParameters(StudType.PreassembledOpening,
                new MarkParameters(
                    "Module",
                    "Module",
                    "Module",
                    "MD", "")));
        }

        /// <summary>
        /// Returns the first entry with the given type, or null when none matches or the list is
        /// null: First throws in both cases and the catch turns that into null.
        /// </summary>
        public StudMarkParameters GetMarkParameters(StudType studType)
        {
            try
            {
                return StudsMarkParameters.First(x => x.StudsType == studType);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Writes the current tool frame host string into every entry's Framing field; Persist
        /// calls it before saving and Refresh after loading, so saved and returned entries carry
        /// the current host.
        /// </summary>
        private void SetFraming()
        {
            StudsMarkParameters.ForEach(x => x.Framing = GLOBAL_STATE.GetToolFrameHostString());
        }

        /// <summary>
        /// Saves this config to the Mark Configurations folder under the file name for
        /// FrameConfigurationType. Any exception, including one thrown by validation, is swallowed,
        /// and a throw before serialization means nothing is written.
        /// </summary>
        public void Persist()
        {
            try
            {
                SetFraming();
                // Floor configs are validated only while a frame host type is active; other
                // configuration types are written without that check.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.NONE &&
                    FrameConfigurationType == Config.ConfigurationType.Floor)
                {
                    FloorMarkConfigValidator.Validate(this);
                }

                // For a Floor config, which GetFileName does not special-case, this writes Mark
                // Configurations\MarkDefinitions.xml.
                ApplicationData.SerializeXmlWithPath(this,
                    Path.Combine(GetMarkPath(),
                        GetFileName(FrameConfigurationType)));
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns a ready config for the given type and does not return null: a saved user file if
        /// it deserializes, otherwise the Init defaults. Both paths end in Refresh, where frameHost
        /// and layer are used only when both are supplied.
        /// </summary>
        public static MarkConfig GetConfig(ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType ct, FramingHost frameHost = null, CompoundStructureLayerInfo layer = null)
        {
            var xmlFileName = GetFileName(ct);
            try
            {
                var retVal =
                    ApplicationData.DeserializeXmlFromPath(typeof (MarkConfig),
                        Path.Combine(GetMarkPath(),
                            xmlFileName)) as MarkConfig;
                if (retVal != null)
                {
                    // The requested type overrides whatever the file holds, before reconciliation
                    // and Refresh read it.
                    retVal.FrameConfigurationType = ct;
                    // Reconciliation runs before Refresh so that entries it adds are stamped along
                    // with the loaded ones.
                    RecheckVersions(retVal, ct);
                    Refresh(retVal, frameHost, layer);
                    return retVal;
                }
            }
            catch
            {
                // ignored
            }

            // Reached when the user file is missing, empty or unreadable; Init then tries the
            // library default and after that the built-in list.
            var markConfig = new MarkConfig();
            markConfig.Init(ct);
            markConfig.FrameConfigurationType = ct;

            Refresh(markConfig, frameHost, layer);
            return markConfig;
        }

        /// <summary>
        /// Stamps derived values onto every entry: the configuration type, its enum description as
        /// FramingLayer, the host-link layer description when known, and the framing host string.
        /// Exceptions are swallowed, so a failure part way leaves later fields unstamped.
        /// </summary>
        private static void Refresh(MarkConfig fromXml, FramingHost frameHost = null, CompoundStructureLayerInfo layer = null)
        {
            try
            {
                if (fromXml != null)
                {
                    fromXml.StudsMarkParameters.ForEach(
                        x => { x.ConfigurationType = fromXml.FrameConfigurationType; });
                    fromXml.StudsMarkParameters.ForEach(
                        x =>
                        {
                            x.FramingLayer = EnumHellper.GetDescription(fromXml.FrameConfigurationType);
                        });
                    // The host-link layer type is looked up only when both a host and a compound
                    // structure layer are given; otherwise FrameLinkInfoLayerType keeps its
                    // current value.
                    if (frameHost != null && layer != null)
                    {
                        HostObjectAttrbutesAndLayerInfo layerInfo =
                            HostObjectAttrbutesAndLayerInfo.
                            GetHostObjectLinkInfoUpdatedLightweightVersion(
                                frameHost.ParentHost.GetHostObjectType());

                        if (layerInfo != null)
                        {
                            // An exception from this lookup ends Refresh here, so
                            // FrameHostLinkFramingType and Framing are not stamped for that call.
                            fromXml.FrameLinkInfoLayerType = layerInfo.FindInConfig(frameHost.Document, layer)
                                .FramingLayerType;
                        }
                    }
                    // NONE means no host-link layer is known, and entries then keep their existing
                    // FrameHostLinkFramingType.
                    if (fromXml.FrameLinkInfoLayerType != FrameLayerType.NONE)
                    {
                        fromXml.StudsMarkParameters.ForEach(
                            x => { x.FrameHostLinkFramingType = EnumHellper.GetDescription(fromXml.FrameLinkInfoLayerType); });
                    }

                    fromXml.SetFraming();
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds the common tool folder path plus Mark Configurations and creates that folder if
        /// missing; a failed create is ignored and the path is still returned, so the failure shows
        /// up at the later read or write.
        /// </summary>
        private static string GetMarkPath()
        {
            string path = Path.Combine(@ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Mark Configurations");
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {
            }
            return path;
        }

        /// <summary>
        /// Brings a loaded list into line with the current built-in table by StudType: types the
        /// table has but the file lacks are added, and types the file has but the table lacks are
        /// removed, while existing entries keep their saved values. Example: a file without
        /// BottomPad and Sheeting2 and with a type no longer in the table gets BottomPad copied
        /// from its BottomStud and placed before it, Sheeting2 appended with built-in values, and
        /// the extra type dropped.
        /// </summary>
        private static void RecheckVersions(MarkConfig fromXml, Config.ConfigurationType ct)
        {
            try
            {
                if (fromXml != null)
                {
                    // Passing empty as true skips the default file, so the reference is the
                    // built-in table alone.
                    MarkConfig defaultConfig = new MarkConfig();
                    defaultConfig.Init(ct, true);
                    // Both differences are taken before the list changes, so inserted or appended
                    // entries cannot affect the removal set.
                    List<StudMarkParameters> neededButNotExisting = defaultConfig.StudsMarkParameters.FindAll(
                        x => fromXml.StudsMarkParameters.Any(y => y.StudsType == x.StudsType) == false).ToList();

                    List<StudMarkParameters> existingButNotNeeded = fromXml.StudsMarkParameters.FindAll(
                        x => defaultConfig.StudsMarkParameters.Any(y => y.StudsType == x.StudsType) == false).ToList();

                    if (neededButNotExisting.Count > 0)
                    {
                        // Runs before AddRange because it takes BottomPad and TopCover out of
                        // neededButNotExisting once it has placed them, so they are not appended a
                        // second time.
                        CopyTopBottomPadCoverDataFromPlates(neededButNotExisting, fromXml.StudsMarkParameters);

                        fromXml.StudsMarkParameters.AddRange(neededButNotExisting);
                    }

                    if (existingButNotNeeded.Count > 0)
                    {
                        // Matching is by StudType, so every entry of an unneeded type is removed,
                        // duplicates included.
                        fromXml.StudsMarkParameters.RemoveAll(x => existingButNotNeeded.Any(y => y.StudsType == x.StudsType));
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Fills a missing BottomPad from the file's BottomStud and a missing TopCover from its
        /// TopStud, inserting each at its source's index so it sits just before the source; when
        /// the source is absent, the entry stays in neededButNotExisting and keeps its built-in
        /// values.
        /// </summary>
        private static void CopyTopBottomPadCoverDataFromPlates(List<StudMarkParameters> neededButNotExisting, List<StudMarkParameters> fromXmlStudsMarkParameters)
        {
            try
            {
                StudMarkParameters neededBottomPad =
                    neededButNotExisting.Find(x => x.StudsType == StudType.BottomPad);

                if (neededBottomPad != null)
                {
                    StudMarkParameters existingBottomStud =
                        fromXmlStudsMarkParameters.Find(x => x.StudsType == StudType.BottomStud);

                    if (existingBottomStud != null)
                    {
                        existingBottomStud.CopyValuesTo(neededBottomPad);
                        // FindIndex gives the first BottomStud; inserting there shifts that plate
                        // and everything after it down one place.
                        fromXmlStudsMarkParameters.Insert(
                            fromXmlStudsMarkParameters.FindIndex(x => x.StudsType == StudType.BottomStud), neededBottomPad);

                        neededButNotExisting.Remove(neededBottomPad);
                    }
                }
            }
            catch
            {
                // ignored
            }

            // A separate try, so a failure on the bottom pad does not stop the top cover from
            // being handled.
            try
            {
                StudMarkParameters neededTopCover =
                    neededButNotExisting.Find(x => x.StudsType == StudType.TopCover);

                if (neededTopCover != null)
                {
                    StudMarkParameters existingTopStud =
                        fromXmlStudsMarkParameters.Find(x => x.StudsType == StudType.TopStud);

                    if (existingTopStud != null)
                    {
                        existingTopStud.CopyValuesTo(neededTopCover);
                        fromXmlStudsMarkParameters.Insert(
                            fromXmlStudsMarkParameters.FindIndex(x => x.StudsType == StudType.TopStud), neededTopCover);

                        neededButNotExisting.Remove(neededTopCover);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        #region serialize/deserialize

        /// <summary>
        /// Maps a configuration type to its XML file name by prefixing the base name: Steel gives
        /// MetalMarkDefinitions.xml and Batting gives BattenMarkDefinitions.xml, while any type not
        /// listed, such as Floor, uses MarkDefinitions.xml alone. The same name serves both the
        /// user file and the library default.
        /// </summary>
        private static string GetFileName(Config.ConfigurationType ct)
        {
            try
            {
                switch (ct)
                {
                    case Config.ConfigurationType.VerticalSiding:
                        return "VerticalSiding" + _configXmlFileName;
                    case Config.ConfigurationType.Siding:
                        return "Siding" + _configXmlFileName;
                    case Config.ConfigurationType.Batting:
                        return "Batten" + _configXmlFileName;
                    case Config.ConfigurationType.WoodLog:
                        return "Log" + _configXmlFileName;
                    case Config.ConfigurationType.WoodNailer:
                        return "Nailer" + _configXmlFileName;
                    case Config.ConfigurationType.SecondaryFrame:
                        return "SecondaryFrame" + _configXmlFileName;
                    case Config.ConfigurationType.Steel:
                        return "Metal" + _configXmlFileName;
                }
            }
            catch
            {
            }
            return _configXmlFileName;
        }
        #endregion

        #region fields

        /// <summary>
        /// Base file name shared by every configuration type; GetFileName adds the type prefix to
        /// it.
        /// </summary>
        private static string _configXmlFileName = "MarkDefinitions.xml";

        private Config.ConfigurationType _frameConfigurationType;
        private List<StudMarkParameters> _studsMarkParameters;
        private FrameLayerType _frameLinkInfoLayerType;

        #endregion
    }
}
