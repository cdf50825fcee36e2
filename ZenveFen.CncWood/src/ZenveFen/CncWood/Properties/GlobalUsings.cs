// The part's texts come from Ac.Mui.Localization; files that also import System.Windows (whose
// Localization class holds XAML localization comments) mean the former.
global using Localization = Ac.Mui.Localization;
// The files name the application-data helpers of ZenveFen.Utilities as AppDomainUtils.X.
global using AppDomainUtils = ZenveFen.Utilities.AppDomainUtils;
// The files name ZenveFen.Utilities.SerializationUtils and ZenveFen.Revit.UnitUtilities by their last part.
global using SerializationUtils = ZenveFen.Utilities.SerializationUtils;
global using UnitUtilities = ZenveFen.Revit.UnitUtilities;
