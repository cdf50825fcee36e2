/*
 * Turns an enum value into display text for a view by reading the LocalizationKeyAttribute on the
 * matching enum field and resolving it through FramingLocalizationUtils. Unlike LocalizedEnum, it
 * has no LocalizedAttribute fallback, so members without a key show as empty text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions {
    /// <summary>
    ///    Produces a string representation of an enum value placed in a view.
    /// </summary>
    public class LocalizedEnumOrdered : MultilangEnumerationExtension {
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public LocalizedEnumOrdered(Type enumType)
            : base( enumType, false ) { }

        public override string GetMultilanguageString(object enumValue) {

            if( enumValue != null ) {

                FieldInfo memberInfo = enumValue.GetType().GetField( enumValue.ToString() );

                if( memberInfo != null ) {

                    var attributes = (LocalizationKeyAttribute[])memberInfo.GetCustomAttributes( typeof( LocalizationKeyAttribute ), false );
                    if( attributes.Any() ) {
                        return attributes[ 0 ].GetLocalizedString( (key, defaultValue) => FramingLocalizationUtils.GetString( key, defaultValue ) );
                    }

                }
            }

            // Null input, a value whose name matches no field, and a member without a key
            // attribute all end here.
            return string.Empty;
        }
    }
}
