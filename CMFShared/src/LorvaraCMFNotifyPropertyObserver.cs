using System.ComponentModel;

namespace CMFShared
{
    /// <summary>
    /// Base for data objects that tell their observers which property changed.
    /// </summary>
    public class LorvaraCMFNotifyPropertyObserver : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
