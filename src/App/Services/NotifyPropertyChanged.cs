/*
 * Base for objects that report their own changes. Set writes a backing field, raises
 * PropertyChanged only when the value differs, and returns whether it changed.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace App.Services
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (sender, args) => { };

        public void RaisePropertyChanged(string propertyName = "")
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        
        protected bool Set<T>(ref T Field, T Value, [CallerMemberName] string PropertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(Field, Value)) return false;
            Field = Value;
            RaisePropertyChanged(PropertyName);
            return true;
        }
    }
}
