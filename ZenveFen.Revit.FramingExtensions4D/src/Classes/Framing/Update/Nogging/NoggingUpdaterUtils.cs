using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Parameters that noggings and braces take from the members around them: the construction
    /// parameters marked "##Name" take the value of "Name" on the source, and the side of the
    /// frame the member is placed on.
    /// </summary>
    public static class NoggingUpdaterUtils
    {
        /// <summary>The member's marked construction parameters, each with the name it is copied from ("##Length" from "Length").</summary>
        public static List<Tuple<string, string>> GetConstructionGroupParameterWithHashtag(Element element)
        {
            return FramingParameterUtils.GetParametersToCopy(element);
        }

        /// <summary>The target's marked parameters take the source's values: from the instance when given, else from the type.</summary>
        public static void CopyParameters(FamilySymbol sourceSymbol, Element sourceInstance, Element target)
        {
            Copy(sourceInstance ?? sourceSymbol, target);
        }

        /// <summary>The target's marked parameters take the values of the member it is joined to.</summary>
        public static void CopyParameterFromJoinedElement(Element target, Element joined)
        {
            Copy(joined, target);
        }

        private static void Copy(Element source, Element target)
        {
            if (source == null || target == null)
            {
                return;
            }
            foreach (Tuple<string, string> names in GetConstructionGroupParameterWithHashtag(target))
            {
                object value = ParameterUtils.GetParameterValue(source, names.Item2);
                if (value != null)
                {
                    FramingParameterUtils.SetParameterValue(target, names.Item1, value);
                }
            }
        }

        public static void SetIsExternal(Element element, bool value)
        {
            FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.External, value);
        }

        public static void SetIsInternal(Element element, bool value)
        {
            FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.Internal, value);
        }

        /// <summary>The side of the frame that the block item lies at.</summary>
        public static void SetExternalInternal(Element element, CustomJoinItemAnalyzed item)
        {
            SetIsExternal(element, item?.IsExternalInternal == JoinItemRotatedPositionType.External);
            SetIsInternal(element, item?.IsExternalInternal == JoinItemRotatedPositionType.Internal);
        }
    }
}
