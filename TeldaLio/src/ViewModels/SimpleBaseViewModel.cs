/*
 * Base view model that raises PropertyChanged by name for subclasses.
 */
using System.ComponentModel;

namespace TeldaLio.ViewModels
{
    public class SimpleBaseViewModel : INotifyPropertyChanged
    {
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so the null check and the call use the same handler.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
