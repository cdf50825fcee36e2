using System;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using Ac.Products;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Commands;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// The start of a framing tool: a derived class names the host type that it frames and its
    /// component; OnStartup builds the tool's ribbon panel and registers the framing updaters.
    /// The commands run as the tool that was started last (one framing tool to a Revit session).
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public abstract class FramingStartup : IExternalApplication
    {
        /// <summary>The package that the framing tools are sold and licensed in.</summary>
        public static Package Package = new Package
        {
            Definition = new ProductDefinition { Id = "ZenveFen.Revit.Framing", VersionMajor = 24 }
        };

        public static InstalledPackage InstalledPackage = new InstalledPackage();

        /// <summary>The tool whose commands the ribbon runs: the one started last.</summary>
        public static FramingStartup Current;

        public abstract FrameHostType FrameHostType { get; }

        /// <summary>The tool's component: the licence is asked for it and its name titles the panel.</summary>
        public abstract Component Component { get; }

        /// <summary>Where the tool's family and configuration library is installed ("Framing Library"
        /// beside the add-in, or the folder that ZENVEFEN_FRAMING_LIBRARY names).</summary>
        public InstalledComponent InstalledComponent { get; } = new InstalledComponent
        {
            LibraryLocation = Environment.GetEnvironmentVariable("ZENVEFEN_FRAMING_LIBRARY")
                ?? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(FramingStartup).Assembly.Location), "Framing Library")
        };

        public Result OnStartup(UIControlledApplication application)
        {
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");

            Current = this;

            CreateMenu(application);

            GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS = new FramingAddinInfo(application.ActiveAddInId, application);
            FrameCopyTriggerUpdater.RegisterUpdater(application.ActiveAddInId);
            SmartAssembliesModifiedUpdater.RegisterUpdater(application.ActiveAddInId);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        /// <summary>
        /// One panel for the tool on the product's tab, and on it one pull-down for each group of
        /// commands (the last part of their namespace), a button for each command in the order of
        /// CommandTypes.
        /// </summary>
        private void CreateMenu(UIControlledApplication application)
        {
            string tabName = Properties.Resources.ApplicationData_ProductC6;
            try
            {
                application.CreateRibbonTab(tabName);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // Another add-in of the product made the tab already.
            }
            RibbonPanel panel = application.CreateRibbonPanel(tabName, Component.DisplayName);

            string path = typeof(FramingCommand).Assembly.Location;
            foreach (var group in CommandTypes.GroupBy(t => t.Namespace.Substring(t.Namespace.LastIndexOf('.') + 1)))
            {
                var pulldown = (PulldownButton)panel.AddItem(new PulldownButtonData(group.Key, Localization.GetString("framingGroup" + group.Key)));
                foreach (Type command in group)
                {
                    pulldown.AddPushButton(new PushButtonData(command.FullName, Localization.GetString(command.Name), path, command.FullName));
                }
            }
        }

        /// <summary>The commands, one a job, in the order of their buttons; the last part of a command's namespace is its pull-down.</summary>
        private static readonly Type[] CommandTypes =
        {
            typeof(Commands.Frame.cFrameLayers),
            typeof(Commands.Frame.cFrameIdentical),
            typeof(Commands.Frame.cUpdateIdenticalHosts),
            typeof(Commands.Frame.cUpdateIdenticalByLink),
            typeof(Commands.Frame.cDeleteIdenticalFrames),
            typeof(Commands.Frame.cFindWithSameProfile),
            typeof(Commands.Frame.cAddCopiedElement),
            typeof(Commands.Frame.cChangeFramingParameters),
            typeof(Commands.Frame.cChangeWallJoin),
            typeof(Commands.Frame.cModifyAdditionalElement),
            typeof(Commands.Frame.cSaveConfigFromFrame),
            typeof(Commands.Frame.cCalculateMass),
            typeof(Commands.Copy.cCopyFrame),
            typeof(Commands.Copy.cCopyToSimilar),
            typeof(Commands.Copy.cCopyGroup),
            typeof(Commands.Copy.cCopySingleGroupItem),
            typeof(Commands.Copy.cDeleteGroupFrames),
            typeof(Commands.Copy.cSelectHostsInGroup),
            typeof(Commands.Assemblies.cCreateAssembly),
            typeof(Commands.Assemblies.cCreateAssemblyForSimilar),
            typeof(Commands.Assemblies.cDisassembleAssemblyForSimilar),
            typeof(Commands.Assemblies.cUpdateAssembly),
            typeof(Commands.Assemblies.cCreateFrameHostAssemblies),
            typeof(Commands.Assemblies.cCreatePartAssembly),
            typeof(Commands.Assemblies.cDisassembleAnyAssembly),
            typeof(Commands.Assemblies.cFrameAssemblies),
            typeof(Commands.Assemblies.cCalculateAssemblyDimensionParameters),
            typeof(Commands.Assemblies.cCreateMakeshiftAssembly),
            typeof(Commands.Assemblies.cDeleteMakeshiftAssembly),
            typeof(Commands.Assemblies.cUpdateMakeshiftAssembly),
            typeof(Commands.Openings.cModifyJoinedOpening),
            typeof(Commands.Openings.cModifySubOpeningOfJoinedOpening),
            typeof(Commands.Openings.cReverseOpeningDeleteType),
            typeof(Commands.Openings.cAddVerticalBlock),
            typeof(Commands.Openings.cAddExternalAsAdditional),
            typeof(Commands.Openings.cDeleteExternalAdditional),
            typeof(Commands.Bracing.cBracingBetweenTwo),
            typeof(Commands.Bracing.cBracingBetweenFour),
            typeof(Commands.Bracing.cAddCornerBrace),
            typeof(Commands.Bracing.cModifyBrace),
            typeof(Commands.Bracing.cDeleteBrace),
            typeof(Commands.Bracing.cModifyBraceGroup),
            typeof(Commands.Bracing.cDeleteBraceGroup),
            typeof(Commands.Bracing.cCutBeamEnds),
            typeof(Commands.Align.cAllignStudsBySelectedStud),
            typeof(Commands.Align.cAllignStudsByExternalStud),
            typeof(Commands.Align.cAllignStudsByExternalFaceAndStudFace),
            typeof(Commands.Align.cAllignStudsByTwoFaces),
            typeof(Commands.Align.cAllignStudsByTwoExternalStuds),
            typeof(Commands.Align.cAllignVerticalSiding),
            typeof(Commands.Align.cAllignCripples),
            typeof(Commands.Align.cAlignNoggingsWithFace),
            typeof(Commands.Align.cAlignNoggingsFaceWithFace),
            typeof(Commands.Split.cSplitTopBottomPlate),
            typeof(Commands.Split.cDeleteTopBottomPlateSplits),
            typeof(Commands.Split.cAutoSplitTopBottomPlates),
            typeof(Commands.Split.cAutoSplitAllFramesTopBottomPlates),
            typeof(Commands.Split.cSplitNogging),
            typeof(Commands.Split.cDeleteNoggingSplits),
            typeof(Commands.Split.cSplitStud),
            typeof(Commands.Split.cDeleteStudSplit),
            typeof(Commands.Split.cModifyPartSplit),
            typeof(Commands.Parts.cApplySheathing),
            typeof(Commands.Parts.cResetParts),
            typeof(Commands.Parts.cSelectPartsByLayer),
            typeof(Commands.Parts.cSelectPartsByLayerInLevel),
            typeof(Commands.Parts.cSelectPartsByLayerInProject),
            typeof(Commands.Parts.cDrawNailingLines),
            typeof(Commands.Marks.cSortMarkFramingAndPart),
            typeof(Commands.Marks.cMarkAllFramesByNumberingSetup),
            typeof(Commands.Settings.cFramingConfiguration),
            typeof(Commands.Settings.cWorkshopDrawingConfig),
            typeof(Commands.Settings.cPartConfiguration),
            typeof(Commands.Settings.cSheathingConfiguration),
            typeof(Commands.Settings.cTemplateFilesPathConfiguration),
            typeof(Commands.Settings.cLoadAnnotationSymbols),
            typeof(Commands.Settings.cTransferWallTypes),
            typeof(Commands.Settings.cModifyStructuralFramingTypes),
            typeof(Commands.Settings.cModifyStructuralConnectionTypes)
        };
    }
}
