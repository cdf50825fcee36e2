/*
 * Describes one Revit parameter: its storage type, source, units, Guid and a display label. It
 * also holds swappable strategies for providing, converting, checking and comparing its values.
 * The indexer reads and writes a value on a given Element through ParameterProvider. It can route
 * that value through the FromApi or ToApi converter. Equality and hashing use Guid alone, so
 * ParamInfos that share a Guid are treated as one key in dictionaries and sets.
 */
using ZenveFen.BimCore.Comparers;
using ZenveFen.BimCore.Enumerations;
using ZenveFen.BimCore.Enums;
using ZenveFen.Common.Filtering.Implementations.CriteriaComparers;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueChecking.Implementations;
using ZenveFen.Common.ValueChecking.Interfaces;
using ZenveFen.Common.ValueConverter.Implementations;
using ZenveFen.Common.ValueConverter.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using System;
using System.Text;

namespace ZenveFen.BimCore.Models.Parameters
{
    public class ParamInfo : IEquatable<ParamInfo>
    {
        public StorageType ParamStorageType { get; set; } =  Autodesk.Revit.DB.StorageType.String;
        public DisplayGroupType DisplayGroup { get; set; } = DisplayGroupType.Column;
        public BuiltInParameter BiP { get; set; } = (BuiltInParameter) (-1);
        public Parameter P { get; set; } = null;
        public string Name { get; set; } = null;
        /// <summary>
        /// Example with Name "Width": Source Type gives "Width : Type", Calculated gives "Width*",
        /// and Undefined gives "Width". A null Name under Undefined gives "".
        /// </summary>
        public string NameSource => this.Source == ParameterSource.Undefined
            ? this.Name ?? ""
            : this.Source == ParameterSource.Calculated
                ? this.Name + "*"
                : this.Name + " : " + this.SourceName;
        public string SourceName
        {
            get
            {
                switch (this.Source)
                {
                    case ParameterSource.Instance:
                        return "Instance";
                    case ParameterSource.InstanceShared:
                        return "Instance Shared";
                    case ParameterSource.Type:
                        return "Type";
                    case ParameterSource.TypeShared:
                        return "Type Shared";
                    case ParameterSource.Family:
                        return "Family";
                    case ParameterSource.FamilyShared:
                        return "Family Shared";
                    case ParameterSource.HostInstance:
                        return "Host Instance";
                    case ParameterSource.HostInstanceShared:
                        return "Host Instance Shared";
                    case ParameterSource.HostType:
                        return "Host Type";
                    case ParameterSource.HostTypeShared:
                        return "Host Type Shared";
                    case ParameterSource.HostFamily:
                        return "Host Family";
                    case ParameterSource.HostFamilyShared:
                        return "Host Family Shared";
                    case ParameterSource.Calculated:
                        return "Calculated";
                    default:
                        // Undefined lands here, but NameSource never asks for SourceName in that
                        // case.
                        return "Unknown";
                }
            }
        }
        public UnitType UT { get; set; } = UnitType.UT_Undefined;
        public DisplayUnitType DUT { get; set; } = DisplayUnitType.DUT_UNDEFINED;
        public string Guid { get; set; } = null;
        public ParameterSource Source { get; set; } = ParameterSource.Undefined;
        public ParameterType Type { get; set; } = ParameterType.Undefined;
        public IValueCheckForObject ValueChecker { get; set; } = new EmptyValueChecker();
        public IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; set; } = null;
        public IValueConverter<object, object> ValueConverterToApi { get; set; } = new EmptyValueConverter();
        public IValueConverter<object, object> ValueConverterFromApi { get; set; } = new EmptyValueConverter();
        public ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; } = new EmptyCriteriaComparer<Element, Parameter>();

        public object this[Element e, bool apiValue = true]
        {
            get
            {
                // With a null ParameterProvider, the provided value is null.
                var apiObj = ParameterProvider?.Provide(e);
                // apiValue true returns the provider's raw value. false passes it through
                // ValueConverterFromApi, unless that converter is null.
                return (!apiValue && ValueConverterFromApi != null) 
                    ? ValueConverterFromApi.Convert(apiObj) 
                    : apiObj;
            }
            set
            {
                // The value is converted to API form only when apiValue is false and a ToApi
                // converter is set. Otherwise it is written unchanged.
                if (!apiValue && ValueConverterToApi != null)
                {
                    ParameterProvider?.SetValue(e, ValueConverterToApi.Convert(value));
                    // Returning here stops the unconverted value from also being written below.
                    return;
                }
                
                // A null ParameterProvider makes either write a no-op.
                ParameterProvider?.SetValue(e, value);
            }
        }
        public string Group
        {
            get
            {
                // Any exception from reading the group label is swallowed, so the result falls
                // back to "Other", the same as when P is null.
                try
                {
                    if (P is not null)
                        return LabelUtils.GetLabelFor(P.Definition.ParameterGroup);
                }
                catch { }
                return "Other";
            }
        }
        public bool IsShared
        {
            get
            {
                // Reports false both when P is null and when reading IsShared throws.
                try
                {
                    if (P is not null)
                        return P.IsShared;
                }
                catch { }
                return false;
            }
        }
        /// <summary>
        /// Set by callers. It is not derived from P here.
        /// </summary>
        public bool IsReadOnly { get; set; }
        public override string ToString()
        {
            // Lets lists and bindings show the label with its source, for example "Width : Type".
            return NameSource;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ParamInfo);
        }
             
        public bool Equals(ParamInfo other)
        {
            // Only Guid is compared. Name, Source and every other property are ignored.
            return Guid == other?.Guid;
        }

        public override int GetHashCode()
        {
            // Gives 0 for a null Guid, so it stays consistent with Equals, which compares only
            // Guid.
            return Guid?.GetHashCode() ?? 0;
        }
    }
}
