// Written for the build: the listener contract that PropertyChangeListener<T>, WithDeferredModeListener<T>
// and the view argument use (no part holds it); only the members they call.
using System.ComponentModel;

namespace C1.LiveLinq.Listeners
{
    /// <summary>
    /// Listens to property changes of the items it is started on and reports them through <see cref="PropertyChanged"/>.
    /// </summary>
    public interface IPropertyChangeListener<in T>
    {
        void StartListening(T item);

        void StopListening(T item);

        void Clear();

        event PropertyChangedEventHandler PropertyChanged;
    }
}
