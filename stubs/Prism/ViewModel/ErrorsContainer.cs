// Stand-in for Prism's Microsoft.Practices.Prism.ViewModel.ErrorsContainer<T>: keeps the
// validation errors per property and calls back whenever a property's errors change.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Prism.ViewModel
{
    public class ErrorsContainer<T>
    {
        private static readonly T[] noErrors = new T[0];
        private readonly Action<string> raiseErrorsChanged;
        private readonly Dictionary<string, List<T>> validationResults = new Dictionary<string, List<T>>();

        public ErrorsContainer(Action<string> raiseErrorsChanged)
        {
            if (raiseErrorsChanged == null)
            {
                throw new ArgumentNullException("raiseErrorsChanged");
            }
            this.raiseErrorsChanged = raiseErrorsChanged;
        }

        public bool HasErrors
        {
            get { return this.validationResults.Count != 0; }
        }

        public IEnumerable<T> GetErrors(string propertyName)
        {
            List<T> errors;
            if (this.validationResults.TryGetValue(propertyName ?? string.Empty, out errors))
            {
                return errors;
            }
            return noErrors;
        }

        /// <summary>
        /// Replaces the errors of a property; null or an empty list clears them. The callback
        /// runs only when the property had or now has errors.
        /// </summary>
        public void SetErrors(string propertyName, IEnumerable<T> newValidationResults)
        {
            string key = propertyName ?? string.Empty;
            bool hadErrors = this.validationResults.ContainsKey(key);
            List<T> errors = newValidationResults == null ? new List<T>() : newValidationResults.ToList();

            if (errors.Count == 0)
            {
                if (hadErrors)
                {
                    this.validationResults.Remove(key);
                    this.raiseErrorsChanged(propertyName);
                }
            }
            else
            {
                this.validationResults[key] = errors;
                this.raiseErrorsChanged(propertyName);
            }
        }
    }
}
