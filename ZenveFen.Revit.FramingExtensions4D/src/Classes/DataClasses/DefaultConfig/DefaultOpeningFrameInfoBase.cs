using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Lets XmlSerializer read and write DefaultOpeningFrameInfo and FrameInfoOpeningConfig
    /// instances where this base type is declared. The class holds the default framing settings for
    /// wall openings and turns them into editable rule parameters and back. Member types persist
    /// through the Custom* definitions and TopTrimmerLayeredTypes, since the flat fields and the
    /// other layered lists are never written.
    /// </summary>
    [XmlInclude(typeof(DefaultOpeningFrameInfo))]
    [XmlInclude(typeof(FrameInfoOpeningConfig))]
    public class DefaultOpeningFrameInfoBase : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        #region ConfigurationOldProperties

        /// <summary>
        /// Older flag, still serialized. IsPreassembled and IsOpeningElementPreassembled are not
        /// read anywhere in this class.
        /// </summary>
        public bool IsPreassembled = false;

        public bool IsOpeningElementPreassembled = false;

        /// <summary>
        /// Used when the top and bottom trimmer definitions are first created and in the
        /// preassembled rule parameter. Changing it after those definitions exist does not alter
        /// them.
        /// </summary>
        public bool TopBottomTrimmerIsPreassembled = false;

        #endregion



        #region CompatibilityProperties


        OriginalTypeInfoNotFoundInCurrentProject _originallyKingStudInfoNotFoundInProject;

        [XmlIgnore]
        public bool IsEmptyAndInitalizedFromDefaultConstructor = false;

        #endregion



        #region FramingElementTypesPropertiesBASE


        /// <summary>
        /// The flat per-member values from here to the end of the region are read from older XML,
        /// but their ShouldSerialize methods return false, so they are never written back. They
        /// only seed the layered lists below on first access, so they must be loaded before any
        /// layered or Custom* property is read.
        /// </summary>
        public int MaterialClassSill { get; set; }

        public int MaterialClassKing { get; set; }

        public int MaterialClassTrimmer { get; set; }


        public bool UseCoreDataSill { get; set; }

        public bool UseCoreDataHeader { get; set; }


        public bool UseCoreDataKing { get; set; }

        public bool UseCoreDataTrimmer { get; set; }


        public bool Rotate180FirstHeader { get; set; }

        public bool Rotate180SecondHeader { get; set; }

        public bool Rotate180FirstSill { get; set; }

        public bool Rotate180SecondSill { get; set; }


        public bool Rotate180FirstKing { get; set; }
        public bool Rotate180SecondKing { get; set; }

        
        public bool Rotate180Trimmer { get; set; }


        public double WidthHeader { get; set; }

        public double WidthSill { get; set; }


        public double DepthHeader { get; set; }

        public double DepthSill { get; set; }


        public double WidthKing { get; set; }
        public double DepthKing { get; set; }


        public double DepthTrimmer { get; set; }
        public double WidthTrimmer { get; set; }


        /// <summary>
        /// Legacy header list. When it is empty, it is filled from the flat header fields by the
        /// HeaderLayeredTypes getter.
        /// </summary>
        LayeredTypes _headerLayeredTypesOldForMigrationPurposes = new LayeredTypes();

       

        HeaderLayeredTypes<SerializedTypeByDepth> _headerTypes = new HeaderLayeredTypes<SerializedTypeByDepth>();


        HeaderLayeredTypes<SerializedTypeByDepth> _topSupportHeaderTypes = new HeaderLayeredTypes<SerializedTypeByDepth>();

        TrimmerLayeredTypes<SerializedTrimmerItem> _trimmerLayeredTypes = new TrimmerLayeredTypes<SerializedTrimmerItem>();

        SillLayeredTypes<SerializedTypeByDepth> _sillLayeredTypes = new SillLayeredTypes<SerializedTypeByDepth>();


        /// <summary>
        /// Builds a three-row list from the flat header fields the first time it is read while
        /// empty. Any later read that finds the list empty rebuilds it the same way.
        /// </summary>
        public LayeredTypes HeaderLayeredTypes
        {
            get
            {
                if(this._headerLayeredTypesOldForMigrationPurposes.Types.Count == 0)
                {
                    SerializedType header = new SerializedType(this.HeaderTypeFamilyName, this.HeaderTypeName, this.HeaderTypeUID, this.WidthHeader, this.DepthHeader, this.Rotate180FirstHeader);
                    

                    _headerLayeredTypesOldForMigrationPurposes.Types = new List<SerializedType>();
                    _headerLayeredTypesOldForMigrationPurposes.Types.Add(header);
                    _headerLayeredTypesOldForMigrationPurposes.Types.Add(new SerializedType(header.TypeFamilyName, header.TypeName, header.TypeUID, header.Width, header.Depth, this.Rotate180SecondHeader));
                    // The third row repeats the first row's rotation. For example,
                    // Rotate180FirstHeader = true and Rotate180SecondHeader = false give rows
                    // true, false, true.
                    _headerLayeredTypesOldForMigrationPurposes.Types.Add(new SerializedType(header.TypeFamilyName, header.TypeName, header.TypeUID, header.Width, header.Depth, this.Rotate180FirstHeader));
                }

                return _headerLayeredTypesOldForMigrationPurposes;
            }
            set { _headerLayeredTypesOldForMigrationPurposes = value; }

        }

        /// <summary>
        /// Reads rows 0 to 2 of HeaderLayeredTypes by index, so a loaded non-empty
        /// HeaderLayeredTypes with fewer than three rows throws here. An empty one is first
        /// refilled to three rows.
        /// </summary>
        public HeaderLayeredTypes<SerializedTypeByDepth> HeaderTypes
        {
            get
            {
                if (this._headerTypes.Types.Count == 0)
                {
                    List<SerializedType> headerVirtual = this.HeaderLayeredTypes.Types;
                    // UseCoreDataHeader goes to all three rows, because the old list had no
                    // per-row flag for it.
                    SerializedTypeByDepth header = new SerializedTypeByDepth(headerVirtual[0].TypeFamilyName, headerVirtual[0].TypeName, headerVirtual[0].TypeUID, headerVirtual[0].Width, headerVirtual[0].Depth, headerVirtual[0].Rotate180, this.UseCoreDataHeader);
                    SerializedTypeByDepth header2 = new SerializedTypeByDepth(headerVirtual[1].TypeFamilyName, headerVirtual[1].TypeName, headerVirtual[1].TypeUID, headerVirtual[1].Width, headerVirtual[1].Depth, headerVirtual[1].Rotate180, this.UseCoreDataHeader);
                    SerializedTypeByDepth header3 = new SerializedTypeByDepth(headerVirtual[2].TypeFamilyName, headerVirtual[2].TypeName, headerVirtual[2].TypeUID, headerVirtual[2].Width, headerVirtual[2].Depth, headerVirtual[2].Rotate180, this.UseCoreDataHeader);

                    this._headerTypes.Types = new List<SerializedTypeByDepth>() {header, header2, header3 };
                }

                return this._headerTypes;
            }
            set { _headerTypes = value; }

        }

        /// <summary>
        /// Seeds three new rows, one from each of the first three HeaderTypes rows, so it has the
        /// same three-row precondition.
        /// </summary>
        public HeaderLayeredTypes<SerializedTypeByDepth> TopSupportHeaderTypes
        {
            get
            {
                if (this._topSupportHeaderTypes.Types.Count == 0)
                {
                    List<SerializedTypeByDepth> headerVirtual = this.HeaderTypes.Types;
                    SerializedTypeByDepth header = new SerializedTypeByDepth(headerVirtual[0]);
                    SerializedTypeByDepth header2 = new SerializedTypeByDepth(headerVirtual[1]);
                    SerializedTypeByDepth header3 = new SerializedTypeByDepth(headerVirtual[2]);

                    this._topSupportHeaderTypes.Types = new List<SerializedTypeByDepth>() { header, header2, header3 };
                }

                return this._topSupportHeaderTypes;
            }
            set { _topSupportHeaderTypes = value; }

        }

        /// <summary>
        /// Builds the row list from the flat trimmer fields. The first row carries the stud and row
        /// counts, and every further row has both counts set to 0.
        /// </summary>
        public TrimmerLayeredTypes<SerializedTrimmerItem> TrimmerLayeredTypes
        {
            get
            {
                if (this._trimmerLayeredTypes.Types.Count == 0)
                {
                    SerializedTrimmerItem trimmerVirtual = new SerializedTrimmerItem(this.TrimmerTypeFamilyName, this.TrimmerTypeName, this.TrimmerStudTypeUID, this.WidthTrimmer, this.DepthTrimmer, this.Rotate180Trimmer, this.TrimmerType, TrimmerStudCount, TrimmerRowCount, this.UseCoreDataTrimmer);
                    

                    this._trimmerLayeredTypes.Types = new List<SerializedTrimmerItem>();
                    this._trimmerLayeredTypes.Types.Add(trimmerVirtual);

                    // Adds one row per trimmer manager after the first. For example,
                    // CountOfTrimmerManagers = 3, TrimmerStudCount = 2 and TrimmerRowCount = 1
                    // give counts (2,1), (0,0), (0,0). With a value of 1 or less, only the first
                    // row exists.
                    for (int i = 1; i < MainTrimmerStudManager.CountOfTrimmerManagers; i++)
                    {
                        this._trimmerLayeredTypes.Types.Add(new SerializedTrimmerItem(trimmerVirtual.TypeFamilyName, trimmerVirtual.TypeName, trimmerVirtual.TypeUID, trimmerVirtual.Width, trimmerVirtual.Depth, trimmerVirtual.Rotate180,trimmerVirtual.TrimmerPosition, 0, 0,trimmerVirtual.IsDepthDefinedByExternalSources));
                    }        
                   

                }

                return this._trimmerLayeredTypes;
            }
            set { _trimmerLayeredTypes = value; }

        }


        /// <summary>
        /// Builds the same three-row pattern as the header list. Row two takes Rotate180SecondSill,
        /// and row three repeats row one's rotation.
        /// </summary>
        public SillLayeredTypes<SerializedTypeByDepth> SillLayeredTypes
        {
            get
            {
                if (this._sillLayeredTypes.Types.Count == 0)
                {
                    SerializedTypeByDepth child = new SerializedTypeByDepth(this.SillTypeFamilyName, this.SillTypeName, this.SillTypeUID, this.WidthSill, this.DepthSill,
                        this.Rotate180FirstSill, this.UseCoreDataSill);


                    this._sillLayeredTypes.Types = new List<SerializedTypeByDepth>();
                    this._sillLayeredTypes.Types.Add(child);
                    this._sillLayeredTypes.Types.Add(new SerializedTypeByDepth(child.TypeFamilyName, child.TypeName, child.TypeUID, child.Width, child.Depth,
                        this.Rotate180SecondSill, child.IsDepthDefinedByExternalSources));
                    this._sillLayeredTypes.Types.Add(new SerializedTypeByDepth(child.TypeFamilyName, child.TypeName, child.TypeUID, child.Width, child.Depth,
                        child.Rotate180, child.IsDepthDefinedByExternalSources));

                }

                return this._sillLayeredTypes;
            }
            set { _sillLayeredTypes = value; }

        }

        




        /// <summary>
        /// XmlSerializer calls ShouldSerialize{Name} before writing a member, so returning false
        /// keeps the member readable on load but drops it on save. EditorBrowsable Never hides
        /// these methods from IntelliSense.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaterialClassSill()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaterialClassKing()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaterialClassTrimmer()
        {
            return false;
        }

        

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataSill()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataHeader()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataKing()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataTrimmer()
        {
            return false;
        }

        


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180FirstHeader()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180SecondHeader()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180FirstSill()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180SecondSill()
        {
            return false;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180FirstKing()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180SecondKing()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180Trimmer()
        {
            return false;
        }

        


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthHeader()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthSill()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDepthHeader()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDepthSill()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthKing()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDepthKing()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDepthTrimmer()
        {
            return false;
        }







        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthTrimmer()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSillTypeName()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSillTypeFamilyName()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypeName()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypeFamilyName()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeKingTypeName()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerTypeName()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeKingTypeFamilyName()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerTypeFamilyName()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSillTypeUID()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypeUID()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeKingStudTypeUID()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerStudTypeUID()
        {
            return false;
        }

        /// <summary>
        /// The derived layered lists are not written either. After a save they are rebuilt from the
        /// Custom* definitions' sources only if empty, and TopTrimmerLayeredTypes, which has no
        /// such method, is the one layered list that persists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderLayeredTypes()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypes()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTopSupportHeaderTypes()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerLayeredTypes()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSillLayeredTypes()
        {
            return false;
        }

        #endregion




        #region Properties
        /// <summary>
        /// Type names, family names and UIDs are public fields. Their ShouldSerialize methods also
        /// return false, so they are only read from older files.
        /// </summary>
        public string SillTypeName = "";
        public string SillTypeFamilyName = "";

        public string HeaderTypeName = "";
        public string HeaderTypeFamilyName = "";

        public string KingTypeName = "";

        public string TrimmerTypeName = "";

        public string KingTypeFamilyName = "";

        public string TrimmerTypeFamilyName = "";

        public string SillTypeUID = "";

        public string HeaderTypeUID = "";

        public string KingStudTypeUID = "";

        public string TrimmerStudTypeUID = "";


        /// <summary>
        /// Cripple defaults. Spacing applies when distribution by spacing is on, and both counts
        /// start at 1.
        /// </summary>
        public int TopCrippleStudCount { get; set; } = 1;
        public int BottomCrippleStudCount { get; set; } = 1;

        public bool TopCrippleDistributeBySpacing { get; set; } = true;
        public bool BottomCrippleDistributeBySpacing { get; set; } = true;
        public double TopCrippleStudSpacing { get; set; } = 2;
        public double BottomCrippleStudSpacing { get; set; } = 2;

        /// <summary>
        /// Copied into CustomKingType only when that object is first created. Changes after that do
        /// not reach it.
        /// </summary>
        public int KingStudCount { get; set; } = 1;

        public OpeningOffsets OffsetInfo { get; set; } = new OpeningOffsets();


        public bool HeaderRotateBySlope { get; set; } = true;
        /// <summary>
        /// Must be a value that OpeningHeaderTypeUtils allows for StudType.TopSupportHeaderStud to
        /// match an entry in the settings grid's list.
        /// </summary>
        public OpeningHeaderType TopSupportHeaderType { get; set; } = OpeningHeaderType.L0Y0X0Y1Z;

        public bool SillRotateBySlope { get; set; } = true;

        public TrimmerType TrimmerType { get; set; } = TrimmerType.BottomFrameToHeader;

        /// <summary>
        /// Applies only to the first row of TrimmerLayeredTypes, and only when that list is built.
        /// </summary>
        public int TrimmerStudCount { get; set; } = 1;

        public int TrimmerRowCount { get; set; } = 1;


        /// <summary>
        /// Top and bottom counts are edited separately in the grid. The top count also seeds the
        /// single TopTrimmerLayeredTypes row.
        /// </summary>
        public int TopTrimmerStudCount { get; set; } = 1;
        public int BottomTrimmerStudCount { get; set; } = 1;

        /// <summary>
        /// Flag signifies whether or not the opening filter should include this FrameOpening;
        /// Default setting;
        /// </summary>
        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Not serialized, so every loaded instance starts as StudType.INVALID until a caller sets
        /// it.
        /// </summary>
        private StudType _studsType = StudType.INVALID;

        /// <summary>
        /// Serialized, unlike the other layered lists. When empty, it is filled with one row
        /// derived from the first trimmer row.
        /// </summary>
        TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> _topTrimmerLayeredTypes = new TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount>();

        private String _groupName = "Openings";

        /// <summary>
        /// Holds the grid rows built by CreateRuleParameters. It is null until that method runs.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _ruleParametersB;

        /// <summary>
        /// Not serialized. UpdateFromRuleParameters reads it, so CreateRuleParameters must run
        /// first or the update throws on a null collection.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParametersB
        {
            get { return _ruleParametersB; }
            set { _ruleParametersB = value; }
        }

        #endregion



        public bool HeaderIsSkylightLike { get; set; }
        public OpeningSillType SillType { get; set; }
        public bool SillIsSkylightLike { get; set; }

        #region PropertiesNotInstantiated

        /// <summary>
        /// Different types of Header (Peak, Horizontal, 3-Sided-Arch, Peak with cripples, etc.)
        /// </summary>
        public OpeningHeaderType HeaderType { get; set; }


        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject OriginallyKingStudInfoNotFoundInProject
        {
            get
            {
                return _originallyKingStudInfoNotFoundInProject;
            }
            set
            {
                _originallyKingStudInfoNotFoundInProject = value;
            }
        }

        #endregion

        /// <summary>
        /// Unlike the sill, king and trimmer material classes, this one has no ShouldSerialize
        /// method and is written back.
        /// </summary>
        public int MaterialClassHeader { get; set; }
        /// <summary>
        /// Runtime cache only, not serialized.
        /// </summary>
        [XmlIgnore]
        public BeamTypesCahce MaterialClassTypes { get; set; }

        /// <summary>
        /// These rotations are serialized and edited in the grid. Rotate180TopTrimmer also sets the
        /// rotation of the seeded TopTrimmerLayeredTypes row.
        /// </summary>
        public bool Rotate180TopTrimmer { get; set; }
        public bool Rotate180BottomTrimmer { get; set; }

        public String GroupName
        {
            get { return this._groupName; }
            set { this._groupName = value; }
        }


        /// <summary>
        /// Forwards grid changes to PropertyChangedHandler, not to the PropertyChanged event. The
        /// sender is the collection's sender, not this object.
        /// </summary>
        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (this.PropertyChangedHandler != null)
            {
                this.PropertyChangedHandler(sender, e);
            }
        }

        /// <summary>
        /// Not serialized, so it must be reattached after loading.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;
        public event PropertyChangedEventHandler PropertyChanged;

        private String tag;

        /// <summary>
        /// Returns GroupName until a value is set. Setting null restores that fallback.
        /// </summary>
        [XmlIgnore]
        public String TAG
        {
            get
            {
                if (this.tag != null) { return this.tag; }
                return this.GroupName;
            }
            set { this.tag = value; }
        }


        public String DisplayName { get; set; }


        /// <summary>
        /// Not serialized, and backed by a field that defaults to StudType.INVALID.
        /// </summary>
        [XmlIgnore]
        public StudType StudsType
        {
            get { return this._studsType; }
            set { this._studsType = value; }
        }

        #region CustomHeader

        CustomKingType _customKingType;


        CustomConnectionBase _custommHeaderType;
        /// <summary>
        /// Created on first read. A new connection gets one item, built from the first
        /// TopSupportHeaderTypes row, with count 1, the standard position and depth by layer.
        /// </summary>
        public CustomConnectionBase CustommHeaderType
        {
            get
            {
                if (_custommHeaderType == null)
                {
                    _custommHeaderType = new CustomConnectionBase();

                    // The seed row comes from the top-support list, which is itself seeded from
                    // the header rows, so both custom header definitions start from the same row.
                    SerializedTypeByDepth tmp = this.TopSupportHeaderTypes.Types.FirstOrDefault();
                    // If no row exists, the connection keeps no items and no configuration name.
                    if (tmp != null)
                    {
                        _custommHeaderType.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
                        _custommHeaderType.Definition.Items.Add(new CustomJoinItemWithType()
                        {
                            TypeDefinition = new SerializedTypeByDepth(tmp),
                            JoinItemDefinition = new ItemInJoinVm()
                            {
                                Count = 1,
                                Position = JoinItemPossition.Standart,
                                DepthByLayer = true,
                                TypeDefinition = new SerializedTypeByDepth(tmp),
                            }
                        });


                    }
                }
                return _custommHeaderType;
            }
            set { _custommHeaderType = value; }
        }

        private SerializedTypeByDepth GetDefaultHeaderRow()
        {
            return new SerializedTypeByDepth(
                     this.HeaderTypeFamilyName,
                     this.HeaderTypeName,
                     this.HeaderTypeUID,
                     this.WidthHeader,
                     this.DepthHeader,
                     this.Rotate180FirstHeader,
                     this.UseCoreDataHeader);
        }

        private CustomConnectionBase _custommTopSupportHeaderType;
        /// <summary>
        /// Created lazily the same way as CustommHeaderType and from the same first
        /// TopSupportHeaderTypes row. Each gets its own SerializedTypeByDepth instances.
        /// </summary>
        public CustomConnectionBase CustommTopSupportHeaderType
        {
            get
            {
                if (_custommTopSupportHeaderType == null)
                {
                    _custommTopSupportHeaderType = new CustomConnectionBase();

                    SerializedTypeByDepth tmp = this.TopSupportHeaderTypes.Types.FirstOrDefault();
                    if (tmp != null)
                    {
                        _custommTopSupportHeaderType.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
                        _custommTopSupportHeaderType.Definition.Items.Add(new CustomJoinItemWithType()
                        {
                            TypeDefinition = new SerializedTypeByDepth(tmp),
                            JoinItemDefinition = new ItemInJoinVm()
                            {
                                Count = 1,
                                Position = JoinItemPossition.Standart,
                                DepthByLayer = true,
                                TypeDefinition = new SerializedTypeByDepth(tmp)
                            }
                        });


                    }
                }
                return _custommTopSupportHeaderType;
            }
            set { _custommTopSupportHeaderType = value; }
        }

        private CustomConnectionBase _customSillType;

        /// <summary>
        /// Only sill!
        /// </summary>
        public CustomConnectionBase CustomSillType
        {
            get
            {
                if (_customSillType == null)
                {
                    _customSillType = new CustomConnectionBase();

                    // Seeded from the first sill row only. Rows two and three of SillLayeredTypes
                    // do not enter this definition.
                    SerializedTypeByDepth tmp = this.SillLayeredTypes.Types.FirstOrDefault();
                    if (tmp != null)
                    {
                        _customSillType.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
                        _customSillType.Definition.Items.Add(new CustomJoinItemWithType()
                        {
                            TypeDefinition = new SerializedTypeByDepth(tmp),
                            JoinItemDefinition = new ItemInJoinVm()
                            {
                                Count = 1,
                                Position = JoinItemPossition.Standart,
                                DepthByLayer = true,
                                TypeDefinition = new SerializedTypeByDepth(tmp),
                            }
                        });


                    }
                }
                return _customSillType;
            }
            set { _customSillType = value; }
        }
        /// <summary>
        /// Built once from the flat king fields, including both rotations, the stud count and the
        /// spacing. Later changes to those fields are not picked up.
        /// </summary>
        public CustomKingType CustomKingType
        {
            get
            {
                if (_customKingType == null)
                {
                    _customKingType = new CustomKingType(
                        this.KingTypeFamilyName,
                        this.KingTypeName,
                        this.KingStudTypeUID,
                        this.WidthKing,
                        this.DepthKing,
                        this.Rotate180FirstKing,
                        this.Rotate180SecondKing,
                        this.UseCoreDataKing,
                        this.KingStudCount,
                        this.KingStudSpacing);

                }
                return _customKingType;
            }
            set { _customKingType = value; }
        }



        /// <summary>
        /// Only trimmer!
        /// </summary>
        CustomTrimmerType _customTrimmerType;
        /// <summary>
        /// Built once from the full TrimmerLayeredTypes list, so reading it may also trigger that
        /// list's lazy fill.
        /// </summary>
        public CustomTrimmerType CustomTrimmerType
        {
            get
            {
                if (_customTrimmerType == null)
                {
                    _customTrimmerType = new CustomTrimmerType(this.TrimmerLayeredTypes);
                }
                return _customTrimmerType;
            }
            set { _customTrimmerType = value; }
        }

        CustomTopBottomTrimmerType _customTopTrimmerType;
        /// <summary>
        /// Built once from the first TopTrimmerLayeredTypes row, the preassembled flag and
        /// TopTrimmerStudCount.
        /// </summary>
        public CustomTopBottomTrimmerType CustomTopTrimmerType
        {
            get
            {
                if (_customTopTrimmerType == null)
                {
                    // Index 0 always exists here, because the getter refills an empty list with
                    // one row.
                    _customTopTrimmerType = new CustomTopBottomTrimmerType(this.TopTrimmerLayeredTypes.Types[0], this.TopBottomTrimmerIsPreassembled, this.TopTrimmerStudCount);
                }
                return _customTopTrimmerType;
            }
            set { _customTopTrimmerType = value; }
        }

        CustomTopBottomTrimmerType _customBottomTrimmerType;
        /// <summary>
        /// Built from the same first TopTrimmerLayeredTypes row as the top definition. Only the
        /// stud count, BottomTrimmerStudCount, differs.
        /// </summary>
        public CustomTopBottomTrimmerType CustomBottomTrimmerType
        {
            get
            {
                if(_customBottomTrimmerType == null)
                {
                    _customBottomTrimmerType = new CustomTopBottomTrimmerType(this.TopTrimmerLayeredTypes.Types[0], this.TopBottomTrimmerIsPreassembled, this.BottomTrimmerStudCount);
                }
                return _customBottomTrimmerType;
            }
            set { _customBottomTrimmerType = value; }
        }



        #endregion



        public CrippleType TopCriplePanelType { get; set; }
        public bool DiagonalPlacingTopCripple { get; set; }
        public double TopCrippleDiagonalOffset { get; set; }
        public bool UseTrimmerFamilyForTopCripples { get; set; }
        public CrippleSpacingType CripleSpacingType { get; set; }
        public bool UseTrimmerFamilyForBottomCripples { get; set; }
        public bool Rotate180TopCripple { get; set; }
        public bool Rotate180BottomCripple { get; set; }

        TopCrippleBlock _topCrippleBlock;
        public TopCrippleBlock TopCrippleBlock
        {
            get { return _topCrippleBlock; }
            set { _topCrippleBlock = value; }
        }

        BottomCrippleBlock _bottomCrippleBlock;
        public BottomCrippleBlock BottomCrippleBlock
        {
            get { return _bottomCrippleBlock; }
            set { _bottomCrippleBlock = value; }
        }

        /// <summary>
        /// No initializer, so it is 0 unless a value is loaded or set. It is copied into
        /// CustomKingType at first access.
        /// </summary>
        public double KingStudSpacing { get; set; }

        /// <summary>
        /// When empty, it is filled with one row taking type, size and depth source from the first
        /// trimmer row, but rotation from Rotate180TopTrimmer and the count from
        /// TopTrimmerStudCount.
        /// </summary>
        public TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> TopTrimmerLayeredTypes
        {
            get
            {
                if (this._topTrimmerLayeredTypes.Types.Count == 0)
                {
                    // Reading index 0 relies on TrimmerLayeredTypes always holding at least one
                    // row after its own lazy fill.
                    SerializedTrimmerItem trimmerDepth = this.TrimmerLayeredTypes.Types[0];

                    this._topTrimmerLayeredTypes.Types = new List<SerializedTypeByDepthAndCount>();
                    this._topTrimmerLayeredTypes.Types.Add(new SerializedTypeByDepthAndCount(trimmerDepth.TypeFamilyName,
                    trimmerDepth.TypeName, trimmerDepth.TypeUID, trimmerDepth.Width, trimmerDepth.Depth, this.Rotate180TopTrimmer, trimmerDepth.IsDepthDefinedByExternalSources,this.TopTrimmerStudCount));
                }

                return this._topTrimmerLayeredTypes;
            }
            set { _topTrimmerLayeredTypes = value; }

        }






        #region Methods
        /// <summary>
        /// Returns null when the custom header definition yields no symbol or throws. Callers must
        /// handle null.
        /// </summary>
        public FamilySymbol GetFramingSymbolHeader(Document doc, double coreLayerWidth, int index)
        {
            try
            {
                return this.CustommHeaderType.Definition.GetFirstSymbol(doc, coreLayerWidth);
                
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Uses only the custom sill definition. Any exception yields null.
        /// </summary>
        public FamilySymbol GetFramingSymbolSill(Document doc, double coreLayerWidth, int index)
        {
            try
            {
                try
                {
                    return this.CustomSillType.Definition.GetFirstSymbol(doc, coreLayerWidth);
                }
                catch
                {

                }

            }
            catch { }

            return null;
        }

        /// <summary>
        /// Resolves from the left king definition only. Any exception yields null.
        /// </summary>
        public FamilySymbol GetFramingSymbolKing(Document doc, double coreLayerWidth)
        {
            try
            {
                return this.CustomKingType.CustomKingTypeLeft.Definition.GetFirstSymbol(doc, coreLayerWidth);
            }
            catch { }

            return null;
        }




        /// <summary>
        /// Appends the grid rows for these default settings to the given collection. The Name
        /// values are the lookup keys that UpdateFromRuleParametersBASE reads back, so renaming one
        /// here without renaming it there makes the update throw.
        /// </summary>
        public void CreateRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> _ruleParametersEX, Document doc, string lengthFormat, string groupIdent, ConfigurationType ct, Autodesk.Revit.DB.Structure.StructuralMaterialType mt)
        {
            // Any exception stops appending silently. A partly filled collection then makes the
            // later update fail on the first missing name.
            try
            {
                // With GLOBAL_SETTINGS.USE_WEAK_EVENTS on, PropertyChangedMy is wrapped by
                // MakeWeakSpecial with a callback that detaches it from the collection's
                // PropertyChanged. Otherwise the delegate attached to the collection references
                // this object directly.
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                {

                    PropertyChangedEventHandler wk = EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(this.PropertyChangedMy, h => _ruleParametersEX.PropertyChanged -= h);
                    _ruleParametersEX.SetPropertyChangedEventHandler(wk);

                }
                else
                {
                    _ruleParametersEX.SetPropertyChangedEventHandler(this.PropertyChangedMy);
                }


                // Rotate-by-slope and skylight rows are shown only when GLOBAL_STATE.IsFloorRoof()
                // is true, but they are always added, so the update can still find them.
                RuleParameterExtended rotateByRuleParameter = new RuleParameterExtended
                {
                    Name = "openingHeaderRotateByRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionRotateBySlope"),
                    ValueString = Convert.ToString(this.HeaderRotateBySlope),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                rotateByRuleParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateByRuleParameter);

                RuleParameterExtended skylightLikeParameter = new RuleParameterExtended
                {
                    Name = "openingHeaderIsSkylightLikeRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionOpeningHeaderIsSkylightLike"),
                    ValueString = Convert.ToString(this.HeaderIsSkylightLike),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                skylightLikeParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(skylightLikeParameter);

                RuleParameterExtended topSupportHeaderTypeParameter = new RuleParameterExtended
                {
                    Name = "openingTopSupportHeaderType",
                    Caption = groupIdent + Localization.GetString("globalCaptionTopSupportHeader")
                };

                // Offers only the header types allowed for StudType.TopSupportHeaderStud. Keys are
                // enum names, so they must stay in step with Enum.Parse in the update.
                foreach (var entry in OpeningHeaderTypeUtils.GetOpeningHeaderTypes())
                {
                    if (OpeningHeaderTypeUtils.IsConfigurationAllowed(entry, StudType.TopSupportHeaderStud))
                    {
                        topSupportHeaderTypeParameter.AddKeyValue(Enum.GetName(typeof(OpeningHeaderType), entry),
                            OpeningHeaderTypeUtils.GetDescription(entry), StudType.TopSupportHeaderStud.ToString());
                    }
                }
                topSupportHeaderTypeParameter.ValueString = Enum.GetName(typeof(OpeningHeaderType), TopSupportHeaderType);
                topSupportHeaderTypeParameter.SetDataType(typeof(string));

                _ruleParametersEX.Add(topSupportHeaderTypeParameter);


                // The sill list keys are OpeningSillType names filtered by OpeningSillTypeUtils.
                // The caption is not localized.
                RuleParameterExtended sillTypeParameter = new RuleParameterExtended();
                sillTypeParameter.Name = "openingSillType";
                sillTypeParameter.Caption = groupIdent + "Sill";

                foreach (var entry in OpeningSillTypeUtils.GetOpeningSillTypes())
                {
                    if (OpeningSillTypeUtils.IsConfigurationAllowed(entry))
                    {
                        sillTypeParameter.AddKeyValue(Enum.GetName(typeof(OpeningSillType), entry),
                            OpeningHeaderTypeUtils.GetDescription(entry), "");
                    }
                }
                sillTypeParameter.ValueString = Enum.GetName(typeof(OpeningSillType), this.SillType);
                sillTypeParameter.SetDataType(typeof(string));

                _ruleParametersEX.Add(sillTypeParameter);



                rotateByRuleParameter = new RuleParameterExtended
                {
                    Name = "openingSillRotateByRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionRotateBySlope"),
                    ValueString = Convert.ToString(this.SillRotateBySlope),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                rotateByRuleParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateByRuleParameter);

                skylightLikeParameter = new RuleParameterExtended
                {
                    Name = "openingSillIsSkylightLikeRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionOpeningSillIsSkylightLike"),
                    ValueString = Convert.ToString(this.SillIsSkylightLike),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                skylightLikeParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(skylightLikeParameter);
                
                // Top and bottom trimmer counts are shown as integers. The update method keeps the
                // old count when the value cannot be read as an integer.
                RuleParameterExtended topTrimmerStudCountParameter = new RuleParameterExtended();
                topTrimmerStudCountParameter.Name = "TopTrimmerStudCount";
                topTrimmerStudCountParameter.Caption = groupIdent + Localization.GetString("globalCaptionTopTrimmerStudCount");
                topTrimmerStudCountParameter.ValueString = Convert.ToString(this.TopTrimmerStudCount);
                topTrimmerStudCountParameter.SetDataType(typeof(int));
                _ruleParametersEX.Add(topTrimmerStudCountParameter);


                RuleParameterExtended bottomTrimmerStudCountParameter = new RuleParameterExtended();
                bottomTrimmerStudCountParameter.Name = "BottomTrimmerStudCount";
                bottomTrimmerStudCountParameter.Caption = groupIdent + Localization.GetString("globalCaptionBottomTrimmerStudCount");
                bottomTrimmerStudCountParameter.ValueString = Convert.ToString(this.BottomTrimmerStudCount);
                bottomTrimmerStudCountParameter.SetDataType(typeof(int));
                _ruleParametersEX.Add(bottomTrimmerStudCountParameter);


                // A hidden row always offered as false.
                RuleParameterExtended cripplesByVirtualHeaderParameter = new RuleParameterExtended();
                cripplesByVirtualHeaderParameter.IsVisible = false;
                cripplesByVirtualHeaderParameter.Name = "ruleTopCripplesPlacingByVirtualHeader";
                cripplesByVirtualHeaderParameter.Caption = groupIdent + Localization.GetString("globalCaptionTopCripplesPlacingByVirtualHeader");
                cripplesByVirtualHeaderParameter.ValueString = Convert.ToString(false);
                cripplesByVirtualHeaderParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(cripplesByVirtualHeaderParameter);


                // A read-only, value-less row used as a group heading in the grid.
                RuleParameterExtended openingOffsetsSeparator = new RuleParameterExtended();
                openingOffsetsSeparator.Name = "separatorOpeningOffsets";
                openingOffsetsSeparator.Caption = "Opening Offsets";
                openingOffsetsSeparator.ValueString = "";
                openingOffsetsSeparator.SetDataType(typeof(string));
                openingOffsetsSeparator.ReadOnly = true;
                openingOffsetsSeparator.Separtator = true;
                _ruleParametersEX.Add(openingOffsetsSeparator);

                // Offsets are length rows that use the document's units and the given length
                // format.
                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningTopOffset", groupIdent + "Opening Top Offset", UnitType.UT_Length, this.OffsetInfo.TopOffset, lengthFormat, true));
                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningBottomOffset", groupIdent + "Opening Bottom Offset", UnitType.UT_Length, this.OffsetInfo.BottomOffset, lengthFormat, true));

                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningLeftOffset", groupIdent + "Opening Left Offset", UnitType.UT_Length, this.OffsetInfo.LeftOffset, lengthFormat, true));
                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningRightOffset", groupIdent + "Opening Right Offset", UnitType.UT_Length, this.OffsetInfo.RightOffset, lengthFormat, true));


                // Validators are attached after adding, by name lookup. First throws if a name is
                // missing, and this inner catch keeps that from aborting the remaining rows.
                try
                {
                    _ruleParametersEX.First(x => x.Name == "OpeningTopOffset").ValidationCallback = Validator.ValidateDouble;
                    _ruleParametersEX.First(x => x.Name == "OpeningBottomOffset").ValidationCallback = Validator.ValidateDouble;

                    _ruleParametersEX.First(x => x.Name == "OpeningLeftOffset").ValidationCallback = Validator.ValidateDouble;
                    _ruleParametersEX.First(x => x.Name == "OpeningRightOffset").ValidationCallback = Validator.ValidateDouble;
                }
                catch { }


                RuleParameterExtended copeBeamsSeparator = new RuleParameterExtended();
                copeBeamsSeparator.Name = "separatorCopeBeams";
                copeBeamsSeparator.Caption = "Beam Coping";
                copeBeamsSeparator.ValueString = "";
                copeBeamsSeparator.SetDataType(typeof(string));
                copeBeamsSeparator.ReadOnly = true;
                copeBeamsSeparator.Separtator = true;
                _ruleParametersEX.Add(copeBeamsSeparator);


                // Rotation rows are visible and editable according to GLOBAL_SETTINGS, and are
                // grouped under GroupName.
                RuleParameterExtended rotateFirstKingParameter = new RuleParameterExtended();
                rotateFirstKingParameter.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                rotateFirstKingParameter.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rotateFirstKingParameter.Group = this.GroupName;
                rotateFirstKingParameter.Name = "ruleRotate180FirstKing";
                rotateFirstKingParameter.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                rotateFirstKingParameter.ValueString = Convert.ToString(this.Rotate180FirstKing);
                rotateFirstKingParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateFirstKingParameter);

                RuleParameterExtended rotateSecondKingParameter = new RuleParameterExtended();
                rotateSecondKingParameter.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                rotateSecondKingParameter.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rotateSecondKingParameter.Group = this.GroupName;
                rotateSecondKingParameter.Name = "ruleRotate180KingSecond";
                rotateSecondKingParameter.Caption = groupIdent + Localization.GetString("globalCaptionRotate180Second");
                rotateSecondKingParameter.ValueString = Convert.ToString(this.Rotate180SecondKing);
                rotateSecondKingParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateSecondKingParameter);


                RuleParameterExtended rotateFirstTopTrimmerParameter = new RuleParameterExtended();
                rotateFirstTopTrimmerParameter.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                rotateFirstTopTrimmerParameter.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rotateFirstTopTrimmerParameter.Group = this.GroupName;
                rotateFirstTopTrimmerParameter.Name = "ruleRotate180TopTrimmerFirst";
                rotateFirstTopTrimmerParameter.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                rotateFirstTopTrimmerParameter.ValueString = Convert.ToString(this.Rotate180TopTrimmer);
                rotateFirstTopTrimmerParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateFirstTopTrimmerParameter);

                
                // Built through CreateBooleanParameter, unlike the other boolean rows.
                RuleParameterExtended trimmerPreassembledParameter = RuleParameterExtended.CreateBooleanParameter("TopBottomTrimmerIsPreassembled", groupIdent + FramingLocalizationUtils.GetString("globalCaptionPreassembled"), this.TopBottomTrimmerIsPreassembled,true);
                _ruleParametersEX.Add(trimmerPreassembledParameter);


                RuleParameterExtended rotateFirstBottomTrimmerParameter = new RuleParameterExtended();
                rotateFirstBottomTrimmerParameter.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                rotateFirstBottomTrimmerParameter.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rotateFirstBottomTrimmerParameter.Group = this.GroupName;
                rotateFirstBottomTrimmerParameter.Name = "ruleRotate180BottomTrimmerFirst";
                rotateFirstBottomTrimmerParameter.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                rotateFirstBottomTrimmerParameter.ValueString = Convert.ToString(this.Rotate180BottomTrimmer);
                rotateFirstBottomTrimmerParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateFirstBottomTrimmerParameter);

            }
            catch
            {

            }
        }




        /// <summary>
        /// Same rows as the settings overload, but their values come from the placed opening and
        /// its stud managers. This overload also adds the two cripple rotation rows at the end.
        /// </summary>
        public void CreateRuleParametersBASE(FrameOpening fOpening, ObservableCollectionEx<RuleParameterExtended> _ruleParametersEX, Document doc, string lengthFormat, string groupIdent, ConfigurationType ct, Autodesk.Revit.DB.Structure.StructuralMaterialType mt)
        {
            try
            {
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                {

                    PropertyChangedEventHandler wk = EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(this.PropertyChangedMy, h => _ruleParametersEX.PropertyChanged -= h);
                    _ruleParametersEX.SetPropertyChangedEventHandler(wk);

                }
                else
                {
                    _ruleParametersEX.SetPropertyChangedEventHandler(this.PropertyChangedMy);
                }


                RuleParameterExtended rotateByRuleParameter = new RuleParameterExtended
                {
                    Name = "openingHeaderRotateByRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionRotateBySlope"),
                    ValueString = Convert.ToString(fOpening.OpeningHeader.RotateBySlope),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                rotateByRuleParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateByRuleParameter);

                RuleParameterExtended skylightLikeParameter = new RuleParameterExtended
                {
                    Name = "openingHeaderIsSkylightLikeRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionOpeningHeaderIsSkylightLike"),
                    ValueString = Convert.ToString(fOpening.OpeningHeader.IsSkylightLike),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                skylightLikeParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(skylightLikeParameter);

                RuleParameterExtended topSupportHeaderTypeParameter = new RuleParameterExtended
                {
                    Name = "openingTopSupportHeaderType",
                    Caption = groupIdent + Localization.GetString("globalCaptionTopSupportHeader")
                };

                foreach (var entry in OpeningHeaderTypeUtils.GetOpeningHeaderTypes())
                {
                    if (OpeningHeaderTypeUtils.IsConfigurationAllowed(entry, StudType.TopSupportHeaderStud))
                    {
                        topSupportHeaderTypeParameter.AddKeyValue(Enum.GetName(typeof(OpeningHeaderType), entry),
                            OpeningHeaderTypeUtils.GetDescription(entry), StudType.TopSupportHeaderStud.ToString());
                    }
                }
                topSupportHeaderTypeParameter.ValueString = Enum.GetName(typeof(OpeningHeaderType), fOpening.TopSupportHeader.HeaderType);
                topSupportHeaderTypeParameter.SetDataType(typeof(string));

                _ruleParametersEX.Add(topSupportHeaderTypeParameter);


                RuleParameterExtended sillTypeParameter = new RuleParameterExtended();
                sillTypeParameter.Name = "openingSillType";
                sillTypeParameter.Caption = groupIdent + "Sill";

                foreach (var entry in OpeningSillTypeUtils.GetOpeningSillTypes())
                {
                    if (OpeningSillTypeUtils.IsConfigurationAllowed(entry))
                    {
                        sillTypeParameter.AddKeyValue(Enum.GetName(typeof(OpeningSillType), entry),
                            OpeningHeaderTypeUtils.GetDescription(entry), "");
                    }
                }
                sillTypeParameter.ValueString = Enum.GetName(typeof(OpeningSillType), fOpening.OpeningSill.SillType);
                sillTypeParameter.SetDataType(typeof(string));

                _ruleParametersEX.Add(sillTypeParameter);



                rotateByRuleParameter = new RuleParameterExtended
                {
                    Name = "openingSillRotateByRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionRotateBySlope"),
                    ValueString = Convert.ToString(fOpening.OpeningSill.RotateBySlope),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                rotateByRuleParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateByRuleParameter);

                skylightLikeParameter = new RuleParameterExtended
                {
                    Name = "openingSillIsSkylightLikeRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionOpeningSillIsSkylightLike"),
                    ValueString = Convert.ToString(fOpening.OpeningSill.IsSkylightLike),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                skylightLikeParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(skylightLikeParameter);


                RuleParameterExtended topTrimmerStudCountParameter = new RuleParameterExtended();
                topTrimmerStudCountParameter.Name = "TopTrimmerStudCount";
                topTrimmerStudCountParameter.Caption = groupIdent + Localization.GetString("globalCaptionTopTrimmerStudCount");
                topTrimmerStudCountParameter.ValueString = Convert.ToString(fOpening.TopTrimmerStudsManager.CountLeft);
                topTrimmerStudCountParameter.SetDataType(typeof(int));
                _ruleParametersEX.Add(topTrimmerStudCountParameter);




                _ruleParametersEX.Add(RuleParameterExtended.CreateBooleanParameter("TopBottomTrimmerIsPreassembled", groupIdent + FramingLocalizationUtils.GetString("globalCaptionPreassembled"), this.TopBottomTrimmerIsPreassembled,true));

                RuleParameterExtended bottomTrimmerStudCountParameter = new RuleParameterExtended();
                bottomTrimmerStudCountParameter.Name = "BottomTrimmerStudCount";
                bottomTrimmerStudCountParameter.Caption = groupIdent + Localization.GetString("globalCaptionBottomTrimmerStudCount");
                bottomTrimmerStudCountParameter.ValueString = Convert.ToString(fOpening.BottomTrimmerStudsManager.CountLeft);
                bottomTrimmerStudCountParameter.SetDataType(typeof(int));
                _ruleParametersEX.Add(bottomTrimmerStudCountParameter);


                RuleParameterExtended cripplesByVirtualHeaderParameter = new RuleParameterExtended();
                cripplesByVirtualHeaderParameter.IsVisible = false;
                cripplesByVirtualHeaderParameter.Name = "ruleTopCripplesPlacingByVirtualHeader";
                cripplesByVirtualHeaderParameter.Caption = groupIdent + Localization.GetString("globalCaptionTopCripplesPlacingByVirtualHeader");
                cripplesByVirtualHeaderParameter.ValueString = Convert.ToString(false);
                cripplesByVirtualHeaderParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(cripplesByVirtualHeaderParameter);


                RuleParameterExtended openingOffsetsSeparator = new RuleParameterExtended();
                openingOffsetsSeparator.Name = "separatorOpeningOffsets";
                openingOffsetsSeparator.Caption = "Opening Offsets";
                openingOffsetsSeparator.ValueString = "";
                openingOffsetsSeparator.SetDataType(typeof(string));
                openingOffsetsSeparator.ReadOnly = true;
                openingOffsetsSeparator.Separtator = true;
                _ruleParametersEX.Add(openingOffsetsSeparator);

                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningTopOffset", groupIdent + "Opening Top Offset", UnitType.UT_Length, fOpening.OpeningInfo.OffsetInfo.TopOffset, lengthFormat, true));
                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningBottomOffset", groupIdent + "Opening Bottom Offset", UnitType.UT_Length, fOpening.OpeningInfo.OffsetInfo.BottomOffset, lengthFormat, true));

                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningLeftOffset", groupIdent + "Opening Left Offset", UnitType.UT_Length, fOpening.OpeningInfo.OffsetInfo.LeftOffset, lengthFormat, true));
                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningRightOffset", groupIdent + "Opening Right Offset", UnitType.UT_Length, fOpening.OpeningInfo.OffsetInfo.RightOffset, lengthFormat, true));


                try
                {
                    _ruleParametersEX.First(x => x.Name == "OpeningTopOffset").ValidationCallback = Validator.ValidateDouble;
                    _ruleParametersEX.First(x => x.Name == "OpeningBottomOffset").ValidationCallback = Validator.ValidateDouble;

                    _ruleParametersEX.First(x => x.Name == "OpeningLeftOffset").ValidationCallback = Validator.ValidateDouble;
                    _ruleParametersEX.First(x => x.Name == "OpeningRightOffset").ValidationCallback = Validator.ValidateDouble;
                }
                catch { }


                RuleParameterExtended copeBeamsSeparator = new RuleParameterExtended();
                copeBeamsSeparator.Name = "separatorCopeBeams";
                copeBeamsSeparator.Caption = "Beam Coping";
                copeBeamsSeparator.ValueString = "";
                copeBeamsSeparator.SetDataType(typeof(string));
                copeBeamsSeparator.ReadOnly = true;
                copeBeamsSeparator.Separtator = true;
                _ruleParametersEX.Add(copeBeamsSeparator);


                RuleParameterExtended rotateFirstKingParameter = new RuleParameterExtended();
                rotateFirstKingParameter.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                rotateFirstKingParameter.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rotateFirstKingParameter.Group = this.GroupName;
                rotateFirstKingParameter.Name = "ruleRotate180FirstKing";
                rotateFirstKingParameter.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                rotateFirstKingParameter.ValueString = Convert.ToString(fOpening.KingStudsManager.Rotate180First);
                rotateFirstKingParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateFirstKingParameter);

                RuleParameterExtended rotateSecondKingParameter = new RuleParameterExtended();
                rotateSecondKingParameter.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                rotateSecondKingParameter.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rotateSecondKingParameter.Group = this.GroupName;
                rotateSecondKingParameter.Name = "ruleRotate180KingSecond";
                rotateSecondKingParameter.Caption = groupIdent + Localization.GetString("globalCaptionRotate180Second");
                rotateSecondKingParameter.ValueString = Convert.ToString(fOpening.KingStudsManager.Rotate180Second);
                rotateSecondKingParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateSecondKingParameter);

                RuleParameterExtended rotateFirstTopTrimmerParameter = new RuleParameterExtended();
                rotateFirstTopTrimmerParameter.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                rotateFirstTopTrimmerParameter.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rotateFirstTopTrimmerParameter.Group = this.GroupName;
                rotateFirstTopTrimmerParameter.Name = "ruleRotate180TopTrimmerFirst";
                rotateFirstTopTrimmerParameter.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                rotateFirstTopTrimmerParameter.ValueString = Convert.ToString(fOpening.TopTrimmerStudsManager.Rotate180First);
                rotateFirstTopTrimmerParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateFirstTopTrimmerParameter);

                RuleParameterExtended rotateFirstBottomTrimmerParameter = new RuleParameterExtended();
                rotateFirstBottomTrimmerParameter.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                rotateFirstBottomTrimmerParameter.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rotateFirstBottomTrimmerParameter.Group = this.GroupName;
                rotateFirstBottomTrimmerParameter.Name = "ruleRotate180BottomTrimmerFirst";
                rotateFirstBottomTrimmerParameter.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                rotateFirstBottomTrimmerParameter.ValueString = Convert.ToString(fOpening.BottomTrimmerStudsManager.Rotate180First);
                rotateFirstBottomTrimmerParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateFirstBottomTrimmerParameter);


                // The cripple rotation rows exist only in this overload, and
                // UpdateFromRuleParametersBASE for an opening requires them.
                RuleParameterExtended rotateFirstTopCrippleParameter = new RuleParameterExtended();
                rotateFirstTopCrippleParameter.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                rotateFirstTopCrippleParameter.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rotateFirstTopCrippleParameter.Group = this.GroupName;
                rotateFirstTopCrippleParameter.Name = "ruleRotate180TopCrippleFirst";
                rotateFirstTopCrippleParameter.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                rotateFirstTopCrippleParameter.ValueString = Convert.ToString(fOpening.TopCrippleStudsManager.Rotate180First);
                rotateFirstTopCrippleParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateFirstTopCrippleParameter);

                RuleParameterExtended rotateFirstBottomCrippleParameter = new RuleParameterExtended();
                rotateFirstBottomCrippleParameter.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                rotateFirstBottomCrippleParameter.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rotateFirstBottomCrippleParameter.Group = this.GroupName;
                rotateFirstBottomCrippleParameter.Name = "ruleRotate180BottomCrippleFirst";
                rotateFirstBottomCrippleParameter.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                rotateFirstBottomCrippleParameter.ValueString = Convert.ToString(fOpening.BottomCrippleStudsManager.Rotate180First);
                rotateFirstBottomCrippleParameter.SetDataType(typeof(bool));
                _ruleParametersEX.Add(rotateFirstBottomCrippleParameter);

            }
            catch
            {

            }



        }


        /// <summary>
        /// Replaces the stored collection on every call. Rows and handlers of the previous
        /// collection stay with that collection.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, string groupIdent, ConfigurationType ct, Autodesk.Revit.DB.Structure.StructuralMaterialType mt)
        {
            _ruleParametersB = new ObservableCollectionEx<RuleParameterExtended>();
            this.CreateRuleParametersBASE(_ruleParametersB, doc, lengthFormat, groupIdent, ct, mt);

        }


        /// <summary>
        /// Requires CreateRuleParameters to have run, because RuleParametersB is otherwise null.
        /// </summary>
        public virtual void UpdateFromRuleParameters(Document doc)
        {
            this.UpdateFromRuleParametersBASE(this.RuleParametersB, doc);

        }


        /// <summary>
        /// Writes grid values back into these settings. Except for the four boolean rows inside the
        /// try, every lookup uses Find, which returns null for a missing name, so the call throws
        /// there.
        /// </summary>
        public virtual void UpdateFromRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc)
        {
            // Runs before the try, so a missing sill row or a name that is not an OpeningSillType
            // stops the whole update with no field changed. Enum.Parse here is case-sensitive and
            // also accepts numeric strings.
            this.SillType = (OpeningSillType)Enum.Parse(typeof(OpeningSillType), ruleParametersEX.ToList().Find(x => x.Name == "openingSillType").GetValueString());

            // A failure in this block leaves the remaining flags of these four unchanged, but the
            // update continues.
            try
            {
                this.HeaderIsSkylightLike = ObservableCollectionExOfRuleParameterExtendedExtensions.FindParameter(ruleParametersEX, "openingHeaderIsSkylightLikeRule").GetValueBoolean();
                this.HeaderRotateBySlope = ObservableCollectionExOfRuleParameterExtendedExtensions.FindParameter(ruleParametersEX, "openingHeaderRotateByRule").GetValueBoolean();

                this.SillIsSkylightLike = ObservableCollectionExOfRuleParameterExtendedExtensions.FindParameter(ruleParametersEX, "openingSillIsSkylightLikeRule").GetValueBoolean();
                this.SillRotateBySlope = ObservableCollectionExOfRuleParameterExtendedExtensions.FindParameter(ruleParametersEX, "openingSillRotateByRule").GetValueBoolean();
            }
            catch
            {

            }



            // Fails for null or unknown names. Fields set before this line keep their new values.
            this.TopSupportHeaderType = (OpeningHeaderType)Enum.Parse(typeof(OpeningHeaderType), ruleParametersEX.ToList().Find(x => x.Name == "openingTopSupportHeaderType").GetValueString());

            // The current count is passed in alongside the lookup.
            this.TopTrimmerStudCount = ruleParametersEX.ToList().Find(x => x.Name == "TopTrimmerStudCount").GetValueInteger(this.TopTrimmerStudCount);
            this.BottomTrimmerStudCount = ruleParametersEX.ToList().Find(x => x.Name == "BottomTrimmerStudCount").GetValueInteger(this.BottomTrimmerStudCount);
            
            // The current offset is passed with each lookup. The parsed value goes through the
            // document's length units.
            this.OffsetInfo.TopOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningTopOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, this.OffsetInfo.TopOffset);
            this.OffsetInfo.BottomOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningBottomOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, this.OffsetInfo.BottomOffset);

            this.OffsetInfo.LeftOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningLeftOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, this.OffsetInfo.LeftOffset);
            this.OffsetInfo.RightOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningRightOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, this.OffsetInfo.RightOffset);


            this.Rotate180FirstKing = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180FirstKing").GetValueBoolean();
            this.Rotate180SecondKing = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180KingSecond").GetValueBoolean();

            this.Rotate180TopTrimmer = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180TopTrimmerFirst").GetValueBoolean();
            this.Rotate180BottomTrimmer = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180BottomTrimmerFirst").GetValueBoolean();

            // UpdateBoolean is given the current flag along with the row name.
            this.TopBottomTrimmerIsPreassembled = ObservableCollectionExOfRuleParameterExtendedExtensions.UpdateBoolean(ruleParametersEX, "TopBottomTrimmerIsPreassembled", this.TopBottomTrimmerIsPreassembled);
        }



        /// <summary>
        /// Writes grid values into a placed opening rather than into these settings. It needs every
        /// row from the opening overload of CreateRuleParametersBASE, plus a row named
        /// BottomCrippleStudCount_Rule.
        /// </summary>
        public virtual void UpdateFromRuleParametersBASE(FrameOpening fOpening, ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, TotalFrame frame)
        {
            fOpening.TopSupportHeader.HeaderType = (OpeningHeaderType)Enum.Parse(typeof(OpeningHeaderType), ruleParametersEX.ToList().Find(x => x.Name == "openingTopSupportHeaderType").GetValueString());
            fOpening.OpeningHeader.IsSkylightLike = ObservableCollectionExOfRuleParameterExtendedExtensions.FindParameter(ruleParametersEX, "openingHeaderIsSkylightLikeRule").GetValueBoolean();
            fOpening.OpeningHeader.RotateBySlope = ObservableCollectionExOfRuleParameterExtendedExtensions.FindParameter(ruleParametersEX, "openingHeaderRotateByRule").GetValueBoolean();

            fOpening.OpeningSill.IsSkylightLike = ObservableCollectionExOfRuleParameterExtendedExtensions.FindParameter(ruleParametersEX, "openingSillIsSkylightLikeRule").GetValueBoolean();
            fOpening.OpeningSill.RotateBySlope = ObservableCollectionExOfRuleParameterExtendedExtensions.FindParameter(ruleParametersEX, "openingSillRotateByRule").GetValueBoolean();
            fOpening.OpeningSill.SillType = (OpeningSillType)Enum.Parse(typeof(OpeningSillType), ruleParametersEX.ToList().Find(x => x.Name == "openingSillType").GetValueString());

            // Updates the opening's trimmer manager from the opening's own CustomTrimmerType, not
            // from this object's.
            TrimmerVM.UpdateTrimmerManager(fOpening.TrimmerStudsManager, fOpening.OpeningSettings.CustomTrimmerType, doc, frame, false, false);



            fOpening.OpeningInfo.OffsetInfo.TopOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningTopOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, this.OffsetInfo.TopOffset); ;
            fOpening.OpeningInfo.OffsetInfo.BottomOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningBottomOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, this.OffsetInfo.BottomOffset); ;

            fOpening.OpeningInfo.OffsetInfo.LeftOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningLeftOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, this.OffsetInfo.LeftOffset);
            fOpening.OpeningInfo.OffsetInfo.RightOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningRightOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, this.OffsetInfo.RightOffset);

            // The lookup throws unless the collection holds BottomCrippleStudCount_Rule.
            fOpening.BottomCrippleStudsManager.CountLeft = ruleParametersEX.ToList().Find(x => x.Name == "BottomCrippleStudCount_Rule").GetValueInteger(this.BottomCrippleStudCount);
            // The right-hand bottom cripple count always mirrors the left. For example, a left
            // value of 3 also sets the right to 3.
            fOpening.BottomCrippleStudsManager.CountRight = fOpening.BottomCrippleStudsManager.CountLeft;



            fOpening.KingStudsManager.Rotate180First = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180FirstKing").GetValueBoolean();
            fOpening.KingStudsManager.Rotate180Second = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180KingSecond").GetValueBoolean();

            fOpening.TopTrimmerStudsManager.Rotate180First = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180TopTrimmerFirst").GetValueBoolean();
            fOpening.BottomTrimmerStudsManager.Rotate180First = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180BottomTrimmerFirst").GetValueBoolean();

            fOpening.TopCrippleStudsManager.Rotate180First = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180TopCrippleFirst").GetValueBoolean();
            fOpening.BottomCrippleStudsManager.Rotate180First = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180BottomCrippleFirst").GetValueBoolean();

            // Stored on the opening's settings, passing their current flag along with the lookup.
            fOpening.OpeningSettings.TopBottomTrimmerIsPreassembled = ObservableCollectionExOfRuleParameterExtendedExtensions.UpdateBoolean(ruleParametersEX, "TopBottomTrimmerIsPreassembled", fOpening.OpeningSettings.TopBottomTrimmerIsPreassembled);
        }
        #endregion
    }
}
