/*
 * Picks the preview image shown beside a tree of rule tabs, and edits the selected rule's family
 * and filter settings. Mouse-enter and selection commands pass a rule wrapper to SetTabInnerImage.
 * That method first tries a folder image chosen by element category and connection type, then
 * falls back to a decision on rule name, group name and connection direction. It writes the result
 * to TabInnerImage as a pack URI. The family-picker and filter-editor commands unwrap their
 * parameter to an SDRule through GetSelectedRule and change that rule's DetailSettings or
 * ConnTypeSettings in place. They depend on the static UiApplication, which must be assigned
 * before they run.
 */
#region using

using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Common.Filtering;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.ElementUtils;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ContextMenu = System.Windows.Controls.ContextMenu;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using System.Windows;
using System.Collections;
using ZenveFen.Revit.Extentions.Forms;
#endregion

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class MouseMoveChangeImageTabBase : TreeViewTabProviderBase
    {
        /// <summary>
        /// Shared by every instance and assigned from outside this class. PromptToPickElement
        /// returns null when it is still null, and the filter and intersection commands pass it on
        /// to their browsers and filter collectors.
        /// </summary>
        public static UIApplication UiApplication = null;

        #region ctor

        public MouseMoveChangeImageTabBase()
        {

        }

        #endregion

        #region Fields
        /// <summary>
        /// Each call to GetBaseImagePath overwrites this field with the fixed prefix, so a value
        /// assigned here is replaced on the first image change.
        /// </summary>
        public string BaseImagePath = "";
        /// <summary>
        /// Used only when SetPrimaryImage receives a blank name, giving prefix +
        /// "DetailsTree_Tab1_2D_STANDART.png" with the default value.
        /// </summary>
        public string BaseImageName = "DetailsTree_Tab1";

        /// <summary>
        /// Public backing fields for the lazily built command properties below; assigning one
        /// directly replaces the command the property returns.
        /// </summary>
        public ICommand mouseEnterCommand;

        public ICommand mouseLeaveCommand;

        public ICommand selectionChangedCommand;
        #endregion

        /// <summary>
        /// Built on first read, so a view binding to it gets one command for the life of the
        /// instance. XmlIgnore keeps the command out of XML serialization of the tab.
        /// </summary>
        [XmlIgnore]
        public ICommand SelectionChangedCommand
        {
            get
            {
                if (selectionChangedCommand == null)
                {
                    selectionChangedCommand = new RelayCommandWithRS((param => this.SelectionChanged(param)));
                }
                return selectionChangedCommand;
            }
            set
            {
                selectionChangedCommand = value;
            }
        }
        /// <summary>
        /// Runs the same image selection as MouseEnter, but this method catches nothing, so an
        /// exception thrown while choosing the image reaches the command's caller.
        /// </summary>
        private void SelectionChanged(object param)
        {
            SetTabInnerImage(param);
        }

        /// <summary>
        /// Used by MouseLeave to restore the image for a rule's BaseImage. A blank argument selects
        /// the standard default image.
        /// </summary>
        public void SetDefaultImages(string baseName)
        {
            SetPrimaryImage(baseName);
        }

        /// <summary>
        /// Every preview path is built from this pack URI prefix, so image files must be compiled
        /// as resources of the ZenveFen.Revit.FramingExtensions4D assembly under
        /// Forms\SmartDetails\Resources\Images\Tabs.
        /// </summary>
        private string GetBaseImagePath()
        {
            // Besides returning the prefix, this also stores it in BaseImagePath, so the field
            // always reflects the last computed prefix.
            BaseImagePath = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\SmartDetails\Resources\Images\Tabs\";
            return BaseImagePath;
        }
        /// <summary>
        /// Maps the eight known rule names to fixed "_Tab1_2D_Y.png" files. Any other non-blank
        /// text is treated as a file name under the Tabs folder, and blank or null selects the
        /// BaseImageName default.
        /// </summary>
        private void SetPrimaryImage(string parameter)
        {
            if (!string.IsNullOrWhiteSpace(parameter))
            {
                if (parameter == "PointBased")
                {
                    TabInnerImage = GetBaseImagePath() + @"PointTopBottomFacesTree_Tab1_2D_Y.png";
                }
                else if (parameter == "PointEndFaces")
                {
                    TabInnerImage = GetBaseImagePath() + @"PointEndFacesTree_Tab1_2D_Y.png";
                }
                else if (parameter == "PointSideFaces")
                {
                    TabInnerImage = GetBaseImagePath() + @"PointSideFacesTree_Tab1_2D_Y.png";
                }
                else if (parameter == "LineSideFaces")
                {
                    TabInnerImage = GetBaseImagePath() + @"LineBasedSideFacesTree_Tab1_2D_Y.png";
                }
                else if (parameter == "LineEndFaces")
                {
                    TabInnerImage = GetBaseImagePath() + @"LineBasedEndFacesTree_Tab1_2D_Y.png";
                }
                else if (parameter == "LineTopBottomBased")
                {
                    TabInnerImage = GetBaseImagePath() + @"LineBasedTopBottomFacesTree_Tab1_2D_Y.png";
                }
                else if (parameter == "LineTopBottomBasedCopy")
                {
                    // The "Copy" rule name has its own image file rather than sharing the
                    // LineTopBottomBased one.
                    TabInnerImage = GetBaseImagePath() + @"LineBasedTopBotPerpFaces_Tab1_2D_Y.png";
                }
                else if (parameter == "LineVerticalSideFaces")
                {
                    TabInnerImage = GetBaseImagePath() + @"LineBasedVerticalSideFaces_Tab1_2D_Y.png";
                }
                else
                {
                    // The text is appended verbatim with no extension added, so a BaseImage of
                    // "x.png" yields prefix + "x.png". Callers must pass a complete relative file
                    // name.
                    TabInnerImage = GetBaseImagePath() + parameter;
                }
            }
            else
            {
                // With the default BaseImageName this yields prefix +
                // "DetailsTree_Tab1_2D_STANDART.png".
                TabInnerImage = GetBaseImagePath() + BaseImageName + "_2D_STANDART.png";
            }
        }

        #region Commands
        /// <summary>
        /// Lazily wraps MouseEnter, which swallows errors, so a hover over a rule with incomplete
        /// settings cannot break the view.
        /// </summary>
        [XmlIgnore]
        public ICommand MouseEnterCommand
        {
            get
            {
                if (mouseEnterCommand == null)
                {
                    mouseEnterCommand = new RelayCommandWithRS((param => this.MouseEnter(param)));
                }
                return mouseEnterCommand;
            }
            set
            {
                mouseEnterCommand = value;
            }
        }
        [XmlIgnore]
        public ICommand MouseLeaveCommand
        {
            get
            {
                if (mouseLeaveCommand == null)
                {
                    mouseLeaveCommand = new RelayCommandWithRS((param => this.MouseLeave(param)));
                }
                return mouseLeaveCommand;
            }
            set
            {
                mouseLeaveCommand = value;
            }
        }
        /// <summary>
        /// If image selection throws, for example on a null ConnTypeSettings, the exception is
        /// dropped and TabInnerImage keeps its previous value.
        /// </summary>
        private void MouseEnter(object param)
        {
            try
            {
                SetTabInnerImage(param);
            }
            catch (Exception e)
            {
            }

        }

        /// <summary>
        /// Acts only on SDRuleWithGroupName; null or any other parameter type leaves the image
        /// unchanged. The category and connection-type folder image is tried first. Name-based
        /// selection runs only when that step returns false, and it then overwrites any image the
        /// folder step already set.
        /// </summary>
        private void SetTabInnerImage(object param)
        {
            if (param != null)
            {
                if (param is SDRuleWithGroupName ruleAndName)
                {
                    // A true result means the folder image is final, so this empty branch skips
                    // the name-based choice.
                    if (SetImagesByRuleClass(ruleAndName))
                    {

                    }
                    else if (!string.IsNullOrWhiteSpace(ruleAndName.rule.RuleName))
                    {
                        // Point-based rule names get direction-specific images, but only inside
                        // the "Layout Correction" group.
                        if (ruleAndName.rule.RuleName == "PointBased" ||
                        ruleAndName.rule.RuleName == "PointEndFaces" ||
                        ruleAndName.rule.RuleName == "PointSideFaces")
                        {
                            if (ruleAndName.Name == "Layout Correction")
                            {
                                // Only vertical connection types and TopAndBottomFaces have
                                // direction images; every other type falls back to the rule's
                                // BaseImage.
                                if (ruleAndName.rule.ConnTypeSettings.ConnectionType.IsVertical() ||
                            ruleAndName.rule.ConnTypeSettings.ConnectionType == ConnectionType.TopAndBottomFaces)
                                {
                                    // For vertical types, only simple top or simple bottom
                                    // directions have a dedicated structural image; any other
                                    // direction uses BaseImage.
                                    if (ruleAndName.rule.ConnTypeSettings.ConnectionType != ConnectionType.TopAndBottomFaces)
                                    {
                                        if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection.IsTopSimple())
                                        {
                                            TabInnerImage = GetBaseImagePath() + @"VerticalTopStructural.png";
                                        }
                                        else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection.IsBottomSimple())
                                        {
                                            TabInnerImage = GetBaseImagePath() + @"VerticalBottomStructural.png";
                                        }
                                        else
                                        {
                                            SetPrimaryImage(ruleAndName.rule.BaseImage);
                                        }
                                    }
                                    else
                                    {
                                        // For TopAndBottomFaces, each of the six listed directions
                                        // maps to its own file, and any unlisted direction falls
                                        // back to BaseImage.
                                        if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.BottomOtherFaces)
                                        {
                                            TabInnerImage = GetBaseImagePath() + @"Bottom_BottomOtherFaces.png";
                                        }
                                        else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.BottomOwnFaces)
                                        {
                                            TabInnerImage = GetBaseImagePath() + @"Bottom_TopOwnFaces.png";
                                        }
                                        else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection.IsTopAndBottomSimple())
                                        {
                                            TabInnerImage = GetBaseImagePath() + @"Top&Bottom.png";
                                        }
                                        else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.TopOtherFaces)
                                        {
                                            TabInnerImage = GetBaseImagePath() + @"Top_TopOtherFaces.png";
                                        }
                                        else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.TopOwnFaces)
                                        {
                                            TabInnerImage = GetBaseImagePath() + @"Top_BottomOwnFaces.png";
                                        }
                                        else if (ruleAndName.rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.TopAndBottomOwnFaces)
                                        {
                                            TabInnerImage = GetBaseImagePath() + @"Top&Bottom_OwnFaces.png";
                                        }
                                        else
                                        {
                                            SetPrimaryImage(ruleAndName.rule.BaseImage);
                                        }
                                    }

                                }
                                else
                                {
                                    SetPrimaryImage(ruleAndName.rule.BaseImage);
                                }
                            }
                            else
                            {
                                // Outside "Layout Correction", the rule name is passed on, and
                                // SetPrimaryImage maps it to the fixed Tab1 image for that point
                                // rule.
                                SetPrimaryImage(ruleAndName.rule.RuleName);
                            }
                        }
                        else if (ruleAndName.Name == "Layout Correction")
                        {
                            SetPrimaryImage(ruleAndName.rule.BaseImage);
                        }
                        else
                        {
                            SetPrimaryImage(ruleAndName.rule.RuleName);
                        }
                    }
                    else
                    {
                        // A blank RuleName falls back to BaseImage, and a blank BaseImage in turn
                        // selects the standard default image.
                        SetPrimaryImage(ruleAndName.rule.BaseImage);
                    }
                }
            }
        }

        /// <summary>
        /// Expects a plain SDRule, not the SDRuleWithGroupName used on enter, and restores that
        /// rule's BaseImage image. Null or any other parameter type leaves the current image in
        /// place.
        /// </summary>
        private void MouseLeave(object param)
        {
            if (param != null)
            {
                if (param is SDRule rule)
                {
                    SetDefaultImages(rule.BaseImage);
                }
            }
        }

        private void IsMouseOver(object param)
        {
            if (param is Button btn)
            {

            }
        }

        
        /// <summary>
        /// Unwraps a tab object to the SDRule held in its Data, or returns a bare SDRule as is.
        /// Null or any unlisted type yields null, which every caller treats as "do nothing". If a
        /// tab's Data is not an SDRule, the cast throws, and the callers' catch blocks end the
        /// command without changes.
        /// </summary>
        private SDRule GetSelectedRule(object param)
        {
            SDRule ruleClass = null;
            if (param != null)
            {
                if (param is PointSideFacesTab pointSideFaces)
                {
                    return (SDRule)pointSideFaces.Data;
                }
                else if (param is PointSideFacesTab2 pointSideFaces2)
                {
                    return (SDRule)pointSideFaces2.Data;
                }
                else if (param is PointSideFacesTab3 pointSideFaces3)
                {
                    return (SDRule)pointSideFaces3.Data;
                }
                else if (param is PointSideFacesTab4 pointSideFaces4)
                {
                    return (SDRule)pointSideFaces4.Data;
                }
                else if (param is PointEndFacesTab pointEndFaces)
                {
                    return (SDRule)pointEndFaces.Data;
                }
                else if (param is PointEndFacesTab2 pointEndFaces2)
                {
                    return (SDRule)pointEndFaces2.Data;
                }
                else if (param is PointEndFacesTab3 pointEndFaces3)
                {
                    return (SDRule)pointEndFaces3.Data;
                }
                else if (param is PointEndFacesTab4 pointEndFaces4)
                {
                    return (SDRule)pointEndFaces4.Data;
                }
                else if (param is PointBasedTabProvider pointBased)
                {
                    return (SDRule)pointBased.Data;
                }
                else if (param is PointBasedTab2 pointBased2)
                {
                    return (SDRule)pointBased2.Data;
                }
                else if (param is PointBasedTab3 pointBased3)
                {
                    return (SDRule)pointBased3.Data;
                }
                else if (param is PointBasedTab4 pointBased4)
                {
                    return (SDRule)pointBased4.Data;
                }
                else if (param is LineSideFacesTabProvider lineSideFaces)
                {
                    return (SDRule)lineSideFaces.Data;
                }
                else if (param is LineSideFacesTab2 lineSideFaces2)
                {
                    return (SDRule)lineSideFaces2.Data;
                }
                else if (param is LineSideFacesTab3 lineSideFaces3)
                {
                    return (SDRule)lineSideFaces3.Data;
                }
                else if (param is LineSideFacesTab4 lineSideFaces4)
                {
                    return (SDRule)lineSideFaces4.Data;
                }
                else if (param is LineEndFacesTab lineEndFaces)
                {
                    return (SDRule)lineEndFaces.Data;
                }
                else if (param is LineEndFacesTab2 lineEndFaces2)
                {
                    return (SDRule)lineEndFaces2.Data;
                }
                else if (param is LineEndFacesTab3 lineEndFaces3)
                {
                    return (SDRule)lineEndFaces3.Data;
                }
                else if (param is LineEndFacesTab4 lineEndFaces4)
                {
                    return (SDRule)lineEndFaces4.Data;
                }
                else if (param is LineTopBottomBasedTab lineTopBottomBased)
                {
                    return (SDRule)lineTopBottomBased.Data;
                }
                else if (param is LineTopBottomBasedTab2 lineTopBottomBased2)
                {
                    return (SDRule)lineTopBottomBased2.Data;
                }
                else if (param is LineTopBottomBasedTab3 lineTopBottomBased3)
                {
                    return (SDRule)lineTopBottomBased3.Data;
                }
                else if (param is LineTopBottomBasedTab4 lineTopBottomBased4)
                {
                    return (SDRule)lineTopBottomBased4.Data;
                }
                else if (param is LineTopBottomBasedCopyTab lineTopBottomBasedCopy)
                {
                    return (SDRule)lineTopBottomBasedCopy.Data;
                }
                else if (param is LineTopBottomBasedCopyTab2 lineTopBottomBasedCopy2)
                {
                    return (SDRule)lineTopBottomBasedCopy2.Data;
                }
                else if (param is LineTopBottomBasedCopyTab3 lineTopBottomBasedCopy3)
                {
                    return (SDRule)lineTopBottomBasedCopy3.Data;
                }
                else if (param is LineTopBottomBasedCopyTab4 lineTopBottomBasedCopy4)
                {
                    return (SDRule)lineTopBottomBasedCopy4.Data;
                }
                else if (param is LineVerticalSideFacesTab lineVerticalSideFaces)
                {
                    return (SDRule)lineVerticalSideFaces.Data;
                }
                else if (param is LineVerticalSideFacesTab2 lineVerticalSideFaces2)
                {
                    return (SDRule)lineVerticalSideFaces2.Data;
                }
                else if (param is LineVerticalSideFacesTab3 lineVerticalSideFaces3)
                {
                    return (SDRule)lineVerticalSideFaces3.Data;
                }
                else if (param is LineVerticalSideFacesTab4 lineVerticalSideFaces4)
                {
                    return (SDRule)lineVerticalSideFaces4.Data;
                }
                else if (param is SDRule)
                {
                    return (SDRule)param;
                }
            }

            return ruleClass;
        }
        /// <summary>
        /// Backing store for FamilyBrowserCommand; the property below builds it on first read.
        /// </summary>
        public ICommand familyBrowserCommand { get; set; }
        /// <summary>
        /// Wraps FamilyBrowserPickDetailClick; the bound parameter must be a tab or SDRule accepted
        /// by GetSelectedRule.
        /// </summary>
        [XmlIgnore]
        public ICommand FamilyBrowserCommand
        {
            get
            {
                if (familyBrowserCommand == null)
                {
                    familyBrowserCommand = new RelayCommandWithRS((param => this.FamilyBrowserPickDetailClick(param)));
                }
                return familyBrowserCommand;
            }
            set
            {
                familyBrowserCommand = value;
            }
        }

        public ICommand familyBrowserPickIntersectionDetailCommand { get; set; }
        /// <summary>
        /// Wraps FamilyBrowserPickIntersectionDetailClick, which writes the picked family into the
        /// rule's ConnTypeSettings.
        /// </summary>
        public ICommand FamilyBrowserPickIntersectionDetailCommand
        {
            get
            {
                if (familyBrowserPickIntersectionDetailCommand == null)
                {
                    familyBrowserPickIntersectionDetailCommand = new RelayCommandWithRS((param => this.FamilyBrowserPickIntersectionDetailClick(param)));
                }
                return familyBrowserPickIntersectionDetailCommand;
            }
            set
            {
                familyBrowserPickIntersectionDetailCommand = value;
            }
        }

        private ICommand _editIntersectionFamilyFiletCommand { get; set; }
        /// <summary>
        /// Wraps EditIntersectionFamilyFilerClicked; the parameter is the tab or rule whose
        /// connection filters are edited.
        /// </summary>
        public ICommand EditIntersectionFamilyFiletCommand
        {
            get
            {
                if (_editIntersectionFamilyFiletCommand == null)
                {
                    _editIntersectionFamilyFiletCommand = new RelayCommandWithRS(EditIntersectionFamilyFilerClicked);
                }

                return _editIntersectionFamilyFiletCommand;
            }
            set
            {
                _editIntersectionFamilyFiletCommand = value;
            }
        }

        private ICommand _editInsertDetailFilterCommand { get; set; }
        /// <summary>
        /// The bound parameter must be an object array whose first item is the tab or rule and
        /// whose second item is the SmartDetailsConfiguration.
        /// </summary>
        public ICommand EditInsertDetailFilterCommand
        {
            get
            {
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

        public ICommand buttonOnMouseEnter { get; set; }
        /// <summary>
        /// Lazily wraps IsMouseOver with the button passed as the command parameter.
        /// </summary>
        [XmlIgnore]
        public ICommand ButtonOnMouseEnterCommand
        {
            get
            {
                if (buttonOnMouseEnter == null)
                {
                    buttonOnMouseEnter = new RelayCommandWithRS((param => this.IsMouseOver(param)));
                }
                return buttonOnMouseEnter;
            }
            set
            {
                buttonOnMouseEnter = value;
            }
        }

        /// <summary>
        /// Narrows the browser by rule kind: PointBasedRule allows work-plane-based families and
        /// LineBasedRule allows curve-based ones. Any other rule passes an empty list and an empty
        /// caption, so the form keeps its own title. Cancel, no pick, or any exception leaves
        /// DetailSettings unchanged.
        /// </summary>
        private void FamilyBrowserPickDetailClick(object param)
        {
            try
            {
                if (param != null)
                {
                    var ruleClass = GetSelectedRule(param);
                    if (ruleClass != null)
                    {
                        List<FamilyPlacementType> filterLibraryElementsByPlacementTypes = new List<FamilyPlacementType>();
                        string formCaption = string.Empty;
                        if(ruleClass is PointBasedRule)
                        {
                            filterLibraryElementsByPlacementTypes.Add(FamilyPlacementType.WorkPlaneBased);
                            formCaption = Ac.Mui.Localization.GetString("titlePointBasedElements");
                        }
                        else if(ruleClass is LineBasedRule)
                        {
                            filterLibraryElementsByPlacementTypes.Add(FamilyPlacementType.CurveBased);
                            formCaption = Ac.Mui.Localization.GetString("titleLineBasedElements");
                        }

                        Element element = PromptToPickElement(ruleClass.DetailSettings.GetCategories(), filterLibraryElementsByPlacementTypes, formCaption);
                        if (element != null)
                        {
                            // All three values are written together, so the category, numeric id
                            // and unique id always describe the same picked element.
                            ruleClass.DetailSettings.SelectCategory = (ZenveFen.ElementUtils.CategoryUtils.GetBuiltInCategory(element.Category)).ToSelectCategory();
                            ruleClass.DetailSettings.FamilySymbolID = element.Id.IntegerValue;
                            ruleClass.DetailSettings.FamilySymboUID = element.UniqueId;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Lists families from the categories allowed by ConnTypeSettings and stores the pick as
        /// ElementIds. DetailSettings, by contrast, stores an integer id and a unique id. A null
        /// pick or any exception leaves the rule unchanged.
        /// </summary>
        private void FamilyBrowserPickIntersectionDetailClick(object param)
        {
            try
            {
                if (param != null)
                {
                    var ruleClass = GetSelectedRule(param);
                    if (ruleClass != null)
                    {
                        var intesractionCategories = ruleClass.ConnTypeSettings.GetCategories();
                        Element element = new PredefinedCategoriesProjectFamilyBrowserNonModalWithLinkedDocuments(UiApplication, intesractionCategories, Ac.Mui.Localization.GetString("labelFamilyAndTypeBrowser"))
                            .PickSymbol(Ac.Mui.Localization.GetString("labelFamilyAndTypeBrowser"));
                        if(element != null)
                        {
                            ruleClass.ConnTypeSettings.CategoryId = element.Category.Id;
                            ruleClass.ConnTypeSettings.FamilySymbolId = element.Id;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens the three-filter dialog on the rule's connection filters. The code indexes
        /// Filters[0] to [2], so after CreateMissingFiltersIfNeeded the list must hold at least
        /// three entries. The view model is built from the filters available for frame elements in
        /// the current application.
        /// </summary>
        private void EditIntersectionFamilyFilerClicked(object param)
        {
            try
            {
                if (param != null)
                {
                    var ruleClass = GetSelectedRule(param);
                    if (ruleClass != null)
                    {

                        ruleClass.ConnTypeSettings.Filter.CreateMissingFiltersIfNeeded();


                        var filterWindow = new ThreeFilterWindow();
                        FilteringBy3ViewModel<Element, Parameter, object> filterModel =
                            FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(ruleClass.ConnTypeSettings.CollectFrameElementAvailableFilters(UiApplication));

                        var allOk1 = filterModel.Filter1.SetValuesByConfig(ruleClass.ConnTypeSettings.Filter.Filters[0]);
                        var allOk2 = filterModel.Filter2.SetValuesByConfig(ruleClass.ConnTypeSettings.Filter.Filters[1]);
                        var allOk3 = filterModel.Filter3.SetValuesByConfig(ruleClass.ConnTypeSettings.Filter.Filters[2]);

                        filterWindow.DataContext = filterModel;

                        // When the first saved filter cannot be restored, the dialog title shows
                        // its FilterByGuid so the user can see which filter is missing.
                        if (!allOk1)
                        {
                            filterWindow.Title = $"Filter not found - {ruleClass.ConnTypeSettings.Filter.Filters[0].FilterByGuid}";
                        }

                        // Only OK commits: all three filters are replaced together and the active
                        // name is taken from the first filter's Criteria. Cancel keeps the stored
                        // configuration untouched.
                        if (filterWindow.ShowDialog() == true)
                        {
                            ruleClass.ConnTypeSettings.Filter.Filters[0] = filterModel.Filter1.Convert();
                            ruleClass.ConnTypeSettings.Filter.Filters[1] = filterModel.Filter2.Convert();
                            ruleClass.ConnTypeSettings.Filter.Filters[2] = filterModel.Filter3.Convert();
                            ruleClass.ConnTypeSettings.Filter.ActiveFilterName = ruleClass.ConnTypeSettings.Filter.Filters[0].Criteria;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same flow as the intersection filter editor, but it edits DetailSettings and limits the
        /// available filters by the configuration's element category. If the second array item is
        /// not a SmartDetailsConfiguration, the category lookup throws and the catch ends the
        /// handler with no change. Arrays shorter than two items are ignored.
        /// </summary>
        private void EditInsertDetailFilterClicked(object param)
        {
            
            try
            {
                if (param != null)
                {
                    if(param is object[] paramArr && paramArr.Length >= 2)
                    {
                        var ruleClass = GetSelectedRule(paramArr[0]);
                        if (ruleClass != null)
                        {
                            SmartDetailsConfiguration mainConfig = paramArr[1] as SmartDetailsConfiguration;

                            ruleClass.DetailSettings.Filter.CreateMissingFiltersIfNeeded();


                            var filterWindow = new ThreeFilterWindow();
                            FilteringBy3ViewModel<Element, Parameter, object> filterModel =
                                FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(
                                    ruleClass.DetailSettings.CollectFrameElementAvailableFilters(UiApplication, SmartDetailSupportedCategories.GetBuiltInCategoryFromName(mainConfig.ElementCategory))
                                    );

                            var allOk1 = filterModel.Filter1.SetValuesByConfig(ruleClass.DetailSettings.Filter.Filters[0]);
                            var allOk2 = filterModel.Filter2.SetValuesByConfig(ruleClass.DetailSettings.Filter.Filters[1]);
                            var allOk3 = filterModel.Filter3.SetValuesByConfig(ruleClass.DetailSettings.Filter.Filters[2]);

                            filterWindow.DataContext = filterModel;

                            if (!allOk1)
                            {
                                filterWindow.Title = $"Filter not found - {ruleClass.DetailSettings.Filter.Filters[0].FilterByGuid}";
                            }

                            if (filterWindow.ShowDialog() == true)
                            {
                                ruleClass.DetailSettings.Filter.Filters[0] = filterModel.Filter1.Convert();
                                ruleClass.DetailSettings.Filter.Filters[1] = filterModel.Filter2.Convert();
                                ruleClass.DetailSettings.Filter.Filters[2] = filterModel.Filter3.Convert();
                                ruleClass.DetailSettings.Filter.ActiveFilterName = ruleClass.DetailSettings.Filter.Filters[0].Criteria;
                            }
                        }
                    }
                    
                }
            }
            catch { }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds prefix + "Structural\\" + category folder + connection folder + "default.png", or
        /// prefix + "Mep\\Common\\" + connection folder + "default.png" for MEP categories. For
        /// example, a structural category with VerticalConnections ends in "Top &amp; Bottom
        /// Connections\\default.png". Returns true only for mapped, non-faces connection types.
        /// Faces types set the image but return false, so the name-based choice replaces it. A null
        /// config, an unmapped type or an exception also returns false.
        /// </summary>
        private bool SetImagesByRuleClass(SDRuleWithGroupName ruleAndName)
        {
            try
            {
                if (ruleAndName.DetailsConfig != null)
                {
                    if (!ruleAndName.DetailsConfig.ElementCategory.GetBuiltInCategoryFromName().IsMep())
                    {
                        if (_connectionDiretionToResourceFolderName.ContainsKey(ruleAndName.rule.ConnTypeSettings.ConnectionType))
                        {
                            var path = GetBaseImagePath() + "Structural\\";
                            path = path + ruleAndName.DetailsConfig.ElementCategory.ConvertFromCategoryDisplayNameToRepositoryFolderName() + "\\";
                            path = path + _connectionDiretionToResourceFolderName[ruleAndName.rule.ConnTypeSettings.ConnectionType] + "\\";
                            this.TabInnerImage = path + "default.png";
                            if(ruleAndName.rule.ConnTypeSettings.ConnectionType.IsFacesConnection() == false)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        if (_connectionDiretionToResourceFolderName.ContainsKey(ruleAndName.rule.ConnTypeSettings.ConnectionType))
                        {
                            var path = GetBaseImagePath() + "Mep\\Common\\";
                            path = path  + _connectionDiretionToResourceFolderName[ruleAndName.rule.ConnTypeSettings.ConnectionType] + "\\";
                            this.TabInnerImage = path + "default.png";
                            if (ruleAndName.rule.ConnTypeSettings.ConnectionType.IsFacesConnection() == false)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch { }

            return false;
        }
        /// <summary>
        /// Checks the executing assembly's compiled WPF resources, not the assembly passed to
        /// GetBaseImagePath's URI.
        /// </summary>
        public static bool ResourceExists(string resourcePath)
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            return ResourceExists(currentAssembly, resourcePath);
        }

        /// <summary>
        /// WPF stores its ".g" resource keys in lower case, so the path is lowered before
        /// comparing. The path must be relative to the assembly, not a full pack URI.
        /// </summary>
        public static bool ResourceExists(Assembly assembly, string resourcePath)
        {
            return GetResourcePaths(assembly).Contains(resourcePath.ToLowerInvariant());
        }

        /// <summary>
        /// An iterator that reads the "&lt;assembly name&gt;.g" resource set for the current
        /// culture, falling back to parent cultures. The finally block releases the resource
        /// manager when enumeration ends or is disposed, including when Contains stops early on a
        /// match.
        /// </summary>
        public static IEnumerable<object> GetResourcePaths(Assembly assembly)
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            var resourceName = assembly.GetName().Name + ".g";
            var resourceManager = new System.Resources.ResourceManager(resourceName, assembly);

            try
            {
                var resourceSet = resourceManager.GetResourceSet(culture, true, true);

                foreach (System.Collections.DictionaryEntry resource in resourceSet)
                {
                    yield return resource.Key;
                }
            }
            finally
            {
                resourceManager.ReleaseAllResources();
            }
        }

        /// <summary>
        /// Returns null when UiApplication is unset, the dialog is not confirmed with OK, or the
        /// selected id resolves to no element.
        /// </summary>
        private static Element PromptToPickElement(HashSet<BuiltInCategory> predefinedCategories, List<FamilyPlacementType> placementTypes, string formCaption)
        {
            if (UiApplication != null)
            {
                var catBrowserForm = new CategoryBrowserForm(null);
                try
                {
                    // Hides the keep-old-dimensions option on this form. If no control matches,
                    // indexing [0] throws and the empty catch leaves the form as it is.
                    var keepOldDimensionsControls = catBrowserForm.Controls.Find(@"checkBoxKeepOldDimensions", true);
                    if (keepOldDimensionsControls != null)
                    {
                        if (keepOldDimensionsControls[0] is System.Windows.Forms.CheckBox keepOldDimensionsCheckBox)
                        {
                            keepOldDimensionsCheckBox.Visible = false;
                        }
                    }
                }
                catch
                {
                }
                // The OK and checkbox handlers are attached before the form is shown, so the
                // controller receives those events during the modal dialog.
                var controller = new CategoryBrowserController();
                controller.Initialize(UiApplication);
                catBrowserForm.buttonOkCallBack(new EventHandler(controller.btOkSmartDetails_Click));
                catBrowserForm.cbKeepOldDimensionsCallBack(new EventHandler(controller.cbKeepOldDimensionsCheckedChanged));

                HashSet<ElementId> categories = null;
                // Fills the category set, passed by reference and starting as null, from the
                // active document and the predefined categories; Initialize then consumes it.
                CategoryBrowserForm.FillCategories(UiApplication.ActiveUIDocument.Document, ref categories, predefinedCategories, null);

                if (!string.IsNullOrWhiteSpace(formCaption))
                {
                    catBrowserForm.Text = formCaption;
                }
                catBrowserForm.Initialize(UiApplication, categories, placementTypes);

                // The size is set after Initialize so that this fixed 830 by 570 size is the one
                // used when the dialog opens.
                catBrowserForm.Width = 830;
                catBrowserForm.Height = 570;

                System.Windows.Forms.DialogResult dialogResult = catBrowserForm.ShowDialog();

                if (dialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The selected id is looked up as an integer in the application's documents.
                    var element = CollectorUtils.GetElement(UiApplication, catBrowserForm.SelectedElementId.IntegerValue);
                    
                    if (element != null)
                    {
                        return element;
                    }
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Maps each connection type to its image subfolder. A type missing here makes
        /// SetImagesByRuleClass return false and defer to name-based images. Keys must stay unique:
        /// a duplicate would throw while the class initializes and break every use of it.
        /// </summary>
        private static Dictionary<ConnectionType, string> _connectionDiretionToResourceFolderName = new Dictionary<ConnectionType, string>
        {
            {ConnectionType.HorizontalConnections, "Left & Right Connections" },
            {ConnectionType.StartEndConnections, "Start & End Connections" },
            {ConnectionType.Horizontal, "Left & Right Virtual Intersection" },
            {ConnectionType.VerticalConnections, "Top & Bottom Connections" },
            {ConnectionType.TopAndBottomFaces, "Top & Bottom Element Faces" },
            {ConnectionType.Vertical, "Top & Bottom Virtual Intersection" },
            {ConnectionType.WallJoins, "Wall Joins" },            
            {ConnectionType.PartJoins, "Part Joins" },
            {ConnectionType.FloorPerimeter, "Perimeter" },
            {ConnectionType.StrColumnToStrFramingJoins, "Column & Framing Joins" },
            {ConnectionType.StrFramingJoins, "Structural Framing Joins" },
            {ConnectionType.HorizontalOwnNestedConnections, "Left & Right Own Nested Connections" },
            {ConnectionType.VerticalOwnNestedConnections, "Top & Bottom Own Nested Connections" },                                                                             
            {ConnectionType.VerticalNoIntersection, "Top & Bottom" },
            {ConnectionType.HorizontalNoIntersection, "Left & Right" },
        };
    }
}
