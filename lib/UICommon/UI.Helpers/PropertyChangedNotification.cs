using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace UI.Helpers
{
    /// <summary>
    /// Base of bindable objects: property values are kept by name, a change raises PropertyChanged,
    /// and a property is checked against its DataAnnotations.
    /// </summary>
    public abstract class PropertyChangedNotification : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T GetValue<T>(Expression<Func<T>> property)
        {
            return _values.TryGetValue(GetName(property), out var value) ? (T)value : default(T);
        }

        /// <summary>Stores the value; PropertyChanged is raised only when it differs from the stored one.</summary>
        protected void SetValue<T>(Expression<Func<T>> property, T value)
        {
            var name = GetName(property);
            if (_values.TryGetValue(name, out var old) && Equals(old, value))
            {
                return;
            }

            _values[name] = value;
            OnPropertyChanged(name);
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(GetName(property));
        }

        /// <summary>True when the property's current value passes its validation attributes.</summary>
        public bool IsValid(string propertyName)
        {
            var value = GetType().GetProperty(propertyName).GetValue(this);
            var context = new ValidationContext(this) { MemberName = propertyName };
            return Validator.TryValidateProperty(value, context, new List<ValidationResult>());
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static string GetName<T>(Expression<Func<T>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
