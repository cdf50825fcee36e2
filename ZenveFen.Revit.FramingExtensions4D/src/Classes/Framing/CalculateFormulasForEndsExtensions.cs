namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Статический класс хранящий методы расширения для структуры <see cref="CalculateFormulasForEnds"/>
    /// </summary>
    public static class CalculateFormulasForEndsExtensions
    {
        /// <summary>
        /// Метод расширения для структуры <see cref="CalculateFormulasForEnds"/>, который определяет нужно ли
        /// рассчитывать элемент для вызывающего кода
        /// </summary>
        /// <param name="enu">Значение структуры для которого выполняется проверка</param>
        /// <returns>Возвращает True, если проверяемый элемент нужно рассчитывать в контексте вызывающего кода,
        /// иначе False</returns>
        public static bool IsStartCalculatable(this CalculateFormulasForEnds enu)
        {
            // Both means both ends are calculated, so it passes this check as well as
            // IsEndCalculatable.
            return enu == CalculateFormulasForEnds.Both || enu == CalculateFormulasForEnds.Start;
        }

        /// <summary>
        /// Метод расширения для структуры <see cref="CalculateFormulasForEnds"/>, который определяет нужно ли
        /// рассчитывать элемент для вызывающего кода
        /// </summary>
        /// <param name="enu">Значение структуры для которого выполняется проверка</param>
        /// <returns>Возвращает True, если проверяемый элемент нужно рассчитывать в контексте вызывающего кода,
        /// иначе False</returns>
        public static bool IsEndCalculatable(this CalculateFormulasForEnds enu)
        {
            // Mirror of IsStartCalculatable: only Start excludes the end.
            return enu == CalculateFormulasForEnds.Both || enu == CalculateFormulasForEnds.End;
        }
    }
}
