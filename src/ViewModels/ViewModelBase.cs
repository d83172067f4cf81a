/*
 * Base of the view models: property-change notification and the page's appearing hooks.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Stays false when the parameterless constructor is used, and then every notification is
        /// raised on the calling thread.
        /// </summary>
        private readonly bool _notifyOnMainThread;

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        public ViewModelBase()
        {
        }

        /// <summary>
        /// A view model whose properties change from background work raises its notifications on the
        /// main thread.
        /// </summary>
        public ViewModelBase(bool notifyOnMainThread)
        {
            _notifyOnMainThread = notifyOnMainThread;
        }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// Returns false and raises nothing when the new value equals the old one by
        /// EqualityComparer&lt;T&gt;.Default, which for a class without its own Equals means the
        /// same reference. Callers use this return value to act only on real changes.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Posts to the main thread only when the flag is set and the caller is on another
            // thread; in every other case the event is raised synchronously.
            if (_notifyOnMainThread && Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));
            }
            else
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
