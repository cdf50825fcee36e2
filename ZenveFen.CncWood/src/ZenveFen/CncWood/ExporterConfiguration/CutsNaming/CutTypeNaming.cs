using System.Xml.Serialization;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CncWood.ExporterConfiguration.CutsNaming
{
    /// <summary>
    /// Naming of one cut type. Code identifies it, DefaultName is the built-in name and CustomName
    /// is the user's editable name.
    /// </summary>
    public class CutTypeNaming : BindableBase
    {
        #region Свойства

        /// <summary>
        ///     <see cref="PropertyInfo" />
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        ///     <see cref="PropertyInfo" />
        /// </summary>
        public string DefaultName
        {
            get { return _defaultName; }
            set
            {
                SetProperty(ref _defaultName, value);
            }
        }

        /// <summary>
        ///     <see cref="PropertyInfo" />
        /// </summary>
        public string CustomName
        {
            get { return _customName; }
            set
            {
                SetProperty(ref _customName, value);
            }
        }

        /// <summary>
        ///     <see cref="PropertyInfo"/>
        /// </summary>
        public string DdxName
        {
            get { return _ddxName; }
            set
            {
                SetProperty(ref _ddxName, value);
            }
        }

        /// <summary>
        ///     <see cref="PropertyInfo" />
        /// </summary>
        [XmlIgnore]
        public bool IsSelected
        {
            // UI-only selection state. It is not written to XML and reads back as false.
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }

        #endregion

        #region Поля

        private string _defaultName;
        private string _customName;
        private string _ddxName;
        private bool _isSelected;

        #endregion


        //тут IFactory не надо, напрямую вставляется в свойство класса
        private CutTypeNaming()
        {
        }

        /// <summary>
        ///     Конструктор инициализирующий врезку из константы
        /// </summary>
        /// <param name="code">Код врезки</param>
        /// <param name="defaultName">Стандартное наименование</param>
        public CutTypeNaming(string code, string defaultName, string ddxName)
        {
            // Code is a plain auto-property, so changing it raises no PropertyChanged and bindings
            // to it do not refresh.
            Code = code;
            DefaultName = defaultName;
            // The custom name starts equal to the default, so an entry the user never edits still
            // carries a usable name.
            CustomName = defaultName;
            DdxName = ddxName;
        }
    }
}
