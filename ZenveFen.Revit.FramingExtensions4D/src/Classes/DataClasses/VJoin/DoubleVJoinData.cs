namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VJoin
{
    /// <summary>
    /// Данные одного двойного вертикального соединения
    /// </summary>
    public class DoubleVJoinData
    {
        //==================================================
        // Предусловия
        //==================================================

        public VJoinsData Start = new VJoinsData();
        /// <summary>
        /// Both ends start as fresh objects, so Start and End are non-null after either
        /// constructor.
        /// </summary>
        public VJoinsData End = new VJoinsData();

        public DoubleVJoinData() { }

        /// <summary>
        /// Конструктор копирования
        /// </summary>
        /// <param name="other">Объект для копирования</param>
        public DoubleVJoinData(DoubleVJoinData other)
        {
            // A null source leaves the default empty ends in place.
            if (other != null)
            {
                // Each end is copied with its own copy constructor, so editing the copy does not
                // touch the source's ends.
                Start = new VJoinsData(other.Start);
                End = new VJoinsData(other.End);
            }
        }

        //==================================================
        // Public методы
        //==================================================

        #region Установка данных по одной точке

        /// <summary>
        /// Задать
        /// </summary>
        /// <param name="other">Объект для копирования</param>
        public void SetStart(VJoinsData other)
        {
            // Stores a copy, so later changes to the argument do not reach this object.
            Start = new VJoinsData(other);
        }

        /// <summary>
        /// Задать
        /// </summary>
        /// <param name="other">Объект для копирования</param>
        public void SetEnd(VJoinsData other)
        {
            End = new VJoinsData(other);
        }

        #endregion
    }
}
