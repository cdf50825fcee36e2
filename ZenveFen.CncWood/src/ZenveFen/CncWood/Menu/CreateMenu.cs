/*
 * Builds the CNC exporter's Revit ribbon entry: one panel holding one drop-down button, whose
 * commands depend on the machine type in Core.SawType. Create first picks the panel caption from
 * that type. When started from Revit, it asks whether an update is due, then sets the button image
 * through SetBitmapForMainButton. It then adds the command groups, each closed by a separator,
 * hands the panel to MenuCreator and finally attaches a help link to the created buttons.
 * AvailableHostCategoriesBySaw uses the same static saw type to report which Revit categories
 * exported elements can come from. InitializedFromRevitStartUp is shared state that
 * StartUp.OnStartup sets before calling Create.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Ac.Mui;
using Ac.Mui.Utils; 
using ZenveFen.CncWood.Commands; 
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.MenuBuilder;
using ZenveFen.Utilities.AppDomainUtils; 
using ZenveFen.CncWood.Properties;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.AppVerCheckUtils;
using System.Reflection;
using ZenveFen.Utilities;
using ZenveFen.Revit.Extentions.Nlm;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.Applications;

namespace ZenveFen.CncWood.Menu
{
    class CreateMenu
    {
        /// <summary>
        /// False by default; only when it is true does Create query the version check, so a Create
        /// run without it never marks the button as needing an update.
        /// </summary>
        public static bool InitializedFromRevitStartUp = false;

        public static bool IncludeExportOne = true;

        /// <summary>
        /// Reads the static Core.SawType, Core.Material and CurrentPackage values throughout, and
        /// adds menu items in display order, so moving a block changes the menu order.
        /// </summary>
        public static void Create(UIControlledApplication application)
        {

            // In the MEP edition of Revit the method returns before building anything, so no panel
            // or button appears there.
            if (application.ControlledApplication.Product == Autodesk.Revit.ApplicationServices.ProductType.MEP)
                return;

            

            // Setting the language here as well means the captions fetched through
            // Localization.GetString below follow the configured language even when Create is
            // reached without OnStartup.
            Ac.Mui.Localization.Language = ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");

            // The location of this assembly, passed to every Command below together with the
            // command type's full name.
            string path = Assembly.GetExecutingAssembly().Location;

            //create main button
            string mainColumn = "Hundegger BVX";

            // Each branch of this chain replaces the default caption for one saw type; a saw type
            // matched by no branch keeps the default.
            if (Core.SawType == CncType.Randek)
            {
                mainColumn = "Randek SPL728";
            }
            else
            if (Core.SawType == CncType.WEINMANN_BTLx)
            {
                mainColumn = "WEINMANN BTLx";
            }
            else
            if (Core.SawType == CncType.WEINMANN_WUP)
            {
                // Only this saw type also looks at Core.Material: Metal gives the caption with
                // "Metal" appended, and any other material gives the plain caption.
                if (Core.Material == StructuralMaterialType.Metal)
                {
                    mainColumn = "WEINMANN WUP Metal";
                }
                else
                {
                    mainColumn = "WEINMANN WUP";
                }
            }
            else
            if (Core.SawType == CncType.WEINMANN_WUP_ST)
            {
                mainColumn = "WEINMANN WUP ST";
            }
            else
            if (Core.SawType == CncType.RandekCDT4)
            {
                mainColumn = "Randek CDT4";
            }
            else
            if (Core.SawType == CncType.WEINMANN_BTL)
            {
                mainColumn = "WEINMANN BTL";
            }
            else
            if (Core.SawType == CncType.WEINMANN_BTL_CLT)
            {
                mainColumn = "WEINMANN BTL CLT";
            }
            else
            if (Core.SawType == CncType.Hundegger_BVX2_Paneling)
            {
                mainColumn = "Hundegger BVX2 Paneling";
            }
            else
            if (Core.SawType == CncType.EasyFrame)
            {
                mainColumn = "EasyFrame";
            }

            // The panel title is the caption chosen above, so it names the selected machine.
            var panel = new ZenveFen.Revit.MenuBuilder.Panel(CurrentPackage.Component.Definition.Id, mainColumn);

            // Stays false unless the startup path runs the check; false keeps the plain button
            // image.
            bool update = false;

            if (InitializedFromRevitStartUp)
            {
                string Ver = "";
                string AppShortName = "";

                // If reading AppShortName throws, the exception is swallowed and the version check
                // still runs, with AppShortName keeping its initial value.
                try { AppShortName = CurrentPackage.Component.Parameters.GetValue("AppShortName"); }
                catch {; }

                // The check receives the package id and its version numbers; its result only
                // decides whether SetBitmapForMainButton overlays the update image.
                update = VersionCheck.IsUpdateRequiredForCurrentBuild(
                        AppShortName, ref Ver, CurrentPackage.Package.Definition.Id,
                        CurrentPackage.Package.VersionMinor,
                        CurrentPackage.Package.Definition.VersionMajor,
                        CurrentPackage.Package.VersionBuild);

            }

            // The drop-down is the panel's only item; every command below goes into its Items
            // rather than into the panel.
            var mainButton = new DropDownButton(CurrentPackage.Component.Definition.Id, "CNC Exporter");

            // The image is set before MenuCreator.Create runs, so the created ribbon button shows
            // it from the start.
            SetBitmapForMainButton(mainButton, update);

            panel.Items.Add(mainButton);


            //configuration paths

            var configureCncDeviceFolders = new Command(typeof(cConfigureConfigurationPaths).FullName,
                Localization.GetString("cConfigureConfigurationPaths"), path, typeof(cConfigureConfigurationPaths).FullName);

            // The two configuration commands are added without any saw-type test, so they head the
            // list for every machine.
            mainButton.Items.Add(configureCncDeviceFolders);
            mainButton.Items.Add(new Separator());

            // configure export parameters

            var configureExportParameters = new Command(typeof(cConfigureExportParameters).FullName,
                Localization.GetString("cConfigureExportParameters"), path, typeof(cConfigureExportParameters).FullName);

            mainButton.Items.Add(configureExportParameters);
            mainButton.Items.Add(new Separator());


            //Advanced configuration
            if (Core.SawType == CncType.WEINMANN_WUP || Core.SawType == CncType.RandekCDT4)
            {
                // Advanced configuration is offered only for the two saw types tested above.
                var advancedConfiguration = new Command(typeof(cAdvancedConfiguration).FullName,
                Localization.GetString("cAdvancedConfiguration"), path, typeof(cAdvancedConfiguration).FullName);

                mainButton.Items.Add(advancedConfiguration);
                mainButton.Items.Add(new Separator());
            }


            //export beam
            if (Core.SawType == CncType.Hundegger_BVX ||
                Core.SawType == CncType.Randek ||
                Core.SawType == CncType.WEINMANN_BTL ||
                Core.SawType == CncType.WEINMANN_BTLx ||
                Core.SawType == CncType.WEINMANN_WUP ||
                Core.SawType == CncType.EasyFrame)
            {
                // This saw-type set matches the one for which AvailableHostCategoriesBySaw adds
                // structural framing and columns.
                var exportBeam = new Command(typeof(cExportBeam).FullName,
                Localization.GetString("cExportBeam"), path, typeof(cExportBeam).FullName);

                mainButton.Items.Add(exportBeam);
                mainButton.Items.Add(new Separator());
            }

            //BVX
            if (Core.SawType == CncType.WEINMANN_BTL_CLT ||
                Core.SawType == CncType.Hundegger_BVX2_Paneling)
            {
                // The single-panel export and the all-host-panels export appear only for the two
                // panel saw types, which also get the schedule-panel entry further down.
                var homeCltPanel = new Command(typeof(cExportCltPanel).FullName,
                Localization.GetString("cExportCltPanel"), path, typeof(cExportCltPanel).FullName);

                mainButton.Items.Add(homeCltPanel);
                mainButton.Items.Add(new Separator());

                var exportHostCltPanels = new Command(typeof(cExportHostCltPanels).FullName,
                Localization.GetString("cExportHostCltPanels"), path, typeof(cExportHostCltPanels).FullName);

                mainButton.Items.Add(exportHostCltPanels);
                mainButton.Items.Add(new Separator());
            }

            if (Core.SawType == CncType.Hundegger_BVX2_Paneling)
            {
                // The sheeting and paneling host exports have no separator between them and share
                // the one that follows.
                var exportHostSheetig = new Command(typeof(cExportHostSheetingPanels).FullName,
                Localization.GetString("cExportHostSheetingPanels"), path, typeof(cExportHostSheetingPanels).FullName);

                mainButton.Items.Add(exportHostSheetig);
                var exportHostPaneling = new Command(typeof(cExportHostPanelingPanels).FullName,
                Localization.GetString("cExportHostPanelingPanels"), path, typeof(cExportHostPanelingPanels).FullName);

                mainButton.Items.Add(exportHostPaneling);
                mainButton.Items.Add(new Separator());
            }


            //export wall              
            if (Core.SawType == CncType.Hundegger_BVX ||
                Core.SawType == CncType.Randek ||
                Core.SawType == CncType.WEINMANN_BTL ||
                Core.SawType == CncType.WEINMANN_BTLx ||
                Core.SawType == CncType.WEINMANN_WUP ||
                Core.SawType == CncType.WEINMANN_WUP_ST ||
                Core.SawType == CncType.RandekCDT4 ||
                Core.SawType == CncType.EasyFrame)
            {
                //export wall beam
                var exportWallBeams = new Command(typeof(cExportWallBeams).FullName,
                    Localization.GetString("cExportWallBeams"), path, typeof(cExportWallBeams).FullName);

                // Every saw type in this group gets the per-wall beam export.
                mainButton.Items.Add(exportWallBeams);

                //export wall
                if (Core.SawType != CncType.RandekCDT4)
                {
                    var exportAllWalls = new Command(typeof(cExportAllWalls).FullName,
                    Localization.GetString("cExportAllWalls"), path, typeof(cExportAllWalls).FullName);

                    mainButton.Items.Add(exportAllWalls);
                }

                mainButton.Items.Add(new Separator());
            }

            //export floor
            if (Core.SawType == CncType.Hundegger_BVX ||
                Core.SawType == CncType.Randek ||
                Core.SawType == CncType.WEINMANN_BTL ||
                Core.SawType == CncType.WEINMANN_BTLx ||
                Core.SawType == CncType.WEINMANN_WUP ||
                Core.SawType == CncType.WEINMANN_WUP_ST ||
                Core.SawType == CncType.RandekCDT4 ||
                Core.SawType == CncType.EasyFrame)
            {
                //export floor beam
                var exportFloorBeams = new Command(typeof(cExportFloorBeams).FullName,
                    Localization.GetString("cExportFloorBeams"), path, typeof(cExportFloorBeams).FullName);

                // Same saw-type set and same exclusion as the wall group: every listed type gets
                // floor beam export, and all but one also get the all-floors entry.
                mainButton.Items.Add(exportFloorBeams);

                //export floor
                if (Core.SawType != CncType.RandekCDT4)
                {
                    var exportAllFloors = new Command(typeof(cExportAllFloors).FullName,
                    Localization.GetString("cExportAllFloors"), path, typeof(cExportAllFloors).FullName);

                    mainButton.Items.Add(exportAllFloors);
                }

                mainButton.Items.Add(new Separator());
            }

            //export roof
            if (Core.SawType == CncType.Hundegger_BVX ||
                Core.SawType == CncType.WEINMANN_BTLx ||
                Core.SawType == CncType.WEINMANN_WUP_ST ||
                Core.SawType == CncType.WEINMANN_BTL ||
                Core.SawType == CncType.WEINMANN_WUP ||
                Core.SawType == CncType.EasyFrame)
            {
                //roof beam
                var exportRoofBeams = new Command(typeof(cExportRoofBeams).FullName,
                Localization.GetString("cExportRoofBeams"), path, typeof(cExportRoofBeams).FullName);

                // Roof beam export covers a smaller set than walls and floors; it matches the
                // types for which AvailableHostCategoriesBySaw adds roofs, apart from the two
                // panel types.
                mainButton.Items.Add(exportRoofBeams);

                //roof
                if (Core.SawType != CncType.RandekCDT4)
                {
                    var exportAllRoofs = new Command(typeof(cExportAllRoofs).FullName,
                    Localization.GetString("cExportAllRoofs"), path, typeof(cExportAllRoofs).FullName);

                    mainButton.Items.Add(exportAllRoofs);
                }


                mainButton.Items.Add(new Separator());

            }

            //export truss
            if (Core.SawType == CncType.Hundegger_BVX ||
               Core.SawType == CncType.WEINMANN_BTL ||
               Core.SawType == CncType.WEINMANN_BTLx)
            {
                //truss beam
                var exportTrussBeams = new Command(typeof(cExportTrussBeams).FullName,
                Localization.GetString("cExportTrussBeams"), path, typeof(cExportTrussBeams).FullName);

                // Truss commands exist only for these three saw types, the same three for which
                // AvailableHostCategoriesBySaw adds structural trusses.
                mainButton.Items.Add(exportTrussBeams);

                //truss
                if (Core.SawType != CncType.WEINMANN_WUP &&
                    Core.SawType != CncType.WEINMANN_WUP_ST &&
                    Core.SawType != CncType.RandekCDT4)
                {
                    var exportAllTrusses = new Command(typeof(cExportAllTrusses).FullName,
                    Localization.GetString("cExportAllTrusses"), path, typeof(cExportAllTrusses).FullName);

                    mainButton.Items.Add(exportAllTrusses);
                }
                mainButton.Items.Add(new Separator());
            }



            //export one
            //schedule beam
            if (Core.SawType == CncType.Hundegger_BVX ||
                Core.SawType == CncType.Randek ||
                Core.SawType == CncType.WEINMANN_BTLx ||
                Core.SawType == CncType.WEINMANN_BTL ||
                Core.SawType == CncType.WEINMANN_WUP ||
                Core.SawType == CncType.WEINMANN_WUP_ST)
            {
                // Schedule-based beam export; the frame-based saw type tested below gets its own
                // three schedule commands instead.
                var exportScheduleBeams = new Command(typeof(cExportScheduleBeams).FullName,
                Localization.GetString("cExportScheduleBeams"), path, typeof(cExportScheduleBeams).FullName);

                mainButton.Items.Add(exportScheduleBeams);
                mainButton.Items.Add(new Separator());
            }

            //schedule panel
            if (Core.SawType == CncType.WEINMANN_BTL_CLT ||
                Core.SawType == CncType.Hundegger_BVX2_Paneling)
            {
                // Schedule export for panels, offered only to the two panel saw types.
                var exportSchedulePanels = new Command(typeof(cExportSchedulePanels).FullName,
                Localization.GetString("cExportSchedulePanels"), path, typeof(cExportSchedulePanels).FullName);

                mainButton.Items.Add(exportSchedulePanels);
                mainButton.Items.Add(new Separator());
            }

            //schedule EasyFrame Frame
            if (Core.SawType == CncType.EasyFrame)
            {
                //schedule Wall Frame
                var exportScheduleWallFrames = new Command(typeof(cExportScheduleWallFrames).FullName,
                Localization.GetString("cExportScheduleWallFrames"), path, typeof(cExportScheduleWallFrames).FullName);

                // Wall, floor and roof frame schedules are added back to back and closed by one
                // separator.
                mainButton.Items.Add(exportScheduleWallFrames);

                //schedule Floor Frame
                var exportScheduleFloorFrames = new Command(typeof(cExportScheduleFloorFrames).FullName,
                Localization.GetString("cExportScheduleFloorFrames"), path, typeof(cExportScheduleFloorFrames).FullName);

                mainButton.Items.Add(exportScheduleFloorFrames);

                //schedule Roof Frame
                var exportScheduleRoofFrames = new Command(typeof(cExportScheduleRoofFrames).FullName,
                Localization.GetString("cExportScheduleRoofFrames"), path, typeof(cExportScheduleRoofFrames).FullName);

                mainButton.Items.Add(exportScheduleRoofFrames);

                mainButton.Items.Add(new Separator());
            }

            //help menu
            var eHelpPath = new Command(typeof(cEHelp).FullName,
                Localization.GetString("cEHelp"), path, typeof(cEHelp).FullName, Resources.icon_16x16_help);

            // Help is added for every saw type, with its own small icon, and no separator follows
            // it.
            mainButton.Items.Add(eHelpPath);

            //about
            if (Nl.IsSingle(CurrentPackage.Package))
            {
                var aboutPath = new Command(typeof(cAbout).FullName,
                    Localization.GetString("cAbout"), path, typeof(cAbout).FullName, Resources.icon_16x16_about1);

                mainButton.Items.Add(aboutPath);
            }

            // The ribbon tab name is read both from the package parameters and from the component
            // parameters, and both are passed to MenuCreator. The help step below reads
            // CreatedButton, so it stays after this call.
            MenuCreator.Create(application, panel, CurrentPackage.Package.Parameters.GetValue("RibbonTabName"),
                CurrentPackage.Component.Parameters.GetValue("RibbonTabName"));

            //set help link
            try
            {
                // One ContextualHelp object, built from the URL returned by cEHelp.GetHelpURL, is
                // shared by the drop-down and every item in it. Any exception ends the assignments
                // where it occurs, and the menu stays without the remaining help links.
                var contextualHelp = new ContextualHelp(ContextualHelpType.Url, cEHelp.GetHelpURL());
                mainButton.CreatedButton.SetContextualHelp(contextualHelp);

                foreach (var child in mainButton.CreatedButton.GetItems())
                {
                    child.SetContextualHelp(contextualHelp);
                }
            }
            catch { } 
        } 

        /// <summary>
        /// Builds the list in a fixed order, with each category added at most once: framing and
        /// columns, walls, floors, roofs, trusses, parts. With includeStructuralFraming false,
        /// framing and columns are dropped for every saw type. For example, each of the three truss
        /// saw types yields all seven categories, or five with the flag false. The two panel types
        /// never get framing or columns, so the flag leaves their four categories unchanged. A saw
        /// type tested nowhere yields an empty list.
        /// </summary>
        public static List<BuiltInCategory> AvailableHostCategoriesBySaw(bool includeStructuralFraming = true)
        {
            List<BuiltInCategory> bics = new List<BuiltInCategory>();

            if (includeStructuralFraming)
            {
                if (Core.SawType == CncType.Hundegger_BVX ||
                    Core.SawType == CncType.Randek ||
                    Core.SawType == CncType.WEINMANN_BTL ||
                    Core.SawType == CncType.WEINMANN_BTLx ||
                    Core.SawType == CncType.WEINMANN_WUP ||
                    Core.SawType == CncType.EasyFrame)
                {
                    // Framing and columns are added as a pair, only for the saw types that have
                    // the beam export command.
                    bics.Add(BuiltInCategory.OST_StructuralFraming);
                    bics.Add(BuiltInCategory.OST_Columns);

                }
            }

            if (Core.SawType == CncType.Hundegger_BVX ||
               Core.SawType == CncType.Randek ||
               Core.SawType == CncType.WEINMANN_BTL ||
               Core.SawType == CncType.WEINMANN_BTLx ||
               Core.SawType == CncType.WEINMANN_WUP ||
               Core.SawType == CncType.WEINMANN_WUP_ST ||
               Core.SawType == CncType.RandekCDT4 ||
               Core.SawType == CncType.EasyFrame ||
               Core.SawType == CncType.WEINMANN_BTL_CLT ||
               Core.SawType == CncType.Hundegger_BVX2_Paneling)
            {
                // Walls and floors are tested against the same saw-type set, which is wider than
                // the wall and floor menu groups because it also includes the two panel types.
                bics.Add(BuiltInCategory.OST_Walls);
            }

            if (Core.SawType == CncType.Hundegger_BVX ||
                Core.SawType == CncType.Randek ||
                Core.SawType == CncType.WEINMANN_BTL ||
                Core.SawType == CncType.WEINMANN_BTLx ||
                Core.SawType == CncType.WEINMANN_WUP ||
                Core.SawType == CncType.WEINMANN_WUP_ST ||
                Core.SawType == CncType.RandekCDT4 ||
                Core.SawType == CncType.EasyFrame ||
                Core.SawType == CncType.WEINMANN_BTL_CLT ||
                Core.SawType == CncType.Hundegger_BVX2_Paneling)
            {
                bics.Add(BuiltInCategory.OST_Floors);
            }

            if (Core.SawType == CncType.Hundegger_BVX ||
                Core.SawType == CncType.WEINMANN_BTLx ||
                Core.SawType == CncType.WEINMANN_BTL ||
                Core.SawType == CncType.WEINMANN_WUP ||
                Core.SawType == CncType.WEINMANN_WUP_ST ||
                Core.SawType == CncType.EasyFrame ||
                Core.SawType == CncType.WEINMANN_BTL_CLT ||
                Core.SawType == CncType.Hundegger_BVX2_Paneling)
            {
                // Roofs are tested against a narrower set than walls and floors.
                bics.Add(BuiltInCategory.OST_Roofs);
            }

            if (Core.SawType == CncType.Hundegger_BVX ||
                Core.SawType == CncType.WEINMANN_BTL ||
                Core.SawType == CncType.WEINMANN_BTLx)
            {
                // Trusses are limited to the same three saw types that get the truss menu group.
                bics.Add(BuiltInCategory.OST_StructuralTruss);
            }

            if (Core.SawType == CncType.Hundegger_BVX ||
                Core.SawType == CncType.Randek ||
                Core.SawType == CncType.WEINMANN_BTL ||
                Core.SawType == CncType.WEINMANN_BTLx ||
                Core.SawType == CncType.WEINMANN_WUP ||
                Core.SawType == CncType.WEINMANN_WUP_ST ||
                Core.SawType == CncType.WEINMANN_BTL_CLT ||
                Core.SawType == CncType.Hundegger_BVX2_Paneling)
            {
                // Parts leave out two of the saw types that walls and floors include.
                bics.Add(BuiltInCategory.OST_Parts);
            }



            return bics;
        }

        /// <summary>
        /// Sets the built-in large and small images first, so any later failure still leaves the
        /// button with an icon.
        /// </summary>
        internal static void SetBitmapForMainButton(DropDownButton mainButton, bool update)
        {
            // set default icon
            mainButton.LargeImage = Resources.cnc32;
            mainButton.SmallImage = Resources.cnc16;

            try
            {
                // The optional ImageFileName parameter is resolved relative to this assembly's
                // folder. A null parameter or a missing file keeps the built-in image, and any
                // exception while loading is swallowed.
                string DirectoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string imageFileName = CurrentPackage.Component.Parameters.GetValue("ImageFileName");

                if (imageFileName != null)
                {
                    string IconFileName = Path.Combine(DirectoryName, imageFileName);

                    if (File.Exists(IconFileName))
                    {
                        Bitmap icon = new Bitmap(IconFileName);
                        // Only the large image is replaced; the small image always stays the
                        // built-in one.
                        mainButton.LargeImage = icon;
                    }
                }
            }
            catch {; }

            // The current large image, whether built-in or custom, is passed by ref to
            // ImageUtils.AddUpdateImage with the update image. A new Bitmap made from what the ref
            // then holds becomes the large image. On any exception the image stays as it was,
            // without the overlay.
            if (update)
            {
                try
                {
                    //add update icon
                    Image originalLargeImage = mainButton.LargeImage;
                    ImageUtils.AddUpdateImage(ref originalLargeImage, Resources.recommendedupdate32);
                    mainButton.LargeImage = new Bitmap(originalLargeImage);
                }
                catch {; }
            }
        }
    }


}
