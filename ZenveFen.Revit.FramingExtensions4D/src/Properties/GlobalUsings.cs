// The part's texts come from Ac.Mui.Localization; files that also import System.Windows (whose
// Localization class holds XAML localization comments) mean the former.
global using Localization = Ac.Mui.Localization;
// The files name the application-data helpers of ZenveFen.Utilities as AppDomainUtils.X.
global using AppDomainUtils = ZenveFen.Utilities.AppDomainUtils;
