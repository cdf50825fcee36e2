/*
 * Reads and writes the start and end extension parameters of structural framing instances, and
 * sets a named parameter from a ParameterInfo. The setters store the negative of the given
 * distance, so a value written by SetStartExtension reads back negated through GetStartExtension.
 * Each setter briefly unpins a pinned instance so the parameter can change, then pins it again.
 * Errors are swallowed throughout, so a failed set or read just leaves things unchanged.
 */
using Autodesk.Revit.DB;
using System;
using ZenveFen.Revit.SortAndCope.Classes;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.SortAndCope.Utilities
{
    public static class SortCopeUtilities
    {
        #region Methods

        /// <summary>
        /// Writes -h to the parameter named in pi on pi.Element. Example: h 0.3 is stored as -0.3.
        /// </summary>
        public static void SetValue(ParameterInfo pi, double h)
        {
            ParameterUtils.SetParameterValue(pi.Element, pi.ParameterName, -h);
        }

        /// <summary>
        /// Aument Joint Extension Distance 1
        /// </summary>
        /// <param name="oFamilyInstance"></param>
        /// <param name="delta1"></param>
        public static void SetStartExtension(FamilyInstance oFamilyInstance, double delta1)
        {
            // The start extension is stored as -delta1, and only when the parameter exists, holds
            // a double and is writable. Example: delta1 0.433 becomes -0.433.
            try
            {
                bool pinned = false;
                if (oFamilyInstance.Pinned)
                {
                    try
                    {
                        oFamilyInstance.Pinned = false;

                        // The flag is set only after unpinning succeeds, so re-pinning below
                        // happens only for instances this method unpinned.
                        pinned = true;
                    }
                    catch { }
                }

                var parametro = oFamilyInstance.GetParameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_START_EXTENSION_ACTUAL);
                if (!(parametro is null) && parametro.StorageType == StorageType.Double)
                {
                    if (!parametro.IsReadOnly)
                    {
                        parametro.Set(-delta1);
                    }
                }

                if (pinned)
                {
                    oFamilyInstance.Pinned = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Aument Joint Extension Distance 2
        /// </summary>
        /// <param name="oFamilyInstance"></param>
        /// <param name="delta1"></param>
        public static void SetEndExtension(FamilyInstance oFamilyInstance, double delta1)
        {
            // Same steps as SetStartExtension, applied to the end extension parameter.
            try
            {

                bool pinned = false;
                if (oFamilyInstance.Pinned)
                {
                    try
                    {
                        oFamilyInstance.Pinned = false;

                        pinned = true;
                    }
                    catch { }
                }

                var parametro = oFamilyInstance.GetParameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_END_EXTENSION_ACTUAL);
                if (!(parametro is null) && parametro.StorageType == StorageType.Double)
                {
                    if (!parametro.IsReadOnly)
                    {
                        parametro.Set(-delta1);
                    }
                }

                if (pinned)
                {
                    oFamilyInstance.Pinned = true;
                }
            }
            catch { }
        }
        /// <summary>
        /// Get Joint Extension Distance 1
        /// </summary>
        /// <param name="oFamilyInstance"></param>
        /// <param name="parameterName"></param>
        /// <param name="parameterValue"></param>
        public static void GetStartExtension(FamilyInstance oFamilyInstance,ref string parameterName, ref double parameterValue)
        {
            try
            {
                var parametro = oFamilyInstance.GetParameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_START_EXTENSION_ACTUAL);
                if (!(parametro is null) && parametro.StorageType == StorageType.Double)
                {
                    parameterName = parametro.Definition.Name;
                    parameterValue = parametro.AsDouble();
                }
            }
            catch { }



        }

        /// <summary>
        /// Get Joint Extension Distance 2
        /// </summary>
        /// <param name="oFamilyInstance"></param>
        /// <param name="parameterName"></param>
        /// <param name="parameterValue"></param>
        public static void GetEndExtension(FamilyInstance oFamilyInstance, ref string parameterName, ref double parameterValue)
        {
            try
            {
                var parametro = oFamilyInstance.GetParameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_END_EXTENSION_ACTUAL);
                if (!(parametro is null) && parametro.StorageType == StorageType.Double)
                {
                    parameterName = parametro.Definition.Name;
                    parameterValue = parametro.AsDouble();
                }
            }
            catch { }
        }
        #endregion

    }
}
