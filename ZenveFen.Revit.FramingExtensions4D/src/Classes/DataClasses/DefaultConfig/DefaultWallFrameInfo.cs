/*
 * Holds the default wall-framing join settings: one RotatableConnectionBase per wall-join
 * situation, plus end types, rotation flags and options. It maps a WallJoinType to the matching
 * config or end type. Most F and V variants, and the internal L config, are created on first read
 * by passing FConnectionConfig, VConnectionConfig or LConnectionConfig to the
 * RotatableConnectionBase constructor. The state of that base config at the moment of the first
 * read is therefore what the variant starts from. GetFrameEndType and SetFrameEndType first use
 * the dedicated end-type properties, then the F- or V-group config. Symbol lookup is passed on to
 * EndFrameSegment, and any exception there results in null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Cfg = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class DefaultWallFrameInfo : CommonFrameInfo
    {
        TotalFrame TotalWallFrame;

        /// <summary>
        /// Base config for F joins. The lazily built F* configs are constructed from it, and the
        /// FreeJoinType property reads and writes its ConnectionJoinType.
        /// </summary>
        public RotatableConnectionBase FConnectionConfig { get ; set; } = new RotatableConnectionBase();//FREE

        private bool _rotate180L, _rotate180F, _rotate180T, _rotate180V;
        private bool _insertRidgeStuds = true;
        private bool _copeBeams = true;

        /// <summary>
        /// _FreeJoinType and _VEndType hold the last value given to FreeJoinType and VEndType.
        /// Their getters write this value back into the connection config when its type is _0Y0X0Z.
        /// If the setter was never called, they hold the enum's default value.
        /// </summary>
        private FrameEndType _FreeJoinType;
        private TJoinType _tJoinType;
        private FrameEndType _LJoinType, _LJoinTypeInternal, _VEndType;

        private RotatableConnectionBase _lConnectionConfigInternal, _vConnectionConfigInternal; //For internal use
        private RotatableConnectionBase _lConnectionConfig = new RotatableConnectionBase();
        /// <summary>
        /// These start null. Each getter builds its config from FConnectionConfig the first time it
        /// is read.
        /// </summary>
        private RotatableConnectionBase _fStartConnectionConfig;
        private RotatableConnectionBase _fLInnerConnectionConfig;
        private RotatableConnectionBase _fLOuterConnectionConfig;
        private RotatableConnectionBase _fTConnectionConfig;
        private RotatableConnectionBase _fWindowStartConnectionConfig;
        private RotatableConnectionBase _fWindowEndConnectionConfig;
        private RotatableConnectionBase _fSplittedStartConnectionConfig;
        private RotatableConnectionBase _fSplittedEndConnectionConfig;
        /// <summary>
        /// T, L and V are built eagerly, so they are non-null unless a null is assigned. VEndType
        /// dereferences VConnectionConfig without a check.
        /// </summary>
        private RotatableConnectionBase _tConnectionConfig = new RotatableConnectionBase();
        private RotatableConnectionBase _vConnectionConfig = new RotatableConnectionBase(); //V
        private RotatableConnectionBase _vConnectionConfigFreeInner;
        private RotatableConnectionBase _vConnectionConfigFreeOutter;



        //===========================================================================

        public DefaultWallFrameInfo()
        {
        }

        public DefaultWallFrameInfo(TotalFrame TotalWallFrame)
        {
            this.TotalWallFrame = TotalWallFrame;
        }

        /// <summary>
        /// XmlSerializer calls this getter when writing, so an unset config is created at that
        /// moment and saved. After loading, the saved value is assigned through the setter.
        /// </summary>
        public RotatableConnectionBase FLInnerConnectionConfig
        {
            get
            {
                if (_fLInnerConnectionConfig == null)
                {
                    // Created only once. Later changes to FConnectionConfig do not rebuild it,
                    // because the field is then non-null.
                    _fLInnerConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fLInnerConnectionConfig;
            }
            set { _fLInnerConnectionConfig = value; }
        }

        public RotatableConnectionBase FLOuterConnectionConfig
        {
            get
            {
                if (_fLOuterConnectionConfig == null)
                {
                    _fLOuterConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fLOuterConnectionConfig;
            }
            set { _fLOuterConnectionConfig = value; }
        }
        public RotatableConnectionBase FTConnectionConfig
        {
            get
            {
                if (_fTConnectionConfig == null)
                {
                    _fTConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fTConnectionConfig;
            }
            set { _fTConnectionConfig = value; }
        }

        /// <summary>
        /// XmlIgnore keeps both window configs out of the XML. After loading they are null and are
        /// rebuilt on first read from the FConnectionConfig that was loaded.
        /// </summary>
        [XmlIgnore]
        public RotatableConnectionBase FWindowStartConnectionConfig
        {
            get
            {
                if (_fWindowStartConnectionConfig == null)
                {
                    _fWindowStartConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fWindowStartConnectionConfig;
            }
            set { _fWindowStartConnectionConfig = value; }
        }

        [XmlIgnore]
        public RotatableConnectionBase FWindowEndConnectionConfig
        {
            get
            {
                if (_fWindowEndConnectionConfig == null)
                {
                    _fWindowEndConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fWindowEndConnectionConfig;
            }
            set { _fWindowEndConnectionConfig = value; }
        }

        public RotatableConnectionBase FSplittedStartConnectionConfig
        {
            get
            {
                if (_fSplittedStartConnectionConfig == null)
                {
                    _fSplittedStartConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fSplittedStartConnectionConfig;
            }
            set { _fSplittedStartConnectionConfig = value; }
        }

        public RotatableConnectionBase FSplittedEndConnectionConfig
        {
            get
            {
                if (_fSplittedEndConnectionConfig == null)
                {
                    _fSplittedEndConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fSplittedEndConnectionConfig;
            }
            set { _fSplittedEndConnectionConfig = value; }
        }

        public RotatableConnectionBase TConnectionConfig
        {
            get { return _tConnectionConfig; }
            set { _tConnectionConfig = value; }
        }

        public RotatableConnectionBase LConnectionConfig
        {
            get { return _lConnectionConfig; }
            set { _lConnectionConfig = value; }
        }
        public RotatableConnectionBase LConnectionConfigInternal
        {
            get
            {
                if (_lConnectionConfigInternal == null)
                {
                    // Built from LConnectionConfig as it is at the moment of the first read.
                    _lConnectionConfigInternal = new RotatableConnectionBase(LConnectionConfig);
                }
                return _lConnectionConfigInternal;
            }
            set { _lConnectionConfigInternal = value; }
        }
        public RotatableConnectionBase VConnectionConfig
        {
            get { return _vConnectionConfig; }
            set { _vConnectionConfig = value; }
        }

        /// <summary>
        /// Returns VConnectionConfig's join type. When that type is _0Y0X0Z, the getter first
        /// stores _VEndType into it, so merely reading this property can change VConnectionConfig.
        /// </summary>
        public FrameEndType VEndType
        {
            get
            {
                if (VConnectionConfig.ConnectionJoinType == FrameEndType._0Y0X0Z)
                {
                    VConnectionConfig.ConnectionJoinType = _VEndType;
                }

                return VConnectionConfig.ConnectionJoinType;
            }
            set
            {
                _VEndType = value;
                // Keeps _VEndType and the config in step, so the getter's fallback restores the
                // same value.
                VConnectionConfig.ConnectionJoinType = value;
            }
        }

        public bool CopeBeams
        {
            get { return _copeBeams; }
            set { _copeBeams = value; }
        }

        /// <summary>
        /// Like VEndType, the getter can write into FConnectionConfig. GetFrameEndType also falls
        /// back to this property for join types outside the L, LI, V, V-group and F-group cases.
        /// </summary>
        [Obsolete("Used for for Totaly F end for backward compatability. New F Types uses  xxConnectionConfig.ConnectionJoinType")]
        public FrameEndType FreeJoinType
        {
            get
            {
                if (FConnectionConfig.ConnectionJoinType == FrameEndType._0Y0X0Z)
                {
                    FConnectionConfig.ConnectionJoinType = _FreeJoinType;
                }

                return FConnectionConfig.ConnectionJoinType;
            }
            set
            {
                _FreeJoinType = value;
                FConnectionConfig.ConnectionJoinType = value;
            }
        }

        public TJoinType TJoinType
        {
            get { return _tJoinType; }
            set { _tJoinType = value; }
        }
        public FrameEndType LJoinType
        {
            get { return _LJoinType; }
            set { _LJoinType = value; }
        }
        public FrameEndType LJoinTypeInternal
        {
            get { return _LJoinTypeInternal; }
            set { _LJoinTypeInternal = value; }
        }

        public bool InsertRidgeStuds
        {
            get { return _insertRidgeStuds; }
            set { _insertRidgeStuds = value; }
        }

        /// <summary>
        /// The four Rotate180 flags are XmlIgnore, so they are not saved and are false after
        /// loading.
        /// </summary>
        [XmlIgnore]
        public bool Rotate180L
        {
            get { return _rotate180L; }
            set { _rotate180L = value; }
        }

        [XmlIgnore]
        public bool Rotate180F
        {
            get { return _rotate180F; }
            set { _rotate180F = value; }
        }

        [XmlIgnore]
        public bool Rotate180T
        {
            get { return _rotate180T; }
            set { _rotate180T = value; }
        }

        [XmlIgnore]
        public bool Rotate180V
        {
            get { return _rotate180V; }
            set { _rotate180V = value; }
        }

        public RotatableConnectionBase FStartConnectionConfig
        {
            get
            {
                if (_fStartConnectionConfig == null)
                {
                    // Same lazy pattern as the other F configs: FConnectionConfig is passed to the
                    // constructor on the first read only.
                    _fStartConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                }

                return _fStartConnectionConfig;
            }
            set { _fStartConnectionConfig = value; }
        }

        public RotatableConnectionBase VConnectionConfigInternal
        {
            get
            {
                if (_vConnectionConfigInternal == null)
                {
                    // VI, VFI and VFE are all built from VConnectionConfig on first read, each as
                    // a separate instance.
                    _vConnectionConfigInternal = new RotatableConnectionBase(VConnectionConfig);
                }
                return _vConnectionConfigInternal;
            }
            set { _vConnectionConfigInternal = value; }
        }

        public RotatableConnectionBase VConnectionConfigFreeInner
        {
            get
            {
                if (_vConnectionConfigFreeInner == null)
                {
                    _vConnectionConfigFreeInner = new RotatableConnectionBase(VConnectionConfig);
                }
                return _vConnectionConfigFreeInner;
            }
            set { _vConnectionConfigFreeInner = value; }
        }
        public RotatableConnectionBase VConnectionConfigFreeOutter
        {
            get
            {
                if (_vConnectionConfigFreeOutter == null)
                {
                    _vConnectionConfigFreeOutter = new RotatableConnectionBase(VConnectionConfig);
                }
                return _vConnectionConfigFreeOutter;
            }
            set { _vConnectionConfigFreeOutter = value; }
        }

        //===========================================================================

        public static DefaultWallFrameInfo GetDefaultFramingConfig()
        {
            var s = new DefaultWallFrameInfo();

            return s;
        }

        /// <summary>
        /// L, LI, F and V return their dedicated properties. Any other type goes to the private
        /// overload with the config chosen by WallJoinTypeUtils' V or F group test, and a type in
        /// neither group falls back to FreeJoinType.
        /// </summary>
        public FrameEndType GetFrameEndType(WallJoinType wallJoinType)
        {
            switch (wallJoinType)
            {
                case WallJoinType.L:
                    return LJoinType;
                case WallJoinType.LI:
                    return LJoinTypeInternal;
                case WallJoinType.F:
                    return FreeJoinType;
                case WallJoinType.V:
                    return VEndType;
                default:
                    if (WallJoinTypeUtils.IsVJoin(wallJoinType))
                    {
                        // The private overload may replace _0Y0X0Z with a default and store it in
                        // the config, so this read can change state.
                        return GetFrameEndType(GetVConnectionConfig(wallJoinType));
                    }
                    else if (WallJoinTypeUtils.IsFJoin(wallJoinType))
                    {
                        return GetFrameEndType(GetFConnectionConfig(wallJoinType));
                    }
                    else
                    {
                        return FreeJoinType;
                    }
            }
        }

        /// <summary>
        /// The switch updates the dedicated property for L, LI, F and V. The group checks below
        /// then also write the chosen F or V config.
        /// </summary>
        public void SetFrameEndType(WallJoinType wallJoinType, FrameEndType endType)
        {
            switch (wallJoinType)
            {
                case WallJoinType.L:
                    LJoinType = endType;
                    break;
                case WallJoinType.LI:
                    LJoinTypeInternal = endType;
                    break;
                case WallJoinType.F:
                    FreeJoinType = endType;
                    break;
                case WallJoinType.V:
                    VEndType = endType;
                    break;
                default:
                    break;
            }

            // The FreeJoinType and VEndType setters already write FConnectionConfig and
            // VConnectionConfig. If the utility counts F or V in its group, the same value is
            // written a second time.
            if (WallJoinTypeUtils.IsFJoin(wallJoinType))
            {
                SetFrameEndType(GetFConnectionConfig(wallJoinType), endType);
            }

            if (WallJoinTypeUtils.IsVJoin(wallJoinType))
            {
                SetFrameEndType(GetVConnectionConfig(wallJoinType), endType);
            }
        }

        /// <summary>
        /// Reading most of these properties creates the config on first use. Join types not listed
        /// here return null.
        /// </summary>
        public RotatableConnectionBase GetFConnectionConfig(WallJoinType freeJoinType)
        {
            switch (freeJoinType)
            {
                case WallJoinType.F:
                    return FConnectionConfig;
                case WallJoinType.FTS:
                    return FStartConnectionConfig;
                case WallJoinType.FE:
                    return FSplittedEndConnectionConfig;
                case WallJoinType.FS:
                    return FSplittedStartConnectionConfig;
                case WallJoinType.FLI:
                    return FLInnerConnectionConfig;
                case WallJoinType.FLE:
                    return FLOuterConnectionConfig;
                case WallJoinType.FTI:
                    return FTConnectionConfig;
                case WallJoinType.FWS:
                    return FWindowStartConnectionConfig;
                case WallJoinType.FWE:
                    return FWindowEndConnectionConfig;
                default:
                    return null;
            }
        }

        public RotatableConnectionBase GetVConnectionConfig(WallJoinType freeJoinType)
        {
            switch (freeJoinType)
            {
                case WallJoinType.V:
                    return VConnectionConfig;
                case WallJoinType.VI:
                    return VConnectionConfigInternal;
                case WallJoinType.VFI:
                    return VConnectionConfigFreeInner;
                case WallJoinType.VFE:
                    return VConnectionConfigFreeOutter;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A _0Y0X0Z type is replaced in place: with _1Y0X when GLOBAL_STATE.IsWoodTool() is true,
        /// otherwise with _1Y0XMetal. For example, a config still at _0Y0X0Z in the wood tool is
        /// set to _1Y0X and keeps that value afterwards.
        /// </summary>
        private static FrameEndType GetFrameEndType(RotatableConnectionBase connectionConfig)
        {
            if (connectionConfig.ConnectionJoinType == FrameEndType._0Y0X0Z)
            {
                if (GLOBAL_STATE.IsWoodTool())
                {
                    connectionConfig.ConnectionJoinType = FrameEndType._1Y0X;
                }
                else
                {
                    connectionConfig.ConnectionJoinType = FrameEndType._1Y0XMetal;
                }
            }
            return connectionConfig.ConnectionJoinType;
        }

        private static void SetFrameEndType(RotatableConnectionBase connectionConfig, FrameEndType endType)
        {
            // A null config, as returned by the Get*ConnectionConfig methods for unlisted types,
            // is skipped.
            if (connectionConfig != null)
            {
                connectionConfig.ConnectionJoinType = endType;
            }
        }

        /// <summary>
        /// Returns half of the size of the end symbol along the left-to-right axis. For example, a
        /// dimension of 0.4 gives 0.2. The result is 0 when the private lookup finds no config with
        /// defined beams.
        /// </summary>
        public double GetSideFamilySymbolOffset(WallJoinType wallJoinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame totalFrame)
        {
            double dimensionInLeftToRightAxis;
            // The symbol itself is not used; only the dimension it reports is needed.
            FamilySymbol FamilySymbol = GetWallEndFramingSymbol(wallJoinType, doc, frameHostProfile, totalFrame, out dimensionInLeftToRightAxis);
            return dimensionInLeftToRightAxis / 2;
        }

        public FamilySymbol GetWallEndFramingSymbol(WallJoinType wallJoinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame totalFrame)
        {
            double dimensionInLeftToRightAxis;
            return GetWallEndFramingSymbol(wallJoinType, doc, frameHostProfile, totalFrame, out dimensionInLeftToRightAxis);
        }

        private FamilySymbol GetWallEndFramingSymbol(WallJoinType wallJoinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame totalFrame, out double dimensionInLeftToRightAxis)
        {
            // Set before the try block so that it is 0 whenever no symbol is found.
            dimensionInLeftToRightAxis = 0;

            try
            {
                // EndFrameSegment chooses which of this object's configs applies to the join type.
                RotatableConnectionBase connectionConfig = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(this, wallJoinType);


                // A symbol is looked up only for a non-null config whose CustomConnection has
                // defined beams. In every other case the method returns null.
                if (connectionConfig != null && connectionConfig.CustomConnection.HasDefinedBeams())
                {
                    FrameEndType frameEndType = connectionConfig.ConnectionJoinType;
                    return EndFrameSegment.GetWallEndFramingSymbol(connectionConfig, frameEndType, wallJoinType, doc, frameHostProfile, totalFrame, out dimensionInLeftToRightAxis);
                }
            }

            catch
            {

            }

            // Reached when no config applies, when the config has no defined beams, or when
            // anything in the try block threw an exception, because the empty catch discards it.
            return null;
        }

        /// <summary>
        /// Returns all sixteen configs in a fixed group order: L, V, T, then F. Building the list
        /// reads every lazy getter, so all the lazy configs exist after the call.
        /// </summary>
        public List<RotatableConnectionBase> GetAllFrameEndJoinsConnectionConfigs()
        {
            var list = new List<RotatableConnectionBase>()
            {
                LConnectionConfig,
                LConnectionConfigInternal,

                VConnectionConfig,
                VConnectionConfigInternal,
                VConnectionConfigFreeInner,
                VConnectionConfigFreeOutter,

                TConnectionConfig,

                FConnectionConfig,
                FStartConnectionConfig,
                FLInnerConnectionConfig,
                FLOuterConnectionConfig,
                FSplittedEndConnectionConfig,
                FSplittedStartConnectionConfig,
                FTConnectionConfig,
                FWindowEndConnectionConfig,
                FWindowStartConnectionConfig
            };
            return list;
        }
    }
}
