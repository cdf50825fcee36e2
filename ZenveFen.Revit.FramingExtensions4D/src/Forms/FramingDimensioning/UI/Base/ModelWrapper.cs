using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base
{
    /// <summary>
    /// Edits a model through properties of the same name: a value set is written to the model,
    /// the wrapper is validated again (its Validate and the data annotations of its properties),
    /// and the errors are reported by property. The wrapper is valid while neither it nor a
    /// registered child wrapper has an error.
    /// </summary>
    public class ModelWrapper<T> : INotifyPropertyChanged, INotifyDataErrorInfo, IValidatableObject
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();
        private readonly List<INotifyDataErrorInfo> _complexProperties = new List<INotifyDataErrorInfo>();

        public ModelWrapper(T model)
        {
            Model = model;
        }

        public T Model { get; }

        public bool IsValid => !HasErrors && _complexProperties.All(child => !child.HasErrors);

        public bool HasErrors => _errors.Any();

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            return propertyName != null && _errors.TryGetValue(propertyName, out var errors) ? errors : Enumerable.Empty<string>();
        }

        /// <summary>
        /// The wrapper's own rules, besides the data annotations; none unless a wrapper adds them.
        /// </summary>
        public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            yield break;
        }

        protected TValue GetValue<TValue>([CallerMemberName] string propertyName = null)
        {
            return (TValue)typeof(T).GetProperty(propertyName).GetValue(Model);
        }

        protected void SetValue<TValue>(TValue newValue, [CallerMemberName] string propertyName = null)
        {
            var property = typeof(T).GetProperty(propertyName);
            if (Equals(property.GetValue(Model), newValue))
                return;
            property.SetValue(Model, newValue);
            Validate();
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Makes the child's errors count for this wrapper's IsValid.
        /// </summary>
        protected void RegisterComplex<TModel>(ModelWrapper<TModel> wrapper)
        {
            if (wrapper == null || _complexProperties.Contains(wrapper))
                return;
            _complexProperties.Add(wrapper);
            wrapper.ErrorsChanged += (s, e) => OnPropertyChanged(nameof(IsValid));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Validate()
        {
            var oldProperties = _errors.Keys.ToList();
            _errors.Clear();
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(this, new ValidationContext(this), results, true);
            foreach (var result in results)
            {
                foreach (var name in result.MemberNames)
                {
                    if (!_errors.TryGetValue(name, out var list))
                        _errors[name] = list = new List<string>();
                    if (!list.Contains(result.ErrorMessage))
                        list.Add(result.ErrorMessage);
                }
            }
            foreach (var name in oldProperties.Union(_errors.Keys))
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(name));
            OnPropertyChanged(nameof(IsValid));
        }
    }
}
