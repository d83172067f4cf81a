using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PrideRia.Core.Validations
{
    /// <summary>
    /// A form value with the rules it must pass. Validate checks them all; IsValid and Errors (the
    /// messages of the rules that failed) tell the page what to mark. A value not yet checked is valid.
    /// </summary>
    public class ValidatableObject<T> : INotifyPropertyChanged, IValidity
    {
        #region Fields

        private T _value;
        private bool _isValid = true;
        private List<string> _errors = new List<string>();

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public T Value
        {
            get { return _value; }
            set { _value = value; OnPropertyChanged(); }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; OnPropertyChanged(); }
        }

        public List<string> Errors
        {
            get { return _errors; }
            private set { _errors = value; OnPropertyChanged(); }
        }

        #endregion

        #region Methods

        public bool Validate()
        {
            Errors = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage).ToList();
            IsValid = !Errors.Any();
            return IsValid;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
