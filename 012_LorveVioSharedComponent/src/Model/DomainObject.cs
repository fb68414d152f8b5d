/*
 * Base class for bindable model objects that pairs change notification with DataAnnotations
 * validation. A derived setter passes the incoming value to ValidateProperty before storing it;
 * the name overload builds a ValidationContext for that member, Validator.TryValidateProperty
 * collects results, and they replace that member's entry in a lazily created ErrorsContainer. The
 * container reports changes through its callback, which becomes the ErrorsChanged event, while
 * HasErrors and GetErrors read the same container. Validation records errors but never stops a
 * value from being stored. Each instance also gets a UUID on first read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Microsoft.Practices.Prism.ViewModel;

namespace LorveVio.SharedComponent.Model
{
    /// <summary>
    /// This class is included to demonstrate implementing validation. You could have your domain objects inherit from 
    /// <see cref="NotificationObject"/> and implement <see cref="INotifyDataErrorInfo"/> and hook it up to a validation library
    /// such as Valitation Application Block or your own homegrown validation routine.
    /// You could also just set validation attributes on the properties and call the <see cref="ValidateProperty{T}(System.Linq.Expressions.Expression{System.Func{T}},object)"/>
    /// from the property setter.
    /// </summary>
    public abstract class DomainObject : NotificationObject
    {
        private string _UUID;
        private ErrorsContainer<ValidationResult> errorsContainer;
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        protected DomainObject()
        {
        }

        public string UUID
        {
            get
            {
                // A blank id is replaced through the setter, so the first read validates, stores
                // and raises PropertyChanged; later reads return the same 36-character Guid
                // string.
                if(string.IsNullOrWhiteSpace(_UUID))
                {
                    this.UUID = System.Guid.NewGuid().ToString();
                }
                return _UUID;
            }
            set
            {
                // String comparison by value: assigning an equal id does nothing, and a value with
                // errors is still stored after validation.
                if(this._UUID != value)
                {
                    this.ValidateProperty(() => this.UUID, value);
                    this._UUID = value;
                    this.RaisePropertyChanged(() => this.UUID);
                }
            }
        }

        protected ErrorsContainer<ValidationResult> ErrorsContainer
        {
            get
            {
                // Created on first use; each property name the container reports comes back
                // through this callback and is raised as ErrorsChanged.
                return this.errorsContainer ?? (this.errorsContainer = new ErrorsContainer<ValidationResult>(pn => this.RaiseErrorsChanged(pn)));                
            }
        }

        public IEnumerable GetErrors<T>(System.Linq.Expressions.Expression<System.Func<T>> propertyExpression)
        {
            // The expression only supplies a name, e.g. () => this.UUID yields "UUID".
            return this.GetErrors(PropertySupport.ExtractPropertyName(propertyExpression));
        }

        public IEnumerable GetErrors(string propertyName)
        {
            return this.ErrorsContainer.GetErrors(propertyName);
        }

        public bool HasErrors
        {
            get
            {
                return this.ErrorsContainer.HasErrors;
            }
        }

        protected void RaiseErrorsChanged<T>(System.Linq.Expressions.Expression<System.Func<T>> propertyExpression)
        {
            this.RaiseErrorsChanged(PropertySupport.ExtractPropertyName(propertyExpression));
        }

        protected void RaiseErrorsChanged(string propertyName)
        {
            this.OnErrorsChanged(new DataErrorsChangedEventArgs(propertyName));
        }

        protected virtual void OnErrorsChanged(DataErrorsChangedEventArgs args)
        {
            // Copying the handler to a local first keeps an unsubscribe between the null check and
            // the call from invoking null.
            var eh = this.ErrorsChanged;
            if(eh != null)
            {
                eh(this, args);
            }
        }

        protected void ValidateProperty<T>(System.Linq.Expressions.Expression<System.Func<T>> propertyExpression, object value)
        {
            this.ValidateProperty(PropertySupport.ExtractPropertyName(propertyExpression), value);
        }

        protected void ValidateProperty(string propertyName, object value)
        {
            // Whitespace-only names are rejected as well as null and empty ones.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new System.ArgumentNullException("propertyName");
            }

            this.ValidateProperty(new ValidationContext(this,null,null) { MemberName = propertyName}, value);
        }

        /// <summary>
        /// Every validation overload ends here; overriding it swaps the validation routine for all
        /// setters.
        /// </summary>
        protected virtual void ValidateProperty(ValidationContext validationContext, object value)
        {
            if(validationContext == null)
            {
                throw new System.ArgumentNullException("validationContext");
            }

            var results = new List<ValidationResult>();
            // The boolean result is ignored; an empty results list means the value passed.
            Validator.TryValidateProperty(value, validationContext, results);

            // Replaces the member's previous errors, so a valid value with an empty list clears
            // earlier errors.
            this.ErrorsContainer.SetErrors(validationContext.MemberName, results);
        }
    }
}
