using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Класс предназначен для работы с перечислением BearingType
    /// используемым в рамках конфигурации по-умолчанию (DefaultConfig).
    /// </summary>
    public static class BearingTypeUtilities
    {
        /// <summary>
        /// Возвращает тип конфигурации приемленемой для данного 
        /// несущего объекта (FrameHost).
        /// </summary>
        /// <param name="frameHost">Несущий объект.</param>
        /// <returns>Тип конфигурации.</returns>
        public static BearingType GetBearingType(HostObject frameHost)
        {
            // Only two kinds exist here, so any host that is not load-bearing, whatever its other
            // properties, gets the non-bearing setups.
            if (frameHost.IsBearing())
            {
                return BearingType.Bearing;
            }
            else
            {
                return BearingType.NonBearing;
            }
        }

        /// <summary>
        /// Возвращает описание с которым ассоциировано передаваемая конфигурация.
        /// </summary>
        /// <param name="bt">Конфигурация.</param>
        /// <returns>Строковое описание конфигурации.</returns>
        public static string GetCaption(BearingType bt)
        {
            // The caption is a fixed English label, not read from a resource, so changing the text
            // changes what is shown for every setup of that kind.
            switch (bt)
            {
                case BearingType.Bearing:
                    return "Bearing";
                case BearingType.NonBearing:
                // Any value outside the two named kinds, including one cast from an integer, falls
                // through to the non-bearing caption rather than throwing.
                default:
                    return "Non-bearing";
            }
        }
    }
}
