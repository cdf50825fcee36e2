/*
 * Builds the marking configuration UI settings from the saw type currently held in Core.SawType.
 * GetMarkingConfigUiSettings is the public entry point. It first sets top-level flags that decide
 * which tree nodes and tabs appear. It then fills a dictionary with one tab-settings object per
 * marking category, each built by a private factory that maps its visibility properties to WPF
 * Visibility values by comparing the saw type. No state is kept between calls, so each result
 * reflects the saw type at the moment of the call.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace ZenveFen.CncWood.ExporterConfiguration.ElementMarking
{
    /// <inheritdoc />
    /// <summary>
    /// Interaction logic for ElementMarkingConfigSelectionView.xaml
    /// </summary>
    public partial class ElementMarkingConfigSelectionView
    {
        public ElementMarkingConfigSelectionView()
        {InitializeComponent();}

	    /// <summary>
	    /// For example, with UnitechY2 selected, the common settings, details, plates, studs and
	    /// module nodes are on, and the frame naming, CLT panel, material and member type tabs are
	    /// off.
	    /// </summary>
	    public static MarkingConfigUISettings GetMarkingConfigUiSettings()
	    {
		    // The frame naming node is added only for StarrIx.
		    var ui = new MarkingConfigUISettings
		    {
			    AddFrameNamingNode = Core.SawType == CncType.StarrIx
		    };
		    // Every saw type other than BtlxCif and StarrIx gets the common settings tab.
		    if (Core.SawType == CncType.BtlxCif || Core.SawType == CncType.StarrIx)
			    ui.AddCommonSettingsTab = false;
		    else
			    ui.AddCommonSettingsTab = true;
			// The details node appears only for the three Unitech variants listed here;
			// UnitechLogree is not among them.
			if (Core.SawType == CncType.UnitechElements || Core.SawType == CncType.UnitechY1 || Core.SawType == CncType.UnitechY2) {
				ui.AddDetailsNode = true;
			}
			else {
				ui.AddDetailsNode = false;
			}

			// The plates and studs conditions are the exact complement of the CLT panel condition
			// below, so each saw type shows either these framing nodes or the CLT node, never
			// both.
			ui.AddPlatesMarkingNode = (Core.SawType != CncType.CltBimPark && Core.SawType != CncType.MhdCltProduction);
			ui.AddStudsMarkingNode = (Core.SawType != CncType.CltBimPark && Core.SawType != CncType.MhdCltProduction);
			ui.AddCltPanelsMarkingNode = (Core.SawType == CncType.CltBimPark || Core.SawType == CncType.MhdCltProduction);
			// Module marking is limited to UnitechY1 and UnitechY2.
			ui.AddModuleMarkingNode = (Core.SawType == CncType.UnitechY1 ||
									   Core.SawType == CncType.UnitechY2);
			// Each category key gets a newly built settings object, so the tabs do not share one
			// instance.
			ui.TabsUiSettings = new Dictionary<MarkingUiCategory, MarkingTabUISettings>
			{
				{ MarkingUiCategory.StructuralFraming, CreateGeneralElementsTabsUi() },
				{ MarkingUiCategory.StructuralFramingDetails, CreateDetailsTabsUi() },
				{ MarkingUiCategory.HostFrame, CreateFrameTabsUi() }
			};
			// These three tabs share the same StarrIx-only condition.
			ui.AddMaterialTab = Core.SawType == CncType.StarrIx ;
			ui.AddMemberTypeNameTab = Core.SawType == CncType.StarrIx;
			ui.AddMemberTypeIdNameTab = Core.SawType == CncType.StarrIx;
			return ui;
	    }

	    /// <summary>
	    /// Every property set here is Hidden regardless of saw type. In WPF, Hidden keeps the
	    /// control's layout space while Collapsed removes it. Properties not set keep whatever
	    /// default MarkingTabUISettings gives them.
	    /// </summary>
	    private static MarkingTabUISettings CreateFrameTabsUi()
	    {
		    return new MarkingTabUISettings
		    {
			    PrintElementPositionGroupVisible = Visibility.Hidden,
			    PrintElementPositionMarkingVisible = Visibility.Hidden,
			    MarkingTextSettingsVisible = Visibility.Hidden,
			    MarkingTextSizeVisible = Visibility.Hidden,
			    MarkingTextPositionVisible = Visibility.Hidden,
			    PositionElementMarkingTextSettingsVisible = Visibility.Hidden,
			    PrintElementPositionSideLayoutMarkingVisible = Visibility.Hidden
		    };
	    }

	    /// <summary>
	    /// Position printing is always hidden here, while the text controls depend on the saw type.
	    /// For UnitechElements, the text settings, size, position and position-text settings are
	    /// Visible and the detail position lines are Collapsed.
	    /// </summary>
	    private static MarkingTabUISettings CreateDetailsTabsUi()
	    {
		    return new MarkingTabUISettings
		    {
			    PrintElementPositionGroupVisible = Visibility.Hidden,
			    PrintElementPositionMarkingVisible = Visibility.Hidden,
			    MarkingTextSettingsVisible = Core.SawType == CncType.StarrIx ? Visibility.Collapsed : Visibility.Visible,
			    MarkingTextSizeVisible = Core.SawType == CncType.UnitechElements ? Visibility.Visible : Visibility.Collapsed,
			    MarkingTextPositionVisible = Core.SawType == CncType.UnitechElements ? Visibility.Visible : Visibility.Collapsed,
			    PositionElementMarkingTextSettingsVisible = Core.SawType == CncType.UnitechElements || Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed,
			    PrintElementPositionSideLayoutMarkingVisible = Visibility.Hidden,
			    PrintDetailPositionLinesVisible = Core.SawType == CncType.UnitechY1 || Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed
		    };
	    }

	    /// <summary>
	    /// The conditions fall into groups. UnitechElements alone controls text size and side
	    /// layout. UnitechY1 and UnitechY2 control annotation, overlapping marks and projection.
	    /// UnitechY2 alone controls the yes/no and BTL text options. The wider
	    /// IsPrintElementPositionVisible list drives the four print element position controls.
	    /// </summary>
	    private static MarkingTabUISettings CreateGeneralElementsTabsUi()
	    {
		    return new MarkingTabUISettings
		    {
			    EnablePrintElementPositionMarkingVisible = Visibility.Hidden,
			    PrintElementPositionMarkingVisible = Core.SawType == CncType.UnitechElements || Core.SawType == CncType.UnitechY1 || Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed,
			    MarkingTextSettingsVisible = Core.SawType == CncType.StarrIx ? Visibility.Collapsed : Visibility.Visible,
			    MarkingTextSizeVisible = Core.SawType == CncType.UnitechElements ? Visibility.Visible : Visibility.Collapsed,
			    MarkingTextPositionVisible = Core.SawType == CncType.UnitechElements ? Visibility.Visible : Visibility.Collapsed,
			    PositionElementMarkingTextSettingsVisible = Core.SawType == CncType.UnitechElements || Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed,
			    PositionElementMarkingTextSizeVisible = Core.SawType == CncType.UnitechElements ? Visibility.Visible : Visibility.Collapsed,
			    PrintElementPositionSideLayoutMarkingVisible = Core.SawType == CncType.UnitechElements ? Visibility.Visible : Visibility.Collapsed,
			    MoveOverlappingPositionMarksVisible = Core.SawType == CncType.UnitechY1 || Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed,
			    ProjectLeftElementPositionSideLayoutMarkingVisible = Core.SawType == CncType.UnitechY1 || Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed,
			    ProjectRightElementPositionSideLayoutMarkingVisible = Core.SawType == CncType.UnitechY1 || Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed,
			    PrintElementPositionGroupVisible = IsPrintElementPositionVisible() ? Visibility.Visible : Visibility.Collapsed,
			    PrintElementPositionVisible = IsPrintElementPositionVisible() ? Visibility.Visible : Visibility.Collapsed,
			    IncludeRotatedPrintElementPositionVisible = IsPrintElementPositionVisible() ? Visibility.Visible : Visibility.Collapsed,
			    IncludeWithCutEndsPrintElementPositionVisible = IsPrintElementPositionVisible() ? Visibility.Visible : Visibility.Collapsed,
			    ElementAnnotationTabVisible = Core.SawType == CncType.UnitechY1 || Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed,
			    MarkingTextYesNoVisible = Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed,
			    MarkingTextVerticalBtlVisible = Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed,
			    MarkingTextHorizontalBtlVisible = Core.SawType == CncType.UnitechY2 ? Visibility.Visible : Visibility.Collapsed,
				ElementMarkingTextCrossMeasOffsetVisible = Core.SawType == CncType.UnitechY2 || Core.SawType == CncType.UnitechY1 ? Visibility.Visible : Visibility.Collapsed,
			    ElementMarkingHeightOfTextVisible = Core.SawType == CncType.UnitechY2 || Core.SawType == CncType.UnitechY1 ? Visibility.Visible : Visibility.Collapsed,
			    PositionElementMarkingHeightOfTextVisible = Core.SawType == CncType.UnitechY2 || Core.SawType == CncType.UnitechY1 ? Visibility.Visible : Visibility.Collapsed
		    };
	    }

	    /// <summary>
	    /// Returns true for eight saw types; any other value, such as CltBimPark or
	    /// MhdCltProduction, collapses the print element position controls in the general elements
	    /// tab.
	    /// </summary>
	    private static bool IsPrintElementPositionVisible()
	    {
		    return Core.SawType == CncType.WeingartenXbossWxx || Core.SawType == CncType.BtlxCif ||
		           Core.SawType == CncType.XBossAngles || Core.SawType == CncType.UnitechElements ||
		           Core.SawType == CncType.UnitechLogree || Core.SawType == CncType.UnitechY1 ||
		           Core.SawType == CncType.UnitechY2 || Core.SawType == CncType.StarrIx;
	    }
    }
}
