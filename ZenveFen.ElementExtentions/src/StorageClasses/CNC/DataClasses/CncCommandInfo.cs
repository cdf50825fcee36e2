using System.ComponentModel;

namespace ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses
{
    /// <summary>
    /// Класс описывает одну команду ЧПУ.
    /// </summary>
    public class CncCommandInfo : INotifyPropertyChanged
    {
        // Поля
        private CncCommand command;                         // Команда.
        private double commandLength;                 // Длина команды.       
        /// <summary>
        /// Measured from either the start or the end of the element; nothing here records which
        /// end.
        /// </summary>
        private double dimensionFromStartEnd;                 // Смещение элемента.
        /// <summary>
        /// Allowed deviation of the command length; no check ties it to the length or rejects
        /// negative values.
        /// </summary>
        private double commandTolerance;                          // Отклонение длины команды.
        /// <summary>
        /// Starts empty so an instance from the default constructor returns a non-null code until
        /// one is assigned.
        /// </summary>
        private string commandCode = "";                    // Код команды ЧПУ.

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public CncCommandInfo()
        {
            
        }
        /// <summary>
        /// Конструктор с параметрами.
        /// </summary>
        /// <param name="command">Команда.</param>
        /// <param name="commandCode">Код команды ЧПУ.</param>
        /// <param name="dimensionFromStartEnd">Смещение с начала или конца элемента.</param>
        /// <param name="commandLength">Длина команды.</param>
        /// <param name="commandTolerance">Отклонение длины команды.</param>
        public CncCommandInfo(CncCommand command, string commandCode, double dimensionFromStartEnd, double commandLength, double commandTolerance)
        {
            this.command = command;
            // Stored as given, so a null argument replaces the empty default.
            this.commandCode = commandCode;
            // Offset precedes length in the parameter list, unlike the field order; positional
            // callers passing two doubles must keep this order, since a swap still compiles.
            this.dimensionFromStartEnd = dimensionFromStartEnd;
            this.commandLength = commandLength;
            this.commandTolerance = commandTolerance;
        }

        /// <summary>
        /// Команда.
        /// </summary>
        public CncCommand Command
        {
            get { return command; }
            set { command = value; }
        }
        /// <summary>
        /// Код команды ЧПУ.
        /// </summary>
        public string CommandCode
        {
            get { return commandCode; }
            set { commandCode = value; }
        }
        /// <summary>
        /// Смещение элемента.
        /// </summary>
        public double DimensionFromStartEnd
        {
            get { return dimensionFromStartEnd; }
            set { dimensionFromStartEnd = value; }
        }
        /// <summary>
        /// Отклонение длины.
        /// </summary>
        public double CommandTolerance
        {
            get { return commandTolerance; }
            set { commandTolerance = value; }
        }
        /// <summary>
        /// Длина команды.
        /// </summary>
        public double CommandLength
        {
            get { return commandLength; }
            set { commandLength = value; }
        }

        #region Интерфейс INotifyPropertyChanged для связывания с данными в WPF приложениях.
        /// <summary>
        /// Реализация интерфейса INotifyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
