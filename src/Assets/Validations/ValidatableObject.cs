/*
 * Pairs a bindable field value with its list of rules. Setting Value does not validate, so callers
 * must call Validate when they want Errors refreshed. Both rules shown treat null as failing.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace TormeVia.Assets.Validations
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }
        bool Check(T value);
    }

    /// <summary>
    /// A field value with its rules; Validate() fills Errors with the messages of the rules it breaks.
    /// </summary>
    public class ValidatableObject<T> : BindableObject
    {
        private T _value;
        private List<string> _errors = new List<string>();

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public T Value
        {
            get => _value;
            set { _value = value; OnPropertyChanged(); }
        }

        public List<string> Errors
        {
            get => _errors;
            private set { _errors = value; OnPropertyChanged(); OnPropertyChanged(nameof(ErrorMessage)); }
        }

        /// <summary>The first broken rule's message, for the page to show.</summary>
        public string ErrorMessage => Errors.FirstOrDefault();

        public bool Validate()
        {
            // Errors is replaced with a new list, so its setter announces both Errors and
            // ErrorMessage. Every rule runs: if both rules are added, an empty value breaks both
            // and gives two messages in rule order.
            Errors = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage).ToList();
            return !Errors.Any();
        }
    }

    public class IsNotNullOrEmptyValidationRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        /// <summary>
        /// Text made only of whitespace fails, as "  " does.
        /// </summary>
        public bool Check(T value) => value != null && !string.IsNullOrWhiteSpace(value.ToString());
    }

    public class EmailValidationRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value) =>
            value != null && System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }
}
