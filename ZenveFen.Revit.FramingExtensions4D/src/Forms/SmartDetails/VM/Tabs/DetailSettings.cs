/*
 * Holds the settings of one smart detail as a bindable object: flip, join and cut flags, the
 * chosen family type with its names, preview and sizes, and a three-part filter for inserted
 * details. Every notification goes through OnPropertyChanged, which first raises PropertyChanged
 * for outside listeners and then calls this class's own PropertyChangedMY. Assigning
 * FamilySymbolId stores the integer id and calls UpdateTypeInfo with the static doc; that fills
 * the UID and names and raises "FamilySymbolID". PropertyChangedMY answers that name by loading
 * the 96x96 preview, Width and Height. The static doc therefore has to be set before a type is
 * picked, or PropertyChangedMY clears the preview and sizes.
 */
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using System.Drawing;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Utilities;
using ZenveFen.Utilities.Comparers;
using ZenveFen.Common;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.Repository;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using ZenveFen.Revit.WPFStyles.Base;
using Ac.Mui;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// Collecting of all data for the detail
    /// </summary>
    public class DetailSettings : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Collecting of all needed data for detail
        /// </summary>
        public DetailSettings()
        {
            // Replaces the lists made by the field initializers; the setters raise notifications,
            // but PropertyChangedMY ignores these names and no outside handler can be attached yet
            // during construction.
            AllStructuralTypes = new List<ElementAndIdAndName>();
            LineBasedTypes = new List<ElementAndIdAndName>();
        }


        /// <summary>
        /// Shallow copy of the same object.
        /// </summary>
        /// <returns>Copy of the actual item</returns>
        public object Clone()
        {
            // MemberwiseClone copies field values only, so the clone shares the Filter, both type
            // lists, the ElementAndIdName entry and the preview image with the original; the
            // PropertyChanged delegate field is copied too, so handlers attached to the original
            // also receive the clone's notifications.
            return this.MemberwiseClone();
        }


        /// <summary>
        /// Flip 180 degrees
        /// </summary>
        bool _reverseBeam = false;
        public bool ReverseBeam
        {
            get
            {
                return _reverseBeam;
            }
            set
            {
                _reverseBeam = value;
                // Like the other flags, the setter notifies even when the value is unchanged, and
                // each notification also runs PropertyChangedMY.
                OnPropertyChanged("ReverseBeam");
            }
        }


        /// <summary>
        /// Flip in the element set by the project
        /// </summary>
        bool _flipByProject = false;
        public bool FlipByProject
        {
            get
            {
                return _flipByProject;
            }
            set
            {
                _flipByProject = value;
                OnPropertyChanged("FlipByProject");
            }
        }


        /// <summary>
        /// Unlike the members marked XmlIgnore, this is left to XML serialization, so the three
        /// filters edited through EditInsertDetailFilterCommand travel with the stored settings.
        /// </summary>
        public ConnectionFamilyTypeFilter Filter { get; set; } = new ConnectionFamilyTypeFilter();


        /// <summary>
        /// Revert in Facing direction
        /// </summary>
        bool _flipFacing = false;
        public bool FlipFacing
        {
            get
            {
                return _flipFacing;
            }
            set
            {
                _flipFacing = value;
                OnPropertyChanged("FlipFacing");
            }
        }


        /// <summary>
        /// Revert in hand direction
        /// </summary>
        bool _flipHand = false;
        public bool FlipHand
        {
            get
            {
                return _flipHand;
            }
            set
            {
                _flipHand = value;
                OnPropertyChanged("FlipHand");
            }
        }


        /// <summary>
        /// Revert the work plane
        /// </summary>
        bool _flipWorkPlane = false;
        public bool FlipWorkPlane
        {
            get
            {
                return _flipWorkPlane;
            }
            set
            {
                _flipWorkPlane = value;
                OnPropertyChanged("FlipWorkPlane");
            }
        }


        /// <summary>
        /// Stored type preview image
        /// </summary>
        ImageSource _typePreviewImage;


        /// <summary>
        /// Joins Into detail
        /// </summary>
        bool _joinIntoSystem = false;
        public bool JoinIntoSystem
        {
            get
            {
                return _joinIntoSystem;
            }
            set
            {
                _joinIntoSystem = value;
                OnPropertyChanged("JoinIntoSystem");
            }
        }


        /// <summary>
        /// Join geometry with the element
        /// </summary>
        bool _joinGeometry = false;
        public bool JoinGeometry
        {
            get
            {
                return _joinGeometry;
            }
            set
            {
                _joinGeometry = value;
                OnPropertyChanged("JoinGeometry");
            }
        }


        /// <summary>
        /// Cutting both geometries
        /// </summary>
        bool _cutGeometry = false;
        public bool CutGeometry
        {
            get
            {
                return _cutGeometry;
            }
            set
            {
                _cutGeometry = value;
                OnPropertyChanged("CutGeometry");
            }
        }


        /// <summary>
        /// Display header name of the current connection
        /// </summary>
        string _displayHeaderName = Localization.GetString("labelDetail");


        /// <summary>
        /// Display header name of the current connection
        /// </summary>
        [XmlIgnore]
        public string DisplayHeaderName
        {
            get
            {
                return _displayHeaderName;
            }
            set
            {
                _displayHeaderName = value;
                OnPropertyChanged("DisplayHeaderName");
            }
        }


        /// <summary>
        /// Path to image, which will be displayed in bottom, when mouse moves on tab.
        /// </summary>
        string _displayImage = "";


        /// <summary>
        /// Path to image, which will be displayed in bottom, when mouse moves on tab.
        /// </summary>
        [XmlIgnore]
        public string DisplayImage
        {
            get
            {
                return _displayImage;
            }
            set
            {
                // No notification is raised here, so a bound view does not see a new path until it
                // reads the property again.
                _displayImage = value;
            }
        }


        /// <summary>
        /// Show options available in later versions
        /// </summary>
        bool _showLaterVersion = true;


        /// <summary>
        /// Show options available in later versions
        /// </summary>
        [XmlIgnore]
        public bool ShowLaterVersion
        {
            get
            {
                return _showLaterVersion;
            }
            set
            {
                _showLaterVersion = value;
                OnPropertyChanged("ShowLaterVersion");
            }
        }

        /// <summary>
        /// Show Reverse Beam Direction Option
        /// </summary>
        bool _showReverseBeam = true;


        /// <summary>
        /// Secondary ImagePath, when images are disabled
        /// </summary>
        string _displayImageSecondary = "";

        
        /// <summary>
        /// Secondary ImagePath, when images are disabled
        /// </summary>
        [XmlIgnore]
        public string DisplayImageSecondary
        {
            get
            {
                return _displayImageSecondary;
            }
            set
            {
                _displayImageSecondary = value;
            }
        }


        /// <summary>
        /// Unique id and names of the chosen type, written by UpdateTypeInfo and reset to empty
        /// strings when the id resolves to no known type.
        /// </summary>
        string _familyTypeName = "";
        string _familyName = "";
        string _familySymboUID = "";


        /// <summary>
        /// Id of the family symbol
        /// </summary>
        int _familySymbolID = -1;


        /// <summary>
        /// Selected family type
        /// </summary>
        ElementAndIdAndName _elementIdAndName =
            new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("cNone"));


        /// <summary>
        /// Preview image of the family type
        /// </summary>
        [XmlIgnore]
        public ImageSource TypePreviewImage
        {
            get
            {
                return _typePreviewImage;
            }
            set
            {
                _typePreviewImage = value;
                // Set by PropertyChangedMY from the type's preview; null when the id is invalid,
                // the static doc is missing or the type has no preview.
                OnPropertyChanged("TypePreviewImage");
            }
        }


        public string FamilySymboUID
        {
            get
            {
                return _familySymboUID;
            }
            set
            {
                _familySymboUID = value;
                OnPropertyChanged("FamilySymboUID");
            }
        }


        /// <summary>
        /// Integer form of the type id; the default -1 is the integer value of
        /// ElementId.InvalidElementId. Setting it raises "FamilySymbolID", so PropertyChangedMY
        /// reloads the preview, but UpdateTypeInfo is not run and the UID and names stay as they
        /// were.
        /// </summary>
        public int FamilySymbolID
        {
            get
            {
                return _familySymbolID;
            }
            set
            {
                _familySymbolID = value;
                OnPropertyChanged("FamilySymbolID");
            }
        }


        /// <summary>
        /// Object form family type
        /// </summary>
        [XmlIgnore]
        public ElementId FamilySymbolId
        {
            get
            {
                // A new ElementId is built from the stored integer on each read, so callers never
                // hold a reference into this object's state.
                return new ElementId(FamilySymbolID);
            }
            set
            {
                // A null value is ignored and leaves the current id unchanged.
                if (value != null)
                {
                    // Not null -> Convert on integer
                    _familySymbolID = value.IntegerValue;
                    // Uses the static doc, not a parameter; UpdateTypeInfo then raises
                    // "FamilySymbolID", which reaches PropertyChangedMY and refreshes the preview,
                    // Width and Height for the new id.
                    UpdateTypeInfo(doc);
                }
            }
        }


        /// <summary>
        /// Plain properties without notification; UpdateTypeInfo writes them before it raises
        /// "FamilySymbolID".
        /// </summary>
        public string FamilyTypeName { get => _familyTypeName; set => _familyTypeName = value; }

        public string FamilyName { get => _familyName; set => _familyName = value; }


        /// <summary>
        /// End Connection
        /// </summary>
        EndConnections _endConnection;
        public EndConnections EndConnection
        {
            get
            {
                return _endConnection;
            }
            set
            {
                _endConnection = value;
                OnPropertyChanged("EndConnection");
            }
        }


        /// <summary>
        /// Select category
        /// </summary>
        SelectCategory _selectCategory;
        public SelectCategory SelectCategory
        {
            get
            {
                // Each read notifies about "FamilySymbolId"; this class's PropertyChangedMY
                // compares against the "FamilySymbolID" spelling, so only outside listeners react
                // to it.
                OnPropertyChanged("FamilySymbolId");
                return _selectCategory;
            }
            set
            {
                _selectCategory = value;
                OnPropertyChanged("SelectCategory");
            }
        }


        /// <summary>
        /// Element inserting to existing element
        /// </summary>
        bool _insertDetails = false;
        public bool InsertDetails
        {
            get
            {
                return _insertDetails;
            }
            set
            {
                _insertDetails = value;
                OnPropertyChanged("InsertDetails");
            }
        }


        /// <summary>
        /// Width of the beam/column
        /// </summary>
        double _width = 0;


        /// <summary>
        /// Width of the beam/column
        /// </summary>
        [XmlIgnore]
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
                OnPropertyChanged("Width");
            }
        }


        /// <summary>
        /// Height of the beam/column
        /// </summary>
        double _height = 0;


        /// <summary>
        /// Height of the beam/column
        /// </summary>
        [XmlIgnore]
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
                OnPropertyChanged("Height");
            }
        }


        /// <summary>
        /// Structural beam types collection for joinging to star or end of the second beam
        /// </summary>
        List<ElementAndIdAndName> _allStructuralTypes = new List<ElementAndIdAndName>();


        /// <summary>
        /// Structural beam types collection for joinging to star or end of the second beam
        /// </summary>
        [XmlIgnore]
        public List<ElementAndIdAndName> AllStructuralTypes
        {
            get
            {
                return _allStructuralTypes;
            }
            set
            {
                // Replacing the list notifies; adding items to it does not, since a List raises no
                // change events.
                _allStructuralTypes = value;
                OnPropertyChanged("AllStructuralTypes");
            }
        }


        /// <summary>
        /// Structural beam types collection for joinging to star or end of the second beam
        /// </summary>
        List<ElementAndIdAndName> _lineBasedTypes = new List<ElementAndIdAndName>();


        /// <summary>
        /// Structural beam types collection for joinging to star or end of the second beam
        /// </summary>
        [XmlIgnore]
        public List<ElementAndIdAndName> LineBasedTypes
        {
            get
            {
                return _lineBasedTypes;
            }
            set
            {
                _lineBasedTypes = value;
                OnPropertyChanged("LineBasedTypes");
            }
        }


        /// <summary>
        /// Shared by every instance; the FamilySymbolId setter and PropertyChangedMY read it, so it
        /// must point at the active document before a type is assigned.
        /// </summary>
        public static Document doc = null;



        /// <summary>
        /// Family symbol type Id
        /// </summary>
        [XmlIgnore]
        public ElementAndIdAndName ElementAndIdName
        {
            // Starts as an entry with a null element, InvalidElementId and the localized "cNone"
            // text; setting it does not change FamilySymbolID.
            get
            {
                return _elementIdAndName;
            }
            set
            {
                _elementIdAndName = value;
                OnPropertyChanged("ElementAndIdName");
            }
        }


        /// <summary>
        /// Collects the element types of the given categories that are FamilySymbols, ordered by
        /// family name and then type name. A null doc gives an empty list; an exception from the
        /// collector is swallowed and whatever was gathered so far is still sorted and returned.
        /// The doc parameter hides the static field of the same name.
        /// </summary>
        public static List<FamilySymbol> GetNonFilteredElements(Document doc, List<BuiltInCategory> bics)
        {
            List<FamilySymbol> output = new List<FamilySymbol>();
            try
            {
                if (doc != null)
                {
                    FilteredElementCollector collector = new FilteredElementCollector(doc);
                    ElementMulticategoryFilter multicategoryFilter = new ElementMulticategoryFilter(bics);
                    // WhereElementIsElementType keeps types only, so placed instances never reach
                    // the FamilySymbol check.
                    foreach (Element e in collector.WherePasses(multicategoryFilter).WhereElementIsElementType())
                    {
                        if (e is FamilySymbol)
                        {
                            FamilySymbol fElementType = e as FamilySymbol;
                            output.Add(fElementType);
                        }
                    }
                }
            }
            catch
            {
            }

            if (!CollectionUtils.IsNullOrEmpty(output))
            {
                // Sorting by Family.Name first keeps the types of one family together, and ThenBy
                // orders the types inside each family with the same comparer.
                output = output.OrderBy(x => x.Family.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
            }

            return output;
        }

        /// <summary>
        /// Runs for every notification of this instance, because OnPropertyChanged calls it for
        /// every name. "FamilySymbolID" reloads the preview and sizes from the static doc;
        /// "FilteredCatId" clears the chosen type. All exceptions are swallowed, so a failed lookup
        /// leaves the earlier values in place.
        /// </summary>
        public virtual void PropertyChangedMY(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "FamilySymbolID")
                {
                    // An invalid id, such as the default -1, clears the preview and sets Width and
                    // Height to 0.
                    if (FamilySymbolId != ElementId.InvalidElementId)
                    {
                        if (doc != null)
                        {
                            // Only the host document is searched here, while UpdateTypeInfo also
                            // looks in linked documents; when this lookup yields no FamilySymbol,
                            // nothing is changed and the earlier preview and sizes stay.
                            Element elem = CollectorUtils.GetElement(doc, FamilySymbolId);
                            FamilySymbol fs = elem as FamilySymbol;
                            if (fs != null)
                            {
                                // The Bitmap is disposed by the using block; its 96 by 96 size
                                // matches the size passed to the BitmapSource below.
                                using (Bitmap bitmap = fs.GetPreviewImage(new System.Drawing.Size(96, 96)))
                                {
                                    if (bitmap != null)
                                    {
                                        // GetHbitmap creates a separate GDI handle that disposing
                                        // the Bitmap does not free, hence DeleteObject in the
                                        // finally block.
                                        var ip = bitmap.GetHbitmap();
                                        try
                                        {
                                            // Width and Height are set only when a preview bitmap
                                            // exists; a type without one gets them zeroed in the
                                            // else branch.
                                            Width = BeamUtils.GetB(fs);
                                            Height = BeamUtils.GetH(fs);
                                            // CreateBitmapSourceFromHBitmap copies the pixels, so
                                            // the handle can be deleted right after.
                                            TypePreviewImage =
                                                Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, Int32Rect.Empty,
                                                    BitmapSizeOptions.FromWidthAndHeight(96, 96));
                                        }
                                        finally
                                        {
                                            try
                                            {
                                                DeleteObject(ip);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TypePreviewImage = null;
                                        Width = 0;
                                        Height = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            TypePreviewImage = null;
                            Width = 0;
                            Height = 0;
                        }
                    }
                    else
                    {
                        TypePreviewImage = null;
                        Width = 0;
                        Height = 0;
                    }
                }

                if (e.PropertyName == "FilteredCatId")
                {
                    // Going through the FamilySymbolId setter also runs UpdateTypeInfo, which
                    // raises "FamilySymbolID" and so re-enters this method with an invalid id,
                    // clearing the preview unless the lookup throws first.
                    FamilySymbolId = ElementId.InvalidElementId;
                }
            }
            catch
            { }
        }


        /// <summary>
        /// Releases a GDI object handle
        /// </summary>
        /// <returns></returns>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);


        /// <summary>
        /// Update type info 
        /// </summary>
        /// <param name="doc"></param>
        public void UpdateTypeInfo(Document doc)
        {
            try
            {
                // The parameter doc is used here, shadowing the static field, and the id is looked
                // up in the document and its linked documents.
                FamilySymbol fSymbol = CollectorUtils.GetElementFromDocumentOrLinkedDocuments(doc, FamilySymbolId) as FamilySymbol;
                if (fSymbol == null)
                {
                    // When the id is not a FamilySymbol, a FabricationPartType is tried; it fills
                    // the same three fields and notifies before returning.
                    FabricationPartType fpt = CollectorUtils.GetElementFromDocumentOrLinkedDocuments(doc, FamilySymbolId) as FabricationPartType;
                    if (fpt != null)
                    {
                        FamilySymboUID = fpt.UniqueId;
                        FamilyTypeName = fpt.Name;
                        FamilyName = fpt.FamilyName;
                        // For a fabrication type PropertyChangedMY finds no FamilySymbol, so the
                        // preview and sizes keep their earlier values.
                        OnPropertyChanged("FamilySymbolID");
                        return;
                    }
                }

                // An id that resolves to neither type clears all three strings.
                if (fSymbol != null)
                {
                    FamilySymboUID = fSymbol.UniqueId;
                    FamilyTypeName = fSymbol.Name;
                    FamilyName = fSymbol.Family.Name;
                } else
                {
                    FamilySymboUID = "";
                    FamilyName = "";
                    FamilyTypeName = "";
                }
                // Raised after the names are written, so PropertyChangedMY and outside listeners
                // see the new UID and names together with the new id.
                OnPropertyChanged("FamilySymbolID");
            }
            catch { }
        }


        /// <summary>
        /// Get description text from the Description attribute of the enum value
        /// </summary>
        /// <param name="en">Object</param>
        /// <returns></returns>
        public static string GetDescription(Enum en)
        {
            if (en != null)
            {
                Type type = en.GetType();

                // GetMember finds a member only for a single named value; a combined flags value
                // whose ToString is "A, B", or an undefined number, matches none and falls back to
                // ToString.
                MemberInfo[] memInfo = type.GetMember(en.ToString());

                if (memInfo != null && memInfo.Length > 0)
                {
                    // Only the first matching member and its first DescriptionAttribute are used,
                    // and inherited attributes are not searched.
                    object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                    if (attrs != null && attrs.Length > 0)
                    {
                        return ((DescriptionAttribute) attrs[0]).Description;
                    }
                }
                return en.ToString();
            }
            return en.ToString();
        }


        /// <summary>
        /// Raises property changed notification
        /// </summary>
        /// <param name="name">Property name</param>
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local keeps a handler removed on another thread from
            // turning it null between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
            // Called whether or not anyone subscribes and after the outside handlers, so
            // PropertyChangedMY sees every name, including those raised while it is itself
            // running.
            PropertyChangedMY(this, new PropertyChangedEventArgs(name));
        }


        /// <summary>
        /// Changed property event notifying
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Static, so one transaction reference is shared by every DetailSettings instance; nothing
        /// in this class opens or closes it.
        /// </summary>
        public static Transaction SmartDetailsTransaction = null;

        /// <summary>
        /// Wraps the single category in a list and hands a DocumentContainer built from the
        /// UIApplication to ConnTypeSettings; EditInsertDetailFilterClicked feeds the result to the
        /// filter window.
        /// </summary>
        public List<IFilterBy<Element, Parameter, object>> CollectFrameElementAvailableFilters(UIApplication UiApplication, BuiltInCategory bic)
        {
            return ConnTypeSettings.CollectFrameElementAvailableFilters(new DocumentContainer(UiApplication),
                new List<BuiltInCategory>
                {
                    bic
                }
            );
        }

        /// <summary>
        /// The three structural categories are always present; pipe curves join them only when the
        /// tool type reports IsMepHanges, and the HashSet keeps each category once.
        /// </summary>
        public HashSet<BuiltInCategory> GetCategories()
        {
            HashSet<BuiltInCategory> output = new HashSet<BuiltInCategory>();
            output.Add(BuiltInCategory.OST_StructuralFraming);
            output.Add(BuiltInCategory.OST_StructuralFoundation);
            output.Add(BuiltInCategory.OST_StructuralColumns);

            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                output.Add(BuiltInCategory.OST_PipeCurves);
            }

            return output;
        }

        private ICommand _editInsertDetailFilterCommand { get; set; }
        [XmlIgnore]
        public ICommand EditInsertDetailFilterCommand
        {
            get
            {
                // Created on first read, so every later read returns the same command instance
                // unless the setter replaces it.
                if (_editInsertDetailFilterCommand == null)
                {
                    _editInsertDetailFilterCommand = new RelayCommandWithRS(EditInsertDetailFilterClicked);
                }

                return _editInsertDetailFilterCommand;
            }
            set
            {
                _editInsertDetailFilterCommand = value;
            }
        }

        /// <summary>
        /// Opens the three-filter dialog for the insert-detail filter. The parameter must be a
        /// SmartDetailsConfiguration, whose ElementCategory chooses the category whose filters are
        /// offered; any other value does nothing. Cancelling keeps the stored filters, and
        /// exceptions are swallowed.
        /// </summary>
        private void EditInsertDetailFilterClicked(object param)
        {
            try
            {
                if (param != null)
                {
                    SmartDetailsConfiguration config = param as SmartDetailsConfiguration;
                    if (config != null)
                    {
                        var ds = this;
                        // Runs before Filters[0] to Filters[2] are read below.
                        ds.Filter.CreateMissingFiltersIfNeeded();
                        ThreeFilterWindow wnd = new ThreeFilterWindow();

                        var filterWindowVM = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(
                            ds.CollectFrameElementAvailableFilters(MouseMoveChangeImageTabBase.UiApplication, SmartDetailSupportedCategories.GetBuiltInCategoryFromName(config.ElementCategory)));

                        // Only the first filter's result is kept: when SetValuesByConfig reports
                        // false for it, the window title shows that filter's guid.
                        bool found1 = PersitedFilterWithBooleanOperationManager<
                            Element, Parameter>.SetValuesByConfig(filterWindowVM.Filter1, ds.Filter.Filters[0]);
                        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filterWindowVM.Filter2, ds.Filter.Filters[1]);
                        PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filterWindowVM.Filter3, ds.Filter.Filters[2]);

                        wnd.DataContext = filterWindowVM;
                        if (!found1)
                        {
                            wnd.Title = string.Format("Filter not found - {0}", ds.Filter.Filters[0].FilterByGuid);
                        }

                        // A null dialog result counts as cancel, so the stored filters are left
                        // untouched.
                        if (wnd.ShowDialog().GetValueOrDefault(false))
                        {
                            // All three slots are replaced together from the window's view model.
                            ds.Filter.Filters[0] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filterWindowVM.Filter1);
                            ds.Filter.Filters[1] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filterWindowVM.Filter2);
                            ds.Filter.Filters[2] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filterWindowVM.Filter3);


                            // The active name follows the first filter's Criteria, whatever the
                            // other two hold.
                            ds.Filter.ActiveFilterName = ds.Filter.Filters[0].Criteria;
                        }
                    }
                }
            }
            catch
            { }
        }

    }
}
