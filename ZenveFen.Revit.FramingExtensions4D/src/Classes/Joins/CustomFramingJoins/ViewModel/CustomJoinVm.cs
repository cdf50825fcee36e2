/*
 * Holds the editable data of a custom join. CustomJoinVm keeps a named list of ItemInJoinVm
 * entries and saves itself as XML in the repository folder for its join kind. Each ItemInJoinVm
 * describes one member group (its count, spacing, rotations, position and alignment) and raises
 * PropertyChanged so the UI can bind to it. In wall-reinforcement mode, the Count and
 * RotatedPosition setters adjust each other so a two-member group is not left at Center. Small
 * data classes carry per-item options, and TrimmerData changes are forwarded through the owning
 * item's PropertyChanged once its setter has attached them. Members marked XmlIgnore are UI state
 * and are not saved.
 */
using System.ComponentModel;
using System.IO;
using ZenveFen.Repository.Configuration;
using ZenveFen.Utilities.AppDomainUtils;
using System.Runtime.CompilerServices;
using System.Windows;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.ElementUtils.ReflectionUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// A custom join setup: the members it places, kept as an XML file of its name in the folder
    /// of its join kind (Identity).
    /// </summary>
    public class CustomJoinVm : IXmlConfiguration, IXmlConfigurationWithPersistance<CustomJoinVm>, INotifyPropertyChanged
    {
        private string _configurationName = "";
        private ObservableCollectionEx<ItemInJoinVm> _items = new ObservableCollectionEx<ItemInJoinVm>();

        public string ConfigurationName
        {
            get { return _configurationName; }
            set
            {
                _configurationName = value;
                OnPropertyChanged(nameof(ConfigurationName));
            }
        }

        /// <summary>
        /// Each new instance gets a fresh random GUID string.
        /// </summary>
        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        /// <summary>The join kind; the repository sets it on every setup that it reads.</summary>
        public CustomJoinTypeIdentity Identity { get; set; } = new CustomJoinTypeIdentity();

        /// <summary>
        /// Replacing the collection raises Items; this setter does not announce edits made inside
        /// the collection.
        /// </summary>
        public ObservableCollectionEx<ItemInJoinVm> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        /// <summary>The setup is shown for a wall reinforcement, whose members are drawn as circles.</summary>
        [XmlIgnore]
        public bool IsWallReinforcementEnviroment { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Saves the setup as name.xml (or ConfigurationName.xml) in its join kind's folder; saving
        /// again under the same name overwrites the file. Failures are ignored.
        /// </summary>
        public void Persist(string name = "")
        {
            try
            {
                // The folder for Identity comes from CustomJoinVmRepository and is created when it
                // is missing.
                var folder = CustomJoinVmRepository.GetPathToConfigs(Identity);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                // A blank or whitespace-only name counts as no name.
                var fileName = string.IsNullOrWhiteSpace(name) ? ConfigurationName : name;
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(folder, fileName + ".xml"));
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// One member group in a custom join: Count members of one type, with shared spacing, rotation,
    /// position and option settings. The generators expand it into Count drawn entries.
    /// </summary>
    public class ItemInJoinVm : INotifyPropertyChanged

    {
        public SerializedTypeByDepth TypeDefinition { get; set; }

        private bool _rotate90;
        private bool _rotate180;
        private bool _flip;
        private double _spacing;
        /// <summary>
        /// Each group starts with one member.
        /// </summary>
        private int _count = 1;
        private bool _depthByLayer;

        private JoinItemPossition _position;

        private bool _joinWithPreviousItem;
        private JoinItemAllignType _allignType;
        private bool _isSelectedInUI;

        private bool _preAssembled;

        /// <summary>
        /// New items start in the Center rotated position, with the position and side cover
        /// selectors hidden.
        /// </summary>
        private JoinItemRotatedPositionType _rotatedPosition = JoinItemRotatedPositionType.Center;

        private Visibility _positionVisibility = Visibility.Hidden;
        private Visibility _sideCoverVisibility = Visibility.Hidden;
        private bool _isTypeAndDepthByCoreEnabled = true;

        public bool Rotate90
        {
            get { return _rotate90; }
            set
            {
                _rotate90 = value;
                OnPropertyChanged("Rotate90");
            }
        }

        public bool Rotate180
        {
            get { return _rotate180; }
            set
            {
                _rotate180 = value;
                OnPropertyChanged("Rotate180");
            }
        }

        public bool Flip
        {
            get { return _flip; }
            set
            {
                _flip = value;
                OnPropertyChanged("Flip");
            }
        }


        public double Spacing
        {
            get { return _spacing; }
            set
            {
                _spacing = value;
                OnPropertyChanged("Spacing");
            }
        }

        /// <summary>
        /// In wall-reinforcement mode, dropping from 2 to 1 resets RotatedPosition to Center.
        /// Setting 2 turns Center into Internal and hides the position selector; any other value,
        /// or any value outside that mode, shows it. _count must be stored before RotatedPosition
        /// is touched: setting Center while Count is still 2 would make the RotatedPosition setter
        /// set Count to 1 again, recursing without end. For example, Count 1 at Center set to 2
        /// gives Internal with the side cover shown.
        /// </summary>
        public int Count
        {
            get { return _count; }
            set
            {
                bool countForWallReinforcementChanged = _count == 2 && value == 1;
                _count = value;
                if (IsWallReinforcement & countForWallReinforcementChanged)
                {
                    RotatedPosition = JoinItemRotatedPositionType.Center;
                    PositionVisibility = Visibility.Visible;
                }

                if (IsWallReinforcement && value == 2)
                {
                    if (RotatedPosition == JoinItemRotatedPositionType.Center)
                    {
                        RotatedPosition = JoinItemRotatedPositionType.Internal;
                    }

                    PositionVisibility = Visibility.Hidden;
                }
                else
                {
                    PositionVisibility = Visibility.Visible;

                }
                
                OnPropertyChanged("Count");
            }

        }

        /// <summary>
        /// Any position other than None clears AllignType. IsSpacingEnabled depends on Position, so
        /// it and IsAllignTypeEnabled are announced again.
        /// </summary>
        public JoinItemPossition Position
        {
            get { return _position; }
            set
            {
                _position = value;
                if (Position != JoinItemPossition.None)
                {
                    AllignType = JoinItemAllignType.None;
                }

                OnPropertyChanged("Position");
                OnPropertyChanged("IsAllignTypeEnabled");
                OnPropertyChanged("IsSpacingEnabled");
            }
        }

        /// <summary>
        /// This is UI-only state, set by the Count setter and not saved.
        /// </summary>
        [XmlIgnore]
        public Visibility PositionVisibility
        {
            get { return _positionVisibility; }
            set
            {
                _positionVisibility = value;
                OnPropertyChanged("PositionVisibility");
            }
        }

        /// <summary>
        /// Shown only for a non-Center position in wall-reinforcement mode, through the
        /// RotatedPosition setter.
        /// </summary>
        [XmlIgnore]
        public Visibility SideCoverVisibility
        {
            get { return _sideCoverVisibility; }
            set
            {
                _sideCoverVisibility = value;
                OnPropertyChanged("SideCoverVisibility");
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        [XmlIgnore]
        public bool IsTypeAndDepthByCoreEnabled
        {
            get { return _isTypeAndDepthByCoreEnabled; }
            set
            {
                var changed = _isTypeAndDepthByCoreEnabled != value;
                _isTypeAndDepthByCoreEnabled = value;
                if (changed)
                {
                    OnPropertyChanged("IsTypeAndDepthByCoreEnabled");
                }
            }
        }

        /// <summary>
        /// In wall-reinforcement mode, the side cover selector is hidden for Center and shown
        /// otherwise. Choosing Center for a pair also drops Count to 1, and through the Count
        /// setter that re-sets Center and shows the position selector. In that mode, Count is
        /// announced even when it did not change; outside that mode, only RotatedPosition is
        /// announced.
        /// </summary>
        public JoinItemRotatedPositionType RotatedPosition
        {
            get { return _rotatedPosition; }
            set
            {
                _rotatedPosition = value;
                if (IsWallReinforcement)
                {
                    if (value == JoinItemRotatedPositionType.Center || _rotatedPosition == JoinItemRotatedPositionType.Center)
                    {
                        SideCoverVisibility = Visibility.Hidden;
                    }
                    else
                    {
                        SideCoverVisibility = Visibility.Visible;
                    }

                    if (value == JoinItemRotatedPositionType.Center && Count == 2)
                    {
                        Count = 1;
                    }

                    OnPropertyChanged("Count");
                }

                OnPropertyChanged("RotatedPosition");

            }
        }

        /// <summary>
        /// Always true, whatever the position.
        /// </summary>
        [XmlIgnore]
        public bool IsAllignTypeEnabled
        {
            get
            {

                return true;
            }
        }

        /// <summary>
        /// Spacing is editable unless JoinItemPositionUtils reports the position as a centre one.
        /// </summary>
        [XmlIgnore]
        public bool IsSpacingEnabled
        {
            get
            {
                return !JoinItemPositionUtils.IsCenter(Position);
            }
        }

        [XmlIgnore]
        public bool IsSelectedInUI
        {
            get { return _isSelectedInUI; }
            set
            {
                _isSelectedInUI = value;
                OnPropertyChanged("IsSelectedInUI");
            }
        }

        /// <summary>
        /// Raises AllignType and Position only on a real change, so the Position setter clearing an
        /// already-None alignment causes no extra notifications.
        /// </summary>
        public JoinItemAllignType AllignType
        {
            get { return _allignType; }
            set
            {
                var allignTypeChanged = _allignType != value;
                _allignType = value;
                if (allignTypeChanged)
                {
                    OnPropertyChanged("AllignType");
                    OnPropertyChanged("Position");
                }
            }
        }

        public bool DepthByLayer
        {
            get { return _depthByLayer; }
            set
            {
                _depthByLayer = value;
                OnPropertyChanged("DepthByLayer");
            }
        }

        public bool PreAssembled
        {
            get { return _preAssembled; }
            set
            {
                _preAssembled = value;
                OnPropertyChanged("PreAssembled");
            }
        }

        /// <summary>
        /// Start and end extension default to the ExtendEndType default.
        /// </summary>
        public ExtendEndsData ExtendEnds { get; set; } = new ExtendEndsData();

        private BuildInPlaceData _buildInPlaceSettings = new BuildInPlaceData();

        /// <summary>
        /// Replaced without change notification.
        /// </summary>
        public BuildInPlaceData BuildInPlaceSettings
        {
            get { return _buildInPlaceSettings; }
            set { _buildInPlaceSettings = value; }
        }

        private bool _isDiagonalBraceGroup;

        public bool IsDiagonalBraceGroup
        {
            get { return _isDiagonalBraceGroup; }
            set
            {
                _isDiagonalBraceGroup = value;
                OnPropertyChanged("IsDiagonalBraceGroup");
            }
        }

        private DiagonalHeaderBraceGroupData _diagonalBraceGroupSettings = new DiagonalHeaderBraceGroupData();

        public DiagonalHeaderBraceGroupData DiagonalBraceGroupSettings
        {
            get { return _diagonalBraceGroupSettings; }
            set { _diagonalBraceGroupSettings = value; }
        }

        private TrimmerData _trimmerData = new TrimmerData();

        /// <summary>
        /// Assigning a new TrimmerData subscribes this item to its changes, so they surface through
        /// this item's PropertyChanged.
        /// </summary>
        public TrimmerData TrimmerData
        {
            get { return _trimmerData; }
            set
            {
                _trimmerData = value;
                this.AttachJoinedItemInnerPropertiesChangedEvent();
            }
        }

        /// <summary>
        /// Starts with both cut types at their BridgingCutType default.
        /// </summary>
        public CustomCutSettings CutSettings { get; set; } = new CustomCutSettings();

        private bool _isWallReinforcement;


        /// <summary>
        /// Must be set before Count or RotatedPosition for their coupling to apply; setting it does
        /// not re-run that coupling. It is not saved.
        /// </summary>
        [XmlIgnore]
        public bool IsWallReinforcement
        {
            get { return _isWallReinforcement; }
            set
            {
                _isWallReinforcement = value;
                OnPropertyChanged("IsWallReinforcement");
            }
        }

        public bool CutsOtherElements { get; set; }


        public ItemInJoinVm()
        {

        }

        /// <summary>
        /// Fills this item from another through the CloneObject helper from
        /// ElementUtils.ReflectionUtils.
        /// </summary>
        public ItemInJoinVm(ItemInJoinVm from)
        {

            this.CloneObject<ItemInJoinVm>(from);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        

        /// <summary>
        /// Turns the diagonal brace group off and replaces its settings with fresh defaults, with
        /// Offset and SupportOffset both 0.
        /// </summary>
        public void ClearDiagonalBraceGrouopSettings()
        {
            IsDiagonalBraceGroup = false;
            DiagonalBraceGroupSettings = new DiagonalHeaderBraceGroupData();
        }


        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription, even when this
        /// runs again for the same object.
        /// </summary>
        void AttachJoinedItemInnerPropertiesChangedEvent()
        {
            if (this.TrimmerData != null)
            {
                TrimmerData.PropertyChanged -= OnTrimmerDataPropertyChanged;
                TrimmerData.PropertyChanged += OnTrimmerDataPropertyChanged;
            }
        }

        /// <summary>
        /// Re-raises the trimmer's change through this item's event but keeps the TrimmerData as
        /// sender, so listeners see the inner property name, such as TrimmerType.
        /// </summary>
        public void OnTrimmerDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(e.PropertyName));
        }

       
    }
    

    /// <summary>
    /// Describes how each end of the member is extended. GetDefault returns a fresh instance with
    /// both ends at the ExtendEndType default.
    /// </summary>
    public class ExtendEndsData
    {
        public ExtendEndType ExtendStart { get; set; }

        public ExtendEndType ExtendEnd { get; set; }

        public ExtendEndsData()
        {
        }

        public static ExtendEndsData GetDefault()
        {

            return new ExtendEndsData();
        }
    }

    /// <summary>
    /// Build-in-place flags for an item; both default to false.
    /// </summary>
    public class BuildInPlaceData
    {
        private bool _buildInPlace;
        private bool _linkToConnectedWall;

        public bool BuildInPlace
        {
            get { return _buildInPlace; }
            set { _buildInPlace = value; }
        }

        public bool LinkToConnectedWall
        {
            get { return _linkToConnectedWall; }
            set { _linkToConnectedWall = value; }
        }


        public BuildInPlaceData()
        {

        }

        /// <summary>
        /// Writes both flags onto the element's BUILD_IN_PLACE and LINK_TO_WALL parameters through
        /// FramingParameterUtils.
        /// </summary>
        public void SetTo(Element element)
        {
            FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.BUILD_IN_PLACE, BuildInPlace);
            FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.LINK_TO_WALL, LinkToConnectedWall);
        }
    }

    /// <summary>
    /// Offsets for a diagonal header brace group, both 0 by default.
    /// </summary>
    public class DiagonalHeaderBraceGroupData
    {
        public double Offset { get; set; }

        public double SupportOffset { get; set; }


        public DiagonalHeaderBraceGroupData()
        {

        }


    }

    /// <summary>
    /// Trimmer settings of an item that report their own changes; a new instance starts as
    /// BottomFrameToHeader.
    /// </summary>
    public class TrimmerData: INotifyPropertyChanged
    {
        private TrimmerType _trimmerType = TrimmerType.BottomFrameToHeader;

        public TrimmerData()
        {

        }

        public TrimmerType TrimmerType
        {
            get { return _trimmerType; }
            set
            {
                _trimmerType = value;
                // CallerMemberName supplies "TrimmerType"; the event fires even when the value is
                // unchanged.
                OnPropertyChanged();
            }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
