/*
 * Holds the ordered list of dimensionable item types, each with an on/off state, together with its
 * text note, mark and corner-joining settings, and offers move up and move down commands so a list
 * editor can reorder it. Reading Priority also inserts item types that are absent from a list
 * loaded from older settings, so code that needs the completed list reads the property.
 * GetPriority gives consumers the list in reverse order, and GetCopy builds an independent copy
 * for editing. The SmartDimensions item's OnOff is linked to a smart dimensions configuration both
 * ways: WireSmartDimensionOnOffChanged forwards its changes to a callback, and
 * UseSmartDimensionsConfigurationChanged pushes the configuration's flag into it.
 * CustomBuiltinParameterItem names one parameter source and reads that parameter's value from the
 * first element of a list.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensionMarks;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Utilities;
using ZenveFen.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Castle.Components.DictionaryAdapter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using LabelUtils = Autodesk.Revit.DB.LabelUtils;
using Point = System.Windows.Point;
using System.Windows.Input;
using ZenveFen.ElementUtils;
using System.Windows.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
public class DimensionableItemPrioritys : TextNoteGeneralSettingsBase, INotifyPropertyChanged
{
    public DimensionableItemPrioritys()
    {
    }

    /// <summary>
    /// Fills the list with the defaults from InitDefautPriority whatever the flag's value. The
    /// parameterless constructor leaves the list empty, and AddPrioritiesIfMissing adds nothing to
    /// an empty list.
    /// </summary>
    public DimensionableItemPrioritys(bool initDefault)
    {
        priority = InitDefautPriority();
    }

    /// <summary>
    /// Builds a new list on each call, so callers can change it freely. Items are listed in rising
    /// priority number, and GetPriority later reverses this order.
    /// </summary>
    public static List<PriorityItemOnOff<DimensionableItemType>> InitDefautPriority()
    {
        bool useParamDefault = true;

        var priorityItems = new List<PriorityItemOnOff<DimensionableItemType>>
            {
                new PriorityItemOnOff<DimensionableItemType>(3 , DimensionableItemType.Rebar                , useParamDefault),
                new PriorityItemOnOff<DimensionableItemType>(3 , DimensionableItemType.CutOpeningByDepth    , useParamDefault),
                new PriorityItemOnOff<DimensionableItemType>(4 , DimensionableItemType.CutOpeningNonStandart, useParamDefault),
                new PriorityItemOnOff<DimensionableItemType>(6 , DimensionableItemType.ClosedLoopHoles      , useParamDefault),
                new PriorityItemOnOff<DimensionableItemType>(7 , DimensionableItemType.CutHole              , useParamDefault),
                new PriorityItemOnOff<DimensionableItemType>(9 , DimensionableItemType.Openings             , useParamDefault),

                new PriorityItemOnOff<DimensionableItemType>(10, DimensionableItemType.SmartDimensions       , useParamDefault),
                new PriorityItemOnOff<DimensionableItemType>(11, DimensionableItemType.HostedSteelElements   , useParamDefault),
                new PriorityItemOnOff<DimensionableItemType>(12, DimensionableItemType.HostedElements       , useParamDefault),

                new PriorityItemOnOff<DimensionableItemType>(13, DimensionableItemType.HostedMasses       , useParamDefault),
                new PriorityItemOnOff<DimensionableItemType>(14, DimensionableItemType.GravityPoint        , useParamDefault),
                new PriorityItemOnOff<DimensionableItemType>(15, DimensionableItemType.Grid                , useParamDefault),
                    new PriorityItemOnOff<DimensionableItemType>(16, DimensionableItemType.TotalDimenison      , useParamDefault){Quantity = false, DimensionName = ""} }; // Total Dimension should be the last item always
        return priorityItems;
    }



    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged(string name)
    {
        var handler = PropertyChanged;
        handler?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    #endregion

    private DimensionTypeConfigItem _dimensionTextNoteType = new DimensionTypeConfigItem();
    public DimensionTypeConfigItem DimensionTextNoteType
    {
        get { return _dimensionTextNoteType; }
        set { _dimensionTextNoteType = value; }
    }


    #region Rising sequence of priority methods
    private ICommand _moveDown;

    /// <summary>
    /// XmlIgnore keeps the command out of serialized settings. It is created on first read and then
    /// cached.
    /// </summary>
    [XmlIgnore]
    public ICommand MoveDown      //Перемещает позицию вниз
    {
        get
        {
            if (_moveDown == null)
            {
                // CanExecute is evaluated on each query, so the command is enabled only while a
                // selected item is not already last.
                _moveDown = new RelayCommandWithRS(
                    param => MoveItemDown(),
                    param => IsAnySelectedForMoveDown(null)
                    );
            }
            return _moveDown;
        }
        set { _moveDown = value; }
    }


    public bool IsAnySelectedForMoveDown(object command)  // Проверяется снизу относительно выделенного в списке
    {
        try
        {
            // Find returns the first selected item, so when several are selected only the topmost
            // moves. With none selected the result is null and the method returns false.
            var selectedPriorityItem = Priority.Find(x => x.IsSelected);
            if (selectedPriorityItem != null)
            {
                var currentPosition = Priority.IndexOf(selectedPriorityItem);
                var hasUpperItem = currentPosition < Priority.Count - 1;
                return hasUpperItem;
            }
        }
        catch { }
        return false;
    }

    private void MoveItemDown()
    {
        try
        {
            var selectedPriorityItem = Priority.Find(x => x.IsSelected);
            if (selectedPriorityItem != null)
            {
                var currentPosition = Priority.IndexOf(selectedPriorityItem);
                // Post-increment: newPosition keeps the selected index and currentPosition becomes
                // the index below it. Example: a selection at 2 gives newPosition 2 and
                // currentPosition 3, and the two writes swap items 2 and 3, moving the selection
                // down one place. On the last item the index is out of range and the catch ends
                // the move.
                var newPosition = currentPosition++;
                var selectedItem = Priority[newPosition];
                priority[newPosition] = priority[currentPosition];
                priority[currentPosition] = selectedItem;
                // Replacing the list with a new instance, passing through null first, raises
                // PropertyChanged twice so a bound view reloads the reordered items. The items
                // themselves stay the same objects.
                var priorityWithFixedArray = new List<PriorityItemOnOff<DimensionableItemType>>(this.Priority);
                this.Priority = null;
                this.Priority = priorityWithFixedArray;
            }
        }
        catch { }
    }

    private ICommand _moveUp;
    [XmlIgnore]
    public ICommand MoveUp     //Перемещает позицию вверх
    {
        get
        {
            if (_moveUp == null)
            {
                _moveUp = new RelayCommandWithRS(
                    param => MoveItemUp(),
                    param => IsAnySelectedForMoveUp(null)
                    );
            }
            return _moveUp;
        }
        set { _moveUp = value; }
    }

    public bool IsAnySelectedForMoveUp(object command)  // Проверяется сверху относительно выделенного в списке
    {
        try
        {
            var selectedPriorityItem = Priority.Find(x => x.IsSelected);
            if (selectedPriorityItem != null)
            {
                var currentPosition = Priority.IndexOf(selectedPriorityItem);
                var hasLowerItem = currentPosition != 0;
                return hasLowerItem;
            }
        }
        catch { }
        return false;
    }


    private void MoveItemUp()
    {
        try
        {
            var selectedPriorityItem = Priority.Find(x => x.IsSelected);
            if (selectedPriorityItem != null)
            {
                var currentPosition = Priority.IndexOf(selectedPriorityItem);
                // Post-decrement mirrors MoveItemDown. A selection at 2 gives newPosition 2 and
                // currentPosition 1, and the swap moves it to index 1.
                var newPosition = currentPosition--;
                var selectedItem = Priority[newPosition];
                priority[newPosition] = priority[currentPosition];
                priority[currentPosition] = selectedItem;
                var priorityWithFixedArray = new List<PriorityItemOnOff<DimensionableItemType>>(this.Priority);
                this.Priority = null;
                this.Priority = priorityWithFixedArray;
            }
        }
        catch { }
    }
    #endregion


    private DimensionMarksVm markComments = new DimensionMarksVm();
    public DimensionMarksVm MarkComments
    {
        get { return markComments; }
        // Every assignment, including the one in GetCopy, synchronizes the selected marks with the
        // available ones in the new object.
        set
        {
            markComments = value; 
            markComments.SynchronizeSelectedWithAvailabale();
        }
    }

    public List<PriorityItemOnOff<DimensionableItemType>> GetPriority()
    {
        // Returns a new list in reverse order, so the last item (TotalDimenison in the default
        // layout) comes first. Reordering the result leaves Priority unchanged, although the item
        // objects are shared.
        return Priority.Reverse<PriorityItemOnOff<DimensionableItemType>>().ToList();
    }
    /// <summary>
    /// Backing list. The move methods index it directly after reading Priority, which has already
    /// run AddPrioritiesIfMissing on it.
    /// </summary>
    List<PriorityItemOnOff<DimensionableItemType>> priority = new List<PriorityItemOnOff<DimensionableItemType>>();

    public List<PriorityItemOnOff<DimensionableItemType>> Priority
    {
        get
        {
            // The getter mutates the stored list: any read may insert items, so a list from older
            // settings gains the newer item types on first access.
            AddPrioritiesIfMissing(priority);
            return priority;
        }
        set
        {
            priority = value;
            OnPropertyChanged("Priority");
        }
    }

    /// <summary>
    /// Each missing type is inserted next to an anchor item. The order of the checks matters:
    /// GravityPoint is added before Grid, which is placed in front of it, and HostedSteelElements
    /// before SmartDimensions, which is placed in front of that.
    /// </summary>
    private void AddPrioritiesIfMissing(List<PriorityItemOnOff<DimensionableItemType>> priority)
    {
        try
        {
            // A null or empty list is left as it is.
            if (priority != null && priority.Count > 0)
            {
                if (priority.All(x => x.Item != DimensionableItemType.HostedMasses))
                {
                    // Count - 1 places HostedMasses just before the current last item.
                    priority.Insert(priority.Count - 1, new PriorityItemOnOff<DimensionableItemType>(11, DimensionableItemType.HostedMasses, true));
                }
                if (priority.All(x => x.Item != DimensionableItemType.GravityPoint))
                {
                    try
                    {
                        // FindIndex returns -1 when TotalDimenison is absent. Insert then throws,
                        // and the inner catch skips only this item, so the later checks still run.
                        var itemGravityPointPos = priority.FindIndex(x => x.Item == DimensionableItemType.TotalDimenison);
                        var gravityPointItem = new PriorityItemOnOff<DimensionableItemType>(13, DimensionableItemType.GravityPoint, true);
                        priority.Insert(itemGravityPointPos, gravityPointItem);
                    }
                    catch { }
                }

                if (priority.All(x => x.Item != DimensionableItemType.HostedSteelElements))
                {
                    try
                    {
                        // Places HostedSteelElements immediately before HostedElements.
                        var itemHostedElementsPos = priority.FindIndex(x => x.Item == DimensionableItemType.HostedElements);
                        var HostedSteelElementsItem = new PriorityItemOnOff<DimensionableItemType>(13, DimensionableItemType.HostedSteelElements, true);
                        priority.Insert(itemHostedElementsPos, HostedSteelElementsItem);
                    }
                    catch { }
                }

                if (priority.All(x => x.Item != DimensionableItemType.Grid))
                {
                    try
                    {
                        // Grid goes directly before GravityPoint, which the step above has already
                        // inserted if it was missing.
                        var itemHostedElementsPos = priority.FindIndex(x => x.Item == DimensionableItemType.GravityPoint);
                        var HostedSteelElementsItem = new PriorityItemOnOff<DimensionableItemType>(13, DimensionableItemType.Grid, true);
                        priority.Insert(itemHostedElementsPos, HostedSteelElementsItem);
                    }
                    catch { }
                }

                if (priority.All(x => x.Item != DimensionableItemType.SmartDimensions))
                {
                    try
                    {
                        // SmartDimensions goes directly before HostedSteelElements. If that anchor
                        // is absent, the -1 index throws and the item is skipped.
                        var itemHostedElementsPos = priority.FindIndex(x => x.Item == DimensionableItemType.HostedSteelElements);
                        var HostedSteelElementsItem = new PriorityItemOnOff<DimensionableItemType>(13, DimensionableItemType.SmartDimensions, true)
                        {
                            Quantity = false,
                            DimensionName = ""
                        };
                        priority.Insert(itemHostedElementsPos, HostedSteelElementsItem);
                    }
                    catch { }
                }
            }
        }
        catch
        { }
    }


    private JoinDimensionsInCorners _notePositioningSettings = new JoinDimensionsInCorners();


    public JoinDimensionsInCorners NotePositioningSettings
    {
        get { return _notePositioningSettings; }
        set { _notePositioningSettings = value; }
    }


    public DimensionableItemPrioritys GetCopy()
    {
        // MemberwiseClone shares reference members, so the priority list and the two settings
        // objects are replaced with copies, and the cached commands are cleared so the copy builds
        // its own. DimensionTextNoteType and the callback stay shared with the source.
        var copy = (DimensionableItemPrioritys)MemberwiseClone();
        copy._moveDown = null;
        copy._moveUp = null;
        copy.Priority = GetPrioritiesCopy(Priority);
        copy.MarkComments = MarkComments.GetCopy();
        copy.NotePositioningSettings = NotePositioningSettings.GetCopy();
        return copy;
    }
    /// <summary>
    /// Copies each item through its own GetCopy, so edits to the copied items leave the originals
    /// untouched. A null original throws from the foreach.
    /// </summary>
    public List<PriorityItemOnOff<DimensionableItemType>> GetPrioritiesCopy(List<PriorityItemOnOff<DimensionableItemType>> original)
    {
        var prioritiesCopy = new List<PriorityItemOnOff<DimensionableItemType>>();
        foreach (var item in original)
        {
            prioritiesCopy.Add(item.GetCopy());
        }

        return prioritiesCopy;
    }

    /// <summary>
    /// Not serialized. The owner sets it to learn when the SmartDimensions item is switched on or
    /// off.
    /// </summary>
    [XmlIgnore]
    public Action<bool> SmartDimensionItemOnOffChangeCallback;

    /// <summary>
    /// Subscribes only the SmartDimensions item present at call time, using the handler built by
    /// EventHandlerUtils.MakeWeakSpecial. The lambda passed to it is the action that removes that
    /// handler. Each call adds another subscription, and items inserted later are not wired.
    /// </summary>
    public void WireSmartDimensionOnOffChanged()
    {
        try
        {
            var smartDimensionsItem = Priority.FirstOrDefault(x => x.Item == DimensionableItemType.SmartDimensions);
            if (smartDimensionsItem != null)
            {
                smartDimensionsItem.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(SmartDimensionsItemOnPropertyChanged, (h) =>
                {
                    smartDimensionsItem.PropertyChanged -= h;
                });
            }
        }
        catch { }
    }

    private void SmartDimensionsItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            // Only OnOff changes reach the callback. The sender is the item itself, and its new
            // value is passed on.
            if (e?.PropertyName == nameof(PriorityItemOnOff<DimensionableItemType>.OnOff))
            {
                SmartDimensionItemOnOffChangeCallback?.Invoke((sender as PriorityItemOnOff<DimensionableItemType>).OnOff);
            }
        }
        catch { }
    }
    public void UseSmartDimensionsConfigurationChanged(DisplayModelComboboxSmartDimensionsConfigurationsVm smartDimensions)
    {
        try
        {
            if (smartDimensions != null)
            {
                var smartDimensionsItem = Priority.FirstOrDefault(x => x.Item == DimensionableItemType.SmartDimensions);
                // Writing only when the values differ avoids setting the same value again. If the
                // item reports OnOff changes, a wired handler then forwards the new value to
                // SmartDimensionItemOnOffChangeCallback.
                if (smartDimensionsItem != null && smartDimensionsItem.OnOff != smartDimensions.UseSmartDimensionCofiguration)
                {
                    smartDimensionsItem.OnOff = smartDimensions.UseSmartDimensionCofiguration;
                }
            }
        }
        catch { }
    }
}




/// <summary>
/// Identifies one parameter by one of three sources, checked in this order: CustomBuiltinParameter
/// when not INVALID, then BuiltinParameter when not INVALID, then SharedParameter by name. GetName,
/// EnumID and GetValueFromElements all follow this order.
/// </summary>
public class CustomBuiltinParameterItem : INotifyPropertyChanged
{
    private BuiltInParameter _builtinParameter = BuiltInParameter.INVALID;
    private CustomBuiltInParameters _customBuiltinParameter = CustomBuiltInParameters.INVALID;
    private string _sharedParameter = "";

    public CustomBuiltInParameters CustomBuiltinParameter
    {
        get { return _customBuiltinParameter; }
        set { _customBuiltinParameter = value; }
    }

    public BuiltInParameter BuiltinParameter
    {
        get { return _builtinParameter; }
        set { _builtinParameter = value; }
    }

    public string DisplayName
    {
        get { return GetName(); }
    }

    /// <summary>
    /// When no source is set, the last return formats the INVALID custom value.
    /// </summary>
    public string GetName()
    {
        if (CustomBuiltinParameter == CustomBuiltInParameters.INVALID && BuiltinParameter != BuiltInParameter.INVALID)
        {
            return LabelUtils.GetLabelFor(BuiltinParameter);
        }
        else if (CustomBuiltinParameter == CustomBuiltInParameters.INVALID && !string.IsNullOrWhiteSpace(SharedParameter))
        {
            return SharedParameter;
        }
        return MultilangEnumerationConv.GetMultilanguageString(CustomBuiltinParameter);
    }

    /// <summary>
    /// One string that stands for whichever source is set. XmlIgnore leaves serialization to the
    /// three underlying properties.
    /// </summary>
    [XmlIgnore]
    public string EnumID
    {
        get
        {
            int enumId = (int)CustomBuiltinParameter;
            if (CustomBuiltinParameter == CustomBuiltInParameters.INVALID && BuiltinParameter != BuiltInParameter.INVALID)
            {
                enumId = (int)BuiltinParameter;
            }
            // The shared name is returned only when both enums are INVALID. Otherwise the numeric
            // enumId is returned, which is INVALID's number when nothing at all is set.
            if (!string.IsNullOrWhiteSpace(SharedParameter) && CustomBuiltinParameter == CustomBuiltInParameters.INVALID && BuiltinParameter == BuiltInParameter.INVALID)
            {
                return SharedParameter;
            }
            return enumId.ToString();
        }
        set
        {
            int enumId;
            // Any integer string is taken as an enum value. Defined BuiltInParameter values take
            // priority, and every other integer becomes a CustomBuiltInParameters value, defined
            // or not. SharedParameter is not cleared on this path, but the enum now set takes
            // precedence over it.
            if (int.TryParse(value, out enumId))
            {
                if (Enum.IsDefined(typeof(BuiltInParameter), enumId))
                {
                    BuiltinParameter = (BuiltInParameter)enumId;
                    CustomBuiltinParameter = CustomBuiltInParameters.INVALID;
                }
                else
                {
                    CustomBuiltinParameter = (CustomBuiltInParameters)enumId;
                    BuiltinParameter = BuiltInParameter.INVALID;
                }
            }
            else
            {
                // Non-numeric text is treated as a shared parameter name and clears both enums.
                SharedParameter = value;
                CustomBuiltinParameter = CustomBuiltInParameters.INVALID;
                BuiltinParameter = BuiltInParameter.INVALID;
            }
            // DisplayName and EnumID are computed, so their change notices are raised here by
            // hand.
            OnPropertyChanged("DisplayName");
            OnPropertyChanged("EnumID");
        }
    }

    public string SharedParameter
    {
        get { return _sharedParameter; }
        set { _sharedParameter = value; }
    }



    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged(string name)
    {
        var handler = PropertyChanged;
        handler?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    #endregion

    public CustomBuiltinParameterItem()
    {

    }
    public CustomBuiltinParameterItem(BuiltInParameter bip)
    {
        BuiltinParameter = bip;
    }
    public CustomBuiltinParameterItem(CustomBuiltInParameters cBip)
    {
        CustomBuiltinParameter = cBip;
    }

    public CustomBuiltinParameterItem(string sharedParameter)
    {
        SharedParameter = sharedParameter;
    }

    /// <summary>
    /// Reads only from the first element. A null or empty list, an unmatched source or any
    /// exception gives an empty string.
    /// </summary>
    public string GetValueFromElements(List<Element> elementsInCut)
    {
        string cBipVal = "";
        try
        {
            if (elementsInCut != null && elementsInCut.Count > 0)
            {
                var elmentForgetTypeName = elementsInCut.First();
                bool processCustomBuiltinParameter = false;
                if (CustomBuiltinParameter != CustomBuiltInParameters.INVALID)
                {
                    BuiltInParameter cBip;
                    // A custom value whose enum name matches a BuiltInParameter name, ignoring
                    // case, is read as that built-in parameter instead of through the custom
                    // branches below.
                    if (Enum.TryParse(CustomBuiltinParameter.ToString(), true, out cBip))
                    {
                        processCustomBuiltinParameter = true;
                        // SYMBOL_ID_PARAM is read from the element itself. Every other matched
                        // parameter is read from the element's type, and nothing is read when
                        // there is no type.
                        if (cBip == BuiltInParameter.SYMBOL_ID_PARAM)
                        {
                            cBipVal = elmentForgetTypeName.GetParameterValueString(cBip);
                        }
                        else
                        {
                            var cBipElement = elmentForgetTypeName.GetObjectTypeAsElement();
                            if (cBipElement != null)
                            {
                                cBipVal = cBipElement.GetParameterValueString(cBip);
                            }
                        }
                    }
                }
                // Reached when no custom value is set or its name matches no built-in parameter.
                if (!processCustomBuiltinParameter)
                {
                    if (CustomBuiltinParameter == CustomBuiltInParameters.INVALID && BuiltinParameter != BuiltInParameter.INVALID)
                    {
                        // Plain built-in parameters are likewise read from the type element, not
                        // the instance.
                        var cBipElement = elmentForgetTypeName.GetObjectTypeAsElement();
                        if (cBipElement != null)
                        {
                            cBipVal = cBipElement.GetParameterValueString(BuiltinParameter);
                        }
                    }
                    else if (CustomBuiltinParameter != CustomBuiltInParameters.INVALID)
                    {
                        string familyName = string.Empty;
                        string typeName = string.Empty;
                        string familyAndTypeName = string.Empty;
                        Space space = null;
                        // A failure here is swallowed, so the names keep their empty initial
                        // values.
                        try
                        {
                            elmentForgetTypeName.GetFamilyAndTypeInfo(ref familyName, ref typeName, ref familyAndTypeName, ref space);
                        }
                        catch { }
                        // Custom values other than these three leave the result empty.
                        if (CustomBuiltinParameter == CustomBuiltInParameters.FamilyName)
                        {
                            cBipVal = familyName;
                        }
                        else if (CustomBuiltinParameter == CustomBuiltInParameters.FamilyNameAndType)
                        {
                            cBipVal = familyAndTypeName;
                        }
                        else if (CustomBuiltinParameter == CustomBuiltInParameters.Type)
                        {
                            cBipVal = typeName;
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(SharedParameter))
                    {
                        // A null parameter from GetParameter_InstanceOrType leaves the result
                        // empty.
                        var parameter = elmentForgetTypeName.GetParameter_InstanceOrType(SharedParameter);
                        if (parameter != null)
                        {
                            cBipVal = parameter.GetParameterValueString();
                        }
                    }
                }
            }
        }
        catch { }
        return cBipVal;
    }

    public CustomBuiltinParameterItem GetCopy()
    {
        // The data fields are enums and a string, so a shallow clone is enough for them.
        return (CustomBuiltinParameterItem)MemberwiseClone();
    }

    public bool IsNone()
    {
        // True only when all three sources are unset. A whitespace-only shared name counts as
        // unset.
        return CustomBuiltinParameter == CustomBuiltInParameters.INVALID && BuiltinParameter == BuiltInParameter.INVALID && string.IsNullOrWhiteSpace(SharedParameter);
    }
}
}
