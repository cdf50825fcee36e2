using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Класс предназначен для работы с данными конфигурации по умолчанию.
    /// </summary>
    public class FrameConfigurationData
    {
        #region Свойства модели

        /// <summary>
        /// GUID конфигурации по умолчанию, используемой для обращения к конкретной
        /// конфигурации, по которой можно найти всю необходимую информацию.
        /// </summary>
        public string ConfigurationGUID { get; set; } = "";

        /// <summary>
        /// Свойство содержит название конфигурации.
        /// </summary>
        public string ConfigurationName { get; set; } = "";

        /// <summary>
        /// Свойство содержит тип данной конфигурации.
        /// </summary>
        public Config.ConfigurationType CT { get; set; }

        /// <summary>
        /// Свойство содержит информацию о типе несущего объекта, для которого
        /// предназначена данная конфигурация.
        /// </summary>
        public BearingType BearingTypeOf { get; set; }

        /// <summary>
        /// Свойство содержит информацию о объекте 
        /// с которым должна быть связана конфигурация.
        /// </summary>
        public WallOpeningType OpeningType { get; set; }

        /// <summary>
        /// Возвращает или задает информацию о том какой тип 
        /// сочленения (стык или перекрытие) должна использовать
        /// данная конфигурация, когда два проема связываются
        /// между собой.
        /// </summary>
        [XmlIgnore]
        public OpeningOpeningJoinType OpeningToOpeningJoinType { get; set; } = OpeningOpeningJoinType.Invalid;

        #endregion

        #region Кодпструкторы

        /// <summary>
        /// Пустой конструктор.
        /// </summary>
        public FrameConfigurationData() { }

        /// <summary>
        /// Инициализирует экземпляр класса данными о конфигурации.
        /// </summary>
        /// <param name="configurationGUID">GUID конфигургации.</param>
        /// <param name="confName">Имя конфигурации.</param>
        /// <param name="confType">Тип конфигурации.</param>
        /// <param name="bearingType">Тип несущего объекта.</param>
        /// <param name="openingsType">Тип объекта.</param>
        /// <param name="openingToOpeningJoinType">Тип сопряжения 
        /// между объектами.</param>
        public FrameConfigurationData(string configurationGUID,
            string confName,
            Config.ConfigurationType confType,
            BearingType bearingType,
            WallOpeningType openingsType = WallOpeningType.Window,
            OpeningOpeningJoinType openingToOpeningJoinType = OpeningOpeningJoinType.Invalid)
        {
            // Values are assigned as given, with no checks, so a null id or name passed here
            // replaces the empty-string defaults the parameterless constructor keeps.
            ConfigurationGUID = configurationGUID;
            ConfigurationName = confName;
            CT = confType;
            BearingTypeOf = bearingType;
            // When no opening kind is passed, the setup is tied to windows.
            OpeningType = openingsType;
            // The joint rule is marked XmlIgnore, so it is never written to the XML; after reading
            // a saved setup back through the parameterless constructor it is always Invalid,
            // whatever value was set before saving. Code that needs the rule after loading must
            // set it again.
            OpeningToOpeningJoinType = openingToOpeningJoinType;
        }

        #endregion
    }
}
