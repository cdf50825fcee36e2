/*
 * Holds a frame's default framing settings, and picks framing configurations for single and joined
 * openings by opening category, wall bearing type and width. Most settings properties create their
 * value on first read: from a static GetConfig, a new instance, a copy of another default, or a
 * migration from older plate and ridge settings. So values missing from deserialized XML are
 * filled in lazily, and reading one property can create others it depends on. Opening lookups
 * choose a range list, find the range whose From/To interval holds the width, then load the
 * configuration with the matching GUID from a repository. Single-opening lookups fall back to a
 * default configuration when anything fails, while joined lookups return null.
 */
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.ReflectionUtils;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Registers FrameConfigurationInfo as a known type for XmlSerializer, so members typed by a
    /// base type can be written and read with that type.
    /// </summary>
    [XmlInclude(typeof(FrameConfigurationInfo))]

    [XmlInclude(typeof(FrameConfigurationInfo))]
    public class DefaultFrameInfo
    {
        private DefaultWallFrameInfo _defaultWallFrame;

        /// <summary>
        /// These ConfigurationRanges are exposed only through XmlIgnore properties. After
        /// deserialization they therefore keep the values from these initializers unless code
        /// assigns them.
        /// </summary>
        private ConfigurationRanges windowOpeningRanges = new ConfigurationRanges(true);

        private ConfigurationRanges doorOpeningRanges = new ConfigurationRanges(true);




        private ConfigurationRanges systemOpeningRanges = new ConfigurationRanges(true);

        /// <summary>
        /// Range lists that the opening lookups actually read; unlike the ConfigurationRanges
        /// above, their properties are serialized. Each one holds separate BearingWalls and
        /// NonBearingWalls lists.
        /// </summary>
        private OpeningConfigurationRanges _windowOpeningsRanges = new OpeningConfigurationRanges();
        private OpeningConfigurationRanges _doorOpeningsRanges = new OpeningConfigurationRanges();
        private OpeningConfigurationRanges _systemOpeningsRanges = new OpeningConfigurationRanges();
        private OpeningConfigurationRanges _windowWindowJoinRanges = new OpeningConfigurationRanges();
        private OpeningConfigurationRanges _doorWindowJoinRanges = new OpeningConfigurationRanges();


        private WindowOffsetsInfo _defaultWindowOffsets;

        private TopPlateFrameInfo _defaultTopPlateInfo;

        private BottomPlateFrameInfo _defaultBottomPlateInfo;

        private VerticalStudsFrameInfo _defaultVerticalStudsInfo;


        private WallFrameOffsetInfo _defaultWallOffsetsInfo;

        private CommonSettingsBase _defaultWallCommonInfo;

        private CommonFramingSettings _defaultCommonFramingSettings;



        /// <summary>
        /// Base nogging settings; DefaultNoggingInfo2 to 8 and the vertical nogging default are
        /// built as copies of the value behind it.
        /// </summary>
        private NoggingInfo _defaultNoggingInfo;


        private NoggingInfo _defaultNoggingInfo2;


        private NoggingInfo _defaultNoggingInfo3;

        private NoggingInfo _defaultNoggingInfo4;
        private NoggingInfo _defaultNoggingInfo5;
        private NoggingInfo _defaultNoggingInfo6;
        private NoggingInfo _defaultNoggingInfo7;
        private NoggingInfo _defaultNoggingInfo8;
        private NoggingInfo _defaultVerticalNoggingInfo;
        private VerticalFreeNogingInfo _defaultVerticalFreeNoggingInfo;

        private BracingInfo _defaultBracingInfo;

        private BracingInfo _defaultCornerBracingInfo;

        private BraceGroupSettings _defaultBracingGroupSettings;

        private NoggingInfo _defaultCutOpeningsInfo;

        private NoggingInfo _defaultHorAdditionalElementInfo;

        /// <summary>
        /// InitAdditionaTabs runs on every read, not only once. When the field is null nothing is
        /// created and null is returned, unlike most properties here.
        /// </summary>
        [XmlIgnore]
        public NoggingInfo DefaultHorAdditionalElementInfo
        {
            get
            {
                _defaultHorAdditionalElementInfo?.InitAdditionaTabs();
                return _defaultHorAdditionalElementInfo;
            }
            set => _defaultHorAdditionalElementInfo = value;
        }

        /// <summary>
        /// No lazy default, so this stays null until assigned; XmlIgnore keeps it out of the XML.
        /// </summary>
        [XmlIgnore]
        public AdditionalVerticalInfo DefaultVerAdditionalElementInfo { get; set; }

        /// <summary>
        /// Always null. These three getter-only properties have no backing field and are not
        /// serialized.
        /// </summary>
        [XmlIgnore]
        public VerticalHolesInfo DefaultVerHolesElementInfo => null;


        [XmlIgnore]
        public VerticalHolesInfo DefaultDetailsOnHorizontalElementInfo => null;

        [XmlIgnore]
        public VerticalHolesInfo DefaultDetailsOnStudsJoistsElementInfo => null;


        /// <summary>
        /// Created with the NoggingInfo(true) constructor on first read.
        /// ShouldSerializeDefaultCutOpeningsInfo returns false, so XML written from this class
        /// never carries it, and after a load it is recreated here unless assigned in code.
        /// </summary>
        public NoggingInfo DefaultCutOpeningsInfo
        {
            get
            {
                if (_defaultCutOpeningsInfo == null)
                {
                    _defaultCutOpeningsInfo = new NoggingInfo(true);
                }

                return _defaultCutOpeningsInfo;
            }
            set => _defaultCutOpeningsInfo = value;
        }




        /// <summary>
        /// Serialized flags, each true by default, paired with the Sloped and non-sloped plate, pad
        /// and cover settings properties further down.
        /// </summary>
        public bool SlopedAndNonSlopedBottomPlateAreSymmetrical { get; set; } = true;
        public bool SlopedAndNonSlopedBottomPadsAreSymmetrical { get; set; } = true;
        public bool SlopedAndNonSlopedTopPlateAreSymmetrical { get; set; } = true;
        public bool SlopedAndNonSlopedTopCoversAreSymmetrical { get; set; } = true;


        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; every settings object is left
        /// null here and created by its getter on first read.
        /// </summary>
        public DefaultFrameInfo()
        {
        }
        /// <summary>
        /// XmlIgnore and without a lazy default, so this is null until set in code.
        /// </summary>
        [XmlIgnore]

        public WindowOffsetsInfo DefaultWindowOffsets
        {
            get => _defaultWindowOffsets;
            set => _defaultWindowOffsets = value;
        }

        /// <summary>
        /// Loaded from CommonFramingSettings.GetConfig on first read; GetFromToJoined takes
        /// STR_TYPE from it when opening the joined-opening repository.
        /// </summary>
        public CommonFramingSettings DefaultCommonFramingSettings
        {
            get
            {
                if (this._defaultCommonFramingSettings == null)
                {
                    this._defaultCommonFramingSettings = CommonFramingSettings.GetConfig();
                }
                return this._defaultCommonFramingSettings;
            }
            set => _defaultCommonFramingSettings = value;
        }


        /// <summary>
        /// Each configuration is built lazily with this instance as owner and a flag choosing its
        /// kind (default, vertical, free vertical or cut openings). The protected Get*NoggingsInfos
        /// helpers at the end read their Noggings lists.
        /// </summary>
        private NoggingsConfiguration _noggingsConfiguration;
        private NoggingsConfiguration _verticalNoggingsConfiguration;
        private NoggingsConfiguration _verticalFreeNoggingsConfiguration;
        private NoggingsConfiguration _cutOpeningsConfiguration;

        public NoggingsConfiguration NoggingsConfiguration
        {
            get
            {
                if (_noggingsConfiguration == null)
                {
                    _noggingsConfiguration = new NoggingsConfiguration(this);
                }

                return _noggingsConfiguration;
            }
            set => _noggingsConfiguration = value;
        }

        public NoggingsConfiguration VerticalNoggingsConfiguration
        {
            get
            {
                if (_verticalNoggingsConfiguration == null)
                {
                    _verticalNoggingsConfiguration = new NoggingsConfiguration(this, isVertical: true);
                }

                return _verticalNoggingsConfiguration;
            }
            set => _verticalNoggingsConfiguration = value;
        }


        public NoggingsConfiguration VerticalFreeNoggingsConfiguration
        {
            get
            {
                if (_verticalFreeNoggingsConfiguration == null)
                {
                    _verticalFreeNoggingsConfiguration = new NoggingsConfiguration(this, isFreeVertical: true);
                }

                return _verticalFreeNoggingsConfiguration;
            }
            set => _verticalFreeNoggingsConfiguration = value;
        }

        public NoggingsConfiguration CutOpeningsConfiguration
        {
            get
            {
                if (_cutOpeningsConfiguration == null)
                {
                    _cutOpeningsConfiguration = new NoggingsConfiguration(this, isCutOpenings:true);
                }

                return _cutOpeningsConfiguration;
            }
            set => _cutOpeningsConfiguration = value;
        }





        /// <summary>
        /// Loaded from NoggingInfo.GetConfig on first read. Reading DefaultNoggingInfo2 to 8 or the
        /// vertical nogging infos creates this first, because they are copied from it.
        /// </summary>
        public NoggingInfo DefaultNoggingInfo
        {
            get
            {
                if (_defaultNoggingInfo == null)
                {
                    _defaultNoggingInfo = NoggingInfo.GetConfig();
                }
                return this._defaultNoggingInfo;
            }
            set => _defaultNoggingInfo = value;
        }


        /// <summary>
        /// Uses XmlSerializer's ShouldSerialize&lt;Property&gt; convention: returning false keeps
        /// the matching property out of written XML. All eleven of these methods return false: for
        /// DefaultNoggingInfo, DefaultNoggingInfo2 to 8, the vertical, vertical-free and
        /// cut-openings infos. EditorBrowsable hides them from IntelliSense.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo()
        {
            return false;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo2()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo3()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo4()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo5()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo6()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo7()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo8()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultVerticalNoggingInfo()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultVerticalFreeNoggingInfo()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultCutOpeningsInfo()
        {
            return false;
        }

        /// <summary>
        /// First read copies DefaultNoggingInfo into a new NoggingInfo with InsertNoggings off.
        /// StudsType is reassigned after the null check on every read, so a value given through the
        /// setter comes back with StudsType NoggingStud2. DefaultNoggingInfo3 to 8 repeat this
        /// pattern exactly.
        /// </summary>
        public NoggingInfo DefaultNoggingInfo2
        {
            get
            {
                if (_defaultNoggingInfo2 == null)
                {
                    _defaultNoggingInfo2 = new NoggingInfo(DefaultNoggingInfo) {InsertNoggings = false};
                }

                
                _defaultNoggingInfo2.StudsType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.NoggingStud2;
                return _defaultNoggingInfo2;
            }
            set => _defaultNoggingInfo2 = value;
        }

        public NoggingInfo DefaultNoggingInfo3
        {

            get
            {
                if (_defaultNoggingInfo3 == null)
                {
                    _defaultNoggingInfo3 = new NoggingInfo(DefaultNoggingInfo) {InsertNoggings = false};
                }
               
                _defaultNoggingInfo3.StudsType = Mark.StudType.NoggingStud2;
                return _defaultNoggingInfo3;
            }
            set => _defaultNoggingInfo3 = value;
        }

        public NoggingInfo DefaultNoggingInfo4

        {
            get
            {
                if (_defaultNoggingInfo4 == null)
                {
                    _defaultNoggingInfo4 = new NoggingInfo(DefaultNoggingInfo) {InsertNoggings = false};
                }
               
                _defaultNoggingInfo4.StudsType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.NoggingStud2;
                return _defaultNoggingInfo4;
            }
            set => _defaultNoggingInfo4 = value;
        }
        public NoggingInfo DefaultNoggingInfo5
        {

            get
            {
                if (_defaultNoggingInfo5 == null)
                {
                    _defaultNoggingInfo5 = new NoggingInfo(DefaultNoggingInfo) {InsertNoggings = false};
                }
               
                _defaultNoggingInfo5.StudsType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.NoggingStud2;
                return _defaultNoggingInfo5;
            }
            set => _defaultNoggingInfo5 = value;
        }
        public NoggingInfo DefaultNoggingInfo6
        {

            get
            {
                if (_defaultNoggingInfo6 == null)
                {
                    _defaultNoggingInfo6 = new NoggingInfo(DefaultNoggingInfo) {InsertNoggings = false};
                }
               
                _defaultNoggingInfo6.StudsType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.NoggingStud2;
                return _defaultNoggingInfo6;
            }
            set => _defaultNoggingInfo6 = value;
        }
        public NoggingInfo DefaultNoggingInfo7

        {
            get
            {
                if (_defaultNoggingInfo7 == null)
                {
                    _defaultNoggingInfo7 = new NoggingInfo(DefaultNoggingInfo) {InsertNoggings = false};
                }
               
                _defaultNoggingInfo7.StudsType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.NoggingStud2;
                return _defaultNoggingInfo7;
            }
            set => _defaultNoggingInfo7 = value;
        }
        public NoggingInfo DefaultNoggingInfo8

        {
            get
            {
                if (_defaultNoggingInfo8 == null)
                {
                    _defaultNoggingInfo8 = new NoggingInfo(DefaultNoggingInfo) {InsertNoggings = false};
                }
               
                _defaultNoggingInfo8.StudsType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.NoggingStud2;
                return _defaultNoggingInfo8;
            }
            set => _defaultNoggingInfo8 = value;
        }

        /// <summary>
        /// Same copy-and-force pattern, but StudsType is reset to VerticalNoggingStud on each read.
        /// </summary>
        public NoggingInfo DefaultVerticalNoggingInfo

        {
            get
            {
                if (_defaultVerticalNoggingInfo == null)
                {
                    _defaultVerticalNoggingInfo = new NoggingInfo(DefaultNoggingInfo);
                    _defaultVerticalNoggingInfo.InsertNoggings = false;
                }
               
                _defaultVerticalNoggingInfo.StudsType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.VerticalNoggingStud;
                return _defaultVerticalNoggingInfo;
            }
            set => _defaultVerticalNoggingInfo = value;
        }

        /// <summary>
        /// Seeded from DefaultVerticalNoggingInfo, so the first read also creates that info and
        /// DefaultNoggingInfo. The copy arrives with VerticalNoggingStud, which the assignment
        /// below replaces with VerticalFreeNoggingStud on this and every later read.
        /// </summary>
        public VerticalFreeNogingInfo DefaultVerticalFreeNoggingInfo
        {
            get
            {
                if (_defaultVerticalFreeNoggingInfo == null)
                {
                    _defaultVerticalFreeNoggingInfo = new VerticalFreeNogingInfo(DefaultVerticalNoggingInfo);
                    _defaultVerticalFreeNoggingInfo.InsertNoggings = false;
                }
                
                _defaultVerticalFreeNoggingInfo.StudsType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.VerticalFreeNoggingStud;
                return _defaultVerticalFreeNoggingInfo;
            }
            set => _defaultVerticalFreeNoggingInfo = value;
        }

        /// <summary>
        /// Loaded from BracingInfo.GetConfig on first read; the corner brace and the brace group
        /// defaults are both seeded from it.
        /// </summary>
        public BracingInfo DefaultBracingInfo
        {
            get
            {
                if (_defaultBracingInfo == null)
                {
                    _defaultBracingInfo = BracingInfo.GetConfig();
                }

                return _defaultBracingInfo;
            }
            set => _defaultBracingInfo = value;
        }

        /// <summary>
        /// Fills a new BracingInfo from DefaultBracingInfo in two passes: first only the
        /// CommonTypeInfoBase part, then a pass whose type arguments are inferred from the two
        /// BracingInfo arguments. IsCornerBrace is set last, so neither copy pass can overwrite it.
        /// </summary>
        public BracingInfo DefaultCornerBracingInfo
        {
            get
            {
                if (_defaultCornerBracingInfo == null)
                {
                    _defaultCornerBracingInfo = new BracingInfo();
                    DefaultBracingInfo.CopyBaseClassValuesToDerivedClass<CommonTypeInfoBase, BracingInfo>(_defaultCornerBracingInfo);
                    DefaultBracingInfo.CopyBaseClassValuesToDerivedClass(_defaultCornerBracingInfo);
                    _defaultCornerBracingInfo.IsCornerBrace = true;
                }

                return _defaultCornerBracingInfo;
            }
            set => _defaultCornerBracingInfo = value;
        }

        /// <summary>
        /// Takes the CommonTypeInfoBase values of DefaultBracingInfo, and builds HorizontalType
        /// separately through the CommonTypeInfoBase constructor from the same bracing info.
        /// </summary>
        public BraceGroupSettings DefaultBracingGroupSettings
        {
            get
            {
                if (_defaultBracingGroupSettings == null)
                {
                    _defaultBracingGroupSettings = new BraceGroupSettings();
                    DefaultBracingInfo.CopyBaseClassValuesToDerivedClass<CommonTypeInfoBase, BraceGroupSettings>(_defaultBracingGroupSettings);
                    _defaultBracingGroupSettings.HorizontalType = new CommonTypeInfoBase(DefaultBracingInfo);
                }

                return _defaultBracingGroupSettings;
            }
            set => _defaultBracingGroupSettings = value;
        }

        /// <summary>
        /// Created empty on first read; RidgeSettings reads the older ridge settings stored on this
        /// object when it migrates.
        /// </summary>
        public CommonSettingsBase DefaultWallCommonInfo
        {
            get
            {
                if (this._defaultWallCommonInfo == null)
                {
                    this._defaultWallCommonInfo = new CommonSettingsBase();
                }
                return this._defaultWallCommonInfo;
            }
            set => this._defaultWallCommonInfo = value;
        }



        private FrameRidgeSettings _ridgeSettings;
        /// <summary>
        /// Three steps run on every read, in this order. When the settings are missing, they are
        /// created by migration. When existing settings still carry unmigrated data, the simple and
        /// cripple ridges are migrated. Finally a middle-stud ridge is added if absent. Both
        /// migrations read DefaultVerticalStudsInfo, and the first also reads
        /// DefaultWallCommonInfo, so either may be created here.
        /// </summary>
        public FrameRidgeSettings RidgeSettings
        {
            get
            {
                if (_ridgeSettings == null)
                {
                    _ridgeSettings = FrameRidgeSettings.MigrateFromOldSettings(DefaultWallCommonInfo.RidgeSettings, DefaultVerticalStudsInfo);
                }
                //DefaultWallCommonInfo.RidgeSettings was set to null, but RidgeSettings are present
                else if (_ridgeSettings.IsUnMigratedSettingsPresent())
                {
                    // The type definition is that of the first item in the vertical studs block
                    // definition; a null anywhere along the ?. chain passes null to the migration.
                    FrameRidgeSettings.MigrateSimpleAndCrippleRidges(_ridgeSettings,
                        _ridgeSettings.RidgeSettings,
                        DefaultVerticalStudsInfo?.Block.Definition?.Items?.FirstOrDefault()?.TypeDefinition);
                    
                }
                //for i.e in case when there is RidgeSettings and MiddleStudRidge is null.
                //This mai happen in older verions
                if (_ridgeSettings.MiddleStudRidge == null)
                {
                    // The middle-stud block starts from a CloneXML of the vertical studs block,
                    // then NullifyBeamCount is applied. DefaultVerticalStudsInfo cannot be null
                    // here because its getter creates it, but its Block can be, which the ?.
                    // guards cover.
                    _ridgeSettings.MiddleStudRidge = new ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge.MiddleStudBlock()
                        {Block = ObjectCopier.CloneXML(DefaultVerticalStudsInfo.Block)};
                    _ridgeSettings.MiddleStudRidge?.Block?.NullifyBeamCount();
                }
               
                return _ridgeSettings;
            }
            set => _ridgeSettings = value;
        }


        /// <summary>
        /// Loaded from WallFrameOffsetInfo.GetConfig on first read.
        /// </summary>
        public WallFrameOffsetInfo DefaultWallOffsetsInfo
        {
            get
            {
                if (this._defaultWallOffsetsInfo == null)
                {
                    this._defaultWallOffsetsInfo = WallFrameOffsetInfo.GetConfig();
                }
                return this._defaultWallOffsetsInfo;
            }
            set => this._defaultWallOffsetsInfo = value;
        }



        /// <summary>
        /// Created with the parameterless constructor on first read. RidgeSettings reads its Block,
        /// and GetDefaultOpeningFraming reads it through the frame's DefaultFrameInfo.
        /// </summary>
        public VerticalStudsFrameInfo DefaultVerticalStudsInfo
        {
            get
            {
                if (_defaultVerticalStudsInfo == null)
                {
                    _defaultVerticalStudsInfo = new VerticalStudsFrameInfo();
                }

                return _defaultVerticalStudsInfo;
            }
            set => _defaultVerticalStudsInfo = value;
        }



        /// <summary>
        /// Copies the common type fields of DefaultBottomPlateInfo, then zeroes Bottom_Plate_N and
        /// CountOfUncutPlatesThroughOpening. Because the zeroing comes after the copy, the pad
        /// starts at 0 for both counts whatever the plate holds. BottomPadSettings is migrated from
        /// this info.
        /// </summary>
        public DefaultBottomPlatePad DefaultBottomPlatePadInfo
        {
            get
            {
                if (_defaultBottomPlatePadInfo == null)
                {
                    _defaultBottomPlatePadInfo = new DefaultBottomPlatePad();
                    _defaultBottomPlatePadInfo.CopyCommonTypeInfoBaseFields(DefaultBottomPlateInfo);
                    _defaultBottomPlatePadInfo.Bottom_Plate_N = 0;
                    _defaultBottomPlatePadInfo.CountOfUncutPlatesThroughOpening = 0;
                }

                return _defaultBottomPlatePadInfo;
            }
            set => _defaultBottomPlatePadInfo = value;
        }


        /// <summary>
        /// Same seeding as the pad, from DefaultTopPlateInfo with Top_Plate_N zeroed after the
        /// copy; TopCoverSettings is migrated from this info.
        /// </summary>
        public DefaultTopCover DefaultTopCoverInfo
        {
            get
            {
                if (_defaultTopCoverInfo == null)
                {
                    _defaultTopCoverInfo = new DefaultTopCover();
                    _defaultTopCoverInfo.CopyCommonTypeInfoBaseFields(DefaultTopPlateInfo);
                    _defaultTopCoverInfo.Top_Plate_N = 0;
                }

                return _defaultTopCoverInfo;
            }
            set => _defaultTopCoverInfo = value;
        }



        private DefaultBottomPlatePad _defaultBottomPlatePadInfo;

        private DefaultTopCover _defaultTopCoverInfo;


        /// <summary>
        /// Plate settings come in four pairs (bottom plate, bottom pad, top plate, top cover), each
        /// with a sloped twin that starts from the non-sloped one.
        /// </summary>
        private BottomPlateSettings _bottomPlateSettings;
        public BottomPlateSettings BottomPlateSettings
        {
            get
            {
                if (_bottomPlateSettings == null)
                {
                    // The plate settings are migrated from the old single-plate info the first
                    // time they are accessed.
                    _bottomPlateSettings = ObsoletePlateSettingsMigrator.Migrate(DefaultBottomPlateInfo);
                }
                return _bottomPlateSettings;
            }
            set => _bottomPlateSettings = value;
        }

        private BottomPlateSettings _slopedBottomPlateSettings;

        /// <summary>
        /// Starts from ObjectCopier.CloneXML of BottomPlateSettings, whose getter first runs the
        /// migration if it is still null. It is built only once, so it reflects the non-sloped
        /// settings as they were at that first read.
        /// </summary>
        public BottomPlateSettings SlopedBottomPlateSettings
        {
            get
            {
                if (_slopedBottomPlateSettings == null)
                {
                    _slopedBottomPlateSettings = ObjectCopier.CloneXML(BottomPlateSettings);
                }
                return _slopedBottomPlateSettings;
            }
            set => _slopedBottomPlateSettings = value;
        }

        private BottomPlateSettings _bottomPadSettings;
        /// <summary>
        /// Migrated from DefaultBottomPlatePadInfo, which is itself seeded from
        /// DefaultBottomPlateInfo.
        /// </summary>
        public BottomPlateSettings BottomPadSettings
        {
            get
            {
                if (_bottomPadSettings == null)
                {
                    _bottomPadSettings = ObsoletePlateSettingsMigrator.Migrate(DefaultBottomPlatePadInfo);
                }
                return _bottomPadSettings;
            }
            set => _bottomPadSettings = value;
        }

        private BottomPlateSettings _slopedBottomPadSettings;
        /// <summary>
        /// On a fresh instance, reading this creates, in turn, DefaultBottomPlateInfo,
        /// DefaultBottomPlatePadInfo, BottomPadSettings, and then this clone of BottomPadSettings.
        /// </summary>
        public BottomPlateSettings SlopedBottomPadSettings
        {
            get
            {
                if (_slopedBottomPadSettings == null)
                {
                    _slopedBottomPadSettings = ObjectCopier.CloneXML(BottomPadSettings);
                }
                return _slopedBottomPadSettings;
            }
            set => _slopedBottomPadSettings = value;
        }

        private TopPlateSettings _topPlateSettings;
        /// <summary>
        /// Migrated from the older DefaultTopPlateInfo on first read.
        /// </summary>
        public TopPlateSettings TopPlateSettings
        {
            get
            {
                if (_topPlateSettings == null)
                {
                    _topPlateSettings = ObsoletePlateSettingsMigrator.Migrate(DefaultTopPlateInfo);
                }
                return _topPlateSettings;
            }
            set => _topPlateSettings = value;
        }

        private TopPlateSettings _slopedTopPlateSettings;
        /// <summary>
        /// Starts from a CloneXML of TopPlateSettings, running that property's migration first if
        /// needed.
        /// </summary>
        public TopPlateSettings SlopedTopPlateSettings
        {
            get
            {
                if (_slopedTopPlateSettings == null)
                {
                    _slopedTopPlateSettings = ObjectCopier.CloneXML(TopPlateSettings);
                }
                return _slopedTopPlateSettings;
            }
            set => _slopedTopPlateSettings = value;
        }

        private TopPlateSettings _topCoverSettings;
        /// <summary>
        /// Migrated from DefaultTopCoverInfo, which is seeded from DefaultTopPlateInfo.
        /// </summary>
        public TopPlateSettings TopCoverSettings
        {
            get
            {
                if (_topCoverSettings == null)
                {
                    _topCoverSettings = ObsoletePlateSettingsMigrator.Migrate(DefaultTopCoverInfo);
                }
                return _topCoverSettings;
            }
            set => _topCoverSettings = value;
        }

        private TopPlateSettings _slopedTopCoverSettings;
        /// <summary>
        /// Starts from a CloneXML of TopCoverSettings at first read.
        /// </summary>
        public TopPlateSettings SlopedTopCoverSettings
        {
            get
            {
                if (_slopedTopCoverSettings == null)
                {
                    _slopedTopCoverSettings = ObjectCopier.CloneXML(TopCoverSettings);
                }
                return _slopedTopCoverSettings;
            }
            set => _slopedTopCoverSettings = value;
        }



        /// <summary>
        /// Older single-plate info, loaded through BottomPlateFrameInfoSingle.GetConfig, from which
        /// both BottomPlateSettings and the bottom pad info are derived.
        /// </summary>
        public BottomPlateFrameInfo DefaultBottomPlateInfo
        {
            get
            {
                if (_defaultBottomPlateInfo == null)
                {
                    _defaultBottomPlateInfo = BottomPlateFrameInfoSingle.GetConfig();
                }

                return _defaultBottomPlateInfo;
            }
            set => _defaultBottomPlateInfo = value;
        }

        /// <summary>
        /// Older single-plate info, loaded through TopPlateFrameInfoSingle.GetConfig, from which
        /// TopPlateSettings and the top cover info are derived.
        /// </summary>
        public TopPlateFrameInfo DefaultTopPlateInfo
        {
            get
            {
                if (_defaultTopPlateInfo == null)
                {
                    _defaultTopPlateInfo = TopPlateFrameInfoSingle.GetConfig();
                }

                return _defaultTopPlateInfo;
            }
            set => _defaultTopPlateInfo = value;
        }


        /// <summary>
        /// Loaded from DefaultWallFrameInfo.GetDefaultFramingConfig on first read.
        /// </summary>
        public DefaultWallFrameInfo DefaultWallFrame
        {
            get
            {
                if (_defaultWallFrame == null)
                {
                    _defaultWallFrame = DefaultWallFrameInfo.GetDefaultFramingConfig();
                }

                return _defaultWallFrame;
            }
            set => _defaultWallFrame = value;
        }

        /// <summary>
        /// XmlIgnore range sets; the opening lookups below read the OpeningConfigurationRanges
        /// properties, not these.
        /// </summary>
        [XmlIgnore]

        public ConfigurationRanges WindowOpeningRanges
        {
            get => windowOpeningRanges;
            set => windowOpeningRanges = value;
        }
        [XmlIgnore]

        public ConfigurationRanges DoorOpeningRanges
        {
            get => doorOpeningRanges;
            set => doorOpeningRanges = value;
        }

        [XmlIgnore]
        public ConfigurationRanges SystemOpeningRanges
        {
            get => systemOpeningRanges;
            set => systemOpeningRanges = value;
        }



        /// <summary>
        /// The category overload of GetDefaultOpeningFramingSettings dereferences these lists
        /// outside any try, so they must not be null when a lookup runs.
        /// </summary>
        public OpeningConfigurationRanges WindowOpeningsRanges
        {
            get => _windowOpeningsRanges;
            set => _windowOpeningsRanges = value;
        }

        public OpeningConfigurationRanges DoorOpeningsRanges
        {
            get => _doorOpeningsRanges;
            set => _doorOpeningsRanges = value;
        }

        public OpeningConfigurationRanges SystemOpeningsRanges
        {
            get => _systemOpeningsRanges;
            set => _systemOpeningsRanges = value;
        }




        /// <summary>
        /// GetDefaultJoindedOpeningSettings reads the backing fields of these join ranges directly
        /// rather than through the properties.
        /// </summary>
        public OpeningConfigurationRanges WindowWindowJoinRanges
        {
            get => _windowWindowJoinRanges;
            set => _windowWindowJoinRanges = value;
        }

        public OpeningConfigurationRanges DoorWindowJoinRanges
        {
            get => _doorWindowJoinRanges;
            set => _doorWindowJoinRanges = value;
        }



        /// <summary>
        /// Validates every opening type for wood and then for steel against the global beams cache,
        /// passing an empty filter. Any exception is swallowed so that validation never stops the
        /// lookup. Only FrameInfoOpeningConfig results are validated, and the caller always
        /// receives ObjectCopier.CloneXML(result), not result itself.
        /// </summary>
        public DefaultOpeningFrameInfoBase BeforeReturn(DefaultOpeningFrameInfoBase result)
        {



            try
            {
                if (result is FrameInfoOpeningConfig config)
                {
                    config.IsAllOpeningTypesValid(StructuralMaterialType.Wood, GLOBAL_SETTINGS.GlobalBeamsCache, "");

                    config.IsAllOpeningTypesValid(StructuralMaterialType.Steel, GLOBAL_SETTINGS.GlobalBeamsCache, "");
                }
            }
            catch
            {
                // ignored
            }

            return ObjectCopier.CloneXML(result);
        }

        /// <summary>
        /// Chooses the range list from the category id and bearing type, records the opening type
        /// in confData as a side effect, then resolves through GetFromTo and BeforeReturn. Only the
        /// window and door ids noted below are matched; any other id, including the outline
        /// placeholder used by the FrameOpening overload, is handled as a system opening.
        /// </summary>
        public DefaultOpeningFrameInfoBase GetDefaultOpeningFramingSettings(TotalFrame frame, FrameConfigurationData confData,  int openingCategoryId, double width, string preferredConfigName = null)
        {
            ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> temp;

            //window
            if (openingCategoryId == -2000014)
            {
                // Window is assigned for bearing and non-bearing walls alike.
                temp = WindowOpeningsRanges.NonBearingWalls.Ranges;
                confData.OpeningType = WallOpeningType.Window;

                if (confData.BearingTypeOf == WallBearingType.IsBearing)
                {
                    temp = WindowOpeningsRanges.BearingWalls.Ranges;
                }


            }
            //door
            else if (openingCategoryId == -2000023)
            {
                temp = DoorOpeningsRanges.NonBearingWalls.Ranges;
                confData.OpeningType = WallOpeningType.Door;
                if (confData.BearingTypeOf == WallBearingType.IsBearing)
                {
                    temp = DoorOpeningsRanges.BearingWalls.Ranges;

                }

            }
            else
            {
                //system openings or gate - elevator
                temp = SystemOpeningsRanges.NonBearingWalls.Ranges;
                confData.OpeningType = WallOpeningType.SystemOpening;
                if (confData.BearingTypeOf == WallBearingType.IsBearing)
                {
                    temp = SystemOpeningsRanges.BearingWalls.Ranges;

                }

            }

            return BeforeReturn(GetFromTo(frame, confData, width, temp, preferredConfigName));
        }

        /// <summary>
        /// Lookup order: a repository configuration named preferredConfigName, then a range holding
        /// the width, then the configured range with the greatest From below the width, then the
        /// first configured range. A range counts as configured only when its GUID object is
        /// present and its GUID is not "-1".
        /// </summary>
        private DefaultOpeningFrameInfoBase GetFromTo(TotalFrame frame,  FrameConfigurationData confData,double width,ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> ranges, string preferredConfigName = null)
        {
            // Stays false for the repository path lookup and for the final fallback; only the
            // fallback taken when no range is configured uses GetDefaultOpeningFraming's default
            // of true.
            var createDirecotryIfNotExists = false;
            try
            {

                var rep = FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>.GeRepository(FrameInfoOpeningConfig.GetPath(confData, createDirecotryIfNotExists), frame);

                // A named configuration wins over every width range and is returned without the
                // range's preassembly flags. A null or empty name skips this step, and a name with
                // no match falls through to the ranges.
                if (!string.IsNullOrEmpty(preferredConfigName))
                {
                    DeserializedObjectFromFile<FrameInfoOpeningConfig> preferedConf =
                        rep.Configurations.FirstOrDefault(t => t.Item.ConfigurationName == preferredConfigName);
                    if (preferedConf != null)
                    {
                        return preferedConf.Item;
                    }
                }

                // Intervals are half-open: with ranges [0,900) and [900,1800), width 900 matches
                // the second. Width 1800 matches neither, and the fallback then takes [900,1800)
                // as the greatest From below 1800. A width below every From fails both passes and
                // lands on the first configured entry.
                var conf = ranges.FirstOrDefault(x => width >= x.From && width < x.To
                                                      && x.ConfigurationGUID != null
                                                      && x.ConfigurationGUID.GUID != "-1");

                //trying with greater width than "From" value - matching any possible

                if (conf == null)
                {
                    // Fallback when no interval holds the width, for instance when it is at or
                    // above every To. This takes the range with the greatest From below the
                    // width, the nearest lower one.
                    conf = ranges.Where(x => width >  x.From
                                                      && x.ConfigurationGUID != null
                                                      && x.ConfigurationGUID.GUID != "-1")
                                 .OrderByDescending(x => x.From)
                                 .FirstOrDefault();
                }

                //trying to get any element which has configuratioon set
                if (conf == null)
                {
                    conf = ranges.FirstOrDefault(x => x.ConfigurationGUID != null
                                                      && x.ConfigurationGUID.GUID != "-1");

                }

                // Reached when no range has a configuration, an empty list included.
                if (conf == null)
                {
                    return GetDefaultOpeningFraming(frame, confData);
                }

                try
                {
                    // First throws when the repository holds no configuration with that GUID; the
                    // empty catch then lets control reach the final fallback. The range entry's
                    // preassembly flags are written onto the stored item, replacing its own.
                    var result = rep.Configurations.First(x => x.Item.GUID == conf.ConfigurationGUID.GUID).Item;
                    result.IsPreassembled = conf.IsPreassembled;
                    result.IsOpeningElementPreassembled = conf.IsOpeningElementPreassembled;

                    return result;

                }
                catch
                {
                    // ignored
                }
            }
            catch
            {
                // ignored
            }

            // Reached after any exception, whether from opening the repository or from the GUID
            // lookup.
            return GetDefaultOpeningFraming(frame, confData, createDirecotryIfNotExists);
        }

        /// <summary>
        /// Loads the default opening configuration that GlobalOpeningSettings names for confData,
        /// using an "M_" prefix, or "I_" when the global configuration prefix is "Imperial". A
        /// loaded configuration has its top and bottom cripples migrated to custom joins using the
        /// frame's vertical studs block; frame may be null, and the ?. chain then passes null. When
        /// nothing loads, a clone of DefaultOpeningFrame is returned.
        /// </summary>
        private DefaultOpeningFrameInfoBase GetDefaultOpeningFraming(TotalFrame frame, FrameConfigurationData confData, bool createDirecotryIfNotExists = true)
        {
            const string prefixIFrame = "I_";

            var prefix = "M_";

            //special framing for imperial is used
            if (GLOBAL_PARAMETERS.CONF_PREFIX == "Imperial")
            {
                prefix = prefixIFrame;
            }

            var config = FrameInfoOpeningConfig.Get(confData,  GlobalOpeningSettings.GetDefaultOpeningConfiguration(confData, prefix),  createDirecotryIfNotExists);

            if (config != null)
            {
                MigrateTopBottomCripplesToCustomJoins.Migrate(config, frame?.DefaultFrameInfo?.DefaultVerticalStudsInfo?.Block);
                return config;
            }
            
            return GetDefaultOpeningFraming();
        }


        /// <summary>
        /// Used directly by the public overloads when no category or opening info is available, so
        /// those results skip BeforeReturn's type validation.
        /// </summary>
        private DefaultOpeningFrameInfo GetDefaultOpeningFraming()
        {
            //We have to clone to do not break the serialization
            return ObjectCopier.CloneXML(DefaultOpeningFrame);
        }


        /// <summary>
        /// The "Framing Configuration" parameter is read from the instance or its type and passed
        /// on as the preferred configuration name; "" is the fallback value given to the reader,
        /// which GetFromTo treats as no preference.
        /// </summary>
        public DefaultOpeningFrameInfoBase GetDefaultOpeningFramingSettings(TotalFrame frame, FrameConfigurationData confData,Autodesk.Revit.DB.Element opening, double width)
        {
            // A null opening or null category returns the parameterless default without
            // validation.
            if (opening?.Category != null)
            {
                var configFromElement = ParameterUtils.GetParameter_InstanceOrType(opening, "Framing Configuration").GetParameterValueAsStringNotNullable("");

                var openingCatId = opening.Category.Id.IntegerValue;

                return GetDefaultOpeningFramingSettings(frame, confData, openingCatId, width, configFromElement);
            }

            //default
            return GetDefaultOpeningFraming();
        }


        /// <summary>
        /// Without a custom outline, the category comes from the opening element in doc, and no
        /// preferred name is passed. Any exception, for example from a null category, is swallowed
        /// and the plain default is returned.
        /// </summary>
        public DefaultOpeningFrameInfoBase GetDefaultOpeningFramingSettings(TotalFrame frame, FrameConfigurationData confData,FrameOpening fOpening, Autodesk.Revit.DB.Document doc, double width)
        {
            if (fOpening?.OpeningInfo != null)
            {
                try
                {
                    if (fOpening.OpeningOutline == null)
                    {
                        var openingElement = fOpening.OpeningInfo.GetOpening(doc);


                        // If the element cannot be found, control drops to the placeholder path
                        // below rather than to the default.
                        if (openingElement != null)
                        {
                            var openingCatId = openingElement.Category.Id.IntegerValue;

                            return GetDefaultOpeningFramingSettings(frame, confData, openingCatId, width);
                        }
                    }


                    //custom outline
                    const int UNDEFINED_FULL_WIDTH_PLACEHOLDER = -2000151;

                    // The placeholder matches neither the window nor the door id, so the
                    // system-opening ranges are used.
                    return GetDefaultOpeningFramingSettings(frame, confData, UNDEFINED_FULL_WIDTH_PLACEHOLDER, width);
                }
                catch
                {
                    // ignored
                }
            }


            //default
            return GetDefaultOpeningFraming();
        }


        /// <summary>
        /// Unlike the single-opening version, this validates with the cache's LastSeenTypesFilter
        /// and returns the same instance. A null result makes the first call throw; the exception
        /// is swallowed and null is returned as it came.
        /// </summary>
        public JoinedOpeningConfig BeforeReturn(JoinedOpeningConfig result)
        {

            try
            {
                result.IsAllOpeningTypesValid(StructuralMaterialType.Wood, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
                result.IsAllOpeningTypesValid(StructuralMaterialType.Steel, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
            }
            catch
            {
                // ignored
            }


            return result;
        }

        /// <summary>
        /// The door id selects the door-to-window join ranges; every other id, the outline
        /// placeholder included, falls to window-to-window. Both paths set OpeningType and
        /// OpeningToOpeningJoinType on confData before the lookup, and bearing walls use the
        /// BearingWalls list.
        /// </summary>
        public JoinedOpeningConfig GetDefaultJoindedOpeningSettings(FrameConfigurationData confData,int openingCategoryId, double width)
        {
           

            //door
            if (openingCategoryId == -2000023)
            {
                confData.OpeningType = WallOpeningType.Door;
                confData.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
                
                if (confData.BearingTypeOf == WallBearingType.IsBearing)
                {
                    return BeforeReturn(GetFromToJoined(confData, width, _doorWindowJoinRanges.BearingWalls.Ranges));
                    
                }
                return BeforeReturn(GetFromToJoined(confData, width, _doorWindowJoinRanges.NonBearingWalls.Ranges));


            }
            
            //taking window for everything else
            confData.OpeningType = WallOpeningType.Window;
            confData.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;
            if (confData.BearingTypeOf == WallBearingType.IsBearing)
            {
                return BeforeReturn(GetFromToJoined(confData,width, _windowWindowJoinRanges.BearingWalls.Ranges));
                
            }
            return BeforeReturn(GetFromToJoined(confData, width, _windowWindowJoinRanges.NonBearingWalls.Ranges));

          

        }



        /// <summary>
        /// Uses the same half-open width test as GetFromTo, but the fallback takes the last
        /// configured entry in list order with From below the width, not the greatest From; the two
        /// agree when the list is sorted by From. With [0,900) and [900,1800) in that order, width
        /// 2000 picks the second range. There is no default for joins: with no configured range at
        /// all, First throws, the outer catch swallows it, and null is returned.
        /// </summary>
        private JoinedOpeningConfig GetFromToJoined(FrameConfigurationData confData,double width, ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> ranges)
        {
            try
            {
                var conf =
                    ranges.ToList().Find(
                        x =>
                            width >= x.From && width < x.To
                            && x.ConfigurationGUID != null &&  x.ConfigurationGUID.GUID != "-1");

                //if config can not be find based on width values
                if (conf == null)
                {
                    //find the nearest conf based on size - last element that is lower than width
                    conf = ranges.ToList().FindLast(x =>  width >  x.From && x.ConfigurationGUID != null &&  x.ConfigurationGUID.GUID != "-1");

                    //if config was  not found and values was higher than the last
                    if (conf == null)
                    {
                        //setting first config
                        conf = ranges.First(x => x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1");
                    }
                }

                // Keyed by confData, STR_TYPE from the common framing settings (loaded here if
                // needed), and the global beams cache.
                var rep = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(confData, DefaultCommonFramingSettings.STR_TYPE, GLOBAL_SETTINGS.GlobalBeamsCache);
                
                JoinedOpeningConfig result = null;
                try
                {
                    // First throws when no stored configuration has the GUID; the empty catch
                    // leaves result null, so the method ends by returning null.
                    result = rep.Configurations.First(x => x.Item.GUID == conf.ConfigurationGUID.GUID).Item;
                }
                catch { }



                if (result != null)
                {
                    if (conf != null)
                    {
                        result.IsPreassembled = conf.IsPreassembled;
                        result.IsOpeningElementsPreassembled = conf.IsOpeningElementPreassembled;

                    }
                    return result;
                }

            }
            catch
            {
                // ignored
            }


            return null;
        }


        /// <summary>
        /// A missing element or category makes the Category access throw, which is caught and gives
        /// null. A custom outline passes the placeholder id, which the category overload treats as
        /// a window-to-window join.
        /// </summary>
        public JoinedOpeningConfig GetDefaultJoindedOpeningSettings(FrameConfigurationData confData, FrameOpening fOpening, Autodesk.Revit.DB.Document doc, double width)
        {
            if (fOpening != null && fOpening.OpeningInfo != null)
            {
                try
                {
                    if (fOpening.OpeningOutline == null)
                    {
                        var openingElement = fOpening.OpeningInfo.GetOpening(doc);
                        return GetDefaultJoindedOpeningSettings(confData, openingElement.Category.Id.IntegerValue, width);
                    }

                    //custom outline
                    const int UNDEFINED_FULL_WIDTH_PLACEHOLDER = -2000151;

                    return GetDefaultJoindedOpeningSettings(confData, UNDEFINED_FULL_WIDTH_PLACEHOLDER, width);
                }
                catch
                {
                    // ignored
                }
            }


            //default
            return null;
        }


        /// <summary>
        /// XmlIgnore, loaded from DefaultOpeningFrameInfo.GetConfig on first read; the opening
        /// lookups hand out only CloneXML copies of it.
        /// </summary>
        private DefaultOpeningFrameInfo _defaultOpeningFrame;
        [XmlIgnore]

        public DefaultOpeningFrameInfo DefaultOpeningFrame
        {
            get
            {
                if (_defaultOpeningFrame == null)
                {
                    _defaultOpeningFrame = DefaultOpeningFrameInfo.GetConfig();
                }
                return _defaultOpeningFrame;

            }

            set => _defaultOpeningFrame = value;
        }



        /// <summary>
        /// Flattens a nogging configuration into its entries' Settings, in entry order; reading the
        /// configuration property creates it first if it is missing. The three helpers below do the
        /// same for the vertical, free vertical and cut-opening configurations.
        /// </summary>
        protected List<NoggingInfo> GetStandardNoggingsInfos()
        {
            return NoggingsConfiguration.Noggings.Select(x => x.Settings).ToList();
        }


        protected List<NoggingInfo> GetVerticalNoggingsInfos()
        {
            return VerticalNoggingsConfiguration.Noggings.Select(x => x.Settings).ToList();
        }

        protected List<NoggingInfo> GetVerticalFreeNoggingsInfos()
        {
            return VerticalFreeNoggingsConfiguration.Noggings.Select(x => x.Settings).ToList();
        }

        protected List<NoggingInfo> GetCutOpeningNoggingsInfos()
        {

            return CutOpeningsConfiguration.Noggings.Select(x => x.Settings).ToList();

        }


    }
}
