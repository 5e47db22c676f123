/*
 * Base class for WPF view models that report validation errors through INotifyDataErrorInfo.
 * ValidateChange lets a property setter fill an ErrorManager, then stores or clears that
 * property's errors and raises ErrorsChanged. After that it runs the update and raises
 * PropertyChanged through Notify. Errors are kept in a dictionary keyed by property name that
 * holds only non-empty lists, so HasErrors is true exactly when some property has an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace WPF
{
    public class ValidationBase : Notify, INotifyDataErrorInfo
    {
        Dictionary<string, List<string>> errors { get; } = new Dictionary<string, List<string>>();
        public bool HasErrors => errors.Any();
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;                                    // Implements INotifyDataErrorInfo

        // Implements INotifyDataErrorInfo
        // returns a list of errors for a property, or collection of errors for all properties
        public IEnumerable GetErrors(string propertyName)
        {
            // null means return errors list for all properties (as opposed to one that doesn't exist)
            if (string.IsNullOrEmpty(propertyName)) return errors.Values;

            // A property without errors yields null rather than an empty list.
            if (errors.ContainsKey(propertyName)) return errors[propertyName];

            return null;
        }

        void SetErrors(string propertyName, List<string> propertyErrors)
        {
            // Remove followed by Add replaces any earlier list, since Add alone throws on an
            // existing key.
            errors.Remove(propertyName);
            errors.Add(propertyName, propertyErrors);
            if ((errors[propertyName]?.Count ?? 0) == 0) errors.Remove(propertyName);                           // Remove kvp if it has no records
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        void ClearErrors(string propertyName)
        {
            errors.Remove(propertyName);
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        protected class ErrorManager
        {
            public List<string> Errors = new List<string>();
            public ErrorManager Add(string s)
            {
                // Null or empty messages are ignored, while AddIf and AddNotIf add msg as given.
                if (!string.IsNullOrEmpty(s)) Errors.Add(s);
                return this;
            }
            public ErrorManager AddIf(bool expression, string msg)
            {
                if (expression) Errors.Add(msg);
                return this;
            }
            public ErrorManager AddNotIf(bool expression, string msg)
            {
                if (!expression) Errors.Add(msg);
                return this;
            }
        }
        

        protected void ValidateChange(Action<ErrorManager> validate, Action update, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            ErrorManager em = new ErrorManager();
            validate?.Invoke(em);

            // Errors are recorded before the update runs, and the update still runs when errors
            // are present.
            if (em.Errors.Any()) SetErrors(name, em.Errors);
            else ClearErrors(name);

            if (update == null) update = () => { };

            OnPropertyChanged(update, name);
        }
    }
}
