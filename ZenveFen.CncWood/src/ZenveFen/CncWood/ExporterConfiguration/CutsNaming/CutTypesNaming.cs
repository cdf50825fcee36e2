using System.Collections.Generic;
using System.Xml.Serialization;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CncWood.ExporterConfiguration.CutsNaming
{
    /// <summary>
    ///     Класс описывает наименования врезок
    /// </summary>
    public class CutTypesNaming : BindableBase
    {
        /// <summary>
        ///     <see cref="PropertyInfo"/>
        /// </summary>
        public List<CutTypeNaming> Namings
        {
            // The setter is private. Deserialization fills the list through this getter, which
            // relies on _namings starting non-null.
            get { return _namings; }
            private set
            {
                _namings = value;
            }
        }

        /// <summary>
        /// <see cref="PropertyInfo"/>
        /// </summary>
        public CutTypeNamingType CutNamingType
        {
            get { return _cutNamingType; }
            set
            {
                SetProperty(ref _cutNamingType, value);
            }
        }


        private CutTypeNamingType _cutNamingType;

        /// <summary>
        /// Starts empty so a parameterless construction never exposes a null list.
        /// </summary>
        private List<CutTypeNaming> _namings = new List<CutTypeNaming>();

        //тут IFactory не надо, напрямую вставляется в свойство класса
        private CutTypesNaming()
        {
        }

        /// <summary>
        ///     Инициализация списка условиями, взятыми из словаря констант
        /// </summary>
        public CutTypesNaming(List<CutTypeNaming> namings)
        {
            // Stores the caller's list reference as is. Later changes to that list show here, and
            // a null argument is stored as null.
            Namings = namings;
        }
    }
}
