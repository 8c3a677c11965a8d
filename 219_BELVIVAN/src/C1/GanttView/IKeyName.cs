using System.ComponentModel;

namespace C1.GanttView
{
    /// <summary>
    /// Defines a basic interface for all objects in RenvaLin
    /// that can determine their keys by name.
    /// </summary>
    public interface IKeyName : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the key name.
        /// </summary>
        string KeyName { get; }
    }
}
