/*
 * Looks up display text for an enum value from the first LocalizedAttributeSecondary on its
 * matching field, falling back to an empty string at each failed step.
 */
using System;
using System.Reflection;


#region AnalysisCode.Extentions.WPF.NamespaceNames

namespace ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions {
  using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
  using System;
#endregion

  public class MultilangEnumerationExtensionSecondary : MultilangEnumerationExtension
  {
    public MultilangEnumerationExtensionSecondary(Type enumType) : base(enumType, false)
    {
    }
    public override string GetMultilanguageString(Object enumValue)
    {
      if (enumValue != null)
      {
        // The field is found by the value's name, so a combined flags value such as "A, B" or an
        // undefined number matches no field and yields empty.
        var memberInfo = enumValue.GetType().GetField(enumValue.ToString());
        if (memberInfo != null)
        {
          var attributes = memberInfo.GetCustomAttributes(typeof(LocalizedAttributeSecondary), false) as LocalizedAttributeSecondary[];
          if (attributes.Length == 0 || string.IsNullOrEmpty(attributes[0].Description))
            return string.Empty;
          else
            return attributes[0].Description;
        }
      }

      return string.Empty;
    }

  }
}
