/*
 * Base class for view models that gives property-change notification with duplicate-free
 * subscription. The add accessor skips a handler already in the invocation list, so subscribing
 * the same delegate twice still notifies only once.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace DataSamplerFilesConverterUtrfToExcel
{

    [Serializable]
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                if (_propertyChangedHandler == null || _propertyChangedHandler.GetInvocationList().Contains(value) == false)
                {
                    _propertyChangedHandler += value;
                }
            }
            remove
            {
                _propertyChangedHandler -= value;
            }
        }

        /// <summary>
        /// Handlers are left out when the object is serialized.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChangedHandler;

        /// <summary>
        /// An empty property name tells WPF bindings that every property changed.
        /// </summary>
        public void RefreshAll()
        {
            OnPropertyChanged("");
        }
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = _propertyChangedHandler;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Removes every handler except those whose target is WPF's PropertyChangedEventManager, so
        /// those subscriptions stay in place.
        /// </summary>
        public void ClearPropertyChangeInvocationList()
        {
            if (_propertyChangedHandler != null)
            {
                foreach (PropertyChangedEventHandler del in _propertyChangedHandler.GetInvocationList())
                {
                    if ((del.Target is PropertyChangedEventManager) == false)
                    {
                        _propertyChangedHandler -= del;
                    }
                }
            }
        }

        public virtual void SyncWithModel()
        {

        }

        public virtual void BeforeModelSet()
        {
        }
    }

}
