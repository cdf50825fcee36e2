/*
 * Turns an enum value into display text for a view by finding the enum member's field through
 * reflection. A LocalizationKeyAttribute on the member takes priority and is resolved through
 * FramingLocalizationUtils. Failing that, a non-empty LocalizedAttribute Description is used.
 * Otherwise the result is an empty string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions {
    /// <summary>
    ///     Produces a string representation of an enum value placed in a view.
    /// </summary>
    public class LocalizedEnum : MultilangEnumerationExtension {
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public LocalizedEnum(Type enumType)
            : base( enumType, false ) { }

        public override string GetMultilanguageString(object enumValue) {

            if( enumValue != null ) {

                // ToString gives the member name for a defined value, so GetField finds its field;
                // a value matching no single member name formats as something else, so GetField
                // returns null and the method falls through to the empty result.
                FieldInfo memberInfo = enumValue.GetType().GetField( enumValue.ToString() );

                if( memberInfo != null ) {

                    var attributes = (LocalizationKeyAttribute[])memberInfo.GetCustomAttributes( typeof( LocalizationKeyAttribute ), false );

                    if( attributes.Any() ) {
                        // Only the first key attribute is read, and the lambda hands its key and
                        // default value to the project's localization lookup.
                        return attributes[ 0 ].GetLocalizedString( (key, defaultValue) => FramingLocalizationUtils.GetString( key, defaultValue ) );
                    }

                    // or, the old way, using localized attributes.
                    var localizedAttributes = (LocalizedAttribute[])memberInfo.GetCustomAttributes( typeof( LocalizedAttribute ), false );

                    if( localizedAttributes.Length > 0 && !string.IsNullOrEmpty( localizedAttributes[ 0 ].Description ) ) {
                        return localizedAttributes[ 0 ].Description;
                    }

                }
            }

            return string.Empty;
        }

    }
}
