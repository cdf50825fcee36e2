using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
	{
	/// <summary>
	/// Pairs a piece's placement in a join with a member type picked by layer depth.
	/// </summary>
	public class CustomJoinItemWithType : INotifyPropertyChanged, ICmbBoxRevit
		{
		#region Fields and properties

		/// <summary>
		/// Combo box UI state, kept out of the XML.
		/// </summary>
		[XmlIgnore]
		public ComboBoxRevitVM ComboBoxRevitVMDataContext { get; set; } = new ComboBoxRevitVM();

		ItemInJoinVm _joinItemDefinition = new ItemInJoinVm();

		SerializedTypeByDepth _typeDefinition = new SerializedTypeByDepth();

		#endregion


		#region Constructors

		public CustomJoinItemWithType()
			{
			AttachJoinedItemInnerPropertiesChangedEvent();
			}

		/// <summary>
		/// Copies both parts, so edits to the copy do not reach the source.
		/// </summary>
		public CustomJoinItemWithType(CustomJoinItemWithType from) : this()
			{
			TypeDefinition = new SerializedTypeByDepth(from.TypeDefinition);
			JoinItemDefinition = new ItemInJoinVm(from.JoinItemDefinition);
			}

		#endregion

		public ItemInJoinVm JoinItemDefinition
			{
			get => _joinItemDefinition;
			set
				{
				_joinItemDefinition = value;
				AttachJoinedItemInnerPropertiesChangedEvent();
				}
			}

		/// <summary>
		/// Setting this raises no PropertyChanged.
		/// </summary>
		public SerializedTypeByDepth TypeDefinition { get => _typeDefinition;
			set => _typeDefinition = value; }

		/// <summary>
		/// Součást INotifyPropertyChanged
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
			{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}

		/// <summary>
		/// Pokud se něco změní v JoinItemDefinition, tak ohlaš i v samotném povrdku
		/// </summary>
		public void JoinItemDefinitonInerPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
			// Forwards with the inner item as sender and its property name unchanged, and a null e
			// gives a null name.
			PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(e?.PropertyName));
			}

		private void AttachJoinedItemInnerPropertiesChangedEvent()
			{
			if (JoinItemDefinition != null)
				{
				// Removing first keeps exactly one subscription when the same item is assigned
				// again.
				JoinItemDefinition.PropertyChanged -= JoinItemDefinitonInerPropertyChanged; //odeber event
				JoinItemDefinition.PropertyChanged += JoinItemDefinitonInerPropertyChanged; //přidej event
				}
			}

		#region Public Methods

		/// <summary>
		/// Vrací šířku kusu dřeva ve směru levá-pravá, neboli šířku kusu dřeva v místě osazení do joinu
		/// </summary>
		public double GetItemSideWidth(Document doc, double currentLayerWidth)
			{
			//Nezapomeň že se kusy mohou otáčet
			FamilySymbol fs = TypeDefinition?.GetSymbol(doc, currentLayerWidth);
			// Without an item definition the piece counts as not rotated.
			return GetDimensionInLeftToRightAxis(fs, JoinItemDefinition?.Rotate90 ?? false);
			}

		/// <summary>
		/// Metoda vrací šířku kusu dřeva ve směru levá-pravá v závislosti na tom jestli se otáčí nebo ne
		/// </summary>
		private static double GetDimensionInLeftToRightAxis(FamilySymbol fs, bool rotate90)
			{
			// A piece turned 90 degrees presents its H across the join instead of its B.
			if (rotate90) return FramingBeamUtils.GetH(fs);
			return FramingBeamUtils.GetB(fs);
			}

		#endregion
		}
	}
