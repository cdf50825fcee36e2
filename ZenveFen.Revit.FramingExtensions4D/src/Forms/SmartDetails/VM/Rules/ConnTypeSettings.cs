/*
 * Holds the connection-search settings of a smart-detail rule as bindable properties. Most setters
 * store a field and raise notifications for themselves and for the derived enable and visibility
 * flags that depend on them. PropertyChangedMY reacts to the ConnectionType, CategoryId,
 * ConnectToCategory and FamilySymbolID notifications by resetting dependent flags, the direction
 * and the type preview, so changing one setting can cascade into several others. Category and
 * family-type lookups read from the shared DetailSettings.doc document, and failures there are
 * swallowed. Members marked XmlIgnore are UI state or derived values that XmlSerializer leaves
 * out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Providers;
using ZenveFen.BimCore.Services.ElementFilterProviders;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.CommonControls;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules {
	public class ConnTypeSettings : TypeElementData {
		private ConnectionType _connectionType;
		private ConnectToCategory _connectToCategory = ConnectToCategory.StructuralFraming;
		private LTJoinsConnectionSubtype _ltJoinsConnectionSubtypeFilter;
		private ConnectionDirection _connectionDirection;
		private double _minimalSearchingDistance;
		/// <summary>
		/// Starts at 1 so a new rule has a non-zero maximum search distance, while the minimum
		/// starts at 0.
		/// </summary>
		private double _maximalSearchingDistance = 1;
		private string displayName="Layout Correction";
		private bool isEnabledMaximalGap = true;
		private bool _enabledGroupBox;
		private bool _isEnabled;
		private bool _isEnabledIntersectionFamily = true;
		private string _familyTypeName = "";
		private string _familyName = "";
		private bool _enabledIntersectionFamilyAndType;
		private bool _useOnlyIntersectionFamilyNotType;
		private string _familySymboUID = "";
		/// <summary>
		/// -1 means no family type is chosen; FamilySymbolId turns it into an ElementId and stores
		/// a null ElementId back as -1.
		/// </summary>
		private int _familySymbolID = -1;
		private DocumentsType _searchConnectedElementInDocument;
		private CutConnectedElementWithDetailType _cutConnectedElementWithDetailType;
		/// <summary>
		/// INVALID means no category restriction, in which case GetCategories falls back to every
		/// smart-detail connection category.
		/// </summary>
		private BuiltInCategory _category=BuiltInCategory.INVALID;
		private string _name = "";
		private ImageSource _typePreviewImage;
		/// <summary>
		/// Integer cache of the category id, refreshed whenever the CategoryId getter runs and set
		/// to the invalid id when the connection type becomes invalid; the Category setter does not
		/// update it.
		/// </summary>
		public int CategoryID=-1;
		private bool _doNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection;


		/// <summary>
		/// Native GDI call that releases the bitmap handle created by Bitmap.GetHbitmap when the
		/// type preview is built; without it each preview would keep a GDI handle alive.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);
		ConnectionFamilyTypeFilter _familyFilter = new ConnectionFamilyTypeFilter();
		public ConnectionFamilyTypeFilter Filter { get => _familyFilter; set => _familyFilter=value; }

		public ConnTypeSettings() {
			
		}




		public bool PlaceDetailsByConnectedElementDirection { get; set; }
		public bool PlaceDetailOnOppositeSideWhenLButt { get; set; }


		public bool DoNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection {
			get => _doNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection;
			set {
				_doNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection = value;
				OnPropertyChanged("CheckIntersectionToConnectionElementFromFoundPointInSearchDirection");
			}
		}

		public ConnectionType ConnectionType {
			get => _connectionType;
			set {
				_connectionType = value;
				OnPropertyChanged("ConnectionType");
			}
		}

		public ConnectionDirection ConnectionDirection {
			get {
				// The getter folds start/end variants into the plain direction and stores the
				// result, so the field can change on a read without any notification.
				if (_connectionDirection.IsStartOrEndConnectionVariation()) {
					_connectionDirection = _connectionDirection.ConvertToSimpleConnectionFromStartOrEndConnection();
				}

				return _connectionDirection;
			}
			// Besides its own name, the setter notifies every flag computed from the direction,
			// such as the L-butt option and the family browser.
			set {
				_connectionDirection = value;
				OnPropertyChanged("ConnectionDirection");
				OnPropertyChanged("EnabledConnectionFamilyBrowser");
				OnPropertyChanged("EnabledWallJoinsSubType");
				OnPropertyChanged("EnabledAdditionalChecks");
				OnPropertyChanged("EnabledPlaceDetailOnOppositeSideWhenLButt");
			}
		}

		public ConnectToCategory ConnectToCategory {
			get => _connectToCategory;
			set {
				_connectToCategory = value;
				OnPropertyChanged("ConnectToCategory");
				OnPropertyChanged("LabelMaximalSearchingDistance");
				
			}
		}


		public double MinimalSearchingDistance {
			get => _minimalSearchingDistance;
			set {
				_minimalSearchingDistance = value;
				OnPropertyChanged("MinimalSearchingDistance");
			}
		}

		public double MaximalSearchingDistance {
			get => _maximalSearchingDistance;
			set {
				_maximalSearchingDistance = value;
				OnPropertyChanged("MaximalSearchingDistance");

			}
		}
		[XmlIgnore]
		public string DisplayName { get => displayName; set => displayName = value; }
		[XmlIgnore]
		public string LabelMinimalSearchingDistance => GetLabelMinimalSearchingDistance();

		/// <summary>
		/// Faces connections get the gap caption and all other types the distance caption, both
		/// taken from the localized string table.
		/// </summary>
		string GetLabelMinimalSearchingDistance() {
			
			if (ConnectionType.IsFacesConnection()) return Ac.Mui.Localization.GetString("globalCaptionMinMaxGap");

			return Ac.Mui.Localization.GetString("globalCaptionMinMaxDistance");
		}
		[XmlIgnore]
		public string LabelMaximalSearchingDistance {
			// Same faces/other split as the minimum label, but with fixed English captions.
			get {
				if (ConnectionType.IsFacesConnection()) {
					return "Min Solid Depth";
				}
				return "Max Distance";
			}
		}

		public bool IsEnabledMaximalGap {
			get => isEnabledMaximalGap;
			set {
				isEnabledMaximalGap = value;
				OnPropertyChanged("IsEnabledMaximalGap");
			}
		}


		[XmlIgnore]
		public bool EnabledGroupBox {
			get => _enabledGroupBox;
			set {
				_enabledGroupBox = value;
				OnPropertyChanged("EnabledGroupBox");
			}
		}
		[XmlIgnore]
		public bool IsEnabled {
			get => _isEnabled;
			set {
				_isEnabled = value;
				OnPropertyChanged("IsEnabled");
				OnPropertyChanged("EnabledConnectionDirection");
			}
		}
		[XmlIgnore]
		public bool EnabledConnectionDirection {
			get {
				
				// Direction choice is enabled only for enabled rules whose connection type is not
				// a faces connection.
				return IsEnabled && !ConnectionType.IsFacesConnection();
			}
			set {
				_isEnabled = value;
				OnPropertyChanged("IsEnabled");
			}
		}
		[XmlIgnore]
		public bool EnabledWallJoinsSubType => IsEnabled && ConnectionType == ConnectionType.WallJoins;
		[XmlIgnore]
		public bool IsEnabledIntersectionFamily {
			get => _isEnabledIntersectionFamily;
			set {
				_isEnabledIntersectionFamily = value;
				OnPropertyChanged("IsEnabledIntersectionFamily");
			}
		}

		/// <summary>
		/// Serialized flag that several derived flags read; the setter notifies each of them so
		/// bound controls re-evaluate together.
		/// </summary>
		public bool EnabledIntersectionFamilyAndType {
			get => _enabledIntersectionFamilyAndType;
			set {
				_enabledIntersectionFamilyAndType = value;
				OnPropertyChanged("EnabledIntersectionFamilyAndType");
				
				OnPropertyChanged("EnabledIntersectionCategory");
				
				OnPropertyChanged("VisibleConnectionDirection");
				OnPropertyChanged("EnabledPlaceDetailOnOppositeSideWhenLButt");
				OnPropertyChanged("EnabledSearchInProject");
				OnPropertyChanged("EnabledConnectionFamilyBrowser");
				
			}
		}
		[XmlIgnore]
		public bool EnabledSearchInProject => EnabledIntersectionFamilyAndType;

		[XmlIgnore]
		public bool VisibleConnectionDirection => EnabledIntersectionFamilyAndType || ConnectionType.IsFacesConnection();
		[XmlIgnore]
		public bool EnabledIntersectionCategory => EnabledIntersectionFamilyAndType && !ConnectionType.IsLtJoins();
		/// <summary>
		/// Depends on the category, not on the connection type: only categories that
		/// SmartDetailsGlobalSettings accepts as family-instance categories allow browsing for a
		/// connection family.
		/// </summary>
		[XmlIgnore]
		public bool EnabledConnectionFamilyBrowser => SmartDetailsGlobalSettings.IsFamilyInstanceCategorie(CategoryId);
		[XmlIgnore]
		public bool EnabledAdditionalChecks => EnabledIntersectionFamilyAndType && !ConnectionType.IsLtJoins();

		/// <summary>
		/// True only when family/type selection is enabled, the type is an LT join and the
		/// direction is an L-butt connection; the direction comes through the getter, which has
		/// already simplified start/end variants.
		/// </summary>
		[XmlIgnore]
		public bool EnabledPlaceDetailOnOppositeSideWhenLButt => EnabledIntersectionFamilyAndType &&

																 ConnectionType.IsLtJoins() &&
																 ConnectionDirection.IsLButtConnection();

		public string FamilyTypeName {
			get => _familyTypeName;
			set => _familyTypeName = value;
		}

		public string FamilyName {
			get => _familyName;
			set => _familyName = value;
		}
		

		public string FamilySymboUID {
			get => _familySymboUID;
			set {
				_familySymboUID = value;
				OnPropertyChanged("FamilySymboUID");
			}
		}

		public int FamilySymbolID {
			get => _familySymbolID;
			set {
				_familySymbolID = value;
				OnPropertyChanged("FamilySymbolID");
				
			}
		}

		public bool RefreshSource { get; set; }

		[XmlIgnore]
		public ElementId FamilySymbolId {
			// Built from the integer field on each read, so -1 yields an id equal to
			// ElementId.InvalidElementId.
			get => new ElementId(FamilySymbolID);
			set {
				// A null id is stored as -1; any id, including the invalid one, then triggers
				// UpdateTypeInfo against the shared document.
				_familySymbolID = value != null ? value.IntegerValue : -1;
				UpdateTypeInfo(DetailSettings.doc);
			}
		}

		/// <summary>
		/// Fills the UID, family name and type name from the element that
		/// GetElementFromDocumentOrLinkedDocuments returns for FamilySymbolId; any other element
		/// kind leaves them unchanged.
		/// </summary>
		public void UpdateTypeInfo(Document doc) {
			try {
				var element = doc.GetElementFromDocumentOrLinkedDocuments(FamilySymbolId);
				if (element is FamilySymbol) {
					var symbol = element as FamilySymbol;
					if (symbol != null) {
						FamilySymboUID = symbol.UniqueId;
						FamilyName = symbol.Family.Name;
						FamilyTypeName = symbol.Name;
					}
				}
				// FamilySymbol derives from ElementType, so a family symbol passes this check too
				// and the values written here replace those from the block above.
				if (element is ElementType) {
					var type = element as ElementType;
					FamilySymboUID = type.UniqueId;
					FamilyName = type.FamilyName;
					FamilyTypeName = type.Name;

				}
				// Raised once after the names are set; an exception anywhere above skips it and
				// leaves whatever names were already written.
				OnPropertyChanged("FamilySymbolID");
			}
			catch {
			}

		}


		[XmlIgnore]
		public ElementId CategoryId
		{
			get {
				// Each read also refreshes the public CategoryID cache.
				var cat = new ElementId(_category);
				CategoryID = cat.IntegerValue;

				return cat;
			}
			set {
				// A null value or the category already stored is ignored, so no CategoryId
				// notification is raised and the chosen family type stays.
				if (value != null && (int)_category != value.IntegerValue)
				{
					_category = (BuiltInCategory) value.IntegerValue;
					// The name lookup uses the shared document; if it throws, _name keeps its old
					// value while _category and the notification still change.
					try {
					if (_category != BuiltInCategory.INVALID)
					{
						_name = DetailSettings.doc.Settings.Categories[_category]
							.Name;
					}
					else
					{
						_name = "";
					}
					}
					catch
					{

					}

					OnPropertyChanged("CategoryId");
				}
			}
		}

		public BuiltInCategory Category {
			get => _category;
			// Unlike CategoryId, this setter raises no notification and skips the name lookup
			// while no document is loaded.
			set {
				_category = value;
				try {
					if (DetailSettings.doc != null) {
						if (_category != BuiltInCategory.INVALID) {
							_name = DetailSettings.doc.Settings.Categories[_category]
							.Name;
						}
						else {
							_name = "";
						}
					}

				}
				catch {

				}
			}
		}

		public bool UseOnlyIntersectionFamilyNotType {
			get => _useOnlyIntersectionFamilyNotType;
			set {
				_useOnlyIntersectionFamilyNotType = value;
				OnPropertyChanged("UseOnlyIntersectionFamilyNotType");
			}
		}

		public bool DoNotPlaceDetailInPointIfAnotherDetailExists { get; set; }

		public CutConnectedElementWithDetailType CutConnectedElementWithDetailType {
			get => _cutConnectedElementWithDetailType;
			set {
				_cutConnectedElementWithDetailType = value;
				OnPropertyChanged("CutConnectedElementWithDetailType");
			}
		}

		public DocumentsType SearchConnectedElementInDocument {
			get {
				// LT joins always report the current document; the stored choice is kept and
				// returned again for other connection types.
				if (ConnectionType.IsLtJoins()) return DocumentsType.CurrentDocument;
				return _searchConnectedElementInDocument;
			}
			set {
				_searchConnectedElementInDocument = value;
				OnPropertyChanged("SearchConnectedElementInDocument");
			}
		}

		/// <summary>
		/// Each branch reacts to one property name; the whole body sits in one try block, so an
		/// exception silently stops the remaining steps of that branch.
		/// </summary>
		public override void PropertyChangedMY(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.PropertyChangedMY(sender, e);
			var prop = e.PropertyName;
			try {
				if (prop == "ConnectionType") {
					// An invalid type disables the rule and its options and resets the direction
					// to Top; only the CategoryID cache is cleared, not the stored category.
					if (!ConnectionType.IsValidConnection()) {
						IsEnabled = false;
						IsEnabledMaximalGap = false;
						EnabledIntersectionFamilyAndType = false;
						IsEnabledIntersectionFamily = false;
						EnabledIntersectionFamilyAndType = false;
						CategoryID = ElementId.InvalidElementId.IntegerValue;
						ConnectionDirection = ConnectionDirection.Top;
					}
					else {
						IsEnabled = true;
						// Choosing an intersection family is enabled only once a category is set.
						if (CategoryId != ElementId.InvalidElementId)
							IsEnabledIntersectionFamily = true;
						else
							IsEnabledIntersectionFamily = false;
						
						// Top-and-bottom faces use the maximal gap instead of a family/type
						// choice; every other valid type does the reverse.
						if (ConnectionType == ConnectionType.TopAndBottomFaces) {
							EnabledIntersectionFamilyAndType = false;

							IsEnabledMaximalGap = true;
						}

						else {
							EnabledIntersectionFamilyAndType = true;
							IsEnabledMaximalGap = false;
						}
					}
					// Validation runs after the flags are set and before the direction is forced
					// below, so it sees the direction from before that switch.
					new ConnTypeSettingsValidator().Validate(this);

					OnPropertyChanged("ConnectionDirection");
					OnPropertyChanged("LabelMaximalSearchingDistance");
					OnPropertyChanged("LabelMinimalSearchingDistance");
					
					// Top-and-bottom faces need the TopAndBottom direction; the check avoids
					// assigning and notifying when it is already set.
					if (ConnectionType == ConnectionType.TopAndBottomFaces && ConnectionDirection != ConnectionDirection.TopAndBottom) {
						ConnectionDirection = ConnectionDirection.TopAndBottom;
					}
				}
				if (prop == "CategoryId") {
					// A new category drops the chosen type; assigning the invalid id also reruns
					// UpdateTypeInfo with it.
					FamilySymbolId = ElementId.InvalidElementId;


					EnabledIntersectionFamilyAndType = true;


					// Top-and-bottom faces override the enable set just above and use the maximal
					// gap instead.
					if(ConnectionType == ConnectionType.TopAndBottomFaces) {
						EnabledIntersectionFamilyAndType = false;
						IsEnabledMaximalGap = true;
					}
				}

				if (prop == "ConnectToCategory") {
					if(ConnectionType == ConnectionType.TopAndBottomFaces) {
						OnPropertyChanged("Location");
						IsEnabledMaximalGap = true;
						EnabledIntersectionFamilyAndType = false;
						if (ConnectionType == ConnectionType.TopAndBottomFaces && ConnectionDirection != ConnectionDirection.TopAndBottom) {
							ConnectionDirection = ConnectionDirection.TopAndBottom;
						}
					}
					else {
						IsEnabledMaximalGap = false;
						if (ConnectionType.IsValidConnection())
							EnabledIntersectionFamilyAndType = true;
						else
							EnabledIntersectionFamilyAndType = false;
						// Leaving top-and-bottom faces drops face-only directions back to Top, so
						// the rule does not keep a faces direction after the switch.
						if (ConnectionDirection.IsFacesStrict() || ConnectionDirection==ConnectionDirection.TopAndBottomOwnFaces)
							ConnectionDirection = ConnectionDirection.Top;
					}
					
					OnPropertyChanged("ConnectionDirection");
				}

				if (prop == "FamilySymbolID") {

					// The preview is rebuilt only when the element found in the shared document is
					// a FamilySymbol; other element kinds leave the previous preview, while an
					// invalid id or no document clears it.
					if (FamilySymbolId != ElementId.InvalidElementId) {
						if (DetailSettings.doc != null) {
							var element = CollectorUtils.GetElement(DetailSettings.doc, FamilySymbolId);
							var ftype = element as FamilySymbol;
							if (ftype != null) {

								// Requests a 96x96 preview; the using block disposes the Bitmap,
								// but its GDI handle needs the separate DeleteObject call in the
								// finally block, which runs even if creating the BitmapSource
								// fails.
								using(var bitmap = ftype.GetPreviewImage(new Size(96, 96))) {

									if(bitmap != null) {
										
										var ip = bitmap.GetHbitmap();
										try {

											TypePreviewImage = Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(96, 96));
										}
										finally {
											try {
												DeleteObject(ip);
											}
											catch {

											}
										}


									}
									else {
										TypePreviewImage = null;
									}

								}
								
							}
						}
						else {

							TypePreviewImage = null;


						}

					}
					else {
						TypePreviewImage = null;
					}

				}


			}
			catch {
				
			}
		}
		[XmlIgnore]
		public ImageSource TypePreviewImage {
			get => _typePreviewImage;
			set {
				_typePreviewImage = value;
				OnPropertyChanged("TypePreviewImage");
			}
		}

		public LTJoinsConnectionSubtype LtJoinsConnectionSubtypeFilter {
			get => _ltJoinsConnectionSubtypeFilter;
			set {
				_ltJoinsConnectionSubtypeFilter = value;
				OnPropertyChanged("LtJoinsConnectionSubtypeFilter");
			}
		}

		/// <summary>
		/// Uses the categories from GetCategories and a DocumentContainer built from the running
		/// application.
		/// </summary>
		public List<IFilterBy<Element, Parameter,object>> CollectFrameElementAvailableFilters(UIApplication UiApplication) {
			return CollectFrameElementAvailableFilters(new DocumentContainer(UiApplication), GetCategories().ToList());
		}
		/// <summary>
		/// Builds the filters offered for the given categories from a provider fed with a category
		/// filter provider and an empty element filter.
		/// </summary>
		public static List<IFilterBy<Element, Parameter,object>> CollectFrameElementAvailableFilters(DocumentContainer docH,
																					  List<BuiltInCategory>
																							  parametersOfElementCategories
		) {
			AvailableFiltersByParamInfoFromCategoriesProvider filters;

			filters =
				new AvailableFiltersByParamInfoFromCategoriesProvider(docH
					, new CategoryNotTypeElementsFilterProvider(false)
					, new EmptyFilter<Element>());

			return filters.Provide(parametersOfElementCategories);
		}
		public HashSet<BuiltInCategory> GetCategories() {

			// Starts from all smart-detail connection categories; a set Category replaces them
			// with a one-item set, e.g. OST_StructuralFraming gives just that category.
			var categories = new HashSet<BuiltInCategory>(SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories());
			if(Category != BuiltInCategory.INVALID) {

				categories = new HashSet<BuiltInCategory> { Category };
			}
			return categories;
		}
	}
}
