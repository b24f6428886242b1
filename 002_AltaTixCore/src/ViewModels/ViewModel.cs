/*
 * Base for bindable view models; OnPropertyChanged takes the calling member's name when no name is
 * passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace AltaTix.Core.ViewModels
{
    /// <summary>
    /// Base for everything the pages bind to.
    /// </summary>
    public abstract class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
