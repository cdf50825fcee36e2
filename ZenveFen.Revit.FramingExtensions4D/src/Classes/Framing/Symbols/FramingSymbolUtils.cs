/*
 * Finds or makes a framing type whose B (width) and H (height) match what is required. The public
 * GetOrCreateFamilyType first checks the given symbol, then searches the other types in its family
 * with FindFamilySymbolInFamily. If nothing matches, it either loads a type by name from the
 * library folder or duplicates the symbol under a generated name, asking the user first unless
 * automatic settings are on. The dialogs' answers are kept in shared static flags
 * (ErrorMessageShownDisabledTypeCreation, ErrorMessageShownDisabledTypeCreationAndContinue and
 * Progress.WasTerminatedByUser). After one refusal, later calls no longer prompt or create and
 * only return what the search finds. Type names come from FormatDefaultName in the wood tool and
 * from TypeNameGeneratorFactory otherwise.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Forms;
using Ac.Mui;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Brite.Controls;
using ZenveFen.Common.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Forms;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Library;
using ZenveFen.Revit.FramingExtensions4D.Classes.StartUp;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using MessageBox = Brite.Controls.MessageBoxEx;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    /// <summary>
    ///     Contains utilities that help create family symbols
    /// </summary>
    public static class FramingSymbolUtils
    {
        /// <summary>
        ///     Clears cache that contains names of missing types
        /// </summary>
        public static void ClearCache()
        {
            // Only the cache object is replaced with an empty one; the static refusal flags keep
            // their values.
            MissingTypesCache = new MissingTypesCreateByDepthCache();
        }

        /// <summary>
        ///     Given the source symbol (that belongs to a family with single instance) creates
        ///     additional symbol that has required dimensions
        ///     Returns symbol that has all dimensions of the initialSymbol but width and height
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fs"></param>
        /// <param name="width"></param>
        /// <param name="layerD"></param>
        /// <param name="usePassedWidthHeight"></param>
        /// <param name="usePassedHeight"></param>
        /// <param name="checkForMin"></param>
        /// <returns></returns>
        public static FamilySymbol GetOrCreateFamilyType(Document doc, FamilySymbol fs, double width, double layerD,
            bool usePassedWidthHeight = false, bool usePassedHeight = true, bool checkForMin = false)
        {
            // This stays null unless a search, load or creation assigns it, so it is what is
            // returned for a null fs, after a refusal, or when an exception reaches the outer
            // catch.
            FamilySymbol searchNewTypeName = null;
            try
            {
                if (fs is null)
                {
                    return searchNewTypeName;
                }
                //sometimes need to persist initial width and height
                if (!usePassedWidthHeight)
                {
                    // Reached unless usePassedWidthHeight is set, and width is replaced by fs's B.
                    // layerD is also replaced by fs's H only when usePassedHeight is false, so
                    // with the defaults (false, true) the width is kept from fs and only the depth
                    // changes.
                    width = fs.GetB();
                    if (!usePassedHeight)
                    {
                        layerD = fs.GetH();
                    }
                }

                var createType = true;
                // The minimum-size rule applies only when checkForMin is set and IsMetalFraming is
                // false. For example, width 0.125 with layerD 0.01 gives createType false, and fs
                // itself is returned unchanged at the end.
                if (checkForMin && !IsMetalFraming)
                {
                    createType = width > 0.0166667 && layerD > 0.0166667;
                }
                //if we need to create missing type for this element
                if (createType)
                {
                    // If fs already has matching B and H within IsDoublesEqual tolerance, no
                    // search or creation is needed.
                    if (IsDimensionsEqual(fs, width, layerD))
                    {
                        return fs;
                    }

                    //check whether there are appropriate family symbol between fs symbols
                    searchNewTypeName = FindFamilySymbolInFamily(fs, width, layerD);
                    // A matching sibling type is returned at once. Once a refusal has set the
                    // flag, the search result, possibly null, is returned without any dialog, so
                    // one refusal silences prompts for the rest of the run.
                    if (searchNewTypeName != null || ErrorMessageShownDisabledTypeCreation)
                    {
                        return searchNewTypeName;
                    }
                    else if (width.IsZero() || layerD.IsZero())
                    {
                        // A zero width or depth cannot produce a type. The message is shown, the
                        // flag blocks later prompts, and the continue state is cleared so this
                        // counts as a cancel, not a skip.
                        if (!ErrorMessageShownDisabledTypeCreation)
                        {
                            MessageBoxUtilities.ShowMessage(
                                $"Can't create {fs.GetFamilyAndTypeName()} type with 0 as one of its dimensions. Check to make sure that neither the layer thickness of the wall nor parameters of initial element {fs.GetFamilyAndTypeName()} are equal to 0:" +
                                Environment.NewLine + Environment.NewLine + Localization.GetString("ruleWidth") + $" - {MyUnit.ConvertFromApiToVisibleStringValue(width, doc, UnitType.UT_Length, true, null)}" +
                                Environment.NewLine +
                                Localization.GetString("ruleDepth") + $" - {MyUnit.ConvertFromApiToVisibleStringValue(layerD, doc, UnitType.UT_Length, true, null)}",
                                MessageBoxIcon.Exclamation, true, false);
                            ErrorMessageShownDisabledTypeCreation = true;
                            ErrorMessageShownDisabledTypeCreationAndContinue = false;
                        }

                        // The run is marked as stopped by the user, and the source symbol is
                        // returned as a fallback instead of null.
                        Progress.WasTerminatedByUser = true;
                        return fs;
                    }
                    else
                    {
                        //if we don't need an additional confirmation
                        if (GLOBAL_SETTINGS.AutomaticallyCreateNewTypes)
                        {
                            // With automatic creation on, CreateNewType shows no dialog, because
                            // its prompt depends on that setting being off, and it duplicates
                            // directly.
                            searchNewTypeName = CreateNewType(fs, width, layerD);
                            if (searchNewTypeName != null)
                            {
                                return searchNewTypeName;
                            }
                        }
                        // Outside the wood tool the library-load dialog comes next. It returns
                        // null only after Skip or Cancel, and both of those set the refusal flag
                        // checked below.
                        if (!GLOBAL_STATE.IsWoodTool())
                        {
                            searchNewTypeName = LoadType(doc, fs, width, layerD);
                            if (searchNewTypeName != null)
                            {
                                return searchNewTypeName;
                            }
                        }

                        // The flag was set by LoadType's Skip or Cancel answer, so no creation
                        // follows.
                        if (ErrorMessageShownDisabledTypeCreation)
                        {
                            return searchNewTypeName;
                        }
                        // In the wood tool LoadType is skipped, so creation happens here, and
                        // CreateNewType shows no dialog for the wood tool.
                        searchNewTypeName = CreateNewType(fs, width, layerD);
                        return searchNewTypeName;
                    }
                }
                // Reached only when the minimum-size rule rejected the dimensions; the source
                // symbol is kept.
                return fs;
            }
            catch
            {
                // ignored
            }
            // Any exception in the steps above lands here and returns whatever had been found
            // before it, usually null.
            return searchNewTypeName;
        }

        /// <summary>
        /// Wraps the public overload with an optional confirmation dialog and the global
        /// transaction. It returns the new symbol, or fs itself when the user declines.
        /// </summary>
        private static FamilySymbol CreateNewType(FamilySymbol fs, double width, double layerD)
        {
            // The name is generated before the dialog so it can be shown as a preview. d is an
            // extra value from the name generator, and only the non-wood generator can make it
            // non-zero.
            var typeName = GetTypeName(fs, layerD, width, out var d);
            var needToCreateType = true;
            // The confirmation appears only outside the wood tool and while automatic creation is
            // off.
            if (!GLOBAL_STATE.IsWoodTool() && !GLOBAL_SETTINGS.AutomaticallyCreateNewTypes)
            {
                var warningMessage = GetMissingTypeInfo(fs, width, layerD, out var message, true);
                // The not-found message is extended with the creation warning and the previewed
                // type name.
                message +=
                    Environment.NewLine + Environment.NewLine + Localization.GetString("messageNewTypeCreationWarning") +
                    Environment.NewLine + Environment.NewLine + string.Format(Localization.GetString("messageNewTypeNamePreview"), typeName);
                var messageBoxResult = ShowCreateNewTypeReport(message, typeName);
                // Any answer other than CreateNewType disables further creation and stops the
                // progress. This includes Skip, Cancel, or "No" when the dialog fails. Only
                // SkipFrameAndContinue leaves the continue flag true.
                if (messageBoxResult != "CreateNewType")
                {
                    needToCreateType = false;
                    ErrorMessageShownDisabledTypeCreation = true;
                    Progress.WasTerminatedByUser = true;
                    ErrorMessageShownDisabledTypeCreationAndContinue = messageBoxResult == "SkipFrameAndContinue";
                }
            }

            if (needToCreateType)
            {
                //automatically create type
                GlobalTransaction.StartTransaction();
                // The duplicate is made while the global transaction is open. The public overload
                // opens a SubTransaction and later sets B and H, and both need that outer
                // transaction to be running.
                var symbol = CreateNewType(fs, width, layerD, typeName);
                // "d" is written only when the generator returned a non-zero value; in the wood
                // tool GetTypeName always leaves it at 0.
                if (!d.IsZero())
                {
                    symbol.SetParameterValue("d", d);
                }
                GlobalTransaction.CommitTransaction();
                return symbol;
            }
            // On decline the source symbol is returned, so the caller gets a usable but wrongly
            // sized type rather than null.
            return fs;
        }

        /// <summary>
        /// Offers to load a type, named as GetTypeName would name it, from the "Library" folder
        /// under the main library location.
        /// </summary>
        private static FamilySymbol LoadType(Document doc, FamilySymbol fs, double width, double layerD)
        {
            var data = GetMissingTypeInfo(fs, width, layerD, out var message, false);
            var mainLibraryFilesLocation = Path.Combine(FramingStartupUtils.GetMainLibraryFilesLocation(), "Library");

            //so we could possibly render profile name in the message box
            var typeName = GetTypeName(fs, layerD, width, out var d);
            // The previewed name is the one searched for in the library, so the dialog shows
            // exactly what will be looked up.
            message += Environment.NewLine + Environment.NewLine + string.Format(Localization.GetString("messageNewTypeNamePreview"), typeName);
            FamilySymbol loadedType = null;

            var messageBoxResult = ShowLoadMissingReport(message, doc, fs.Family.Name, typeName,
                out loadedType, mainLibraryFilesLocation);
            // Button ids map as follows: "LoadType" loads from the library, "Yes" skips this frame
            // and sets the continue flag, and any other answer is a cancel that clears it. Both
            // Skip and Cancel return null.
            if (messageBoxResult == "Yes")
            {
                //disable all other requests to create types
                ErrorMessageShownDisabledTypeCreation = true;
                ErrorMessageShownDisabledTypeCreationAndContinue = true;
                Progress.WasTerminatedByUser = true;
            }
            else if (messageBoxResult == "LoadType")
            {
                // When the library had no such type, this falls back to creation, which may show
                // its own confirmation dialog.
                if (loadedType != null)
                {
                    return loadedType;
                }
                return CreateNewType(fs, width, layerD);
            }
            else
            {
                //disable all other requests to create types
                ErrorMessageShownDisabledTypeCreation = true;
                ErrorMessageShownDisabledTypeCreationAndContinue = false;
                Progress.WasTerminatedByUser = true;
            }

            return null;
        }

        /// <summary>
        /// Builds the dialog text and returns the same dimensions as MissingData. Bf and Tf are
        /// filled only when the extra-parameter check is on; otherwise they stay 0.
        /// </summary>
        private static MissingTypesCreateByDepthCache.MissingData GetMissingTypeInfo(FamilySymbol fs, double width, double heigth, out string message, bool isCreateType)
        {
            var ret = new MissingTypesCreateByDepthCache.MissingData(width, heigth, 0, 0);
            var widthString = "";
            try
            {
                // A failed unit conversion leaves the value text empty and does not abort the
                // message; the bf and tf conversions below do the same.
                widthString = MyUnit.CovertFromAPI_Fractional(fs.Document, UnitType.UT_Length, heigth, true, 3);
            }
            catch
            {
            }
            message = "";
            // When a host element is known, its family, type name and any non-blank mark start the
            // message, followed by a blank line.
            if (CurrentFrameHost != null)
            {
                message += "Frame Host: " + CurrentFrameHost.GetFamilyAndTypeName(false);
                var mark = CurrentFrameHost.GetMark();
                if (!string.IsNullOrWhiteSpace(mark))
                {
                    message += $"\nMark: {mark}";
                }
                message += "\n\n";
            }
            // isCreateType only chooses between the create wording and the load wording of the
            // same sentence; both get the family name and the formatted value.
            if (isCreateType)
            {
                message += string.Format(Localization.GetString("messageWallPlusCantFindTypeWithParametersCreate"), fs.Family.Name, widthString);
            }
            else
            {
                message += string.Format(Localization.GetString("messageWallPlusCantFindTypeWithParameters"), fs.Family.Name, widthString);
            }

            // With the extra check on, the sentence continues with bf and tf on a new line;
            // otherwise it is closed with a period.
            if (CheckAdditionalParametersIfTypeCreationIsDisabled)
            {
                var bf = fs.GetBf();
                var tf = fs.GetTF();
                ret.Bf = bf;
                ret.Tf = tf;
                var bfString = "";
                try
                {
                    bfString = MyUnit.CovertFromAPI_Fractional(fs.Document, UnitType.UT_Length, bf, true, 3);
                }
                catch
                {
                }

                var tfString = "";
                try
                {
                    tfString = MyUnit.CovertFromAPI_Fractional(fs.Document, UnitType.UT_Length, tf, true, 3);
                }
                catch
                {
                }

                var bfTf = string.Format(Localization.GetString("messageWallPlusCantFindTypeWithParametersSecond"),
                    widthString, bfString, tfString);
                message += "\n" + bfTf;
            }
            else
            {
                message += ".";
            }


            return ret;
        }

        /// <summary>
        /// Wood tool names come from FormatDefaultName, built from the value passed as height and
        /// then layerD, with d fixed at 0. Otherwise the factory's generator builds the name from
        /// fs and layerD and may return d.
        /// </summary>
        private static string GetTypeName(FamilySymbol fs, double layerD, double height, out double d)
        {
            d = 0;
            if (GLOBAL_STATE.IsWoodTool())
            {
                return FormatDefaultName(fs, height, layerD);
            }

            return TypeNameGeneratorFactory.Create().Generate(fs, layerD, out d);
        }

        /// <summary>
        /// Returns the clicked button id. It defaults to "Yes", so a failure before the dialog
        /// answers is treated as skipping the frame. When automatic loading is enabled, the dialog
        /// is bypassed and "LoadType" is assumed.
        /// </summary>
        private static string ShowLoadMissingReport(string message, Document doc, string familyName, string typeName, out FamilySymbol loadedType, string mainLibraryFilesLocation)
        {
            loadedType = null;
            var result = "Yes";
            try
            {
                var progressWasShown = false;
                if (!GLOBAL_SETTINGS.AutomaticallyLoadTypesByNameFromLibrary)
                {
                    var ada = new SmartAssembliesMessageData
                    {
                        Zero = message,
                        Tag = "Normal",
                        TextColor = new SolidColorBrush(Colors.Red)
                    };
                    // The progress window is hidden while the modal dialog is up and shown again
                    // only if it had been visible.
                    if (Progress.IsShown)
                    {
                        progressWasShown = true;
                        Progress.Hide(false);
                    }

                    var messageBoxExInfo = new MessageBoxExInfo
                    {
                        FormOwner = new RevitOwnerWindowHandler(),
                        Text = "a",
                        Title = AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                        Icon = MessageBoxExIcons.Information,
                        UseOptionCheck = true,
                        OptionCheckValue = false,
                        OptionCheckText = Localization.GetString("globalCaptionAutomaticalyLoadStandartProfileTypesNextTime"),
                        Buttons = new[]
                        {
                            new MessageBoxExButton("LoadType", Localization.GetString("globalCaptionLoadTypesFromLibrarySearch")),
                            new MessageBoxExButton("Yes", Localization.GetString("globalCaptionSkipThisFrame")),
                            new MessageBoxExButton("No", Localization.GetString("buttonCancel")),
                        },
                    };
                    result = MessageBoxExWPF.Show(messageBoxExInfo, ada);
                    // Ticking the option saves automatic loading both in the persisted config and
                    // in GLOBAL_SETTINGS, so later calls go straight to loading.
                    if (messageBoxExInfo.OptionCheckValue.Value)
                    {
                        var defaultConfig = ToolSettings.GetConfig();
                        defaultConfig.AutomaticallyLoadTypesByNameFromLibrary = true;
                        GLOBAL_SETTINGS.AutomaticallyLoadTypesByNameFromLibrary = true;
                        defaultConfig.Persist();
                    }
                }
                else
                {
                    result = "LoadType";
                }
                if (result == "LoadType")
                {
                    try
                    {
                        // A failed library load is swallowed and leaves loadedType null, which
                        // makes LoadType fall back to creating a type.
                        var lib = new RfaFilesInMainLibraryDirectory(mainLibraryFilesLocation);
                        loadedType = lib.LoadTypeByNameInTxtFile(doc, familyName, typeName);
                    }
                    catch
                    {
                    }
                }
                if (progressWasShown)
                {
                    Progress.Show(false);
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Returns the clicked button id. If anything throws before the dialog answers, the result
        /// stays "No", which callers treat as a cancel.
        /// </summary>
        private static string ShowCreateNewTypeReport(string message, string typeName)
        {
            var result = "No";
            try
            {
                var ada = new SmartAssembliesMessageData
                {
                    Zero = message,
                    Tag = "Normal",
                    TextColor = new SolidColorBrush(Colors.Red)
                };
                var progressWasShown = false;
                if (Progress.IsShown)
                {
                    progressWasShown = true;
                    Progress.Hide(false);
                }

                var messageBoxExInfo = new MessageBoxExInfo
                {
                    FormOwner = new RevitOwnerWindowHandler(),
                    Text = "a",
                    Title = AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                    Icon = MessageBoxExIcons.Information,
                    UseOptionCheck = true,
                    OptionCheckValue = false,
                    OptionCheckText = Localization.GetString("globalCaptionAutomaticalyCreateNewTypesNextTime"),
                    Buttons = new[]
                    {
                        new MessageBoxExButton("CreateNewType",
                            Localization.GetString("globalCaptionCreateNewType")),
                        new MessageBoxExButton("SkipFrameAndContinue",
                            Localization.GetString("globalCaptionSkipThisFrame")),
                        new MessageBoxExButton("No", Localization.GetString("buttonCancel")),
                    },
                };
                result = MessageBoxExWPF.Show(messageBoxExInfo, ada);
                // Ticking the option sets AllowToCreateNewTypes in the saved config and
                // AutomaticallyCreateNewTypes in GLOBAL_SETTINGS, so later calls skip this dialog.
                if (messageBoxExInfo.OptionCheckValue.Value)
                {
                    var defaultConfig = ToolSettings.GetConfig();
                    defaultConfig.AllowToCreateNewTypes = true;
                    GLOBAL_SETTINGS.AutomaticallyCreateNewTypes = true;
                    defaultConfig.Persist();
                }
                if (progressWasShown)
                {
                    Progress.Show(false);
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        ///     Shared method for revit commands
        ///     Returns symbol with initial dimensions or with dimensions of layerD if those match
        /// </summary>
        /// <param name="initialFs"></param>
        /// <param name="requiredWidthApi">Export width of the profile in api units!</param>
        /// <param name="requiredHeightApi"></param>
        /// <returns></returns>
        public static FamilySymbol FindFamilySymbolInFamily(FamilySymbol initialFs, double requiredWidthApi, double requiredHeightApi)
        {
            // Returns the first type of initialFs's family, possibly initialFs itself, whose B and
            // H equal the required values. It returns null if none matches or an exception occurs.
            FamilySymbol newFs = null;
            try
            {
                // The reference flange values are read from initialFs and are compared only when
                // CheckAdditionalParametersIfTypeCreationIsDisabled is on.
                var bfApi = initialFs.GetParameterValueInstaceOrTypeDoubleNotNulable("bf");
                var tfApi = initialFs.GetTF();
                var allSymbols = initialFs.Family.Symbols();
                foreach (var symbol in allSymbols)
                {
                    var width = symbol.GetB();
                    var heigth = symbol.GetH();
                    // Width is compared with B and height with H, both within IsDoublesEqual
                    // tolerance.
                    if (!requiredWidthApi.IsDoublesEqual(width) || !requiredHeightApi.IsDoublesEqual(heigth))
                    {
                        continue;
                    }
                    // With the extra check, a size match with a different bf or tf is skipped. For
                    // example, two types with the same B and H but different tf cannot stand in
                    // for each other.
                    if (CheckAdditionalParametersIfTypeCreationIsDisabled)
                    {
                        var bf = symbol.GetParameterValueInstaceOrTypeDoubleNotNulable("bf");
                        if (!bf.IsDoublesEqual(bfApi))
                        {
                            continue;
                        }
                        var tf = symbol.GetTF();
                        if (!tf.IsDoublesEqual(tfApi))
                        {
                            continue;
                        }
                        newFs = symbol;
                        break;
                    }
                    newFs = symbol;
                    break;
                }
            }
            catch
            {
                // ignored
            }
            return newFs;
        }

        /// <summary>
        /// Reports false when reading B or H throws, so the caller goes on to search and create.
        /// </summary>
        private static bool IsDimensionsEqual(FamilySymbol fs, double requiredWidthApi, double requiredHeightApi)
        {
            var sameSize = false;
            try
            {
                var width = fs.GetB();
                var height = fs.GetH();
                if (requiredWidthApi.IsDoublesEqual(width) && requiredHeightApi.IsDoublesEqual(height))
                {
                    sameSize = true;
                    return sameSize;
                }
                
            }
            catch
            {
                // ignored
            }
            return sameSize;

        }

        /// <summary>
        ///     Given the family symbol fs
        ///     Duplicates it (if requiredWidth and requiredheight don't match the dimensions of the existing type),
        ///     Changes its dimensions according to requiredwidth and requiredheight
        ///     Returns created symbol on success, null on failure
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="widthApi"></param>
        /// <param name="layerD"></param>
        /// <param name="newTypeName"></param>
        /// <returns></returns>
        public static FamilySymbol CreateNewType(FamilySymbol fs, double widthApi, double layerD, string newTypeName = "")
        {
            // Always duplicates fs; no dimension check happens here. The copy's B and H are then
            // set to widthApi and layerD, and the method returns null on any failure.
            FamilySymbol newFs = null;
            try
            {
                if (fs != null)
                {
                    var tr = new SubTransaction(fs.Document);
                    tr.Start();
                    if (string.IsNullOrWhiteSpace(newTypeName))
                    {
                        // An empty name is replaced by FormatDefaultName, which already resolves
                        // name clashes.
                        newTypeName = FormatDefaultName(fs, widthApi, layerD);
                    }
                    if (newTypeName.IsFamilyTypeNameValid(fs.Family))
                    {
                        newFs = fs.Duplicate(newTypeName) as FamilySymbol;
                    }
                    else
                    {
                        // When the name is taken, suffixes " 1", " 2" and so on are added to the
                        // base name until one is valid. For example, if "2x6" and "2x6 1" both
                        // exist, "2x6 2" is used.
                        var n = 1;
                        var newName = newTypeName;
                        newName = newName + " " + n.ToString();
                        while (!newName.IsFamilyTypeNameValid(fs.Family))
                        {
                            newName = newTypeName;
                            n++;
                            newName = newName + " " + n.ToString();
                        }
                        newFs = fs.Duplicate(newName) as FamilySymbol;
                    }

                    try
                    {
                        // A commit failure is swallowed; the duplicate may still be set up below.
                        tr.Commit();
                    }
                    catch
                    {
                        // ignored
                    }

                    // If Duplicate did not yield a FamilySymbol, newFs is null here, the call
                    // throws, and the outer catch returns null.
                    newFs.SetB(widthApi);
                    newFs.SetH(layerD);
                }
            }
            catch
            {
                // ignored
            }
            return newFs;
        }


        /// <summary>
        /// The name is built as pre + width + "x" + height + post. Both numbers are in inches or
        /// millimetres according to the document's display system, rounded by
        /// ConvertFromApiWithRounding, and pre and post are split from fs.Name by GetPreAndPost.
        /// </summary>
        private static string FormatDefaultName(FamilySymbol fs, double widthApi, double heightApi)
        {

            var width = MyUnit.ConvertFromApiWithRounding(widthApi, GetLengthDisplayUnitType(fs), UnitType.UT_Length, fs.Document, true, false);
            var height = MyUnit.ConvertFromApiWithRounding(heightApi, GetLengthDisplayUnitType(fs), UnitType.UT_Length, fs.Document, true, false);
            // For imperial documents, "LMBR" types get a fixed allowance added to each number. For
            // example, a width of 1.5 becomes 2 and a height of 5.5 becomes 6, while heights above
            // 6 get 0.75 added.
            if (fs.Document.DisplayUnitSystem == DisplayUnit.IMPERIAL && fs.Name.StartsWith("LMBR"))
            {
                width += 0.5;
                if (height <= 6)
                {
                    height += 0.5;
                }
                else
                {
                    height += 0.75;
                }
            }
            // Commas become dots so that a comma decimal separator still gives "1.5" rather than
            // "1,5" in the name.
            var widthText = width.ToString().Replace(",", ".");
            var heightText = height.ToString().Replace(",", ".");
            string pre;
            string post;
            CategoryBrowserController.GetPreAndPost(fs.Name, out pre, out post);
            var typeName = pre + widthText + "x" + heightText + post;
            // Clashes are resolved with the same " 1", " 2" suffix search as in CreateNewType.
            if (!typeName.IsFamilyTypeNameValid(fs.Family))
            {
                var n = 1;
                var newName = typeName;
                newName = newName + " " + n.ToString();
                while (!newName.IsFamilyTypeNameValid(fs.Family))
                {
                    newName = typeName;
                    n++;
                    newName = newName + " " + n.ToString();
                }
                typeName = newName;
            }

            return typeName;
        }

        private static DisplayUnitType GetLengthDisplayUnitType(FamilySymbol fs)
        {
            // Imperial documents return inches and anything else returns millimetres; a failure also
            // falls back to millimetres.
            try
            {
                var docismetric = fs.Document.DisplayUnitSystem;
                if (docismetric == DisplayUnit.IMPERIAL)
                {
                    return DisplayUnitType.DUT_DECIMAL_INCHES;
                }
            }
            catch
            {
                // ignored
            }
            return DisplayUnitType.DUT_MILLIMETERS;

        }

        /// <summary>
        /// When true, GetOrCreateFamilyType skips the minimum-size rule.
        /// </summary>
        public static bool IsMetalFraming = false;
        /// <summary>
        /// Set by a refusal or a zero dimension. Once true, GetOrCreateFamilyType stops prompting
        /// and creating and returns only search results, and nothing in this class sets it back to
        /// false.
        /// </summary>
        public static bool ErrorMessageShownDisabledTypeCreation = false;
        public static bool _errorMessageShownDisabledTypeCreationAndContinue = false;

        /// <summary>
        /// Tells a "skip this frame and continue" refusal (true) from a cancel (false); it is set
        /// together with the flag above.
        /// </summary>
        public static bool ErrorMessageShownDisabledTypeCreationAndContinue
        {
            get => _errorMessageShownDisabledTypeCreationAndContinue;
            set => _errorMessageShownDisabledTypeCreationAndContinue = value;
        }

        /// <summary>
        /// When true, bf and tf must also match when searching types, and both are added to the
        /// dialog message.
        /// </summary>
        public static bool CheckAdditionalParametersIfTypeCreationIsDisabled = false;
        private static MissingTypesCreateByDepthCache MissingTypesCache = new MissingTypesCreateByDepthCache();
        /// <summary>
        /// Read only by GetMissingTypeInfo, to start dialog messages with the host's name and mark.
        /// </summary>
        public static Element CurrentFrameHost = null;
    }
}
