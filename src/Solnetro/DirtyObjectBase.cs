/*
 * Keeps an unsaved-changes flag on an observable object and raises PropertyChanged for IsDirty
 * when the flag changes; the copy constructor copies only that flag.
 */
using System.ComponentModel;

namespace Solnetro
{
    [System.Serializable]
    public class DirtyObjectBase : ObservableObject
    {
        bool _dirty;

        public DirtyObjectBase()
        {}
        public DirtyObjectBase(DirtyObjectBase source)
        {
            _dirty = source._dirty;
        }

        [Browsable(false)]
        public bool IsDirty
        {
            get { return GetDirty(); }
            set { SetDirty(value); }
        }

        public void RaiseIsDirtyChanged()
        {
            OnPropertyChanged("IsDirty");
        }

        protected virtual bool GetDirty()
        {
            return _dirty;
        }

        protected virtual void SetDirty(bool value)
        {
            // Assigning the current value again raises no event, so repeated IsDirty = true
            // assignments notify once.
            if (_dirty != value)
            {
                _dirty = value;
                RaiseIsDirtyChanged();
            }
        }
    }
}
