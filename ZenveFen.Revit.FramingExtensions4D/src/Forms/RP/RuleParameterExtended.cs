/*
 * Wraps the base RuleParameter so that its settable members, plus IsVisible and ValueObject, raise
 * PropertyChanged for WPF binding, and adds IDataErrorInfo validation through a delegate. Static
 * factories build parameters for booleans, integers, length and angle doubles, unconverted
 * doubles, labels, text areas and enums, and each one records its type through SetDataType.
 * SetDataType also stores the type name as a string, so that SetDataFromSerialization can restore
 * DataType after XML deserialization. For unit-bearing doubles, ValueDouble keeps the raw value
 * passed in, while ValueString holds a converted display form, which is fractional when the static
 * USE_FRACTIONAL is true. The GetValue methods parse ValueString back and fall back to a default
 * on failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

using Autodesk.Revit.DB;

using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.Revit.Extentions.Common.Serializations.RuleParameters;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.UnitUtilities;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// Последовательность вставки контрола в предсавление всегда должна осуществляться в последовательности
    ///  Grid->TextBox
    ///  Grid->Label,TextBox
    ///  GridLabel+PictureBox
    ///  LableCheckBox
    ///  ComboBoxRevit
    ///  
    /// Правило не должно ссылаться на контрол!!!!
    /// </summary>
    public class RuleParameterExtended : RuleParameter, INotifyPropertyChanged, IDataErrorInfo
    {
        #region override api

        /// <summary>
        /// Raised by every hiding property setter and by IsVisible and ValueObject; no setter
        /// compares old and new values, so assigning the same value still notifies.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local before the null test, so a handler removed between the
        /// check and the call cannot cause a NullReferenceException.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion override api

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Defaults to true, so a parameter stays visible unless a factory passes false.
        /// </summary>
        private bool _isVisible = true;

        private object _valueObject;

        /// <summary>
        /// Called by the indexer with this instance and returns error text, or null when the value
        /// is valid. It is a public field so factory object initializers can set it; the double
        /// factories assign Validator.ValidateDouble.
        /// </summary>
        public Func<RuleParameterExtended, string> ValidationCallback;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, and the factories use this one
        /// before setting properties in initializers.
        /// </summary>
        public RuleParameterExtended() : base()
        {
            
        }

        /// <summary>
        /// Static contructor of neter rule for bool values
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="caption">Field caption</param>
        /// <param name="value">bool value of field</param>
        /// <param name="group">Field group</param>
        /// <returns></returns>
        public static RuleParameterExtended CreateBooleanParameter(string name,
                                                               string caption,
                                                               bool value,
                                                               bool isVisible = true,
                                                               string group = null,
                                                               bool isReadOnly=false)
        {
            // Convert.ToString(bool) yields "True" or "False", which GetValueBoolean parses back
            // with Convert.ToBoolean.
            var rp = new RuleParameterExtended {Name = name, Caption = caption, ValueString = Convert.ToString(value), Group = group};
            rp.SetDataType(typeof(bool));
            rp.IsVisible = isVisible;
            rp.ReadOnly = isReadOnly;
            return rp;
        }

        /// <summary>
        /// Static contructor of neter rule for integer values
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="caption">Field caption</param>
        /// <param name="value">integer value of field</param>
        /// <param name="toolTipDescription">Field tooltip description</param>
        /// <returns></returns>
        public static RuleParameterExtended CreateIntParameter(string name,
                                                       string caption,
                                                       int value,
                                                       bool isVisible=true,
                                                       string toolTipDescription = null)
        {
            // The int is stored as text and read back through GetValueInteger; no group is set,
            // unlike the boolean factory.
            var rp = new RuleParameterExtended {Name = name, Caption = caption, ValueString = Convert.ToString(value)};
            rp.SetDataType(typeof(int));
            rp.IsVisible = isVisible;
            rp.ToolTipDescription = toolTipDescription;
            return rp;
        }

        /// <summary>
        /// Static contructor of netr rule for double values
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="caption">Field caption</param>
        /// <param name="value">double value of field</param>
        /// <returns></returns>
        public static RuleParameterExtended CreateDoubleLengthParameter(string name,
                                                            string caption,
                                                            double value,
                                                            Document doc,
                                                            bool isVisible = true)
        {
            // Goes through the unit constructor with useRevitRounding true, empty format and
            // group, so ValueDouble keeps the given value and ValueString gets the rounded display
            // value, or the fractional text when USE_FRACTIONAL is on.
            return new RuleParameterExtended(doc, name, caption, Autodesk.Revit.DB.UnitType.UT_Length, value, "", true, false, "")
            {
                ValidationCallback = Validator.ValidateDouble,
                IsVisible = isVisible
            };
        }

        /// <summary>
        /// Статической конструктор правила для полей с плавоюощей точкой
        /// 
        /// Сделано для значения поля, которое передается во внешнее приложение
        /// 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="caption"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static RuleParameterExtended CreateDoubleParameterNonConverted(string name,
                                                    string caption,
                                                    double value)
        {
            // No document and no unit conversion; ValueString comes from Convert.ToString, which
            // uses the current culture, so 2.5 becomes "2,5" under a comma-decimal culture.
            var rp = new RuleParameterExtended()
            {
                Name = name,
                Caption = caption,
                ValueString = Convert.ToString(value),
                ValidationCallback = Validator.ValidateDouble
            };
            rp.SetDataType(typeof(double));
            return rp;
        }

        /// <summary>
        /// Шаблон статического конструктора для поля с плавающей точкой для угла
        /// </summary>
        /// <param name="name"></param>
        /// <param name="caption"></param>
        /// <param name="value"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static RuleParameterExtended CreateDoubleAngleParameter(string name,
                                                                       string caption,
                                                                       double value,
                                                                       Document doc)
        {
            // ToolTipDescription is set to the fixed text "IsAngle" after the constructor has run,
            // and it replaces whatever the constructor left there.
            return new RuleParameterExtended(doc, name, caption, Autodesk.Revit.DB.UnitType.UT_Angle, value, "", true, false, "")
            {
                ValidationCallback = Validator.ValidateDouble,
                ToolTipDescription = "IsAngle"
            };
        }

        /// <summary>
        /// Static contructor of neter rule for label text
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="labelText">Label text</param>
        /// <returns></returns>
        public static RuleParameterExtended CreateLabelTextParameter(string name,
                                                            string labelText)
        {
            var rp = new RuleParameterExtended() 
            { 
                Name = name, 
                Caption = labelText 
            };
            // DataType is the WPF Label type, whose name Type.GetType cannot resolve without an
            // assembly; SetDataFromSerialization therefore also searches Label's assembly.
            rp.SetDataType(typeof(System.Windows.Controls.Label));
            return rp;
        }

        /// <summary>
        /// Static contructor of neter rule for text area
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="labelText">Label text</param>
        /// <param name="text">Text of field</param>
        /// <returns></returns>
        public static RuleParameterExtended CreateTextAreaParameter(string name,
                                                            string labelText,
                                                            string text)
        {
            var rp = new RuleParameterExtended()
            {
                Name = name,
                Caption = labelText
            };
            rp.SetDataType(typeof(System.Windows.Controls.TextBlock));
            // ValueString is set after SetDataType; this order does not matter here because
            // SetDataType touches only DataType and DataTypeString.
            rp.ValueString = text;
            return rp;
        }

        /// <summary>
        /// Static contructor of neter rule for enumaration values
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="caption">Field caption</param>
        /// <param name="en">Enum value</param>
        /// <returns></returns>
        public static RuleParameterExtended CreateEnumParameter<T>(string name,
                                                               string caption,
                                                               T en,
                                                               bool isVisible = true,
                                                               bool isReadOnly = false)
            where T : struct
        {
            var rp = new RuleParameterExtended() { Name = name, Caption = caption};
            // Enum.GetValues returns alias members with equal values more than once, and
            // Enum.GetName gives one name for them, so AddKeyValue sees a repeated key and keeps
            // only the first.
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                // The key is the member name and the value is the description text from
                // EnumHellper.GetDescription; the tag stays empty.
                rp.AddKeyValue(Enum.GetName(typeof(T), value),
                               EnumHellper.GetDescription((Enum)Enum.ToObject(typeof(T), value))
                               ,"");
                
            }
            // The type is string because ValueString holds the member name: for en equal to a
            // member B, ValueString is "B", matching the KeyValue with key "B".
            rp.SetDataType(typeof(string));
            rp.ValueString = Enum.GetName(typeof(T), en);
            rp.IsVisible = isVisible;
            rp.ReadOnly = isReadOnly;
            return rp;
        }

        /// <summary>
        /// This and the other new members hide the base ones, so notifications fire only through a
        /// RuleParameterExtended reference; code holding a RuleParameter reference writes the base
        /// directly without notifying.
        /// </summary>
        public new string Name
        {
            get { return base.Name; }
            set
            {
                base.Name = value;
                OnPropertyChanged("Name");
            } 
        }

        /// <summary>
        /// Free-form value that this class only stores and notifies on; no other member reads it.
        /// </summary>
        public object ValueObject
        {
            get { return _valueObject; }
            set
            {
                _valueObject = value;
                OnPropertyChanged("ValueObject");
            } 
        }

        [XmlIgnore]
        public new string ToolTipDescription
        {
            get { return base.ToolTipDescription; }
            set 
            { 
                base.ToolTipDescription = value;
                OnPropertyChanged("ToolTipDescription");
            }
        }

        public new string ValueString
        {
            get { return base.ValueString; }
            set
            {
                base.ValueString = value;
                OnPropertyChanged("ValueString");
            }
        }


        public new string Caption
        {
            get { return base.Caption; }
            set
            {
                base.Caption = value;
                OnPropertyChanged("Caption");
            }
        }
        

        /// <summary>
        /// Set from outside and excluded from XML serialization; nothing in this class reads it.
        /// </summary>
        [XmlIgnore]
        public ComboBoxRevitVM ComboBoxRevitVMDataContext{ get; set; }

        /// <summary>
        /// Делает поля доступными для редактирования
        /// </summary>
        public new bool ReadOnly
        {
            get { return base.ReadOnly; }
            set 
            { 
                base.ReadOnly = value;
                OnPropertyChanged("ReadOnly");
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance in the process; when true, SetValueDouble
        /// replaces the plain number in ValueString with a fractional string.
        /// </summary>
        public static bool USE_FRACTIONAL=true;

        /// <summary>
        /// Assigning a new list notifies, but AddKeyValue adding to the existing list does not.
        /// </summary>
        public new List<ElementExtentions.StorageClasses.KeyValue> KeyValues
        {
            get { return base.KeyValues; }
            set 
            { 
                base.KeyValues = value;
                OnPropertyChanged("KeyValues");
            }
        }

        /// <summary>
        /// Name and Caption are assigned before SetValueDouble, which then sets DataType to double,
        /// ValueString, ValueDouble and UnitType.
        /// </summary>
        public RuleParameterExtended(Document document, string name, string caption, UnitType unitType, double value, string format, bool useRevitRounding = false, bool readOnly = false, string group = "")
        {
            Group = group;
            Format = format;
            Name = name;
            Caption = caption;
            ReadOnly = readOnly;
            SetValueDouble(document, unitType, value, useRevitRounding);
        }
        /// <summary>
        /// Custom method wich implement return convertion value to document value
        /// </summary>
        /// <param name="document">Source document for converting units</param>
        /// <param name="unitType">Unit type form document</param>
        /// <param name="defauldValue">default value</param>
        /// <returns></returns>
        public double GetValueDouble(Document document, UnitType unitType, double defauldValue)
        {
            // Parses ValueString first and then passes the number to MyUnit.CovertToAPI, the
            // reverse direction of SetValueDouble. When parsing fails, the default is converted
            // too, so it must be given in display units.
            double ret = GetValueDouble(defauldValue);
            return MyUnit.CovertToAPI(ret, document, unitType);
        }

        public double GetValueDouble(double defauldValue)
        {
            double retVal = defauldValue;
            try
            {
                // Uses the current culture. A null ValueString gives 0 rather than the default,
                // while text such as "abc" throws FormatException, is caught and returns the
                // default.
                retVal = Convert.ToDouble(ValueString);
                return retVal;
            }
            catch (Exception)
            {
            }
            return retVal;
        }

        public int GetValueInteger(int defauldValue)
        {
            int retVal = defauldValue;
            try
            {
                // "2.5" throws FormatException and an out-of-range number throws
                // OverflowException; both are caught and yield the default, while null gives 0.
                retVal = Convert.ToInt32(ValueString);
                return retVal;
            }
            catch (Exception)
            {
            }
            return retVal;
        }

        public string GetValueString()
        {
            try
            {
                return ValueString;
            }
            catch (Exception)
            {
            }
            return null;
        }

        public bool GetValueBoolean()
        {
            bool retVal = false;
            try
            {
                // Accepts "True" or "false" in any letter case; any other text throws and is
                // caught, leaving false, while null gives false.
                retVal = Convert.ToBoolean(ValueString);
            }
            catch (Exception)
            {
            }
            return retVal;
        }


        public void AddKeyValue(string Key, string Value, string tag="")
        {

            // Creates the list lazily through the new KeyValues setter, so this first add raises a
            // notification.
            if (KeyValues == null)
            {
                KeyValues = new List<ElementExtentions.StorageClasses.KeyValue>();
            }
            
            // Adds only when no entry has an equal key (ordinal compare); for a repeated key, the
            // later value and tag are dropped silently.
            if ((from elem in KeyValues
                 where elem.Key == Key
                 select elem).ToList().Count == 0)
            {
                var KeyValue = new ElementExtentions.StorageClasses.KeyValue(Key, Value);
                                KeyValue.Tag=tag;
                KeyValues.Add(KeyValue);
            }
            
        }

        public void SetDataType(Type type)
        {
            // Type.ToString gives the full name without the assembly, for example "System.Double".
            // A null type sets DataType to null and then throws NullReferenceException.
            DataType = type;
            DataTypeString = type.ToString();
        }

        public void SetDataFromSerialization(Document document)
        {
            // Type.GetType resolves names from mscorlib such as System.Double; WPF types such as
            // System.Windows.Controls.Label need the fallback lookup in Label's assembly, and
            // other types end up as null.
            DataType = Type.GetType(DataTypeString)
                       ?? typeof(System.Windows.Controls.Label).Assembly.GetType(DataTypeString);
            // Only unit-bearing parameters rebuild ValueString from the stored ValueDouble; a
            // failed conversion keeps the raw value. Math.Round to 3 places uses banker's
            // rounding, so 1.23456 becomes "1.235", and the fractional form is not reapplied here.
            if (UnitType.HasValue)
            {
                UnitType unitType = UnitType.Value;
                double res = ValueDouble;
                try
                {
                    res = MyUnit.CovertFromAPI(document, unitType, ValueDouble);
                }
                catch
                {
                }
                ValueString = Math.Round(res,3).ToString();
            }

        }


        #region validation IDataErrorInfo 
        public string Error
        {
            // Always null, so only the per-property indexer reports errors.
            get { return null; }
        }

        /// <summary>
        /// Ignores columnName: every bound property gets the same result from ValidationCallback,
        /// and there is no error when the callback is unset.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;

                if (ValidationCallback != null)
                {
                    result = ValidationCallback(this);
                }
                return result;
            }
        }

        #endregion validation IDataErrorInfo 

        /// <summary>
        /// Validator
        /// </summary>
        /// <param name="defauldValue"></param>
        /// <param name="document"></param>
        /// <param name="unitType"></param>
        /// <returns></returns>
        public double GetValueDoubleFromDoubleOfFractional(Document document, UnitType unitType, double defauldValue)
        {
                // A fractional string is converted by ConvertFractionalStringToApi, which takes
                // neither the document nor the unit type, so those arguments matter only on the
                // plain-number path.
                if (MyUnit.IsFractionalValue(ValueString))
                {
                    return MyUnit.ConvertFractionalStringToApi(ValueString);
                }
                else
                {
                    return GetValueDouble(document, unitType, defauldValue);
                }
        }

        /// <summary>
        /// Validator
        /// </summary>
        /// <param name="defauldValue"></param>
        /// <returns></returns>
        public double GetValueDoubleFromDoubleForValidation(double defauldValue)
        {
            // Same branching as above, but the plain-number path returns the parsed value without
            // unit conversion.
            if (MyUnit.IsFractionalValue(ValueString))
            {
                return MyUnit.ConvertFractionalStringToApi(ValueString);
            }
            else
            {
                return GetValueDouble(defauldValue);
            }
        }


        /// <summary>
        /// Updates the value in string and the value in object from the value in API
        /// </summary>
        /// <param name="valueDouble">the value in API</param>
        /// <param name="unitType">the type of value</param>
        /// <param name="_document">the document itself</param>
        /// <param name="useRevitRounding">supply a rounding routine</param>
        public void SetValueDouble(Document _document, UnitType unitType, double valueDouble, bool useRevitRounding = false)
        {
            SetDataType(typeof(double));

            double value = 0;
            // Both branches catch any exception, including a null document, and fall back to the
            // unconverted input value.
            if (useRevitRounding)
            {
                try
                {
                    // Display units come from the document's format options for this unit type.
                    value = MyUnit.ConvertFromApiWithRounding(valueDouble, _document.GetUnits().GetFormatOptions(unitType).DisplayUnits, unitType, _document, justConvert: false,onEndUseMiliapiStyle:true);
                }
                catch
                {
                    value = valueDouble;
                }
            }
            else
            {
                try
                {
                    value = MyUnit.CovertFromAPI(_document, unitType, valueDouble);
                }
                catch
                {
                    value = valueDouble;
                }
            }

            // Current-culture text of the converted value; it is final only when USE_FRACTIONAL is
            // false.
            ValueString = Convert.ToString(value);

            if (USE_FRACTIONAL)
            {
                // The fractional text is built from the original valueDouble and not from the
                // converted value, so with the flag on, useRevitRounding does not change
                // ValueString.
                ValueString = MyUnit.CovertFromAPI_Fractional(_document, unitType, valueDouble, true);
            }
            
            // Keeps the unconverted input, which SetDataFromSerialization later converts back for
            // display.
            ValueDouble = valueDouble;
            UnitType = unitType;
        }


        public static RuleParameterExtended CreateEmptyRule()
        {
            // Every placeholder gets the same Name, "ruleEmpty", an empty caption and a
            // ValueString of two spaces.
            RuleParameterExtended ruleTwoLines = new RuleParameterExtended() { Name = "ruleEmpty", Caption = "" };
            ruleTwoLines.SetDataType(typeof(System.Windows.Controls.Label));
            ruleTwoLines.ValueString = "  ";
            return ruleTwoLines;
        }

        public void SetReadOnly(bool isReadOnly)
        {
            // Skips the assignment when nothing changes, so no PropertyChanged is raised, unlike a
            // direct write to ReadOnly.
            if (ReadOnly!=isReadOnly)
            {
                ReadOnly = isReadOnly;
            }
        }
    }
}
