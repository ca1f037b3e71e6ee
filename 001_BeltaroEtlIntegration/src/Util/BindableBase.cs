namespace Beltaro.Etl.Integration.Util
{
    #region Using
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Provides a base implementation of the <see cref="INotifyPropertyChanged"/> interface to allow automatic property change notifications for data binding.
    /// </summary>
    [DataContract]
    public abstract class BindableBase : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Registers that a property changed and updates the underlying field with the new property value if needed.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="storage">Reference to a property with both getter and setter.</param>
        /// <param name="value">Desired value for the property.</param>
        /// <param name="propertyName">Name of the property used to notify listeners.  This
        /// value is optional and can be provided automatically when invoked from compilers that
        /// support <see cref="CallerMemberNameAttribute"/>.</param>
        /// <returns>True if the value was changed, false if the existing value matched the
        /// desired value.</returns>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values, including null and null, return false and raise no event, so setting
            // the same value twice notifies only once.
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            // The field is assigned before notifying, so handlers read the new value.
            storage = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property used to notify listeners.  This
        /// value is optional and can be provided automatically when invoked from compilers
        /// that support <see cref="CallerMemberNameAttribute"/>.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // No event is raised without subscribers. A null propertyName passed explicitly is
            // forwarded unchanged; binding listeners commonly read it as all properties changed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Empty; subclasses may override. Disposing does not remove PropertyChanged handlers.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
