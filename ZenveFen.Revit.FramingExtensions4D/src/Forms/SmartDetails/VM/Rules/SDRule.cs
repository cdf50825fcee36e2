/*
 * Holds one smart-detail rule as a bindable object that combines detail, X axis, Y axis and
 * connection settings, and turns their state into header colours and captions for the rule's tab
 * and group box. Assigning DetailSettings or ConnTypeSettings looks the chosen family symbol up
 * through SmartDetailsCacheController, writes back its current id and unique id when found, and
 * then subscribes the rule to that object's PropertyChanged. Later edits reach
 * DetailSettingsPropertyChanged and ConnTypeSettings_PropertyChanged, which recolour headers and
 * keep dependent settings consistent. OnPropertyChanged also passes the rule's own notifications
 * into DetailSettingsPropertyChanged, so raising one name can cascade into others. A set of type
 * tests sorts a rule by its concrete subclass into end, side and height groups.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml.Serialization;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using Ac.Mui;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class SDRule : ICloneable, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the two header colours. Both start Black, which is the neutral state
        /// the setters fall back to when there is no detail problem to show.
        /// </summary>
        CustomTabControlHeaderColor _customTabHeaderColor = CustomTabControlHeaderColor.Black;
        CustomTabControlHeaderColor _customGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
        
        /// <summary>
        /// Backing fields for the four settings groups. Every setter except the one for YAxis also
        /// hooks the rule to that object's PropertyChanged, so assign through the properties rather
        /// than these fields.
        /// </summary>
        DetailSettings _detailSettings;
        XAxisSettings _xAxis;
        ConnTypeSettings _connTypeSettings;
        YAxisSettings _yAxis;

        /// <summary>
        /// Excluded from XML serialisation, like the other XmlIgnore members below.
        /// </summary>
        [XmlIgnore]
        public string RuleName = "";
        [XmlIgnore]
        public string BaseImage = "";

        bool _isSplitRule;
        /// <summary>
        /// Defaults to 1. Setting IsSplitRule to true forces it to 7, and setting IsSplitRule back
        /// to false leaves it unchanged.
        /// </summary>
        [XmlIgnore]
        public int SelectedTreeNodeIndex = 1;
        string _description;

        /// <summary>
        /// Unique id of the detail symbol that was last found missing.
        /// DetailSettingsPropertyChanged compares it with a found element's UniqueId to tell
        /// whether that missing symbol has come back.
        /// </summary>
        [XmlIgnore]
        public string MissingEUid = "";

        /// <summary>
        /// Quoted "family : type" text built by PutIntoQuotes when a lookup fails, and empty until
        /// then. A non-empty value keeps the red "not found" caption when a different element is
        /// later found.
        /// </summary>
        [XmlIgnore]
        public string missingNameOfEl = "";

        public SDRule()
        {
            // Order matters here. The ConnTypeSettings setter reads XAxis.Location, so X is
            // assigned first.
            // DetailSettings comes last so its colour check runs on a fully built rule.
            XAxis = new XAxisSettings
            {
                DisplayName = "X"
            };
            // YAxis gets no subscription, so edits to Y never reach this rule's handlers.
            YAxis = new YAxisSettings
            {
                DisplayName = "Y"
            };
            ConnTypeSettings = new ConnTypeSettings
            {
                DisplayName = "C"
            };
            DetailSettings = new DetailSettings();
        }

        /// <summary>
        /// Raised through OnPropertyChanged, which also hands the name to
        /// DetailSettingsPropertyChanged. That handler has no branch for Description.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// The setter checks the symbol against the current document and picks header colours for
        /// four cases: inserting with a symbol chosen, inserting with none (-1), a symbol chosen
        /// but insertion off, and neither.
        /// </summary>
        public DetailSettings DetailSettings
        {
            get { return _detailSettings;}
            set
            {
                _detailSettings = value;
                if (_detailSettings != null)
                {
                    // Inserting with a chosen symbol. When the cache controller finds the element,
                    // its current unique id and integer id are written back, so a stored id that
                    // has changed is re-synced, and the tab turns Green.
                    if (DetailSettings.InsertDetails && DetailSettings.FamilySymbolID != -1)
                    {
                        var el = SmartDetailsCacheController.CheckElementInDocument(DetailSettings);
                        if (el != null)
                        {
                            DetailSettings.FamilySymboUID = el.UniqueId;
                            DetailSettings.FamilySymbolID = el.Id.IntegerValue;
                            CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                            CustomTabHeaderColor = CustomTabControlHeaderColor.Green;
                            DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail");
                        }
                        else
                        {
                            // The lookup is repeated once before the symbol is treated as missing.
                            el =
                                SmartDetailsCacheController.CheckElementInDocument(DetailSettings);
                            if (el != null)
                            {
                                DetailSettings.FamilySymboUID = el.UniqueId;
                                DetailSettings.FamilySymbolID = el.Id.IntegerValue;
                                CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                                CustomTabHeaderColor = CustomTabControlHeaderColor.Green;
                                DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail");
                            }
                            else
                            {
                                // For example, FamilyName "Frame_A" and FamilyTypeName "T1" give
                                // the text "Frame__A : T1" wrapped in double quotes.
                                missingNameOfEl =
                                    PutIntoQuotes(
                                        DetailSettings.FamilyName,
                                        DetailSettings.FamilyTypeName);

                                // Empty names (null concatenates as empty) leave only quote,
                                // space, colon, space, quote. With no name to show, the plain
                                // caption and black headers are used instead of red.
                                if (missingNameOfEl == "\" : \"")
                                {
                                    MissingEUid = DetailSettings.FamilySymboUID;
                                    DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail");
                                    CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                                    CustomTabHeaderColor = CustomTabControlHeaderColor.Black;
                                }
                                else
                                {
                                        // The caption reads: detail label, two spaces, the quoted
                                        // name, a space, the not-found text and a full stop. Both
                                        // headers then go Red.
                                        MissingEUid = DetailSettings.FamilySymboUID;
                                        DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail") + "  " + missingNameOfEl + " " + Localization.GetString("labelNotFound") + ".";
                                    CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Red;
                                    CustomTabHeaderColor = CustomTabControlHeaderColor.Red;
                                }
                            }
                        }
                    }
                    else if (DetailSettings.InsertDetails && DetailSettings.FamilySymbolID == -1)
                    {
                        // Insertion is on but no symbol is chosen, so only the tab is marked Red.
                        CustomTabHeaderColor = CustomTabControlHeaderColor.Red;
                        CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                    }
                    else if (!DetailSettings.InsertDetails&&
                             DetailSettings.FamilySymbolID != -1)
                    {
                        // Insertion is off but a symbol id is set. An existing symbol gives the
                        // BlackRedOutline tab, and a missing one gives plain Black.
                        Element element = SmartDetailsCacheController.CheckElementInDocument(
                            DetailSettings);
                        if (element != null)
                        {
                            CustomTabHeaderColor = CustomTabControlHeaderColor.BlackRedOutline;
                            CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                        }
                        else
                        {
                            CustomTabHeaderColor = CustomTabControlHeaderColor.Black;
                            CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                        }
                    }
                    else
                    {
                        CustomTabHeaderColor = CustomTabControlHeaderColor.Black;
                        CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                    }
                    // Subscribing only after the checks means the FamilySymbolID and caption
                    // writes above are not handled by DetailSettingsPropertyChanged.
                    _detailSettings.PropertyChanged 
                        += DetailSettingsPropertyChanged;
                }
            }
        }

        public ConnTypeSettings ConnTypeSettings
        {
            get { return _connTypeSettings; }
            set
            {
                _connTypeSettings = value;
                if (_connTypeSettings != null)
                {
                    // The constructor assigns X first, so LocationName is seeded from the X
                    // location. If XAxis is null this step is skipped.
                    if (XAxis != null)
                    {
                        ConnTypeSettings.LocationName = XAxis.Location.ToString();
                    }
                    // A chosen symbol is re-synced from the document. One that no longer exists is
                    // cleared to an empty unique id and -1, so the connection falls back to having
                    // no symbol instead of keeping a stale id.
                    if (ConnTypeSettings.FamilySymbolID != -1)
                    {
                        Element s = SmartDetailsCacheController.CheckElementInDocument(ConnTypeSettings);
                        if (s != null)
                        {
                            ConnTypeSettings.FamilySymboUID = s.UniqueId;
                            ConnTypeSettings.FamilySymbolID = s.Id.IntegerValue;
                        }
                        else
                        {
                            ConnTypeSettings.FamilySymboUID = "";
                            ConnTypeSettings.FamilySymbolID = -1;
                        }
                    }
            
                    _connTypeSettings.PropertyChanged
                        += ConnTypeSettings_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Both values are fixed, but ConnTypeSettings_PropertyChanged still raises notifications
        /// for both names, so bindings re-read them.
        /// </summary>
        [XmlIgnore]
        public Visibility XAxisVisibility { get { return Visibility.Visible; } }
        [XmlIgnore]
        public Visibility RotateInMainSetingsVisibility { get { return Visibility.Collapsed; } }

        /// <summary>
        /// Changes on X are routed to DetailSettingsPropertyChanged. The Location and
        /// LayoutDirection branches there handle them.
        /// </summary>
        public XAxisSettings XAxis
        {
            get { return _xAxis; }
            set
            {
                _xAxis = value;
                if (_xAxis != null)
                {
                    _xAxis.PropertyChanged
                        += DetailSettingsPropertyChanged;
                    
                }
            }
        }

        /// <summary>
        /// A plain property. The rule writes into Y only when X's LayoutDirection changes.
        /// </summary>
        public YAxisSettings YAxis 
        {
            get { return _yAxis; }
            set { _yAxis = value; }
        }

        public int SelectedTabIndex { get; set; }

        /// <summary>
        /// Each set raises the notification even if the value is unchanged. Through
        /// OnPropertyChanged it also reaches DetailSettingsPropertyChanged, which has no branch for
        /// this name.
        /// </summary>
        [XmlIgnore]
        public CustomTabControlHeaderColor CustomTabHeaderColor
        {
            get { return _customTabHeaderColor; }
            set
            {
                _customTabHeaderColor = value;
                OnPropertyChanged("CustomTabHeaderColor");
            }
        }

        [XmlIgnore]
        public CustomTabControlHeaderColor CustomGroupBoxHeaderColor
        {
            get { return _customGroupBoxHeaderColor; }
            set
            {
                _customGroupBoxHeaderColor = value;
                OnPropertyChanged("CustomGroupBoxHeaderColor");
            }
        }

        public bool IsSplitRule
        {
            get { return _isSplitRule; }
            set
            {
                _isSplitRule = value;
                // Only true changes the tree node index; false keeps whatever index is current.
                if (value)
                {
                    SelectedTreeNodeIndex = 7;
                }
            }
        }

        /// <summary>
        /// Each test matches by runtime type with "is", so a class derived from the named subclass
        /// also matches.
        /// </summary>
        public bool IsEndPointRule()
        {
            return this is PointEndFaces ? true : false;
        }
        public bool IsSidePointRule()
        {
            return this is PointSideFaces ? true : false;
        }
        public bool IsHeightPointRule()
        {
            return this is PointBased ? true : false;
        }
        public bool IsEndLineRule()
        {
            return this is LineEndFaces ? true : false;
        }
        /// <summary>
        /// True for a horizontal (LineSideFaces) or a vertical (LineVerticalSideFaces) side-line
        /// rule.
        /// </summary>
        public bool IsSideLineRule()
        {
            return IsHorizontalSideLineRule() || IsVerticalSideLineRule();
        }
        public bool IsHorizontalSideLineRule()
        {
            return this is LineSideFaces ? true : false;
        }
        public bool IsVerticalSideLineRule()
        {
            return this is LineVerticalSideFaces ? true : false;
        }
        public bool IsHeightLineRule()
        {
            return this is LineTopBottomBased ? true : false;
        }

        /// <summary>
        /// The four LineTopBottomBasedCopy types are tested one by one. A type not listed here is
        /// not counted by IsHeightRule.
        /// </summary>
        public bool IsHeightLineRuleCopy()
        {
            return this is LineTopBottomBasedCopy ||
                   this is LineTopBottomBasedCopy2 ||
                   this is LineTopBottomBasedCopy3 ||
                   this is LineTopBottomBasedCopy4 ? true : false;
        }

        /// <summary>
        /// MemberwiseClone shares the axis and connection settings objects and the PropertyChanged
        /// subscribers with the original rule. The detail settings are copied.
        /// </summary>
        public object Clone()
        {
            // The detail settings are cloned first, then stored straight into the field. This
            // skips the DetailSettings setter, so no document lookup or recolouring runs on the
            // copy.
            DetailSettings cloneDetailSettings = (DetailSettings) DetailSettings.Clone();
            SDRule clone = (SDRule) MemberwiseClone();
            clone._detailSettings = cloneDetailSettings;
            // Hooks the copy's own handler to its detail settings. Without this line, edits to the
            // copy's detail would not recolour its headers.
            cloneDetailSettings.PropertyChanged += clone.DetailSettingsPropertyChanged;
            return clone;
        }

        /// <summary>
        /// Resolves the stored unique id in the given document and writes the element's integer id
        /// only when it is a FamilySymbol. No element or a different kind leaves FamilySymbolID as
        /// it was, and any exception is swallowed silently.
        /// </summary>
        public void SetFamilySymbolIdByUID(Document document)
        {
            try
            {
                Element element = CollectorUtils.GetElement(document, DetailSettings.FamilySymboUID);
                if (element is FamilySymbol)
                {
                    FamilySymbol familySymbol = element as FamilySymbol;
                    DetailSettings.FamilySymbolID = familySymbol.Id.IntegerValue;
                }
            }
            catch 
            {
                
            }
        }

        /// <summary>
        /// Wraps both names as "value : value2" in double quotes and doubles each underscore. An
        /// empty result after this is exactly quote, space, colon, space, quote, which callers test
        /// for.
        /// </summary>
        string PutIntoQuotes(string value, string value2)
        {
            string parameter = "\"" + value + " : " + value2 + "\"";
            parameter = parameter.Replace("_", "__");
            return parameter;
        }

        /// <summary>
        /// Raises the public event, then passes the same name into DetailSettingsPropertyChanged.
        /// Names such as ConnectToCategory or ConnectionDirection raised here therefore trigger the
        /// rule's own reactions as well as bindings.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            DetailSettingsPropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// One handler serves DetailSettings, XAxis and the rule's own notifications. It branches
        /// only on the property name, never on the sender, so a property with the same name on any
        /// of them takes the same path.
        /// </summary>
        protected void DetailSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //зміни для вкладки Detail
            if (e.PropertyName == "InsertDetails" || e.PropertyName == "FamilySymbolID")
            {
                // Inserting with a symbol id gives a green tab and the plain caption, with no
                // document lookup here.
                if (DetailSettings.InsertDetails && DetailSettings.FamilySymbolID != -1)
                {
                    CustomTabHeaderColor = CustomTabControlHeaderColor.Green;
                    CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                    DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail");
                }
                else if (DetailSettings.InsertDetails && DetailSettings.FamilySymbolID == -1)
                {
                    // Inserting with id -1 but a stored unique id. The symbol may still exist, so
                    // it is looked up to choose the group-box colour and caption.
                    if (DetailSettings.FamilySymboUID!="")
                    {
                        Element element = SmartDetailsCacheController.CheckElementInDocument(
                            DetailSettings);
                        if (element != null)
                        {

                            
                                    // A found element whose unique id matches the one recorded as
                                    // missing means that symbol is back, so the caption is
                                    // cleared.
                                    if (MissingEUid == element.UniqueId)
                                    {
                                        CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                                        CustomTabHeaderColor = CustomTabControlHeaderColor.Green;
                                        DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail");
                                    }
                                    else
                                    {
                                        // A different element was found. The red not-found caption
                                        // stays only if a missing name was recorded earlier.
                                        if (missingNameOfEl != "")
                                        {
                                            DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail") + "  " + missingNameOfEl + " " + Localization.GetString("labelNotFound") + ".";
                                            CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Red;
                                        }
                                    else
                                        {
                                            CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                                            DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail");
                                        }
                                    }

                                
                        }
                        else
                        {
                            // Same missing-symbol handling as in the DetailSettings setter, except
                            // this branch leaves the tab colour to the line after it.
                            missingNameOfEl =
                                PutIntoQuotes(
                                    DetailSettings.FamilyName,
                                    DetailSettings.FamilyTypeName);

                            if (missingNameOfEl == "\" : \"")
                            {
                                MissingEUid = DetailSettings.FamilySymboUID;
                                DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail");
                                CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                            }
                            else
                            {                               
                                MissingEUid = DetailSettings.FamilySymboUID;
                                DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail") + "  " + missingNameOfEl + " " + Localization.GetString("labelNotFound") + ".";
                                CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Red;
                            }
                        }
                    }
                    // Set after the inner checks, so the tab ends Red whichever sub-case ran,
                    // including the one that set Green above.
                    CustomTabHeaderColor = CustomTabControlHeaderColor.Red;
                }
                else if (!DetailSettings.InsertDetails &&
                         DetailSettings.FamilySymbolID != -1)
                {
                    // Same found/missing colouring as the DetailSettings setter, followed by a
                    // reset to the plain caption.
                    Element element = SmartDetailsCacheController.CheckElementInDocument(
                        DetailSettings);
                    if (element != null)
                    {
                        CustomTabHeaderColor = CustomTabControlHeaderColor.BlackRedOutline;
                        CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                    }
                    else
                    {
                        CustomTabHeaderColor = CustomTabControlHeaderColor.Black;
                        CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                    }
                    DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail");
                }
                else
                {
                    CustomTabHeaderColor = CustomTabControlHeaderColor.Black;
                    CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.Black;
                    DetailSettings.DisplayHeaderName = Localization.GetString("labelDetail");
                }

            }
            else if (e.PropertyName == "Location")
            {
                // The X location text is copied into the connection settings, then
                // ConnectToCategory is raised. Through OnPropertyChanged this re-enters the
                // handler and raises LabelMaximalSearchingDistance and ConnectionDirection, which
                // reaches the ConnectionDirection branch below.
                ConnTypeSettings.LocationName = XAxis.Location.ToString();
                OnPropertyChanged("ConnectToCategory");
            }
            // These are separate ifs, so a name raised inside an earlier branch is handled by the
            // nested call rather than by falling through here.
            if (e.PropertyName == "ConnectToCategory")
            {
                OnPropertyChanged("LabelMaximalSearchingDistance");
                OnPropertyChanged("ConnectionDirection");
            }
            if (e.PropertyName == "ConnectionDirection")
            {
                // Top-and-bottom face connections enable the maximal gap, disable the intersection
                // family choice and force direction TopAndBottom. The direction is written only
                // when it differs.
                if (ConnTypeSettings.ConnectionType ==
                    ConnectionType.TopAndBottomFaces)
                {
                    ConnTypeSettings.IsEnabledMaximalGap = true;
                    ConnTypeSettings.EnabledIntersectionFamilyAndType = false;
                    if (ConnTypeSettings.ConnectionDirection !=
                        ConnectionDirection.TopAndBottom)
                    {
                        ConnTypeSettings.ConnectionDirection =
                            ConnectionDirection.TopAndBottom;
                    }
                }
                else
                {
                    // For other types the gap is turned off. The intersection choice is enabled
                    // only when IsValidConnection passes, and a direction that passes
                    // IsFacesStrict is replaced by Top.
                    ConnTypeSettings.IsEnabledMaximalGap = false;
                    if (ConnTypeSettings.ConnectionType.IsValidConnection())
                    {
                        ConnTypeSettings.EnabledIntersectionFamilyAndType = true;
                    }
                    else
                    {
                        ConnTypeSettings.EnabledIntersectionFamilyAndType =
                            false;
                    }

                    if (ConnTypeSettings.ConnectionDirection.
                        IsFacesStrict())
                    {
                        ConnTypeSettings.ConnectionDirection =
                            ConnectionDirection.Top;
                    }
                }
            }
            if (e.PropertyName == "LayoutDirection")
            {
                // A by-gravity-point X layout forces Y to the same mode and disables Y offsets.
                // Any other X layout re-enables the Y layout choice and offsets but leaves
                // YLayoutDirection as it was.
                if (XAxis.LayoutDirection == LayoutDirection.ByGravityPoint)
                {
                    YAxis.YLayoutDirection = LayoutDirection.ByGravityPoint;
                    YAxis.EnableYOffsets = false;
                }
                else
                {
                    YAxis.IsEnabledYLayoutDirection = true;
                    YAxis.EnableYOffsets = true;
                }
            }
        }
        /// <summary>
        /// Handles events from the connection settings object only; the rule's own notifications go
        /// to DetailSettingsPropertyChanged.
        /// </summary>
        protected void ConnTypeSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ConnectionDirection")
            {
                // Start rotation on X is enabled when the direction passes IsConnection, and it is
                // not disabled here when it fails.
                if (ConnTypeSettings.ConnectionDirection.IsConnection())
                {
                    XAxis.IsEnabledStartRotation = true;
                }
                OnPropertyChanged("XAxisVisibility");
                OnPropertyChanged("RotateInMainSetingsVisibility");
            }
            else if (e.PropertyName == "ConnectionType")
            {
                // These layout directions depend on the previous connection, so a new connection
                // type moves the X layout back to the centre (Default) before the default direction is set.
                if (XAxis.LayoutDirection == LayoutDirection.ConnectedEnd ||
                    XAxis.LayoutDirection == LayoutDirection.ConnectionCenter)
                {
                    XAxis.LayoutDirection = LayoutDirection.Default;
                }
                // Receives this rule and every ConnectionDirection value as candidates for the new
                // type's default.
                SmartDetailsConfiguration.SetDefaultConnectionDirectionValue(
                    this, Enum.GetValues(typeof(ConnectionDirection)));
                // Reverse beam is switched off when the new connection type passes IsLtJoins.
                if (ConnTypeSettings.ConnectionType.IsLtJoins() && DetailSettings.ReverseBeam)
                {
                    DetailSettings.ReverseBeam = false;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An end rule is a point end-face or line end-face rule.
        /// </summary>
        public bool IsEndRule()
        {
            return IsEndPointRule() || IsEndLineRule();
        }

        /// <summary>
        /// A side rule is a point side-face rule or either kind of side-line rule.
        /// </summary>
        public bool IsSideRule()
        {
            return IsSidePointRule() || IsSideLineRule();
        }

        /// <summary>
        /// Also counts the four LineTopBottomBasedCopy types, through IsHeightLineRuleCopy.
        /// </summary>
        public bool IsHeightRule()
        {
            return IsHeightPointRule() || IsHeightLineRule() || IsHeightLineRuleCopy();
        }
    }
}
