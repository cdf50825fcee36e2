/*
 * Stores string settings in named data slots of the current AppDomain, so every component loaded
 * into that domain shares them. Setters write through SetValue, and getters read through GetValue,
 * which returns the caller's default when a slot is empty or the read throws. InitAppDomain
 * records the language, help URL and the product and sub-product folder names that ApplicationData
 * uses to build its paths, so it should run before those paths are requested. Help lookups read
 * either a global URL slot or a per-component slot keyed by the component's AppGuid parameter.
 */
using System;
using Autodesk.Revit.UI;
using Ac.Gui.Controls;
using Ac.ProgressBar;
using Ac.Products;

namespace ZenveFen.Utilities.AppDomainUtils
{
    public class ConfigAppDomain
    {
        /// <summary>
        /// Slot names kept as plain static fields. Assigning one changes which slot both its getter
        /// and its setter use.
        /// </summary>
        public static string DesiredLanguageDomainKey = @"SmartDockDesiredLanguage";
        public static string SmartDockVendorPanelNameDomainKey = @"SmartDockVendorPanelName";
        public static string SmartDockVendorDomainKey = @"SmartDockVendorDomainValue";

        /// <summary>
        /// Returns an empty string when the slot is unset. The ToString call on the returned string
        /// changes nothing.
        /// </summary>
        public static string GetComponentLibaryPathToMetricOrImperial()
        {
            return GetValue("PelreLiaRevitBidExtentionsC6.LibraryPathFull", "").ToString();
        }

        public static void SetComponentLibaryPath(string path)
        {
            try
            {
                SetValue("PelreLiaRevitBidExtentionsC6.LibraryPath", path);
            }
            catch
            {}
        }
       
        public static string GetComponentLibaryPath()
        {
            return GetValue("PelreLiaRevitBidExtentionsC6.LibraryPath", "").ToString();
        }
        
        public static void SetComponentLibaryPathDomain(string path)
        {
            try
            {
                SetValue("ZenveFen.Domain.LibraryPath", path);
            }
            catch
            {}            
        }

        /// <summary>
        /// Необходимо для того чтобы получить путь до библиотеки из ConfigAppDomain
        /// </summary>
        /// <returns></returns>
        public static string GetComponentLibaryPathDomain()
        {
            try
            {
                return GetValue("ZenveFen.Domain.LibraryPath", "").ToString();
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Необходимо для того чтобы получить путь до папки с данными (например %appdata%\product\subproduct)
        /// </summary>
        /// <returns></returns>
        public static string GetComponentDataFolderPathDomain()
        {
            try
            {
                return GetValue("Ac.Domain.DataFolderPath", "").ToString();
            }
            catch
            {
            }
            return "";
        }
        
        /// <summary>
        /// Any exception from SetData is swallowed. Storing null empties the slot, so GetValue
        /// returns the default again.
        /// </summary>
        public static void SetValue(string code, string value)
        {
            try
            {
                AppDomain.CurrentDomain.SetData(code, value);
            }
            catch
            { }
        }

        /// <summary>
        /// Any non-null object in the slot is converted with ToString, so values stored under this
        /// key by other code as non-strings still come back as text.
        /// </summary>
        public static string GetValue(string code, string defaulValue)
        {
            try
            {
                object oValue = AppDomain.CurrentDomain.GetData(code);
                if (oValue != null) return oValue.ToString();

                return defaulValue;
            }
            catch
            { }

            return defaulValue;
        }

        /// <summary>
        /// The steps run in order inside one try block. If one step throws, the remaining steps are
        /// skipped silently. For example, a failure in Progress.HideCancelButton leaves
        /// ActiveFunction unreset.
        /// </summary>
        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_ProductC6, string ApplicationData_SubProductC6,string HelpURL)
        {
            try
            {
                ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsC6.LocalizationLanguage", LocalizationLanguage);
                ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsC6.HelpURL", HelpURL);
                SetValue("ApplicationData_ProductC6", ApplicationData_ProductC6);
                SetValue("ApplicationData_SubProductC6", ApplicationData_SubProductC6);
                Progress.HideCancelButton();
                SetValue("PelreLiaRevitBidExtentionsC6.ActiveFunction", "");
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Sets the display name after the base initialization, even if that initialization stopped
        /// early, because the base method swallows its exceptions.
        /// </summary>
        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_ProductC6, string ApplicationData_SubProductC6, string HelpURL ,string ComponentDisplayName)
        {
            InitAppDomain( LocalizationLanguage,  ApplicationData_ProductC6,  ApplicationData_SubProductC6,  HelpURL);
            SetComponentDisplayName(ComponentDisplayName);
        }

        public static void SetComponentDisplayName(string ComponentDisplayName)
        {
            SetValue("PelreLiaRevitBidExtentionsC6.ComponentDisplayName", ComponentDisplayName);
        }
        
        public static void SetComponentName(string componentName)
        {
            SetValue("PelreLiaRevitBidExtentionsC6.ComponentName", componentName);
        }

        public static string GetComponentDisplayName()
        {
            return GetValue("PelreLiaRevitBidExtentionsC6.ComponentDisplayName", "").ToString();
        }
        
        public static void SetActiveFunction(string value)
        {
            SetValue("PelreLiaRevitBidExtentionsC6.ActiveFunction", value);
        }

        public static string GetActiveFunction()
        {
            return GetValue("PelreLiaRevitBidExtentionsC6.ActiveFunction", "").ToString();
        }

        public static string GetComponentName()
        {
            // Falls back to "tools4revit" when no component name has been set.
            return GetValue("PelreLiaRevitBidExtentionsC6.ComponentName", "tools4revit").ToString();
        }
        
        public static void SetDisplayVersion(string displayVersion)
        {
            SetValue("PelreLiaRevitBidExtentionsC6.DisplayVersion", displayVersion);
        }

        public static string GetDisplayVersion()
        {
            return GetValue("PelreLiaRevitBidExtentionsC6.DisplayVersion", "").ToString();
        }
       
        public static void SetComponentProgramDataForlder(string programDataForlder)
        {
            SetValue("PelreLiaRevitBidExtentionsC6.ProgramDataForlder", programDataForlder);
        }

        public static string GetComponentProgramDataForlder()
        {
            return GetValue("PelreLiaRevitBidExtentionsC6.ProgramDataForlder", "").ToString();
        }
        
        public static void ShowHelp()
        {
            try
            {
                // With no URL stored, the empty default is returned, and it passes the null check.
                // Any failure while opening the link is swallowed.
                string helpAdress = GetHelpUrl("");
                if (helpAdress != null)
                {
                    HttpLinkLauncher.OpenLink(helpAdress);
                }
            }
            catch (Exception)
            {
            }
        }

        public static string GetHelpUrl(string defaultValue = "")
        {
            return GetValue("PelreLiaRevitBidExtentionsC6.HelpURL", defaultValue);
        }
        
        public static void SetComponentLibraryUnitType(string unitType)
        {
            try
            {
                SetValue("Ac.RevitTRME.Extentions.LibraryUnitType", unitType);
            }
            catch
            {}
        }

        public static string GetComponentLibraryUnitType()
        {
            try
            {
  
                return GetValue("Ac.RevitTRME.Extentions.LibraryUnitType", "");
  
            }
            catch
            { }
            return "";
        }
                
        /// <summary>
        /// Finds the component parameter whose key is "AppGuid" and reads the slot named by its
        /// value followed by "HelpUrl". Example: value "abc" reads slot "abcHelpUrl". Returns an
        /// empty string when the parameter is missing or blank, when the slot is blank, or when
        /// anything throws.
        /// </summary>
        public static string GetHelpAdress(Component component)
        {            
            try
            {
                Parameter appGuidParam = component.Parameters.Find(x => x.Key == @"AppGuid");
                if (appGuidParam != null && !string.IsNullOrWhiteSpace(appGuidParam.Value))
                {
                    string helpLink = GetValue(appGuidParam.Value + @"HelpUrl","") ;
                    if (!string.IsNullOrWhiteSpace(helpLink))
                    {
                        return helpLink;
                    }
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        public static void SetDesiredLanguage(string twoLetterIsoLanguage)
        {
            // A null, empty or whitespace code is stored as "en".
            if (string.IsNullOrWhiteSpace(twoLetterIsoLanguage))
            {
                twoLetterIsoLanguage = "en";
            }
            SetValue(DesiredLanguageDomainKey, twoLetterIsoLanguage);
        }

        public static string GetDesiredLanguage(string defaultValue = "en")
        {
            return GetValue(DesiredLanguageDomainKey, defaultValue);
        }
        
        public static string GetDockVendorDomainValue(string defaultValue)
        {
            return GetValue(SmartDockVendorDomainKey, defaultValue);
        }

        public static string GetPanelNameBySmartDock()
        {
            // Falls back to "TOOLS 4 BIM" when no panel name is set.
            return GetValue(SmartDockVendorPanelNameDomainKey, @"TOOLS 4 BIM");
        }
    }
}
