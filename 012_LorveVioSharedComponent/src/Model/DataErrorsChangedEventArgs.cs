/*
 * Immutable event data naming the property whose validation errors changed; the name is fixed by
 * the constructor.
 */
using System;

namespace LorveVio.SharedComponent.Model
{
    public sealed class DataErrorsChangedEventArgs : EventArgs
    {
        public DataErrorsChangedEventArgs(string propertyName)
        {
            this.PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }
}
