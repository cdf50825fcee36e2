using ZenveFen.Utilities;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Базовый класс, содержащий константы и функции для вычисления формул
    /// </summary>
    public class AutoFormulaManagerBase
    {
        /// <summary>
        /// Константа, содержащая угол в 90 градусов, выраженный в радианах
        /// </summary>
        protected static double _90 = Math.PI / 2;
        /// <summary>
        /// Константа, содержащая угол в 45 градусов, выраженный в радианах
        /// </summary>
        protected static double _45 = Math.PI / 4;
        /// <summary>
        /// Константа, содержащая угол в 65 градусов, выраженный в радианах
        /// </summary>
        protected static double _65 = 1.13446401;
        /// <summary>
        /// Константа, содержащая угол в 180 градусов, выраженный в радианах
        /// </summary>
        protected static double _180 = Math.PI;

        #region Functions

        #region LogicalFunctions

        /// <summary>
        /// Логическая функция "not" в AP Structures
        /// </summary>
        public static bool not(bool expression)
        {
            return !expression;
        }

        /// <summary>
        /// Логическая функция "iif" в AP Structures
        /// </summary>
        public static double Iif(bool cond, double left, double right)
        {
            // Both branches are evaluated by the caller before the call, unlike a C# conditional
            // operator, so each argument must be safe to compute.
            return cond ? left : right;
        }

        #endregion // LogicalFunctions

        #region TrigonometricFunctions

        /// <summary>
        /// Функция "sin" в AP Structures
        /// </summary>
        public static double sin(double argument)
        {
            // NaN or infinite results become 0 so one bad angle does not spread through a formula;
            // for example sin of an infinite argument gives NaN and returns 0.
            double value = Math.Sin(argument);
            return value.IsValid() ? value : 0;
        }

        /// <summary>
        /// Функция "cos" в AP Structures
        /// </summary>
        public static double cos(double argument)
        {
            double value = Math.Cos(argument);
            return value.IsValid() ? value : 0;
        }

        /// <summary>
        /// Функция "tan" в AP Structures
        /// </summary>
        public static double tan(double argument)
        {
            // Near odd multiples of 90 degrees tan grows very large but stays finite, so only NaN
            // or infinity are mapped to 0.
            double value = Math.Tan(argument);
            return value.IsValid() ? value : 0;
        }

        /// <summary>
        /// Функция "abs" в AP Structures
        /// </summary>
        public static double abs(double argument)
        {
            return Math.Abs(argument);
        }

        /// <summary>
        /// Функция "rounddown" в AP Structures
        /// </summary>
        public static double rounddown(double argument)
        {
            return Math.Floor(argument);
        }

        #endregion // TrigonometricFunctions

        #region ConditionalFunctions

        /// <summary>
        /// Условная операция Или, состоящая из двух логических значений
        /// </summary>
        public static bool or(bool expression1, bool expression2)
        {
            return expression1 || expression2;
        }

        /// <summary>
        /// Условная операция Или, состоящая из трёх логических значений
        /// </summary>
        public static bool or(bool expression1, bool expression2, bool expression3)
        {
            return expression1 || expression2 || expression3;
        }

        /// <summary>
        /// Условная операция Или, состоящая из четырёх логических значений
        /// </summary>
        public static bool or(bool expression1, bool expression2, bool expression3, bool expression4)
        {
            return expression1 || expression2 || expression3 || expression4;
        }

        /// <summary>
        /// Условная операция Или, состоящая из пяти логических значений
        /// </summary>
        public static bool or(bool expression1, bool expression2, bool expression3, bool expression4, bool expression5)
        {
            return expression1 || expression2 || expression3 || expression4 || expression5;
        }

        /// <summary>
        /// Условная операция И, состоящая из двух логических значений
        /// </summary>
        public static bool and(bool expression1, bool expression2)
        {
            return expression1 && expression2;
        }

        /// <summary>
        /// Условная операция И, состоящая из трёх логических значений
        /// </summary>
        public static bool and(bool expression1, bool expression2, bool expression3)
        {
            return expression1 && expression2 && expression3;
        }

        /// <summary>
        /// Условная операция И, состоящая из четырёх логических значений
        /// </summary>
        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4)
        {
            return expression1 && expression2 && expression3 && expression4;
        }

        /// <summary>
        /// Условная операция И, состоящая из пяти логических значений
        /// </summary>
        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4, bool expression5)
        {
            return expression1 && expression2 && expression3 && expression4 && expression5;
        }

        /// <summary>
        /// Условная операция И, состоящая из шести логических значений
        /// </summary>
        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4,
                               bool expression5, bool expression6)
        {
            return expression1 && expression2 && expression3 && expression4 && expression5 && expression6;
        }

        /// <summary>
        /// Условная операция И, состоящая из семи логических значений
        /// </summary>
        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4,
                               bool expression5, bool expression6, bool expression7)
        {
            return expression1 && expression2 && expression3 && expression4 && expression5 && expression6
                  && expression7;
        }

        /// <summary>
        /// Условная операция И, состоящая из восьми логических значений
        /// </summary>
        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4,
                               bool expression5, bool expression6, bool expression7, bool expression8)
        {
            return expression1 && expression2 && expression3 && expression4 && expression5 && expression6
                  && expression7 && expression8;
        }

        /// <summary>
        /// Условная операция И, состоящая из девяти логических значений
        /// </summary>
        public static bool and(bool expression1, bool expression2, bool expression3, bool expression4,
                               bool expression5, bool expression6, bool expression7, bool expression8,
                               bool expression9)
        {
            return expression1 && expression2 && expression3 && expression4 && expression5 && expression6
                  && expression7 && expression8 && expression9;
        }
        #endregion // ConditionalFunctions
        #endregion // Functions

        #region Arithmetic

        /// <summary>
        /// Проверяет числовое значение на равенство 0
        /// </summary>
        public static bool IsZero(double value)
        {
            // Tolerant comparison from the extension method, not exact equality with 0.
            return value.IsZero();
        }

        /// <summary>
        /// Проверяет числовое значение на равенство 90 ( = Math.PI/2)
        /// </summary>
        public static bool Is90(double value)
        {
            // Compares with the radian value of 90 degrees, so the argument must be in radians.
            return value.IsDoublesEqual(_90);
        }

        /// <summary>
        /// Проверяет равенство чисел
        /// </summary>
        public static bool IsEqual(double value, double otherValue)
        {
            return value.IsDoublesEqual(otherValue);
        }
        #endregion // Arithmetic
    }
}
